/*
 * Links a pooled 2D collider back to the fish it stands for.
 */
using UnityEngine;

public class Game_FishCollider : MonoBehaviour {

    public Game_Fish gFish;
}
