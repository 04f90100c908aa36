/// <summary>
/// Groups nine long counters, all zeroed by the constructor: score, win, loss, draw and flee
/// counts, cash, tax, ranking and the number of rounds.
/// </summary>
public class ScoreStruct{
        public long lScore;
        public long lWinCount;
        public long lLoseCount; 
        public long lDrawCount;
        public long lFleeCount;
        public long lCash;
        public long lTax;
        public long lRanking;

        public long lSetCount;//局数
        
        public ScoreStruct()
        {
            lScore = 0;
            lWinCount = 0;
            lLoseCount = 0;
            lDrawCount = 0;
            lFleeCount = 0;
            lCash = 0;
            lTax = 0;
            lRanking = 0;
            lSetCount = 0;
        }
    }
