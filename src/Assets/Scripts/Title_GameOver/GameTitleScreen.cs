using UnityEngine;
using UnityEngine.Tilemaps;

public class GameTitleScreen : MonoBehaviour
{
    public Tilemap TiRe;
    public bool iseee;
    
    // Start is called before the first frame update
    void Start()
    {
        TiRe = GetComponent<Tilemap>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameWatcher.I.State == GameWatcher.GameState.GameTitle)
        {
            if (iseee == false)
            {
                TiRe.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                TiRe.color = new Color(1f, 1f, 1f, 0.1f);

            }
        }
        else
        {
            TiRe.color = new Color(1f, 1f, 1f, 0f);
        }
    }
}
