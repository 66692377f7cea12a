/*
 * Drives the player each frame through three states. Normal play reads keys for walking, jumping,
 * a held reset and entry into the shadow layer. WaitingTime keeps the player dimmed on the back
 * layer until GameWatcher.I.isShadow goes false. StandbyTime parks the player off-screen until
 * StageManeger.I.isFinish, then places it at the stage start. Falling, enemy triggers or the reset
 * key lower HP, and at zero it spawns Prefab and calls GameWatcher.I.Reborn().
 */
using UnityEngine;

public class Playermove : MonoBehaviour
{
    public Rigidbody2D rb;
    public GameObject Prefab;
    public int HP;
    public bool isTime;
    /// <summary>
    /// Seconds q has been held without release in normal play; two seconds triggers a reset, and
    /// letting go sets it back to 0.
    /// </summary>
    public float TimeTime;
    public AudioClip audioClip1;
    public AudioClip audioClip2;
    public AudioClip audioClip3;
    AudioSource audioSource;
    /// <summary>
    /// Grows every NormalTime frame and is zeroed by the walk, jump and q keys, so it measures time
    /// since the last of those inputs.
    /// </summary>
    public float NoCtrlTime;
    /// <summary>
    /// Seconds of hit immunity left after an enemy touch; enemy hits are ignored while it is above
    /// 0.
    /// </summary>
    public float muteki;
    private static Playermove _instance;

