using UnityEngine;
using UnityEngine.UI;

public class MemorizeTime : MonoBehaviour
{
    private static MemorizeTime _instance;

    /// <summary>
    /// Every array is indexed by GameWatcher.I.StageNumbers, so that value must stay within 0–11 or
    /// Memorized throws.
    /// </summary>
    public float[] Minute2 = new float[12];
    public float[] RealTime = new float[12];
    public float[] Second2 = new float[12];
    public float[] Def_Minute2 = new float[12];
    public float[] Def_RealTime = new float[12];
    public float[] Def_Second2 = new float[12];

    public static MemorizeTime I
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
    }

    void Update()
    {
    }

    public void Memorized()
    {
        PlayerPrefs.SetInt("LastClearTime", GameWatcher.I.LastedStage);
        if (GameWatcher.I.State == GameWatcher.GameState.EndStage)
        {
            // Ties count as a new record because of <=. For example, a MemoTime of 83.5 against a
            // stored 90 overwrites all three arrays and their saved keys.
            if (GameWatcher.I.MemoTime <= RealTime[GameWatcher.I.StageNumbers])
            {
                RealTime[GameWatcher.I.StageNumbers] = GameWatcher.I.MemoTime;
                Minute2[GameWatcher.I.StageNumbers] = GameWatcher.I.Minute;
                Second2[GameWatcher.I.StageNumbers] = GameWatcher.I.Trytime;
                PlayerPrefs.SetFloat("Stage_Minute_" + GameWatcher.I.StageNumbers, Minute2[GameWatcher.I.StageNumbers]);
                PlayerPrefs.SetFloat("Stage_Second_" + GameWatcher.I.StageNumbers, Second2[GameWatcher.I.StageNumbers]);
                PlayerPrefs.SetFloat("Stage_Real_" + GameWatcher.I.StageNumbers, RealTime[GameWatcher.I.StageNumbers]);
                GameWatcher.I.StageOption.text = "Good! New Recode!";
            }
        }
        // This runs whether or not a record was set, so LastClearTime is also flushed on a clear
        // that sets no record.
        PlayerPrefs.Save();
    }
}
