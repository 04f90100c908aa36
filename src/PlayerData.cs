/// <summary>
/// Tracks one player's status, a length, a card-taken value and three 15-slot int rows; the
/// constructor and Clear both restore WAITING, 0, 255, fresh zeroed rows and bSeenOutCard 1.
/// </summary>
public class PlayerData 
{
    public PlayerStatus	nState;	
    public int nLen;
    public int nCardTakenNow;
    public int[][] nCard;

    public int bSeenOutCard;

    public PlayerData()
    {
        nState = PlayerStatus.WAITING;
        nLen = 0;
        nCardTakenNow = 255;
        nCard = new int[3][] {new int[15], new int[15], new int[15]};
        nCard[0][0] = 0;
        nCard[1][0] = 0;
        nCard[2][0] = 0;
        bSeenOutCard = 1;
    }

    public void Clear()
    {
        nState = PlayerStatus.WAITING;
        nLen = 0;
        nCardTakenNow = 255;
        // Clear rebuilds the three 15-slot rows that the constructor
        // creates.
        nCard = new int[3][] {new int[15], new int[15], new int[15]};
        bSeenOutCard = 1;
    }
};
