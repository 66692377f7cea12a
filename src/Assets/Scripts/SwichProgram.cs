/*
 * Drives a switch: when a Player- or Block-tagged collider enters its trigger it sets its slot in
 * StageflagManeger.IsFlag, and on exit clears it unless YouNeed keeps it set. Each frame it also
 * redraws itself from GameWatcher's isShadow, solid when TS_FN matches isShadow and faded
 * otherwise.
 */
using UnityEngine;

public class SwichProgram : MonoBehaviour
{
    public int HowNumberOn;
    public bool YouNeed;
    public SpriteRenderer SpRe;
    public bool TS_FN;
    // Start is called before the first frame update
    void Start()
    {
        SpRe = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: TS_FN true with isShadow false gives alpha 0.5, scale 0.97 and z 2, pushing the
        // sprite behind objects at z 0; when isShadow turns true it returns to alpha 1, scale 1, z
        // 0.
        if(TS_FN == true)
        {
            if (GameWatcher.I.isShadow == false)
            {
                SpRe.color = new Color(1f, 0f, 0f, 0.5f);
                transform.localScale = new Vector2(0.97f, 0.97f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
            }
            else if (GameWatcher.I.isShadow == true)
            {
                SpRe.color = new Color(1f, 0f, 0f, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
                transform.localScale = new Vector2(1f, 1f);
            }
        }
        if (TS_FN == false)
        {
            if (GameWatcher.I.isShadow == false)
            {
                SpRe.color = new Color(1f, 0f, 0f, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
                transform.localScale = new Vector2(1f, 1f);
            }
            else if (GameWatcher.I.isShadow == true)
            {
                SpRe.color = new Color(1f, 0f, 0f, 0.5f);
                transform.localScale = new Vector2(0.97f, 0.97f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
            }
        }
    }
    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Block")
        {
            StageflagManeger.I.IsFlag[HowNumberOn] = true;
        }
    }
    public void OnTriggerExit2D(Collider2D coll)
    {
        // With YouNeed true the flag stays set after the object leaves, so one press is enough.
        if (YouNeed == false)
        {
            if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Block")
            {
                StageflagManeger.I.IsFlag[HowNumberOn] = false;
            }
        }
    }
}
