/*
 * Keeps this object on the player's position every frame and sets IsMaibotu while it overlaps a
 * trigger tagged "Shadow". Each Awake stores the newest instance as the static I, so other scripts
 * can read the flag through CheckProgram.I.
 */
using UnityEngine;

public class CheckProgram : MonoBehaviour
{
    private static CheckProgram _instance;
    public static CheckProgram I//Singleton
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

    public bool IsMaibotu;

    void Awake()
    {
        if (_instance != this)
        {
            _instance = this;
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        IsMaibotu = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the position in Update, so trigger checks run at the player's current position.
        this.transform.position = Playermove.I.transform.position;
    }
    void LateUpdate()
    {

    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Shadow")
        {
            IsMaibotu = true;
        }
    }

    public void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Shadow")
        {
            IsMaibotu = false;
        }
    }



}
