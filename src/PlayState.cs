/*
 * The steps of the intro character's walk on the loading screen (GirlAnim), in the order it plays
 * them.
 */
public enum PlayState
{
    Idle,
    Walk,
    Move,
    Action1,
    Action2,
    Scale,
    Finish,
}
