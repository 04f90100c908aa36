using UnityEngine;

public class StateMachine
{
    //originator of machine
    private Game_Fish m_Owner;

    //State
    private State m_CurrentState;

    //set a owner for object
    public StateMachine(Game_Fish owner)
    {
        m_Owner = owner;
    }

    //update the current state
    public void Update()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.Execute(m_Owner);
        }
    }

    public void SetCurrentState(State s)
    {
        m_CurrentState = s;
    }

    /// <summary>
    /// Calls Exit on the current state before Enter on the new one. SetCurrentState must be called
    /// first, or Exit hits a null state.
    /// </summary>
    public void ChangeState(State pNewState)
    {
        m_CurrentState.Exit(m_Owner);
        m_CurrentState = pNewState;
        m_CurrentState.Enter(m_Owner);
    }

}
