// Stand-in for the Unity engine (not Unity): Rigidbody2D, box colliders and a simple box
// physics. Boxes meet only within the same layer (the normal world and the shadow world).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    static class Physics
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        // Gravity and push-out for each body, then the enter and exit messages of the boxes that meet.
        internal static void Step(List<GameObject> live)
        {
            float dt = Time.deltaTime;
            var boxes = live.SelectMany(g => g.components.OfType<BoxCollider2D>()).ToList();
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.velocity.y -= 9.81f * dt;
                body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0);
                // Bodies are pushed out only of solid boxes that have no Rigidbody2D, so two
                // bodies pass through each other, unlike Unity, where dynamic bodies collide.
                foreach (var own in boxes.Where(b => b.gameObject == body.gameObject && !b.isTrigger))
                    foreach (var solid in boxes.Where(b => !b.isTrigger && b.gameObject.layer == body.gameObject.layer && b.GetComponent<Rigidbody2D>() == null))
                        PushOut(body, own, solid);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var rects = boxes.Select(Rect).ToList();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    GameObject a = boxes[i].gameObject, b = boxes[j].gameObject;
                    if (a == b || a.layer != b.layer) continue;
                    var (dx, dy) = Overlap(rects[i], rects[j]);
                    // Any two boxes on one layer make a contact within 0.01 of touching, even when
                    // neither has a Rigidbody2D; Unity reports no contact between colliders that
                    // have no body.
                    if (dx > -0.01f && dy > -0.01f) now.Add((boxes[i], boxes[j]));
                }
            // Only triggers get exit messages here. Unity also sends OnCollisionExit2D and the
            // Stay messages, which this stub never sends.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerExit2D", b);
                    Host.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Host.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            touching = now;
        }

        // Centre and half size in the world: the box scales with its object.
        static (float x, float y, float w, float h) Rect(BoxCollider2D box)
        {
            var t = box.transform;
            float sx = Math.Abs(t.localScale.x), sy = Math.Abs(t.localScale.y);
            return (t.position.x + box.offset.x * sx, t.position.y + box.offset.y * sy, box.size.x * sx / 2, box.size.y * sy / 2);
        }

        static (float x, float y) Overlap((float x, float y, float w, float h) p, (float x, float y, float w, float h) q) =>
            (p.w + q.w - Math.Abs(p.x - q.x), p.h + q.h - Math.Abs(p.y - q.y));

        // Out along the shallower side; landing on a box stops the fall.
        static void PushOut(Rigidbody2D body, BoxCollider2D own, BoxCollider2D solid)
        {
            var p = Rect(own);
            var q = Rect(solid);
            var (dx, dy) = Overlap(p, q);
            if (dx <= 0 || dy <= 0) return;
            if (dx < dy)
            {
                body.transform.position += new Vector3(p.x < q.x ? -dx : dx, 0, 0);
                body.velocity.x = 0;
            }
            else
            {
                bool above = p.y >= q.y;
                body.transform.position += new Vector3(0, above ? dy : -dy, 0);
                if (above ? body.velocity.y < 0 : body.velocity.y > 0) body.velocity.y = 0;
            }
        }
    }
}
