	/// <summary>
	/// Keeps a count and two parallel five-slot arrays, card and type; Clear swaps in fresh zeroed
	/// arrays.
	/// </summary>
	public class GangMineSuit
    {
		public int nNum;
		public int[] card;
		public int[] type;

        public GangMineSuit()
        {
			nNum = 0;
			card = new int[5];
			type = new int[5];
        }

        public void Clear()
        {
			nNum = 0;
			card = new int[5];
			type = new int[5];
        }

    }
