/*
 * Runs the whole game flow as a per-frame state machine over State. The title state spawns effects
 * and waits for PushGamestart, which loads saved best times and progress and then moves to stage
 * selection. From stage selection, the StageSelect button leads to ReadyStage, which calls
 * StageManeger.StageCreate until it reports isFinish and then enters GameNow. GameNow keeps the
 * clock and the shadow timer running until isGoal, and EndStage records the time through
 * MemorizeTime and shows the Next and Retry buttons, whose handlers send play back to selection or
 * into the stage again. Unlock progress lives in LastedStage, which is saved under
 * "LastClearTime", while the shared singletons GamePose, StageManeger, MemorizeTime and Playermove
 * are read and changed along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameWatcher : MonoBehaviour
{
    public string[] Message = new string[12];
    public string[] StageTitleName = new string[12];
    /// <summary>
    /// Serihu is indexed by MNumber during play. The arrays of 12 are indexed by stage number, 0 to
    /// 11.
    /// </summary>
    public string[] Serihu = new string[42];
    public string[] ClearSerihu = new string[12];

    public float Minute;
    public float Trytime;

    public bool IsDemoPlay;

    /// <summary>
    /// Holds the value Trytime had on the previous GameNow frame.
    /// </summary>
    private float OldTry;
    public float MemoTime;
    public float OldMemo;

    public bool isShadow;

    public int MNumber;

    public float ShadowTime;
    public float EscapeTime;
    public GameObject dfassda;

    /// <summary>
    /// Upper limit in seconds for ShadowTime. GameNow resets it from TutrialPattarn every frame.
    /// </summary>
    public float FinishShadow;

    public enum GameState
    {
        GameTitle, //ゲームが立ち上がった時の状態
        StageSelect,
        ReadyStage,  //ゲームをスタートするときの状態
        GameNow, //ゲーム中の状態
        GameOver, //プレイヤーが沈んでしまったとき
        EndStage,
        ReadyForNext,
    }

    public int NowSelectStage;

    public int StageNumbers;

    private int KariNumber;
    /// <summary>
    /// Highest stage index the player may select. Stage selection keeps NowSelectStage within
    /// 0..LastedStage.
    /// </summary>
    public int LastedStage;

    public bool isGoal;
    public bool UnknownGoal;


    public int EffectCount;
    public int S_EffectCount;
    public float E_timer;

    public GameState State;

    private static GameWatcher _instance;
    public static GameWatcher I//Singleton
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

    public Text ShadowTimer;
    public Text PlayerMesseage;
    public Text StageNumber;
    public Text TryingTime;
    public Text YourScore;

    public Text TitleText;

    public Text TitleNotise;

    public Text VerText;

    public Text StageTitle;
    public Text StageOption;

    public Button GameStart;
    public Button GameStart2;
    public Button GameStart3;

    public Button NextStage;
    public Button RetryStage;
    public Button GameExit;

    public Button StageSelectL;
    public Button StageSelectR;
    public Button SelectStage;
    public Button FirstStage;

    public Image TitleBackGround;
    public Image MessagePanel;

    public bool PushedButton;
    public bool Selectedstage;
    public bool Gamestarting;
    public int TryCounter;


    public GameObject Effect1;
    public GameObject Effect2;


    public GameObject SStage;


    public int TutrialPattarn;

    /// <summary>
    /// Registers this object as the shared instance that GamePose and other scripts reach through
    /// I.
    /// </summary>
    void Awake()
    {
        if (_instance != this)
        {
            _instance = this;
        }
    }

    private AudioSource audioSource;
    public AudioClip audioClip1;
    public AudioClip audioClip2;
    public AudioClip audioClip3;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an AudioSource on the same GameObject. audioClip1 plays on the title screen,
        // audioClip2 on start or next, and audioClip3 while a stage is being prepared.
        audioSource = this.gameObject.GetComponent<AudioSource>();

        this.PlayerMesseage.text = "";
        isShadow = false;
        FinishShadow = 5f;
        TutrialPattarn = 0;
        Minute = 0f;
        KariNumber = 0;
        MNumber = 0;
        Trytime = 0f;
        OldTry = 0f;
        ShadowTime = 0f;
        EscapeTime = 0f;
        StageNumbers = 0;
        // Progress is read here and again in SystemLoad when the game starts.
        LastedStage = PlayerPrefs.GetInt("LastClearTime", 0);
        MessagePanel.gameObject.SetActive(false);


        NowSelectStage = 0;

        PushedButton = false;
        Selectedstage = false;
        Gamestarting = false;

        audioSource.clip = audioClip1;
        audioSource.Play();

        UnknownGoal = false;
    }

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {

            case GameState.GameTitle:
                // E_timer is reset to 0.1 rather than 0, so after the first spawn a new effect
                // appears roughly every 0.05 s. EffectCount only grows here, so spawning stops
                // after 46 effects until the scene reloads.
                E_timer += Time.deltaTime;
                if (E_timer >= 0.15f && EffectCount <= 45)
                {

                    // The integer Range excludes its upper bound, so the result is 0 or 1. A 1
                    // spawns Effect1 at the origin and a 0 spawns Effect2 at y=10.
                    int whichEffect = Random.Range(0, 2);

                    if (whichEffect >= 1)
                    {
                        Instantiate(Effect1, new Vector3(0f, 0f, 0f), Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(Effect2, new Vector3(0f, 10f, 0f), Quaternion.identity);

                    }
                    EffectCount++;
                    E_timer = 0.1f;
                }

                this.TryingTime.text = ("");
                this.PlayerMesseage.text = ("");
                this.ShadowTimer.text = ("");
                this.StageNumber.text = ("");
                this.YourScore.text = ("");
                this.StageOption.text = ("");
                this.StageTitle.text = ("");
                this.TitleText.text = ("");
                this.TitleNotise.text = ("「ある実験」のための設備から、特殊な力を用いて脱出せよ！");
                this.VerText.text = ("Ver:0.6.0(展示版)");



                // Hides the start button every frame while the pause panel is open, so the two
                // cannot overlap.
                if (GamePose.I.PosePanel.gameObject.activeSelf == true)
                {
                    this.GameStart.gameObject.SetActive(false);
                }
                else
                {
                    this.GameStart.gameObject.SetActive(true);//true
                }


                this.MessagePanel.gameObject.SetActive(false);
                Playermove.I.State = Playermove.GameState.StandbyTime;
                break;


            case GameState.StageSelect:

                this.TryingTime.text = ("");
                this.ShadowTimer.text = ("");
                this.StageNumber.text = ("");
                this.YourScore.text = ("");
                PlayerMesseage.text = ("");
                this.StageOption.text = ("");
                this.StageTitle.text = ("");
                this.Minute = 0f;
                this.OldMemo = 0;
                this.MemoTime = 0;
                this.Trytime = 0f;
                this.isGoal = false;

                TitleBackGround.gameObject.SetActive(true);
                MessagePanel.gameObject.SetActive(false);



                Gamestarting = false;
                UnknownGoal = false;
                PushedButton = false;
                Playermove.I.State = Playermove.GameState.StandbyTime;

                // Indexes outside 0..11 would overrun the 12-entry arrays, so placeholder text is
                // shown instead.
                if (NowSelectStage <= -1 || NowSelectStage >= 12)
                {
                    this.StageTitle.text = ("MissingNumber.");
                    this.StageOption.text = ("MissingNumber.");
                }
                else
                {
                    // Ceil rounds up, so a stored 2.3 seconds is shown as 3.
                    TitleNotise.text = ("現在のベストタイム:" + Mathf.Ceil(MemorizeTime.I.Minute2[NowSelectStage]) + "分" + Mathf.Ceil(MemorizeTime.I.Second2[NowSelectStage]) + "秒");
                    this.StageOption.text = (Message[NowSelectStage]);
                    this.StageTitle.text = (StageTitleName[NowSelectStage]);
                }

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    //ゲームをリセットします
                    PlayerPrefs.Save();
                    SystemReset();
                }

                StageSelectL.gameObject.SetActive(true);
                StageSelectR.gameObject.SetActive(true);
                SelectStage.gameObject.SetActive(true);
                FirstStage.gameObject.SetActive(true);


                // SSL can push the index past the unlocked range, and this undoes it on the next
                // frame. For example, with LastedStage 3 an index of 4 returns to 3. The >=13
                // branch is only reached when LastedStage is 12 or more.
                if (NowSelectStage >= LastedStage + 1)
                {
                    NowSelectStage--;
                }
                else if (NowSelectStage >= 13)
                {
                    NowSelectStage = 0;
                }


                // Stepping below 0 with SSR wraps the index to the highest unlocked stage.
                if (NowSelectStage <= -1)
                {
                    NowSelectStage = LastedStage;
                }

                // SSL raises the index, so this button is disabled once the top unlocked stage is
                // selected.
                if (NowSelectStage == LastedStage)
                {
                    StageSelectL.interactable = false;
                }
                else
                {
                    StageSelectL.interactable = true;
                }



                if (Selectedstage == true)
                {
                    StageSelectL.gameObject.SetActive(false);
                    StageSelectR.gameObject.SetActive(false);
                    SelectStage.gameObject.SetActive(false);
                    FirstStage.gameObject.SetActive(false);

                    TitleBackGround.gameObject.SetActive(false);
                    TitleNotise.text = "";
                    State = GameState.ReadyStage;
                }
                break;


            case GameState.ReadyStage:
                // This case runs every frame until StageManeger reports isFinish. Each waiting
                // frame restarts audioClip3 and calls StageCreate again.
                StageNumbers = NowSelectStage;
                audioSource.clip = audioClip3;
                audioSource.Play();
                StageManeger.I.StageCreate();
                this.StageOption.text = ("");
                this.StageTitle.text = ("");
                if (StageManeger.I.isFinish == true)
                {
                    this.Trytime = 0f;
                    this.OldMemo = 0;
                    this.MemoTime = 0;
                    State = GameState.GameNow;
                }
                break;

            case GameState.GameNow:

                // Sets the shadow limit from TutrialPattarn: patterns 0 and 1 give 0 s, 2 gives 3
                // s and 3 gives 5 s. Any other value keeps the previous limit, which Start sets to
                // 5.
                if (TutrialPattarn == 0)
                    FinishShadow = 0;
                if (TutrialPattarn == 1)
                    FinishShadow = 0;
                if (TutrialPattarn == 2)
                    FinishShadow = 3f;
                if (TutrialPattarn == 3)
                    FinishShadow = 5f;
                // The "00" format pads and rounds, so Minute 1 with Trytime 5.7 shows "01m06s".
                this.TryingTime.text = ("TryTime:" + Minute.ToString("00") + "m" + Trytime.ToString("00") + "s");
                this.ShadowTimer.text = ("Shadowing Time:" + Mathf.Floor(ShadowTime));
                this.StageNumber.text = ("Stage:" + (StageNumbers + 1));
                this.YourScore.text = ("Score:" + this.YourScore);
                Trytime += Time.deltaTime;
                MemoTime += Time.deltaTime;


                PlayerMesseage.text = (Serihu[MNumber]);
                MessagePanel.gameObject.SetActive(true);


                // Rolls seconds into minutes, so a Trytime of 60.02 becomes 0.02 and Minute goes
                // up by 1.
                if (Trytime != OldTry)
                {
                    if (Trytime >= 60)
                    {
                        Trytime -= 60;
                        Minute += 1;
                    }

                }


                // While isShadow is set, ShadowTime counts up until it reaches FinishShadow, and
                // then both are cleared. With a limit of 0, the first frame adds deltaTime and the
                // second check ends the shadow in that same frame.
                if (isShadow == true && ShadowTime <= FinishShadow)
                {
                    ShadowTime += Time.deltaTime;
                }

                if (isShadow == true && ShadowTime >= FinishShadow)
                {
                    isShadow = false;
                    ShadowTime = 0f;
                }



                // Leaving the switch here skips the OldTry update and the Escape handling for this
                // frame.
                if (isGoal == true)
                {
                    State = GameState.EndStage;
                    break;
                }

                OldTry = Trytime;

                // EscapeTime only accumulates and is not cleared when the key is released, so 5 s
                // of total holding in demo mode ends the stage through SuperStageStriker. The
                // first press also opens the pause panel through the check below.
                if (IsDemoPlay == true && Input.GetKey(KeyCode.Escape))
                {
                    EscapeTime += Time.deltaTime;

                    if (EscapeTime >= 5f)
                    {
                        SuperStageStriker();
                        UnknownGoal = true;
                    }
                }

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    GamePose.I.PosePanel.gameObject.SetActive(true);
                }

                break;

            case GameState.EndStage:

                // EndStage runs every frame, so Memorized is called on each frame until the state
                // changes.
                MemorizeTime.I.Memorized();

                this.TryingTime.text = ("");
                this.ShadowTimer.text = ("");
                this.StageNumber.text = ("");
                this.YourScore.text = ("");
                TitleText.text = ("StageClear!");
                TitleNotise.text = ("あなたがステージから脱出するのに" + Minute.ToString("00") + "分" + (Trytime.ToString("00") + "秒かかりました。"));
                PlayerMesseage.text = (ClearSerihu[StageNumbers]);

                NextStage.gameObject.SetActive(true);
                RetryStage.gameObject.SetActive(true);
                TitleBackGround.gameObject.SetActive(true);

                StageManeger.I.isFinish = false;
                Playermove.I.State = Playermove.GameState.StandbyTime;


                // If PushedButton is true while still in EndStage, one more stage is unlocked, 6
                // is capped back to 5, the result is saved and play returns to selection.
                if (PushedButton == true)
                {
                    LastedStage++;


                    if (LastedStage == 6)
                    {
                        LastedStage = 5;
                    }

                    PlayerPrefs.SetInt("LastClearTime", LastedStage);
                    PlayerPrefs.Save();
                    State = GameState.StageSelect;
                }


                break;
            case GameState.GameOver:
                break;
            case GameState.ReadyForNext:
                break;
        }
    }

    /// <summary>
    /// Handler for the title start button. SystemLoad runs first so that stage selection shows the
    /// saved best times and the unlock level.
    /// </summary>
    public void PushGamestart()
    {
        TitleText.text = ("");
        TitleNotise.text = ("");
        this.VerText.text = ("Ver:0.6.0(展示版)");

        SystemLoad();
        audioSource.clip = audioClip2;
        audioSource.Play();
        GameStart.gameObject.SetActive(false);
        GameStart2.gameObject.SetActive(false);
        GameStart3.gameObject.SetActive(false);
        Gamestarting = true;
        State = GameState.StageSelect;
    }

    /// <summary>
    /// Handler for the Next button. A stage is unlocked only when the cleared stage is the highest
    /// one unlocked: with LastedStage 2, clearing stage 2 gives 3, while replaying stage 0 leaves
    /// it at 2. The caps turn 12 into 11 and 8 into 7, so clearing stage 7 keeps LastedStage at 7.
    /// </summary>
    public void NextStages()
    {
        Selectedstage = false;
        TitleText.text = ("");
        TitleNotise.text = ("");
        Minute = 0f;
        this.VerText.text = ("Ver:0.6.0(展示版)");
        StageManeger.I.isFinish = false;

        NextStage.gameObject.SetActive(false);
        RetryStage.gameObject.SetActive(false);



        if (LastedStage == StageNumbers)
        {
            LastedStage++;
        }

        if (LastedStage == 12)
        {
            LastedStage = 11;
        }

        if (LastedStage == 8)
        {
            LastedStage = 7;
        }

        isGoal = false;
        PlayerPrefs.SetInt("LastClearTime", LastedStage);
        PlayerPrefs.Save();

        audioSource.clip = audioClip2;
        audioSource.Play();
        State = GameState.StageSelect;
        PushedButton = true;
    }

    /// <summary>
    /// Rebuilds the current stage at once. The clock is reset and GameNow entered only if
    /// StageCreate finished within this call; otherwise State is left unchanged.
    /// </summary>
    public void Retry()
    {
        this.StageOption.text = ("");
        this.StageTitle.text = ("");
        this.TitleText.text = ("");
        this.TitleNotise.text = ("");

        NextStage.gameObject.SetActive(false);
        RetryStage.gameObject.SetActive(false);
        TitleBackGround.gameObject.SetActive(false);


        isGoal = false;
        StageManeger.I.isFinish = false;

        StageManeger.I.StageCreate();

        if (StageManeger.I.isFinish == true)
        {
            this.Minute = 0f;
            this.Trytime = 0f;
            this.OldMemo = 0;
            this.MemoTime = 0;
            State = GameState.GameNow;
        }

    }

    /// <summary>
    /// Destroys the first object tagged "Stage", restores HP to 3 and builds the stage again.
    /// Unlike Retry, it keeps the running clock.
    /// </summary>
    public void Reborn()
    {
        Playermove.I.State = Playermove.GameState.StandbyTime;
        SStage = GameObject.FindGameObjectWithTag("Stage");
        if (SStage != null)
        {
            Destroy(SStage.gameObject, 0f);
        }


        isGoal = false;
        StageManeger.I.isFinish = false;
        Playermove.I.HP = 3;
        StageManeger.I.StageCreate();


        if (StageManeger.I.isFinish == true)
        {
            State = GameState.GameNow;
        }
    }

    /// <summary>
    /// Sets the flag that the StageSelect case picks up on its next frame to move to ReadyStage.
    /// </summary>
    public void StageSelect()
    {
        Selectedstage = true;
    }

    /// <summary>
    /// Changes the index without bounds. The StageSelect case clamps or wraps it on the next frame.
    /// </summary>
    public void SSL()
    {
        NowSelectStage += 1;
    }

    public void SSR()
    {
        NowSelectStage -= 1;
    }




    /// <summary>
    /// Forces a stage clear. Minute is set to 1440 before Memorized records the time, and then the
    /// same reset as NextStages runs but without raising LastedStage or saving it. The caps turn 12
    /// into 11 and 6 into 5, and Minute ends at 0.
    /// </summary>
    public void SuperStageStriker()
    {

        Minute = 1440;


        MemorizeTime.I.Memorized();

        this.TryingTime.text = ("");
        this.ShadowTimer.text = ("");
        this.StageNumber.text = ("");
        this.YourScore.text = ("");
        TitleText.text = ("StageClear!");
        TitleNotise.text = ("あなたがステージから脱出するのに" + Minute.ToString("00") + "分" + (Trytime.ToString("00") + "秒かかりました。"));
        PlayerMesseage.text = (ClearSerihu[StageNumbers]);

        NextStage.gameObject.SetActive(true);
        RetryStage.gameObject.SetActive(true);
        TitleBackGround.gameObject.SetActive(true);

        StageManeger.I.isFinish = false;
        Playermove.I.State = Playermove.GameState.StandbyTime;


        Selectedstage = false;
        TitleText.text = ("");
        TitleNotise.text = ("");
        Minute = 0f;
        this.VerText.text = ("Ver:0.6.0(展示版)");
        StageManeger.I.isFinish = false;

        NextStage.gameObject.SetActive(false);
        RetryStage.gameObject.SetActive(false);



        if (LastedStage == 12)
        {
            LastedStage = 11;
        }

        if (LastedStage == 6)
        {
            LastedStage = 5;
        }

        isGoal = false;
        audioSource.clip = audioClip2;
        audioSource.Play();
        State = GameState.StageSelect;
        PushedButton = true;



        if (PushedButton == true)
        {
            if (LastedStage == 6)
            {
                LastedStage = 5;
            }

            // Clearing EscapeTime means the next skip needs another full 5 s hold.
            EscapeTime = 0f;
            Playermove.I.NoCtrlTime = 0f;
            State = GameState.StageSelect;
        }
    }

    /// <summary>
    /// For each stage index, reads the real time, minutes and seconds, falling back to
    /// MemorizeTime's Def_ arrays when a key is missing. MemorizeTime's arrays must be at least as
    /// long as StageManeger.I.Stage.
    /// </summary>
    public void SystemLoad()
    {
        for (int i = 0; i < StageManeger.I.Stage.Length; i++)
        {
            Debug.Log(i + ":" + StageManeger.I.Stage.Length);

            MemorizeTime.I.RealTime[i] = PlayerPrefs.GetFloat("Stage_Real_" + i, MemorizeTime.I.Def_RealTime[i]);
            MemorizeTime.I.Minute2[i] = PlayerPrefs.GetFloat("Stage_Minute_" + i, MemorizeTime.I.Def_Minute2[i]);
            MemorizeTime.I.Second2[i] = PlayerPrefs.GetFloat("Stage_Second_" + i, MemorizeTime.I.Def_Second2[i]);

        }

        LastedStage = PlayerPrefs.GetInt("LastClearTime", 0);
    }


    /// <summary>
    /// Loading scene 0 creates fresh objects, so every Start runs again and all runtime state
    /// returns to its defaults.
    /// </summary>
    public void SystemReset()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Opens the pause panel and hides the start button. GamePose.Gamesetting2 reverses this.
    /// </summary>
    public void Gamesetting()
    {
        GamePose.I.PosePanel.gameObject.SetActive(true);
        GameStart.gameObject.SetActive(false);
    }

    public void GameQuit()
    {
        Application.Quit();
    }
}
