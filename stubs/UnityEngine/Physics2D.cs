// Plain stand-in for the Unity engine: circle colliders, layers and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Collider2D has no radius; this stub makes every collider a circle.
    /// </summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        internal float fraction;
    }

    public static class LayerMask
    {
        static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string layerName)
        {
            // A name with no defined layer gets a new number here, whereas Unity's NameToLayer
            // returns -1.
            if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector3 start, Vector3 end, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            Cast(start, end, layerMask, minDepth, maxDepth).FirstOrDefault();

        public static RaycastHit2D[] LinecastAll(Vector3 start, Vector3 end, int layerMask) =>
            Cast(start, end, layerMask, float.NegativeInfinity, float.PositiveInfinity);

        // Hits in order along the line: where the segment enters each circle (0 when it starts inside).
        static RaycastHit2D[] Cast(Vector3 start, Vector3 end, int layerMask, float minDepth, float maxDepth)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Object.live.OfType<Collider2D>())
            {
                var p = c.transform.position;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || p.z < minDepth || p.z > maxDepth) continue;
                float dx = end.x - start.x, dy = end.y - start.y, fx = start.x - p.x, fy = start.y - p.y;
                float a = dx * dx + dy * dy, b = 2 * (fx * dx + fy * dy), inside = fx * fx + fy * fy - c.radius * c.radius;
                float t = 0;
                if (inside > 0)
                {
                    float disc = b * b - 4 * a * inside;
                    if (a == 0 || disc < 0) continue;
                    t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
                    if (t < 0 || t > 1) continue;
                }
                hits.Add(new RaycastHit2D { collider = c, fraction = t });
            }
            return hits.OrderBy(h => h.fraction).ToArray();
        }
    }
}
