// Stand-in for the Unity engine: ray casts against axis-aligned BoxColliders, and layer names.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A ray: an origin and a normalized direction.
    /// </summary>
    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        /// <summary>Creates a ray; the direction is normalized.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        /// <summary>Start point.</summary>
        public Vector3 origin
        {
            get
            {
                return m_origin;
            }
            set
            {
                m_origin = value;
            }
        }

        /// <summary>Unit direction.</summary>
        public Vector3 direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                m_direction = value.normalized;
            }
        }
    }

    /// <summary>
    /// What a ray cast hit.
    /// </summary>
    public struct RaycastHit
    {
        /// <summary>The collider hit.</summary>
        public Collider collider { get; set; }

        /// <summary>World point of the hit.</summary>
        public Vector3 point { get; set; }

        /// <summary>Distance from the ray origin.</summary>
        public float distance { get; set; }

        /// <summary>The Transform of the collider hit.</summary>
        public Transform transform
        {
            get
            {
                return collider == null ? null : collider.transform;
            }
        }
    }

    /// <summary>
    /// Ray casts against enabled BoxColliders on active objects (axis-aligned boxes in world space).
    /// </summary>
    public static class Physics
    {
        /// <summary>Nearest hit within distance, on any layer.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, ~0);
        }

        /// <summary>
        /// Nearest hit within distance on the layers of the mask. Colliders containing the ray's
        /// origin are skipped.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            double[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            double[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            BoxCollider best = null;
            double bestT = double.MaxValue;
            foreach (GameObject go in Scene.Objects)
            {
                if (Object.IsNull(go) || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled)
                    {
                        continue;
                    }
                    Vector3 c = box.transform.position + box.center;
                    double[] centre = { c.x, c.y, c.z };
                    double[] half = { Math.Abs(box.size.x) / 2.0, Math.Abs(box.size.y) / 2.0, Math.Abs(box.size.z) / 2.0 };
                    double t;
                    if (Intersect(o, d, centre, half, out t) && t <= distance && t < bestT)
                    {
                        best = box;
                        bestT = t;
                    }
                }
            }
            if (best == null)
            {
                return false;
            }
            hitInfo.collider = best;
            hitInfo.distance = (float)bestT;
            hitInfo.point = ray.origin + ray.direction * (float)bestT;
            return true;
        }

        /// <summary>Slab test; false when the box holds the origin or is missed.</summary>
        private static bool Intersect(double[] o, double[] d, double[] centre, double[] half, out double hit)
        {
            hit = 0;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (o[i] < centre[i] - half[i] || o[i] > centre[i] + half[i])
                {
                    inside = false;
                }
            }
            if (inside)
            {
                return false;
            }
            double tMin = 0;
            double tMax = double.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                double min = centre[i] - half[i];
                double max = centre[i] + half[i];
                if (Math.Abs(d[i]) < 1e-12)
                {
                    if (o[i] < min || o[i] > max)
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (min - o[i]) / d[i];
                double t2 = (max - o[i]) / d[i];
                if (t1 > t2)
                {
                    double swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            hit = tMin;
            return true;
        }
    }

    /// <summary>
    /// Layer names: only Unity's built-in ones are known.
    /// </summary>
    public struct LayerMask
    {
        /// <summary>The index of a built-in layer name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "TransparentFX":
                    return 1;
                case "Ignore Raycast":
                    return 2;
                case "Water":
                    return 4;
                case "UI":
                    return 5;
                default:
                    return -1;
            }
        }
    }
}
