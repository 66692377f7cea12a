/*
 * Drives a UI slider gauge. With dsadw false, it shows Max_ShadowTime minus GameWatcher's
 * ShadowTime during shadow mode, and the player's intoShadow on a 0–0.5 scale otherwise. With
 * dsadw true, it shows only the intoShadow gauge and leaves the slider untouched during shadow
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class SliderProgram : MonoBehaviour
{
    public Slider S_Slider;
    public float ShadowTime;
    public float Max_ShadowTime;
    public bool dsadw;
    // Start is called before the first frame update
    void Start()
    {
        S_Slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!dsadw)
        {
            if (GameWatcher.I.State == GameWatcher.GameState.GameNow)
            {
                Max_ShadowTime = GameWatcher.I.FinishShadow;
                S_Slider.maxValue = Max_ShadowTime;
            }
            if (GameWatcher.I.isShadow)
            {
                // For example, FinishShadow 5 and ShadowTime 1.5 give a value of 3.5.
                S_Slider.value = Max_ShadowTime - GameWatcher.I.ShadowTime;
            }
            else
            {
                // Outside shadow mode during GameNow, this replaces the FinishShadow maximum set
                // above in the same frame.
                S_Slider.maxValue = 0.5f;
                S_Slider.value = Playermove.I.intoShadow;
            }
        }
        else
        {
            if (!GameWatcher.I.isShadow)
            {
                S_Slider.maxValue = 0.5f;
                S_Slider.value = Playermove.I.intoShadow;
            }
        }
    }

   
}
