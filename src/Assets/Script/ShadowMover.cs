/*
 * Controls the shadow character that acts only during shadow mode. In WaitingTime it is shrunk and
 * parked at (50, 50) with its jump state cleared. When GameWatcher.I.isShadow turns true, it moves
 * to the player's position and switches to ShadowingTime, where the a, d and w keys move it and
 * drive the animator. Turning shadow mode off sends it back to WaitingTime.
 */
using UnityEngine;

public class ShadowMover : MonoBehaviour
{
    public Rigidbody2D rb;
    public GameState State;
    public float Speed;
    public bool isJumping;
    public float JumpingSpeed;
    public float RealUp;
    public float Settingupnow;
    public float ShadowCounter;
    public Animator animator;

    public enum GameState
    {
        WaitingTime,
        ShadowingTime
    }
    void Start()
    {
        isJumping = false;
        JumpingSpeed = 1.1f;
        RealUp = 0.0f;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        Speed = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {
        case GameState.WaitingTime:
                transform.localScale = new Vector2(0.1f, 0.1f);
                // Parking repeats on every waiting frame. On the frame shadow mode starts, the
                // copy of the player's position below overrides it.
                transform.position = new Vector2(50f, 50f);
            rb.velocity = new Vector2(0.0f, 0.0f);
            JumpingSpeed = 0f;
            RealUp = 0.0f;
            isJumping = false;
            if (GameWatcher.I.isShadow == true)
            {
                transform.position = Playermove.I.transform.position;
                rb.velocity = new Vector2(0.0f, 0.0f);
                State = GameState.ShadowingTime;
            }
            break;
        case GameState.ShadowingTime:
            transform.localScale = new Vector2(1.5f, 1.5f);
            if (Mathf.Abs(rb.velocity.x) == 0.0f)
            {
                animator.SetBool("IsMove", false);
                animator.SetBool("IsIdle", true);
            }
            // A jump ends on the first frame where vertical velocity is exactly 0 while jumping,
            // or on touching an Oyuka-tagged collider. Both paths reset the jump speed and height
            // for the next jump.
            if (Mathf.Abs(rb.velocity.y) == 0.0f && isJumping)
            {
                isJumping = false;
                animator.SetBool("IsJumping", false);
                animator.SetBool("IsMove", true);
                JumpingSpeed = 1.1f;
                RealUp = 0;
            }
            if (Input.GetKey("a"))
            {
                // Horizontal moves are transform steps of Speed (0.1) per frame and leave the
                // rigidbody's velocity unchanged.
                transform.Translate(-Speed, 0, 0);
                if (!isJumping)
                {
                    animator.SetBool("IsMove", true);
                    animator.SetBool("IsIdle", false);
                }
                animator.SetBool("Right,or,Left", true);
            }
            if (Input.GetKey("d"))
            {
                transform.Translate(Speed, 0, 0);
                if (!isJumping)
                {
                    animator.SetBool("IsMove", true);
                    animator.SetBool("IsIdle", false);
                }
                animator.SetBool("Right,or,Left", false);
            }
            if (Input.GetKeyDown("w"))
            {
                // Floor treats any vertical speed in [0, 1) as grounded. A falling speed such as
                // -0.2 floors to -1 and blocks the jump.
                if (Mathf.Floor(rb.velocity.y) == 0.0f)
                {
                    JumpingSpeed = 1.1f;
                    animator.SetBool("IsMove", false);
                    animator.SetBool("IsIdle", false);
                    isJumping = true;
                }
            }
            if (isJumping)
            {
                // RealUp is the rise applied each frame. JumpingSpeed starts at 1.1 and drops by
                // 0.05 per frame, so it crosses 0 after 22 frames and is clamped at -0.7 from
                // frame 36. As a result RealUp grows, then shrinks, then turns into a fall that
                // keeps speeding up.
                RealUp += JumpingSpeed * Time.deltaTime;
                animator.SetBool("IsJumping", true);
                JumpingSpeed -= 0.05f;
                if (JumpingSpeed <= -0.7)
                {
                    JumpingSpeed = -0.7f;
                }
                transform.Translate(0, RealUp, 0);
            }
                if (GameWatcher.I.isShadow == false)
                {
                    State = GameState.WaitingTime;
                }
                break;
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Oyuka")
        {
            if (isJumping == true)
            {
                isJumping = false;
                animator.SetBool("IsJumping", false);
                animator.SetBool("IsMove", true);
                JumpingSpeed = 1.1f;
                RealUp = 0.0f;
            }

        }
    }
    private void OnTriggerEnter2D(Collider2D coll2)
    {
        if (coll2.gameObject.tag == "Portal")
        {
            // Touching a Portal moves the player to the shadow's spot. Both this case and touching
            // an ENEMY write 4.9 to GameWatcher.I.ShadowTime.
            Playermove.I.transform.position = transform.position;
            GameWatcher.I.ShadowTime = 4.9f;
        }
        if (coll2.gameObject.tag == "ENEMY")
        {
            GameWatcher.I.ShadowTime = 4.9f;
        }
    }
}
