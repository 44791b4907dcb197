/*
 * Slides the ball down a wall, leaving for idle on ground, movement on L or J, or a wall jump on
 * Left Shift.
 */
using UnityEngine;
public class BallWallState : BallState
{
    public BallWallState(Level1 _level1, StateMachine _stateMachine) : base(_level1, _stateMachine)
    {

    }
    public override void Enter()
    {
        base.Enter();
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        base.Update();
        if (level1.IsGroundDetected())
        {
            stateMachine.ChangeState(level1.ballIdleState);
        }
        if (Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.J))
        {
            stateMachine.ChangeState(level1.ballMoveState);
        }
        if (Input.GetKey(KeyCode.LeftShift))
        {
            stateMachine.ChangeState(level1.ballWallJumpState);
        }

        // Runs every frame even after a state change above; at 0.8 per frame, vertical speed falls
        // to about half (0.512) in three frames.
        rb.linearVelocity = new Vector2(rb.linearVelocity.x, rb.linearVelocity.y * 0.8f);
    }
}
