/*
 * Runs a fixed turret that fires a bullet prefab every FIRETime seconds, giving each shot only its
 * own z rotation. TS_FN picks its layer: true makes it solid and firing S_Bullet while
 * GameWatcher.I.isShadow is on, false makes it solid and firing Bullet while shadow is off. On the
 * other layer it is drawn dimmed at z = 2, and its shots spawn at z = 2 too. With IsSwiched set,
 * firing pauses while StageflagManeger.I.IsFlag[WhatNumber] is true.
 */
using UnityEngine;

public class ShooterProgram : MonoBehaviour
{
    public SpriteRenderer SpRe;
    /// <summary>
    /// Seconds since the last shot; it is reset to 0 rather than reduced by FIRETime, so any
    /// overshoot past FIRETime is dropped and the next count starts from zero.
    /// </summary>
    public float ShootTimer;
    public float FIRETime;
    public GameObject Bullet;
    public GameObject S_Bullet;
    public bool TS_FN;
    public bool IsSwiched;
    /// <summary>
    /// Index into StageflagManeger.I.IsFlag, read only when IsSwiched is set, so it must lie within
    /// that array.
    /// </summary>
    public int WhatNumber;
    // Start is called before the first frame update
    void Start()
    {
        SpRe = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
       if(TS_FN)
        {
            if (!GameWatcher.I.isShadow)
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
            if (IsSwiched)
            {
                // While the flag is set the timer is held at 0, so after the flag clears a full
                // FIRETime passes before the next shot.
                if (!StageflagManeger.I.IsFlag[WhatNumber])
                {
                    ShootTimer += Time.deltaTime;
                    if (ShootTimer >= FIRETime)
                    {
                        // Shots spawn on the layer matching the shadow state: z = 0 while shadow
                        // is on, z = 2 otherwise.
                        if (GameWatcher.I.isShadow)
                        {
                            Instantiate(S_Bullet, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                        }
                        else
                        {
                            Instantiate(S_Bullet, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                        }
                        ShootTimer = 0;
                    }
                }
                else
                {
                    ShootTimer = 0;
                }
            }
            else
            {
                ShootTimer += Time.deltaTime;
                if (ShootTimer >= FIRETime)
                {
                    if (GameWatcher.I.isShadow)
                    {
                        Instantiate(S_Bullet, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                    }
                    else
                    {
                        Instantiate(S_Bullet, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                    }
                    ShootTimer = 0;
                }
            }
        }
        // Mirror of the block above: this turret is solid outside shadow mode and dimmed during
        // it.
        if (!TS_FN)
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
            if (IsSwiched)
            {
                if (!StageflagManeger.I.IsFlag[WhatNumber])
                {
                    ShootTimer += Time.deltaTime;
                    if (ShootTimer >= FIRETime)
                    {
                        // Bullet goes to z = 0 outside shadow mode and z = 2 during it.
                        if (!GameWatcher.I.isShadow)
                        {
                            Instantiate(Bullet, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                        }
                        else
                        {
                            Instantiate(Bullet, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                        }
                        ShootTimer = 0;
                    }
                }
                else
                {
                    ShootTimer = 0;
                }
            }
            else
            {
                ShootTimer += Time.deltaTime;
                if (ShootTimer >= FIRETime)
                {
                    if (!GameWatcher.I.isShadow)
                    {
                        Instantiate(Bullet, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                    }
                    else
                    {
                        Instantiate(Bullet, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.Euler(0, 0, transform.localEulerAngles.z));
                    }
                    ShootTimer = 0;
                }
            }
        }

    }
}
