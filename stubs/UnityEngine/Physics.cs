// Stand-in for the Unity engine: 2D physics enough for moves on a grid, with triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // A box, 1x1 at the transform unless sized.
    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// size is not scaled by the transform, unlike Unity.
        /// </summary>
        public Vector2 size = Vector2.one;
        internal Vector2 center => transform.position;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal bool Overlaps(BoxCollider2D other) =>
            Math.Abs(center.x - other.center.x) < (size.x + other.size.x) / 2 - 1e-4f
            && Math.Abs(center.y - other.center.y) < (size.y + other.size.y) / 2 - 1e-4f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Rigidbody2D : Component
    {
        readonly HashSet<BoxCollider2D> inside = new HashSet<BoxCollider2D>();

        public Vector2 position { get => transform.position; set => MovePosition(value); }

        // Moves the body at once; moving into or out of a trigger's box sends OnTriggerEnter2D/OnTriggerExit2D to both.
        public void MovePosition(Vector2 to)
        {
            transform.position = new Vector3(to.x, to.y, transform.position.z);
            var body = GetComponent<BoxCollider2D>();
            // Triggers are checked only when a body moves through here, unlike Unity, which also
            // reports a trigger moving onto a resting body.
            if (body == null || !body.Live) return;
            var now = Physics2D.Colliders().Where(c => c.isTrigger && c.gameObject != gameObject && c.Overlaps(body)).ToList();
            foreach (var gone in inside.Where(c => !now.Contains(c)).ToList())
            {
                inside.Remove(gone);
                Tell(gone, body, "OnTriggerExit2D");
            }
            foreach (var entered in now.Where(c => !inside.Contains(c)).ToList())
            {
                inside.Add(entered);
                Tell(entered, body, "OnTriggerEnter2D");
            }
        }

        static void Tell(BoxCollider2D trigger, BoxCollider2D body, string message)
        {
            foreach (var b in body.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, message, trigger);
            foreach (var b in trigger.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, message, body);
        }
    }

    public static class Physics2D
    {
        internal static IEnumerable<BoxCollider2D> Colliders() =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).Where(c => c.Live);

        // The first box on the layers of layerMask that the segment from start to end crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            BoxCollider2D nearest = null;
            float best = float.MaxValue;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float t = Cross(start, end, c.center - c.size * 0.5f, c.center + c.size * 0.5f);
                if (t < best) { best = t; nearest = c; }
            }
            return new RaycastHit2D { collider = nearest };
        }

        static float Cross(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
        {
            float enter = 0, leave = 1;
            float[] from = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, low = { min.x, min.y }, high = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(delta[i]) < 1e-6f)
                {
                    if (from[i] <= low[i] || from[i] >= high[i]) return float.MaxValue;
                    continue;
                }
                float t1 = (low[i] - from[i]) / delta[i], t2 = (high[i] - from[i]) / delta[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter < leave ? enter : float.MaxValue;
        }
    }
}
