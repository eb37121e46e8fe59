// Stand-in for the Unity engine's 2D physics, a plain one: bodies move by their velocity and the
// forces added to them, and overlapping colliders send the trigger messages. There are no
// collisions between solid bodies and no gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        internal Vector2 force;

        /// <summary>As ForceMode2D.Force: applied over the next physics step.</summary>
        public void AddForce(Vector2 force) { this.force += force; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Step(float dt)
        {
            foreach (GameObject o in Engine.objects.ToArray())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body == null || !o.activeInHierarchy) continue;
                body.velocity = (body.velocity + body.force * (dt / body.mass)) * (1 / (1 + body.drag * dt));
                body.force = Vector2.zero;
                o.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponentInParent<Rigidbody2D>() != null || b.GetComponentInParent<Rigidbody2D>() != null) && Overlap(a, b))
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in now)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (KeyValuePair<Collider2D, Collider2D> pair in touching)
                if (!now.Contains(pair) && pair.Key != null && pair.Value != null) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            Send(pair.Key, pair.Value, message);
            Send(pair.Value, pair.Key, message);
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            // Skips disabled scripts; Unity sends trigger messages to disabled scripts too.
            foreach (MonoBehaviour s in Engine.ScriptsOf(to.gameObject))
                if (s.enabled && s.awoken && s.started) Engine.Send(s, message, other);
        }

        /// <summary>
        /// Uses only positions, radii and sizes: unlike Unity, boxes ignore rotation and scale, and
        /// colliders have no offset.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            if (ca != null && cb != null) return Vector2.Distance(pa, pb) <= ca.radius + cb.radius;
            if (ca == null && cb != null) return Overlap(b, a);
            Vector2 hb = ((BoxCollider2D)b).size * 0.5f;
            if (ca != null)
            {
                Vector2 nearest = new Vector2(Mathf.Clamp(pa.x, pb.x - hb.x, pb.x + hb.x), Mathf.Clamp(pa.y, pb.y - hb.y, pb.y + hb.y));
                return Vector2.Distance(pa, nearest) <= ca.radius;
            }
            Vector2 ha = ((BoxCollider2D)a).size * 0.5f;
            return Mathf.Abs(pa.x - pb.x) <= ha.x + hb.x && Mathf.Abs(pa.y - pb.y) <= ha.y + hb.y;
        }
    }
}
