using UnityEngine;
using UnityEngine.UI;
public class SliderProgram2 : MonoBehaviour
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
        
    }
}