    public static Playermove I
    {
        get
        {
            if (_instance == null)
            {
                _instance = null;
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != this)
        {
            _instance = this;
        }
    }
    void Start()
    {
        isJumping = false;
        JumpingSpeed = 1.1f;
        RealUp = 0.0f;
        HP = 3;
        isTime = false;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        SpRe = GetComponent<SpriteRenderer>();
        // Speed is a fixed distance per frame passed to Translate, not scaled by deltaTime, so
        // walking pace follows frame rate: 0.1 per frame at 60 fps is 6 units per second.
        Speed = 0.1f;
        intoShadow = 0.0f;
        audioSource = this.gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {

            default:
                break;

            case GameState.NormalTime:
                // Immunity counts down only here, so while in WaitingTime or StandbyTime the
                // remaining immunity is kept.
                if (muteki > 0)
                {
                    SpRe.color = new Color(1, 1, 1, 0.5f);
                    muteki -= Time.deltaTime;
                }
                // At y = -8 or lower one HP is lost in every frame the player stays there;
                // reaching 0 spawns Prefab at the current position and hands the restart to
                // GameWatcher.
                if (transform.position.y <= -8f)
                {
                    HP -= 1;
                    if (HP <= 0)
                    {
                        Instantiate(Prefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                        GameWatcher.I.Reborn();
                    }
                }
                NoCtrlTime += Time.deltaTime;
                // Normal play pins the player to z = 0 at scale 1.5, undoing the z = 2 and 0.97
                // scale applied while waiting in the shadow layer.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                transform.localScale = new Vector2(1.5f, 1.5f);
                Debug.Log(Mathf.Abs(rb.velocity.y));
                SpRe.color = new Color(1, 1, 1, 1f);
                if (Mathf.Abs(rb.velocity.x) == 0.0f)
                {
                    animator.SetBool("IsMove", false);
                    animator.SetBool("IsIdle", true);
                }
                // A landing is taken as exactly zero vertical velocity during a jump; it ends the
                // jump and restores the starting jump values.
                if (Mathf.Abs(rb.velocity.y) == 0.0f && isJumping)
                {
                    isJumping = false;
                    animator.SetBool("IsJumping", false);
                    animator.SetBool("IsMove", true);
                    JumpingSpeed = 1.1f;
                    RealUp = 0;
                }
                // ConType 1 uses a, d and w, ConType 2 below uses the arrow keys, both use q for
                // the reset, and any other ConType reads no movement keys.
                if (GamePose.I.ConType == 1)
                {
                    if (Input.GetKey("a"))
                    {
                        NoCtrlTime = 0;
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
                        NoCtrlTime = 0;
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
                        NoCtrlTime = 0;
                        // Jumping unlocks once GameWatcher.I.TutrialPattarn is 1 or more.
                        if (GameWatcher.I.TutrialPattarn >= 1)
                        {
                            // Mathf.Floor allows a jump only while vertical velocity is in [0, 1):
                            // 0.5 floors to 0 and jumps, -0.2 floors to -1 and is refused.
                            if (Mathf.Floor(rb.velocity.y) == 0.0f)
                            {
                                animator.SetBool("IsMove", false);
                                animator.SetBool("IsIdle", false);
                                JumpingSpeed = 1.1f;
                                RealUp = 0.0f;
                                isJumping = true;
                                audioSource.clip = audioClip2;
                                audioSource.Play();
                            }
                        }

                    }
                    // Holding q for two seconds, about 120 frames at 60 fps, forces HP to 0 and
                    // restarts through Reborn.
                    if (Input.GetKey("q"))
                    {
                        NoCtrlTime = 0;
                        TimeTime += Time.deltaTime;
                        if (TimeTime >= 2)
                        {
                            HP = 0;
                            if (HP <= 0)
                            {
                                TimeTime = 0;
                                Instantiate(Prefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                                GameWatcher.I.Reborn();
                            }
                        }
                    }
                    else
                    {
                        TimeTime = 0;
                    }
                }
                if (GamePose.I.ConType == 2)
                {
                    if (Input.GetKey("left"))
                    {
                        NoCtrlTime = 0;
                        transform.Translate(-Speed, 0, 0);
                        if (!isJumping)
                        {
                            animator.SetBool("IsMove", true);
                            animator.SetBool("IsIdle", false);
                        }
                        animator.SetBool("Right,or,Left", true);
                    }
                    if (Input.GetKey("right"))
                    {
                        NoCtrlTime = 0;
                        transform.Translate(Speed, 0, 0);
                        if (!isJumping)
                        {
                            animator.SetBool("IsMove", true);
                            animator.SetBool("IsIdle", false);
                        }
                        animator.SetBool("Right,or,Left", false);
                    }
                    if (Input.GetKeyDown("up"))
                    {
                        NoCtrlTime = 0;
                        if (GameWatcher.I.TutrialPattarn >= 1)
                        {
                            if (Mathf.Floor(rb.velocity.y) == 0.0f)
                            {
                                animator.SetBool("IsMove", false);
                                animator.SetBool("IsIdle", false);
                                JumpingSpeed = 1.1f;
                                RealUp = 0.0f;
                                isJumping = true;
                                audioSource.clip = audioClip2;
                                audioSource.Play();
                            }
                        }


                    }
                    if (Input.GetKey("q"))
                    {
                        NoCtrlTime = 0;
                        TimeTime += Time.deltaTime;
                        if (TimeTime >= 2)
                        {
                            HP = 0;
                            if (HP <= 0)
                            {
                                TimeTime = 0;
                                Instantiate(Prefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                                GameWatcher.I.Reborn();
                            }
                        }
                    }
                    else
                    {
                        TimeTime = 0;
                    }
                }
                // The jump is applied by hand, not by Rigidbody2D force: RealUp grows by
                // JumpingSpeed times deltaTime and the player moves up by RealUp each frame, while
                // JumpingSpeed drops 0.05 per frame. From 1.1 it reaches 0 after 22 frames, so
                // RealUp peaks there and then shrinks; the drop is per frame, so the jump's shape
                // depends on frame rate.
                if (isJumping)
                {
                    RealUp += JumpingSpeed * Time.deltaTime;
                    animator.SetBool("IsJumping", true);
                    JumpingSpeed -= 0.05f;
                    transform.Translate(0, RealUp, 0);
                }
                if (GamePose.I.ConType == 1)
                {
                    // Holding s (down for ConType 2) for half a second, with
                    // CheckProgram.I.IsMaibotu false and TutrialPattarn at least 2, turns on
                    // shadow mode and moves the player to WaitingTime.
                    if (Input.GetKey("s") && CheckProgram.I.IsMaibotu == false && GameWatcher.I.TutrialPattarn >= 2)
                    {
                        intoShadow += Time.deltaTime;
                        if (intoShadow >= 0.5f)
                        {
                            GameWatcher.I.isShadow = true;
                            State = GameState.WaitingTime;
                            audioSource.clip = audioClip3;
                            audioSource.Play();
                        }
                        else
                        {
                            // Before the half second is reached, an EndStage state in GameWatcher
                            // sends the player to StandbyTime instead.
                            if (GameWatcher.I.State == GameWatcher.GameState.EndStage)
                            {
                                State = GameState.StandbyTime;
                            }
                            else
                            {
                                isTime = false;
                            }
                        }
                    }
                    else
                    {
                        intoShadow = 0;
                    }
                }
                if (GamePose.I.ConType == 2)
                {
                    if (Input.GetKey("down") && CheckProgram.I.IsMaibotu == false && GameWatcher.I.TutrialPattarn >= 2)
                    {
                        intoShadow += Time.deltaTime;
                        if (intoShadow >= 0.5f)
                        {
                            GameWatcher.I.isShadow = true;
                            State = GameState.WaitingTime;
                            audioSource.clip = audioClip3;
                            audioSource.Play();
                        }
                        else
                        {
                            if (GameWatcher.I.State == GameWatcher.GameState.EndStage)
                            {
                                State = GameState.StandbyTime;
                            }
                            else
                            {
                                isTime = false;
                            }
                        }
                    }
                    else
                    {
                        intoShadow = 0;
                    }
                }
                break;
            case GameState.WaitingTime:
                // WaitingTime gives the player the back-layer look (half alpha, 0.97 scale, z = 2)
                // that shadow objects use, and returns to NormalTime only once
                // GameWatcher.I.isShadow is cleared elsewhere.
                intoShadow = 0;
                SpRe.color = new Color(1, 1, 1, 0.5f);
                transform.localScale = new Vector2(0.97f, 0.97f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2);
                if (GameWatcher.I.isShadow == false)
                {
                    State = GameState.NormalTime;
                }
                break;
            case GameState.StandbyTime:
                SpRe.color = new Color(1, 1, 1, 0f);
                // Standby hides the sprite and parks the body at (100, 100) with zero velocity.
                transform.position = new Vector3(100f, 100f, 2);
                rb.velocity = new Vector2(0f, 0f);
                if (StageManeger.I.isFinish == true)
                {
                    // posX and posY are indexed by GameWatcher.I.StageNumbers, so both arrays need
                    // an entry for every stage number used.
                    transform.position = new Vector3(StageManeger.I.posX[GameWatcher.I.StageNumbers], StageManeger.I.posY[GameWatcher.I.StageNumbers], 0);
                    SpRe.color = new Color(1, 1, 1, 1);
                    State = GameState.NormalTime;
                }
                break;
        }
    }
    public GameState State;
    public float Speed;
    public bool isJumping;
    public float intoShadow;
    public float JumpingSpeed;
    public float RealUp;
    public float Settingupnow;
    public Animator animator;
    public SpriteRenderer SpRe;

    public enum GameState
    {
        WaitingTime,
        NormalTime,
        StandbyTime
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {

    }
    private void OnTriggerEnter2D(Collider2D coll2)
    {
        // A Goal trigger only sets GameWatcher.I.isGoal; nothing here clears it.
        if (coll2.gameObject.tag == "Goal")
        {

            if (GameWatcher.I.isGoal == false)
            {
                GameWatcher.I.isGoal = true;
            }

        }
        if (coll2.gameObject.tag == "ENEMY")
        {
            // An enemy touch outside immunity removes one HP, grants one second of immunity and
            // spawns Prefab; on the fatal hit Prefab is spawned a second time before Reborn.
            if(muteki <= 0)
            {
                HP -= 1;
                muteki = 1.0f;
                Instantiate(Prefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                if (HP <= 0)
                {
                    Instantiate(Prefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
                    GameWatcher.I.Reborn();
                }
            }
        }
    }
}
