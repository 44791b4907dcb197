/*
 * Kicks the ball off a wall on entry, then returns to idle on landing or to movement on L or J.
 */
using UnityEngine;
public class BallWallJumpState : BallState
{
    private int facingDir;
    public BallWallJumpState(Level1 _level1, StateMachine _stateMachine) : base(_level1, _stateMachine)
    {

    }

    public override void Enter()
    {
        base.Enter();
        if (level1.IsLeftWallDetected())
        {
            facingDir = 1;
        }
        else if (level1.IsRightWallDetected())
        {
            facingDir = -1;
        }
        // A left wall gives (20, 10), pushing right; a right wall gives (-20, 10). With neither
        // detected, facingDir keeps its last value, starting at 0.
        rb.linearVelocity = new Vector2(facingDir * 20, 10f);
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
    }
}
