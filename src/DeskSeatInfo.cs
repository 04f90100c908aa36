/*
 * Marks a seat of a desk in the desk hall: which desk and which seat a click on it sits down at.
 */
using UnityEngine;

public class DeskSeatInfo : MonoBehaviour
{
    public string deskId;
    public int seatId;
}
