/*
 * Spawns a fading background block at a random x with a random speed. Normal blocks start at y =
 * -8 and rise. Shadow blocks start at y = 15 and fall. Each block loses 0.005 alpha a frame and is
 * destroyed after five seconds or once it passes y = ±10. Its destruction decrements
 * GameWatcher.I.EffectCount.
 */
using UnityEngine;

public class EffectBlock : MonoBehaviour
{
    public float PosX;
    public float Speed;
    public float RanAngle;
    public SpriteRenderer SpRe;
    public bool isShadow;
    // Start is called before the first frame update
    void Start()
    {
        PosX = Random.Range(-10.5f, 17f);
        // The int overload returns 0 to 359, since the upper bound is excluded.
        RanAngle = Random.Range(0, 360);
        Speed = Random.Range(4f, 7f);
        SpRe = GetComponent<SpriteRenderer>();

        if (isShadow == true)
        {
            this.SpRe.color = new Color(0f, 0f, 0f, 0.5f);
            Destroy(gameObject, 5f);
            transform.position = new Vector3(PosX, 15f, 0f);
        }
        else
        {
            this.SpRe.color = new Color(1f, 1f, 1f, 0.5f);
            Destroy(gameObject, 5f);
            transform.position = new Vector3(PosX, -8f, 0f);

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isShadow == false)
        {
            transform.Translate(Vector3.up * Time.deltaTime * Speed);
            // Alpha starts at 0.5, so it reaches zero after 100 frames, which is under two seconds
            // at 60 frames a second.
            this.SpRe.color = new Color(1f, 1f, 1f, this.SpRe.color.a - 0.005f);

            if (this.transform.position.y >= 10f)
            {
                Destroy(this.gameObject, 0f);
            }
        }
        else
        {
            transform.Translate(Vector3.down * Time.deltaTime * Speed);
            this.SpRe.color = new Color(0f, 0f, 0f, this.SpRe.color.a - 0.005f);
            if (this.transform.position.y <= -10f)
            {
                Destroy(this.gameObject, 0f);
            }
        }
    }

    void OnDestroy()
    {
        // OnDestroy runs once per object, whether the timer or the bounds check removed it, so the
        // count drops once per block.
        GameWatcher.I.EffectCount--;
    }
}
