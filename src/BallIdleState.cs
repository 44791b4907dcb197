/*
 * Stops the ball and waits for input: L or J starts moving, and Left Shift jumps only while the
 * ground ray hits.
 */
using UnityEngine;
public class BallIdleState : BallState
{
    public BallIdleState(Level1 _level1, StateMachine _stateMachine) : base(_level1, _stateMachine)
    {

    }
    public override void Enter()
    {
        base.Enter();
        rb.linearVelocity = new Vector2(0f, 0f);
        timer = 0;
    }

    public override void Exit()
    {
        base.Exit();

    }

    public override void Update()
    {
        base.Update();


        if (Input.GetKey(KeyCode.L)||Input.GetKey(KeyCode.J))
        {
            stateMachine.ChangeState(level1.ballMoveState);
        }
        // Checked after the move keys, so the jump wins when both are pressed on the ground.
        if (level1.IsGroundDetected()&&Input.GetKey(KeyCode.LeftShift))
        {
            stateMachine.ChangeState(level1.ballJumpState);
        }
    }
}
