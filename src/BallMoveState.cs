/*
 * Drives the ball sideways while L or J is held, with a speed that depends on time spent in this
 * state, and leaves for idle, jump or wall states.
 */
using UnityEngine;
public class BallMoveState : BallState
{
    private float moveSpeed = 15f;
    public BallMoveState(Level1 _level1, StateMachine _stateMachine) : base(_level1, _stateMachine)
    {

    }

    public override void Enter()
    {
        base.Enter();

    }

    public override void Exit()
    {
        base.Exit();
        // Resetting here gives each later entry a fresh clock; the first entry starts from the
        // field's default of 0.
        timer = 0;

    }

    public override void Update()
    {
        base.Update();
        timer += Time.deltaTime;
        if (!Input.anyKey)
        {
            stateMachine.ChangeState(level1.ballIdleState);
        }
        if (Input.GetKey(KeyCode.L))
        {
            // With moveSpeed = 15, speed is -15 at t = 0, 0 at t = 1 s and +15 at t = 2 s. The push
            // decays and then flips direction.
            rb.linearVelocity = new Vector2(-moveSpeed+(timer*moveSpeed), rb.linearVelocity.y);
        }
        if (Input.GetKey(KeyCode.J))
        {
            // Mirror of the L case: +15 at t = 0, 0 at 1 s and -15 at 2 s; with both keys held
            // this assignment runs last and wins.
            rb.linearVelocity = new Vector2(moveSpeed-(timer*moveSpeed), rb.linearVelocity.y);
        }
        if (level1.IsGroundDetected() && Input.GetKey(KeyCode.LeftShift))
        {
            stateMachine.ChangeState(level1.ballJumpState);
        }
        if (level1.IsLeftWallDetected() || level1.IsRightWallDetected())
        {
            stateMachine.ChangeState(level1.ballWallState);
        }

    }
}
