//	通炮

	public class GanPao
    {
		
		public bool mark;
		public int card;
		public int chair;
		public int type;
		public int score;

        /// <summary>
        /// This constructor sets nothing, so mark starts false and the ints start at 0, unlike the
        /// 255 that Clear sets.
        /// </summary>
        public GanPao()
        {
		
        }

        /// <summary>
        /// InitData overwrites all five fields in one call.
        /// </summary>
        public void InitData(bool _mark, int _card, int _chair, int _type,int _score)
        {
            mark = _mark;
            card = _card;
            chair = _chair;
            type  = _type;
            score  = _score;
        }

        public void Clear()
        {
            mark = false;
            card = 255;
            chair = 255;
            type = 255;
            score = 255;
        }
    }
