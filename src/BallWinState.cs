using UnityEngine;

public class BallWinState : BallState
{
    private Music music;

    private bool alreadyWon;
    private ParticleSystem victoryEffect;
    private float winTimer;
    private Vector3 originalScale;
    private Quaternion originalRotation;

    public BallWinState(Level1 _level1, StateMachine _stateMachine,Music _music) : base(_level1, _stateMachine)
    {
        music = _music;
    }

    public override void Enter()
    {
        base.Enter();

        // The pinned ball keeps overlapping the goal, so base Update re-enters this state each
        // frame. This flag stops the setup and the effect from repeating until the sequence ends.
        if (!alreadyWon)
        {
            alreadyWon = true;
            winTimer = 0;
            originalScale = rb.transform.localScale;
            originalRotation = rb.transform.rotation;
            victoryEffect = Object.Instantiate(level1.victoryEffectPrefab, new Vector2(-94.92f,-22.5f), Quaternion.identity);
        }
    }

    public override void Exit()
    {

        base.Exit();
    }

    public override void Update()
    {
        base.Update();
        winTimer += Time.deltaTime;
        // The ball is pinned and gravity is off, so only the spin and the growth are visible.
        rb.position = new Vector2(-94.62f, -27.5f);
        rb.gravityScale = 0;
        rb.transform.Rotate(Vector3.forward * 720 * Time.deltaTime);

        // The scale is 1 + t²/8: ×3 at 4 s and ×9 at 8 s.
        float scaleFactor = 1f + (winTimer / 8f) * winTimer;
        rb.transform.localScale = originalScale * scaleFactor;

        // Gravity is reset to a fixed 3, not to the value it had before the win. The ball goes back
        // to spawn, off the goal, so play continues and a later win celebrates again.
        if (winTimer >= 8.1f)
        {
            alreadyWon = false;
            rb.position = new Vector2(-5f, 0f);
            rb.transform.localScale = originalScale;
            rb.transform.rotation = originalRotation;
            rb.gravityScale = 3f;
            rb.transform.rotation=Quaternion.identity;
            stateMachine.ChangeState(level1.ballIdleState);

        }
    }
}
