using UnityEngine;

public class EffectDirector : MonoBehaviour
{
    public float CustomTime; // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, CustomTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
