/*
 * Drives a gate whose look follows shadow mode and which slides back and forth while its stage
 * flag is raised. TS_FN picks the mode the gate belongs to: black when true, white when false. In
 * its own mode the gate is solid at z 0; in the other mode it is half-transparent and pushed back
 * to z 2.
 */
using UnityEngine;

public class MovingGate : MonoBehaviour
{
    public float MoveX;
    public float MoveY;
    public int WhatNumberMove;
    public float Timer;
    public float Howlong;
    public SpriteRenderer SpRe;
    public bool TS_FN;
    void Start()
    {
        SpRe = GetComponent<SpriteRenderer>();
        Timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (TS_FN)
        {
            if (!GameWatcher.I.isShadow)
            {
                SpRe.color = new Color(0, 0, 0, 0.5f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2);
            }
            else
            {
                SpRe.color = new Color(0, 0, 0, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            }
        }
        if (!TS_FN)
        {
            if (GameWatcher.I.isShadow)
            {
                SpRe.color = new Color(1, 1, 1, 0.5f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2);
            }
            else
            {
                SpRe.color = new Color(1, 1, 1, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            }
        }
        // WhatNumberMove indexes StageflagManeger.I.IsFlag. While that flag is false the gate
        // stays still and Timer keeps its value.
        if (StageflagManeger.I.IsFlag[WhatNumberMove])
        {
            if (Timer <= Howlong)
            {
                Timer += Time.deltaTime;
                // The step is applied once per frame and is not scaled by deltaTime. With Howlong
                // 2 and MoveX 0.05 at 60 fps, the gate covers about 6 units before it turns.
                transform.Translate(MoveX, MoveY, 0);
            }
            // This check follows the increment in the same frame, so reaching Howlong flips the
            // direction at once.
            if (Timer >= Howlong)
            {
                MoveX *= -1;
                MoveY *= -1;
                Timer = 0.0f;
            }

        }


    }
}
