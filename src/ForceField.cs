/*
 * Marks a fish's shield: the child object that Game_Fish finds as its ForceField, shows while a
 * shield skill runs and hides again (the ripples on it are Forcefield_Mobile's work).
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
}
