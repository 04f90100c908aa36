/// <summary>
/// Class with only an empty public constructor and no state.
/// </summary>
public class FishBag
{
    
    
    public FishBag()
    {
    }
}
