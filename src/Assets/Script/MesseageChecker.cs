using UnityEngine;

public class MesseageChecker : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }
    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (GameWatcher.I.MNumber <= 42)
            {
                GameWatcher.I.MNumber += 1;
            }



            Destroy(gameObject, 0.0f);

        }
    }

}
