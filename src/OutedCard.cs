//桌面牌

	public class OutedCard
    {
   
        public int nChair;
        public int nCard;

		public OutedCard()
        {
            nChair = 255;
            nCard = 255;
        }

        /// <summary>
        /// Clear restores the constructor's values, both 255, so a reused instance matches a new
        /// one.
        /// </summary>
        public void Clear()
        {
            nChair = 255;
            nCard = 255;
        }
	}
