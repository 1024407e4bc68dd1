// Stand-in for the Unity engine: plain 2D physics. Rigidbody2D with gravity and impulses, box
// colliders that may be triggers, enter events once per contact, and a dynamic body pushed out of
// a solid box (standing on it stops its sliding), so the kid can stand on the floor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1, gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
            => velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    static class Physics2D
    {
        internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.Live<Rigidbody2D>())
            {
                if (!body.isKinematic) body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var boxes = Engine.Live<BoxCollider2D>().Where(b => b.enabled).ToList();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (a.gameObject == b.gameObject || (bodyA == null && bodyB == null)) continue;
                    Vector2 d = b.transform.position - a.transform.position;
                    // Overlap uses only each box's size around its transform position, ignoring
                    // the offset and scale that Unity's BoxCollider2D applies.
                    float ox = (a.size.x + b.size.x) / 2 - Math.Abs(d.x), oy = (a.size.y + b.size.y) / 2 - Math.Abs(d.y);
                    // Pairs that separate are dropped from contacts without any exit message,
                    // unlike Unity, which sends OnTriggerExit2D or OnCollisionExit2D.
                    if (ox < -0.001f || oy < -0.001f) { contacts.Remove((a, b)); continue; }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ox > 0 && oy > 0)
                    {
                        if (bodyA != null && !bodyA.isKinematic) PushOut(bodyA, d * -1, ox, oy);
                        else if (bodyB != null && !bodyB.isKinematic) PushOut(bodyB, d, ox, oy);
                    }
                    if (!contacts.Add((a, b))) continue;
                    if (trigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                    else { Send(a, "OnCollisionEnter2D", new Collision2D { collider = b }); Send(b, "OnCollisionEnter2D", new Collision2D { collider = a }); }
                }
            contacts.RemoveWhere(c => !c.Item1 || !c.Item2 || !c.Item1.gameObject.activeInHierarchy || !c.Item2.gameObject.activeInHierarchy);
        }

        // Moves the body out along the shallower side, away from the other box.
        static void PushOut(Rigidbody2D body, Vector2 away, float ox, float oy)
        {
            if (ox < oy)
            {
                float s = away.x < 0 ? -1 : 1;
                body.transform.position += new Vector3(s * ox, 0, 0);
                if (body.velocity.x * s < 0) body.velocity.x = 0;
            }
            else
            {
                float s = away.y < 0 ? -1 : 1;
                body.transform.position += new Vector3(0, s * oy, 0);
                if (body.velocity.y * s < 0) body.velocity.y = 0;
                if (s > 0) body.velocity.x = 0;
            }
        }

        static void Send(Collider2D to, string message, object arg)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, message, arg);
        }
    }
}
