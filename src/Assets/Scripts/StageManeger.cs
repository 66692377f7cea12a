/*
 * Holds one scene-wide instance that builds stages: StageCreate clears the switch flags through
 * StageflagManeger, restores the player's HP to 3, then instantiates the prefab picked by
 * GameWatcher's stage number at this object's position and marks isFinish.
 */
using UnityEngine;

public class StageManeger : MonoBehaviour
{
    private static StageManeger _instance;
    public static StageManeger I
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
    private void Awake()
    {
        if (_instance != this)
        {
            _instance = this;
        }
    }
    public GameObject StageS;
    public GameObject[] Stage = new GameObject[12];
    public GameObject[] StageN;
    public float[] posX = new float[12];
    public float[] posY = new float[12];
    public bool isFinish;
    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(0, 0, 0);
        isFinish = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StageCreate()
    {
        StageN = GameObject.FindGameObjectsWithTag("Stage");
        StageflagManeger.I.ResetFlag();
        Playermove.I.HP = 3;
        // GameWatcher.I.StageNumbers must be a valid index into Stage; since Start moved this
        // object to the origin, the stage spawns at (0, 0) unless something moves it.
        Instantiate(Stage[GameWatcher.I.StageNumbers], new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
        isFinish = true;
    }
}
