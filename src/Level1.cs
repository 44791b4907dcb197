/*
 * Owns the ball's body, builds one instance of each state around a shared state machine, and
 * supplies the physics probes those states query. Awake creates the states, Start fetches the body
 * and enters idle, and each frame Update forwards to the current state. The probes cast rays for
 * ground and walls and overlap one box for dead platforms, goals and fake goals, differing only in
 * layer mask.
 */
using UnityEngine;


public class Level1 : MonoBehaviour
{
    protected BallState ballState;
    protected StateMachine stateMachine;
    public BallIdleState ballIdleState { get; private set; }
    public BallMoveState ballMoveState { get; private set; }
    public BallJumpState ballJumpState { get; private set; }
    public BallWallState ballWallState { get; private set; }
    public BallWallJumpState ballWallJumpState { get; private set; }
    public BallWinState ballWinState { get; private set; }
    public BallFakeGoalState ballFakeGoalState { get; private set; }

    [SerializeField] protected Transform groundCheck;
    [SerializeField] protected float groundCheckDistance;
    [SerializeField] protected LayerMask whatIsGround;

    [SerializeField] protected Transform wallCheck;
    [SerializeField] protected float wallCheckDistance;

    [SerializeField] protected Transform deadCheck;
    [SerializeField] protected Vector2 deadCheckDimension;
    [SerializeField] protected LayerMask whatIsDeadPlat;
    [SerializeField] protected LayerMask whatIsGoal;
    [SerializeField] protected LayerMask whatIsFakeGoal;

    /// <summary>
    /// Public, but Start overwrites it with this object's own Rigidbody2D.
    /// </summary>
    public Rigidbody2D rb;
    
    public ParticleSystem victoryEffectPrefab;
    public Music victoryMusic;
    public Music trolledMusic;
    public void Awake()
    {
        stateMachine = new StateMachine();

        ballIdleState = new BallIdleState(this, stateMachine);
        ballMoveState = new BallMoveState(this, stateMachine);
        ballJumpState = new BallJumpState(this, stateMachine);
        ballWallState = new BallWallState(this, stateMachine);
        ballWallJumpState = new BallWallJumpState(this, stateMachine);
        // The music references come from serialized fields, which are filled in before Awake runs.
        ballWinState = new BallWinState(this, stateMachine,victoryMusic);
        ballFakeGoalState = new BallFakeGoalState(this, stateMachine,trolledMusic);


    }

    
    private void Start()
    {

        // Must come before Initialize, since idle's Enter reads rb through BallState.Enter.
        rb = GetComponent<Rigidbody2D>();
        stateMachine.Initialize(ballIdleState);
    }

    
    private void Update()
    {
        // Start has run before the first Update, so currentState is set here.
        stateMachine.currentState.Update();
    }

    public virtual bool IsRightWallDetected()
    {
        // Walls use the ground layer mask, and both side rays start at wallCheck; the hit result
        // converts to true when a collider is struck.
        return Physics2D.Raycast(wallCheck.position, Vector2.right, wallCheckDistance, whatIsGround);

    }
    public virtual bool IsLeftWallDetected()
    {
        return Physics2D.Raycast(wallCheck.position, Vector2.left, wallCheckDistance, whatIsGround);

    }
    public virtual bool IsGroundDetected()
    {
        return Physics2D.Raycast(groundCheck.position, Vector2.down, groundCheckDistance, whatIsGround);

    }
    public virtual bool IsDeadPlatDetected()
    {
        // OverlapBox returns a collider or null, which converts to false; the box is unrotated.
        return Physics2D.OverlapBox(deadCheck.position, deadCheckDimension, 0, whatIsDeadPlat);

    }
    public virtual bool IsGoalDetected()
    {
        return Physics2D.OverlapBox(deadCheck.position, deadCheckDimension, 0, whatIsGoal);
    }
    public virtual bool IsFakeGoalDetected()
    {
        return Physics2D.OverlapBox(deadCheck.position, deadCheckDimension, 0, whatIsFakeGoal);
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Red marks the left wall ray, green the right one, blue the ground ray and cyan the
        // overlap box.
        Gizmos.DrawLine(wallCheck.position, new Vector3(wallCheck.position.x - wallCheckDistance, wallCheck.position.y));
        Gizmos.color = Color.green;
        Gizmos.DrawLine(wallCheck.position, new Vector3(wallCheck.position.x + wallCheckDistance, wallCheck.position.y));
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(groundCheck.position, new Vector3(groundCheck.position.x, groundCheck.position.y - groundCheckDistance));
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(deadCheck.position, deadCheckDimension);
    }
}
