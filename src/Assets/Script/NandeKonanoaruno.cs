using UnityEngine;

public class NandeKonanoaruno : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GameWatcher.I.State == GameWatcher.GameState.EndStage || GameWatcher.I.UnknownGoal == true)
        {
            Destroy(gameObject, 0.0f);
        }
        if (Playermove.I.HP <= 0)
        {
            Destroy(gameObject, 0.0f);
        }
    }
}
