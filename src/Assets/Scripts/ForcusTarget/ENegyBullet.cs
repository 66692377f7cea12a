/*
 * Moves a bullet up its local axis by a fixed step each frame and removes it after five seconds or
 * on certain trigger contacts. isssss picks the world the bullet belongs to. Each frame that
 * choice is compared with GameWatcher.I.isShadow, and the bullet is faded, shrunk and moved to z =
 * 2 whenever its world is not the active one.
 */
using UnityEngine;

public class ENegyBullet : MonoBehaviour
{
    public float Speed;
    public SpriteRenderer SpRe;

    public bool isssss;

    // Start is called before the first frame update
    void Start()
    {
        Speed = 0.15f;
        SpRe = GetComponent<SpriteRenderer>();

        Destroy(this.gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {

        // The step is per frame with no Time.deltaTime scaling: 0.15 units a frame is 9 units a
        // second at 60 frames a second.
        transform.Translate(0f, this.Speed, 0f);
        if (isssss == true)
        {
            if (GameWatcher.I.isShadow == false)
            {
                // Shadow bullet while the normal world is active: black at half alpha, scale 0.73
                // instead of 0.75, and z set to 2 instead of 0.
                this.SpRe.color = new Color(0f, 0f, 0f, 0.5f);
                transform.localScale = new Vector2(0.73f, 0.73f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
            }
            else
            {
                this.SpRe.color = new Color(1f, 1f, 1f, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
                transform.localScale = new Vector2(0.75f, 0.75f);
            }
        }

        if (isssss == false)
        {
            if (GameWatcher.I.isShadow == true)
            {
                // Normal bullet while the shadow world is active: white at half alpha, with the
                // same smaller scale and z = 2.
                this.SpRe.color = new Color(1f, 1f, 1f, 0.5f);

                transform.localScale = new Vector2(0.73f, 0.73f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 2f);
            }
            else
            {
                this.SpRe.color = new Color(1f, 1f, 1f, 1f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
                transform.localScale = new Vector2(0.75f, 0.75f);
            }
        }

    }
    /// <summary>
    /// A shadow bullet is removed by "Shadow" colliders and a normal bullet by "Normal" colliders.
    /// Either kind is removed by the player.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (isssss == true && coll.gameObject.tag == "Shadow")
        {
            Destroy(this.gameObject, 0f);
        }

        if (isssss == false && coll.gameObject.tag == "Normal")
        {
            Destroy(this.gameObject, 0f);
        }

        if (coll.gameObject.tag == "Player")
        {
            Destroy(this.gameObject, 0f);
        }
    }
}
