// Stand-in for Unity (UnityEngine): Physics.Raycast against the BoxColliders of the scene, Collider,
// BoxCollider, RaycastHit and LayerMask.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    // An axis-aligned box of the given size about its transform's position.
    public class BoxCollider : Collider
    {
        /// <summary>
        /// Unity's box turns with its object's rotation and has a center offset; this one uses
        /// neither.
        /// </summary>
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then this project's user layer "Node" (its TagManager setting).
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Node" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics
    {
        // Hits the nearest enabled BoxCollider of an active scene object whose layer is in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Only BoxColliders are tested here; Unity's Raycast tests every kind of collider.
            hitInfo = new RaycastHit();
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            Vector3 unit = direction * (1f / length);
            float nearest = maxDistance;

            foreach (GameObject gameObject in Engine.scene)
            {
                if (!gameObject.activeInHierarchy || (layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                foreach (Component component in gameObject.components)
                {
                    float distance;
                    if (component is BoxCollider box && box.enabled && Hits(box, origin, unit, out distance) && distance <= nearest)
                    {
                        nearest = distance;
                        hitInfo.collider = box;
                    }
                }
            }
            return hitInfo.collider != null;
        }

        static bool Hits(BoxCollider box, Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 centre = box.transform.position;
            float[] from = { origin.x, origin.y, origin.z };
            float[] towards = { direction.x, direction.y, direction.z };
            float[] middle = { centre.x, centre.y, centre.z };
            float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            // Starting enter at 0 makes a box around the origin a hit at distance 0, while Unity's
            // Raycast does not detect a collider the ray starts inside.
            float enter = 0f;
            float leave = float.MaxValue;

            for (int axis = 0; axis < 3; axis++)
            {
                float low = middle[axis] - half[axis] - from[axis];
                float high = middle[axis] + half[axis] - from[axis];
                if (towards[axis] == 0f)
                {
                    if (low > 0f || high < 0f)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float first = low / towards[axis];
                float second = high / towards[axis];
                enter = Math.Max(enter, Math.Min(first, second));
                leave = Math.Min(leave, Math.Max(first, second));
            }
            distance = enter;
            return enter <= leave;
        }
    }
}
