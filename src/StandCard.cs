//站立 = 碰或者杠

public class StandCard
{
	//站立 = 碰或者杠
	public int nNum;
	
	public int[] nType;
	public int[] nWhoGiveMe;
	public int[] nCard;
	public int[] nFirstCard;

    public StandCard()
	{
		nNum = 0;
        nType = new int[5];
        nWhoGiveMe = new int[5];
        nCard = new int[5];
        nFirstCard = new int[5];
	}

	/// <summary>
	/// The constructor and Clear both set nNum to 0 and build four fresh zeroed five-slot arrays,
	/// so a cleared instance matches a new one.
	/// </summary>
	public void Clear()
    {
        nNum = 0;
        nType = new int[5];
        nWhoGiveMe = new int[5];
        nCard = new int[5];
        nFirstCard = new int[5];
    }

   
};
