/*
 * Dims a normal-world object while shadow mode is on, setting it to half alpha, 0.97 scale and z
 * 2. When shadow mode is off it goes back to full opacity, scale 1 and z 0.
 */
using UnityEngine;

public class NormalGimics : MonoBehaviour
{
    public SpriteRenderer SpRe;
    void Start()
    {
        SpRe = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameWatcher.I.isShadow)
        {
            SpRe.color = new Color(1, 1, 1, 0.5f);
            transform.localScale = new Vector2(0.97f, 0.97f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 2);
        }
        else
        {
            SpRe.color = new Color(1, 1, 1, 1f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            transform.localScale = new Vector2(1, 1);
        }
    }

}
