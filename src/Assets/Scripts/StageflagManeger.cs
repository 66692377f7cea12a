/*
 * Keeps the switch state for the current stage in one instance reached through I, which returns
 * whichever object last ran Awake. Switches write IsFlag at their own index, and both Start and
 * ResetFlag clear all five IsFlag and IsNeed entries and CanGoal; StageCreate calls ResetFlag
 * before spawning a new stage.
 */
using UnityEngine;

public class StageflagManeger : MonoBehaviour
{
    private static StageflagManeger _instance;
    public static StageflagManeger I
    {
        get
        {
            if(_instance == null)
            {
                _instance = null;
            }
            return _instance;
        }
    }
    private void Awake()
    {
        if(_instance !=this)
        {
            _instance = this;
        }
    }
    /// <summary>
    /// Indexed by a switch's HowNumberOn, so with this length switch numbers must be 0 to 4.
    /// </summary>
    public bool[] IsFlag = new bool[5];
    public bool[] IsNeed = new bool[5];
    public bool CanGoal;
    // Start is called before the first frame update
    void Start()
    {
        IsFlag[0] = false;
        IsFlag[1] = false;
        IsFlag[2] = false;
        IsFlag[3] = false;
        IsFlag[4] = false;
        IsNeed[0] = false;
        IsNeed[1] = false;
        IsNeed[2] = false;
        IsNeed[3] = false;
        IsNeed[4] = false;
        CanGoal = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ResetFlag()
    {
        IsFlag[0] = false;
        IsFlag[1] = false;
        IsFlag[2] = false;
        IsFlag[3] = false;
        IsFlag[4] = false;
        IsNeed[0] = false;
        IsNeed[1] = false;
        IsNeed[2] = false;
        IsNeed[3] = false;
        IsNeed[4] = false;
        CanGoal = false;
    }
}
