//可胡索引
    public class HU_CURT
    {
        public int nState;
        public int nCard; // when nState is OPREATE_CHI or OPREATE_PENG ,this is last card

        public int nType;  // eCardType


        public int nCount;
        public int[] nMethod;
		public int[] nGainChair;
        public HU_CURT()
        {
            nMethod = new int[10];
			nGainChair = new int[4];
        }

        /// <summary>
        /// Clear resets the count but leaves earlier nMethod and nGainChair values in place until
        /// later AddHU calls overwrite them.
        /// </summary>
        public void Clear()
        {
            nState = 0;
            nCard = 255;
            nType = 255;
            nCount = 0;
        }

        /// <summary>
        /// Appends at nCount; nMethod has ten slots, so an eleventh call without Clear throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void AddHU(int _nMethod)
        {
            nMethod[nCount] = _nMethod;
            nCount++;
        }
    }
