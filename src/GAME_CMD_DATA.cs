/// <summary>
/// Carries a chair number, a command id and a data length next to a 4096-slot int buffer; InitData
/// sets the chair and command and resets the length to zero.
/// </summary>
public class GAME_CMD_DATA
{
    
    int cChair;//uchar
		
	int cCmdID;//uchar
		
	int nDataLen;//uint
		
	int[] data = new int[4096];//uchar

    public GAME_CMD_DATA()
    {
        
    }

    public GAME_CMD_DATA(int nChair, int cmd)
    {
        InitData(nChair, cmd);
    }

    public void InitData(int nChair, int cmd)
    {
        cChair = nChair;
        cCmdID = cmd;
        nDataLen = 0;
    }

    public bool SetData(int[] buf, int nLen)
    {
		return true;
    }

	bool AddData(int[] buf, int nLen)
    {
        return true;
    }

	int GetDataLen()
    {
        // Adds two to the stored length, so right after InitData this reports 2.
        return nDataLen + 2;
    }

}
