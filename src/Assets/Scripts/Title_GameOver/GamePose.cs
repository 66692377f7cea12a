using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePose : MonoBehaviour
{
    public Toggle[] ControlSet = new Toggle[2];
    public bool ConType1;
    public bool ConType2;

    public int ConType;

    private static GamePose _instance;
    /// <summary>
    /// Returns the instance registered in Awake. It stays null until some GamePose has run Awake.
    /// </summary>
    public static GamePose I//Singleton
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
    /// <summary>
    /// The latest GamePose to wake becomes the shared instance. GameWatcher reads PosePanel through
    /// I, so this object must exist in the scene before GameWatcher's Update runs.
    /// </summary>
    void Awake()
    {
        if (_instance != this)
        {
            _instance = this;
        }
    }

    public AudioMixer audiomixer;

    public float MasterVol;
    public float MasterBGM;
    public float MasterSE;

    public Button[] SysButton = new Button[4];
    public Slider[] SoundComporser = new Slider[3];
    // Start is called before the first frame update
    void Start()
    {
        PosePanel.gameObject.SetActive(false);
        // Defaults to 1 when no control type has been saved.
        ConType = PlayerPrefs.GetInt("Contype", 1);


        // Each level falls back to 0f when its key is absent, for example after a DeleteAll reset.
        MasterVol = PlayerPrefs.GetFloat("MasterVol", 0f);
        MasterBGM = PlayerPrefs.GetFloat("MasterBGM", 0f);
        MasterSE = PlayerPrefs.GetFloat("MasterSE", 0f);

        // These strings must match the exposed parameter names on the mixer asset. SetMaster,
        // SetBGM and SetSE write to the same names.
        audiomixer.SetFloat("MasterSound", MasterVol);
        audiomixer.SetFloat("BGM", MasterBGM);
        audiomixer.SetFloat("SE", MasterSE);

        //設定初期化
        this.SoundComporser[0].value = MasterVol;
        this.SoundComporser[1].value = MasterBGM;
        this.SoundComporser[2].value = MasterSE;
    }
    // Update is called once per frame
    void Update()
    {
        // System buttons 0 and 1 are only reachable from the title screen and are re-hidden every
        // frame in any other state.
        if (GameWatcher.I.State != GameWatcher.GameState.GameTitle)
        {
            SysButton[0].gameObject.SetActive(false);
            SysButton[1].gameObject.SetActive(false);
        }
        else if (GameWatcher.I.State == GameWatcher.GameState.GameTitle)
        {
            SysButton[0].gameObject.SetActive(true);
            SysButton[1].gameObject.SetActive(true);
        }

        // ConType2 is checked second, so it wins if both flags are set. SSSSSS and SSSSSS2 keep at
        // most one of them true.
        if (ConType1 == true)
        {
            ConType = 1;
        }

        if (ConType2 == true)
        {
            ConType = 2;
        }

    }

    /// <summary>
    /// Selected acts as a command code from the UI buttons: 1 clears the stored stage times, 2
    /// wipes all saved data and restarts, 3 saves the control type, and 4 closes the panel. Any
    /// other value does nothing.
    /// </summary>
    public void ButtonSetting(int Selected)
    {
        if (Selected == 1)
        {
            // The key suffix is the stage index, giving for example "Stage_Real_0" up to Length-1.
            // These are the same keys that GameWatcher.SystemLoad reads back.
            for (int i = 0; i < StageManeger.I.Stage.Length; i++)
            {
                Debug.Log(i + ":" + StageManeger.I.Stage.Length);

                PlayerPrefs.DeleteKey("Stage_Real_" + i);
                PlayerPrefs.DeleteKey("Stage_Minute_" + i);
                PlayerPrefs.DeleteKey("Stage_Second_" + i);
                PlayerPrefs.Save();
            }
        }

        if (Selected == 2)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            // Reloading scene 0 makes every component run Start again against the now-empty prefs,
            // so progress falls back to stage 0.
            GameWatcher.I.SystemReset();
        }

        if (Selected == 3)
        {
            // ConType is written to disk only here. A toggle change that is not followed by this
            // button is lost on restart.
            PlayerPrefs.SetInt("Contype", ConType);
            PlayerPrefs.Save();
        }

        if (Selected == 4)
        {
            PosePanel.gameObject.SetActive(false);
            if (GameWatcher.I.State == GameWatcher.GameState.GameTitle)
            {
                GameWatcher.I.GameStart.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The slider value goes straight to the mixer and to PlayerPrefs without Save. It reaches disk
    /// on the next PlayerPrefs.Save call anywhere or when the application quits.
    /// </summary>
    public void SetMaster(float volume)
    {
        audiomixer.SetFloat("MasterSound", volume);
        PlayerPrefs.SetFloat("MasterVol", volume);
    }

    public void SetBGM(float volume)
    {
        audiomixer.SetFloat("BGM", volume);
        PlayerPrefs.SetFloat("MasterBGM", volume);
    }

    public void SetSE(float volume)
    {
        audiomixer.SetFloat("SE", volume); 
        PlayerPrefs.SetFloat("MasterSE", volume);
    }

    public GameObject PosePanel;

    /// <summary>
    /// Does the same as ButtonSetting(4): it closes the panel and restores the start button on the
    /// title screen.
    /// </summary>
    public void Gamesetting2()
    {
        PosePanel.gameObject.SetActive(false);
        if (GameWatcher.I.State == GameWatcher.GameState.GameTitle)
        {
            GameWatcher.I.GameStart.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only reacts when the toggle turns on. Turning it off leaves both flags as they were.
    /// </summary>
    public void SSSSSS(bool isOn)
    {
        if (isOn == true)
        {
            ConType1 = true;
            ConType2 = false;
        }
    }
    public void SSSSSS2(bool isOn)
    {
        if (isOn == true)
        {
            ConType2 = true;
            ConType1 = false;
        }
    }
}
