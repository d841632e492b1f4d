// Stand-in for the Unity engine's physics: rays and trigger contacts against the BoxColliders of active
// objects, in world space from their positions and lossy scales.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Raycast tests each listed box with a slab test and keeps the nearest hit within the
    /// distance. TouchTriggers checks every pair once per call and keeps the overlapping pairs in
    /// Touching, so only new overlaps send a message.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Min
        {
            get { return transform.position - HalfSize; }
        }

        internal Vector3 Max
        {
            get { return transform.position + HalfSize; }
        }

        private Vector3 HalfSize
        {
            get
            {
                // Unlike Unity, these boxes ignore rotation and have no center offset.
                Vector3 scaled = Vector3.Scale(transform.lossyScale, size);
                return new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)) * 0.5f;
            }
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<Tuple<BoxCollider, BoxCollider>> Touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }

        // The nearest box on the mask's layers within the distance; a box that the ray starts inside isn't hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction.normalized;
            if (ray == Vector3.zero) return false;
            float nearest = distance;
            bool found = false;
            foreach (BoxCollider box in Boxes())
            {
                float hit;
                if ((layerMask & (1 << box.gameObject.layer)) == 0 || !Enters(origin, ray, box.Min, box.Max, out hit) || hit > nearest) continue;
                nearest = hit;
                hitInfo.transform = box.transform;
                found = true;
            }
            return found;
        }

        private static bool Enters(Vector3 origin, Vector3 ray, Vector3 min, Vector3 max, out float hit)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { ray.x, ray.y, ray.z };
            float[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                inside &= o[axis] >= low[axis] && o[axis] <= high[axis];
                if (d[axis] == 0)
                {
                    if (o[axis] < low[axis] || o[axis] > high[axis]) near = float.PositiveInfinity;
                    continue;
                }
                float first = (low[axis] - o[axis]) / d[axis], second = (high[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(first, second));
                far = Math.Min(far, Math.Max(first, second));
            }
            hit = near;
            return !inside && near <= far && near >= 0;
        }

        // Sends OnTriggerEnter to both objects when a trigger box starts to overlap another enabled box.
        internal static void TouchTriggers()
        {
            List<BoxCollider> boxes = Boxes();
            HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Unlike Unity, no Rigidbody is required here, and no OnTriggerExit is sent
                    // when a pair separates.
                    if ((a.isTrigger || b.isTrigger) && Overlap(a, b)) touching.Add(Tuple.Create(a, b));
                }
            }
            foreach (Tuple<BoxCollider, BoxCollider> pair in touching)
            {
                if (Touching.Contains(pair)) continue;
                pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2);
                pair.Item2.gameObject.SendMessage("OnTriggerEnter", pair.Item1);
            }
            Touching.Clear();
            Touching.UnionWith(touching);
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
        }

        private static List<BoxCollider> Boxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject gameObject in Engine.Objects())
            {
                // Only each object's first BoxCollider counts here, while Unity tests all of them.
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box != null && box.enabled) boxes.Add(box);
            }
            return boxes;
        }
    }
}
