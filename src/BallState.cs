/*
 * Base of the ball states: holds the shared level, state machine and body, and its Update handles
 * the dead-platform, fake-goal and goal checks that each subclass runs first.
 */
using UnityEngine;
public class BallState
{
    protected Level1 level1;
    protected StateMachine stateMachine;
    protected Rigidbody2D rb;
    protected float timer;

    public BallState(Level1 _level1, StateMachine _stateMachine)
    {
        this.level1 = _level1;
        this.stateMachine = _stateMachine;
    }


    public virtual void Enter()
    {
        // Read on each entry because Level1 assigns rb in Start, after these states are built in
        // Awake.
        rb = level1.rb;
    }

    public virtual void Update()
    {
        if (level1.IsDeadPlatDetected())
        {
            rb.linearVelocity = new Vector2(0f, 0f);
            rb.position = new Vector2(-5f, 0f);
        }
        if (level1.IsFakeGoalDetected())
        {
            stateMachine.ChangeState(level1.ballFakeGoalState);
        }
        // Checked after the fake goal, so a real goal wins when both overlap.
        if (level1.IsGoalDetected())
        {
            stateMachine.ChangeState(level1.ballWinState);
        }
    }

    public virtual void Exit()
    {

    }
}
