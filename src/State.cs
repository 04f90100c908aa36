/// <summary>
/// Base fish state whose Enter, Execute and Exit hooks do nothing by default.
/// </summary>
public class State {
    public virtual void Enter(Game_Fish fish) { }
    public virtual void Execute(Game_Fish fish) { }
    public virtual void Exit(Game_Fish fish) { }
}
