/// <summary>
/// Holds a count and three three-slot int rows, all zeroed when constructed.
/// </summary>
public class EatSuit
    {
        public int nNum;
        public int[][] nCard;

		public EatSuit()
        {
            nNum = 0;
            nCard = new int[3][] { new int[3], new int[3], new int[3] };
        }


    }
