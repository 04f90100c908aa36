//抢杠胡

public class QiangGang
    {
       
		public bool  mark;
	
		public int card;
	
		public int chair;

        /// <summary>
        /// The empty constructor leaves mark false and card and chair at 0; Clear sets them to 255
        /// instead.
        /// </summary>
        public QiangGang()
        {
			
        }

        /// <summary>
        /// InitData sets all three fields in one call.
        /// </summary>
        public void InitData(bool _mark, int _card, int _chair)
        {
            mark = _mark;
            card = _card;
            chair = _chair;
        }

        public void Clear()
        {
            mark = false;
            card = 255;
            chair = 255;
        }
    }
