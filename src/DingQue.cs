//定缺

public class DingQue
{
   
    public bool bRecv;
    public int nCardType;

	public DingQue()
    {
        bRecv = false;
        // 255 means no suit has been chosen yet.
        nCardType = 255;
    }

	public void Clear()
    {
        bRecv = false;
        nCardType = 255;
    }

}
