/*
 * The suit of a mahjong tile. The values are the suit codes the server and the seat data use:
 * SCMJPlayer.nCard keeps one row per suit indexed by this value cast to int (row 0 is never
 * filled), PlayerDQ casts the lacking-suit code 1/2/3 back to TONG/TIAO/WAN, and the slot game's
 * symbol bands 1-5 follow the same order.
 */
public enum PAITYPE
{
    PAI_TYPE_INVALID = 0,
    TONG = 1,
    TIAO = 2,
    WAN = 3,
    FENG = 4,
    DRAGON = 5,
}
