/*
 * On the first frame the state is GameNow, sets stage values on GameWatcher.I from StageNumbers
 * and enables StageflagManeger.I.CanGoal. The isfinishcheck latch makes later frames skip the
 * check.
 */
using UnityEngine;

public class FlagChanger : MonoBehaviour
{
    public bool isfinishcheck;
    // Start is called before the first frame update
    void Start()
    {
        isfinishcheck = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Start clears the latch, so the check runs once per component lifetime. Returning to
        // GameNow later does not rerun it.
        if (GameWatcher.I.State == GameWatcher.GameState.GameNow && isfinishcheck == false)
        {
            Checkflags();
            isfinishcheck = true;
        }
    }

    private void Checkflags()
    {
        // Every block sets CanGoal to true, and together they cover every non-negative stage
        // number. A negative number matches no block and leaves all values unchanged.
        if (GameWatcher.I.StageNumbers == 0)
        {
            GameWatcher.I.MNumber = 0;
            GameWatcher.I.TutrialPattarn = 0;
            StageflagManeger.I.CanGoal = true;
        }

        // Stage 1 uses tutorial pattern 2 with MNumber 5.
        if (GameWatcher.I.StageNumbers == 1)
        {
            GameWatcher.I.TutrialPattarn = 2;
            GameWatcher.I.MNumber = 5;
            StageflagManeger.I.CanGoal = true;
        }

        if (GameWatcher.I.StageNumbers == 2)
        {
            GameWatcher.I.MNumber = 15;
            StageflagManeger.I.CanGoal = true;
        }


        if (GameWatcher.I.StageNumbers == 3)
        {
            GameWatcher.I.MNumber = 21;
            StageflagManeger.I.CanGoal = true;
        }
        if (GameWatcher.I.StageNumbers == 4)
        {
            GameWatcher.I.MNumber = 21;
            StageflagManeger.I.CanGoal = true;
        }
        if (GameWatcher.I.StageNumbers == 5)
        {
            GameWatcher.I.MNumber = 29;
            StageflagManeger.I.CanGoal = true;
        }
        if (GameWatcher.I.StageNumbers == 6)
        {
            GameWatcher.I.MNumber = 34;
            StageflagManeger.I.CanGoal = true;
        }
        if (GameWatcher.I.StageNumbers == 7)
        {
            GameWatcher.I.MNumber = 38;
            StageflagManeger.I.CanGoal = true;
        }




        // Stages 3, 4, 8 and 9, and every stage from 10 up, share MNumber 21.
        if (GameWatcher.I.StageNumbers == 8)
        {
            GameWatcher.I.MNumber = 21;
            StageflagManeger.I.CanGoal = true;
        }

        if (GameWatcher.I.StageNumbers == 9)
        {
            GameWatcher.I.MNumber = 21;
            StageflagManeger.I.CanGoal = true;
        }


        if (GameWatcher.I.StageNumbers >= 10)
        {
            GameWatcher.I.MNumber = 21;
            StageflagManeger.I.CanGoal = true;
        }

        // This runs after the per-stage blocks, so it overrides them. For example, stage 5 ends
        // with MNumber 29 and pattern 3, while stages 0 and 1 keep patterns 0 and 2.
        if (GameWatcher.I.StageNumbers >= 2)
        {
            GameWatcher.I.TutrialPattarn = 3;
        }

    }
}
