/*
 * Tracks the active ball state; a change exits the old state before setting and entering the new
 * one.
 */
using UnityEngine;

public class StateMachine
{
    public BallState currentState{ get; private set; }

    public void Initialize(BallState _startState)
    {
        currentState = _startState;
        currentState.Enter();
    }

    public void ChangeState(BallState _newState)
    {
        currentState.Exit();
        currentState = _newState;
        currentState.Enter();
    }
}
