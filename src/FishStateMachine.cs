/*
 * Defines the fish life states, each a lazily created singleton shared by every fish, since all
 * per-fish data lives on Game_Fish. Normal and Hungry call Consume on each tick. Normal moves to
 * Hungry or Catch, Hungry moves to DeepHungry, and DeepHungry starts a hunger timer on entry and
 * moves to Dead when IsDead reports so. Dead and Catch make no transition on Execute, so a fish
 * stays there unless other code changes its state.
 */
using UnityEngine;

public class FishNormalState : State
{
    private static FishNormalState m_fishNormalState = null;

    public static FishNormalState Instance
    {
        get
        {
            if (m_fishNormalState == null)
            {
                m_fishNormalState = new FishNormalState();
            }
            return m_fishNormalState;
        }
    }

    public override void Enter(Game_Fish fish)
    {
        fish.UpdateCondition(EnumFishState.Normal);
    }
    public override void Execute(Game_Fish fish)
    {

        fish.Consume();

        if (fish.Hungry())
        {
            fish.FSM.ChangeState(FishHungryState.Instance);
        }
        // Both checks run in the same tick. If Hungry and CanCatch are both true, the fish enters
        // Hungry and then immediately Catch, ending in Catch.
        if (fish.CanCatch())
        {
            fish.FSM.ChangeState(FishCatchState.Instance);
        }
    }
    public override void Exit(Game_Fish fish)
    {
        
    }
    
}

public class FishHungryState : State
{

    private static FishHungryState m_fishHungryState = null;

    public static FishHungryState Instance
    {
        get
        {
            if (m_fishHungryState == null)
            {
                m_fishHungryState = new FishHungryState();
            }
            return m_fishHungryState;
        }
    }

    public override void Enter(Game_Fish fish)
    {
        fish.UpdateCondition(EnumFishState.Hungry);
    }

    public override void Execute(Game_Fish fish)
    {

        fish.Consume();
        
        if (fish.DeepHungry())
        {
            fish.FSM.ChangeState(FishDeepHungryState.Instance);
        }
    }

    public override void Exit(Game_Fish fish)
    {
        
    }

}

public class FishDeepHungryState : State
{
    private static FishDeepHungryState m_fishDeepHungryState = null;

    public static FishDeepHungryState Instance
    {
        get
        {
            if (m_fishDeepHungryState == null)
            {
                m_fishDeepHungryState = new FishDeepHungryState();
            }
            return m_fishDeepHungryState;
        }
    }

    public override void Enter(Game_Fish fish)
    {
        // Shows the same Hungry condition as FishHungryState and also starts the hunger timer.
        fish.UpdateCondition(EnumFishState.Hungry);
        fish.StartHungryTime();
    }

    public override void Execute(Game_Fish fish)
    {
        // Advances the timer started on entry before checking for death.
        fish.UpdateHungryTime();

        if (fish.IsDead())
        {
            fish.FSM.ChangeState(FishDeadState.Instance);
        }
    }

    public override void Exit(Game_Fish fish)
    {

    }

}

public class FishDeadState : State
{
    private static FishDeadState m_fishDeadState = null;
    public static FishDeadState Instance
    {
        get
        {
            if (m_fishDeadState == null)
            {
                m_fishDeadState = new FishDeadState();
            }
            return m_fishDeadState;
        }
    }

    public override void Enter(Game_Fish fish)
    {
        fish.UpdateCondition(EnumFishState.Dead);
    }

    /// <summary>
    /// Execute makes no transition, so a dead fish stays in this state.
    /// </summary>
    public override void Execute(Game_Fish fish)
    {
        
    }

    public override void Exit(Game_Fish fish)
    {
        
    }

}

public class FishCatchState : State
{

    private static FishCatchState m_fishCatchState = null;

    public static FishCatchState Instance
    {
        get
        {
            if (m_fishCatchState == null)
            {
                m_fishCatchState = new FishCatchState();
            }
            return m_fishCatchState;
        }
    }

    public override void Enter(Game_Fish fish)
    {
        // The catchable state is shown as the Mature condition.
        fish.UpdateCondition(EnumFishState.Mature);
    }

    public override void Execute(Game_Fish fish)
    {
        
    }

    public override void Exit(Game_Fish fish)
    {
        
    }

}
