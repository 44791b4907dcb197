/*
 * Handles touching a fake goal: plays a one-shot sound, stops the ball, puts it back at the spawn
 * point (-5, 0) and hands control straight to the idle state.
 */
using UnityEngine;
public class BallFakeGoalState : BallState
{
    private Music music;
    public BallFakeGoalState(Level1 _level1, StateMachine _stateMachine, Music _music) : base(_level1, _stateMachine)
    {
        music = _music;

    }

    public override void Enter()
    {
        base.Enter();
        music.myAudioSource.PlayOneShot(music.myClip);
        rb.linearVelocity = new Vector2(0f, 0f);
        rb.position = new Vector2(-5f, 0f);

        stateMachine.ChangeState(level1.ballIdleState);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void Update()
    {
        base.Update();
    }
}
