/*
 * Launches the ball upward on entry, then each frame sends it to idle on landing, to movement on L
 * or J, or to the wall state on touching a wall.
 */
using UnityEngine;
public class BallJumpState : BallState
{

    private float jumpTimer;
    private int jumpForce=20;
    /// <summary>
    /// Ground is ignored for the first 0.1 s, since the ground ray still hits right at takeoff and
    /// would end the jump at once.
    /// </summary>
    private float jumpCooldown = 0.1f;
    public BallJumpState(Level1 _level1, StateMachine _stateMachine) : base(_level1, _stateMachine)
    {

    }

    public override void Enter()
    {
        base.Enter();
        jumpTimer = 0;
        rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);

    }

    public override void Exit()
    {
        base.Exit();

    }

    public override void Update()
    {
        base.Update();
        jumpTimer += Time.deltaTime;
        if (jumpTimer > jumpCooldown && level1.IsGroundDetected())
        {
            stateMachine.ChangeState(level1.ballIdleState);
        }
        if (Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.J))
        {
            stateMachine.ChangeState(level1.ballMoveState);
        }
        if (level1.IsLeftWallDetected() || level1.IsRightWallDetected())
        {
            stateMachine.ChangeState(level1.ballWallState);
        }
    }
}
