/*
 * A seat's round state. On rejoin the server's per-seat state 2 (already won, the seat plays on in
 * the bloody-battle rules) is BLOOD_HU, any other state NONE; Reset puts a seat back to WAITING.
 */
public enum PlayerStatus
{
    NONE = 0,
    WAITING = 1,
    BLOOD_HU = 2,
}
