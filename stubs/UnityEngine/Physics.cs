// Stand-in for the Unity engine: ray casts against axis-aligned BoxColliders, and layer names.
using System;

namespace UnityEngine;

/// <summary>A ray: an origin and a normalized direction.</summary>
public struct Ray
{
    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }

    public Vector3 origin { get; }

    public Vector3 direction { get; }
}

/// <summary>What a ray cast hit.</summary>
public struct RaycastHit
{
    public Collider collider { get; internal set; }
}

/// <summary>Ray casts against enabled BoxColliders on active objects (axis-aligned boxes in world space).</summary>
public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, ~0);

    /// <summary>Nearest hit within distance on the mask's layers; colliders containing the ray's origin are skipped.</summary>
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
                Vector3 c = box.transform.position + box.center;
                double[] centre = { c.x, c.y, c.z };
                double[] half = { Math.Abs(box.size.x) / 2.0, Math.Abs(box.size.y) / 2.0, Math.Abs(box.size.z) / 2.0 };
                if (box.enabled && Intersect(o, d, centre, half, out double t) && t <= distance && t < bestT)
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
        return true;
    }

    /// <summary>Slab test; false when the box holds the origin or is missed.</summary>
    private static bool Intersect(double[] o, double[] d, double[] centre, double[] half, out double hit)
    {
        hit = 0;
        bool inside = true;
        for (int i = 0; i < 3; i++)
        {
            inside &= !(o[i] < centre[i] - half[i] || o[i] > centre[i] + half[i]);
        }
        if (inside)
        {
            return false;
        }
        double tMin = 0, tMax = double.MaxValue;
        for (int i = 0; i < 3; i++)
        {
            double min = centre[i] - half[i], max = centre[i] + half[i];
            if (Math.Abs(d[i]) < 1e-12)
            {
                if (o[i] < min || o[i] > max)
                {
                    return false;
                }
                continue;
            }
            double t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            if (tMin > tMax)
            {
                return false;
            }
        }
        hit = tMin;
        return true;
    }
}

/// <summary>Layer names: only Unity's built-in ones are known.</summary>
public struct LayerMask
{
    /// <summary>The index of a built-in layer name, or -1.</summary>
    public static int NameToLayer(string layerName) => layerName switch
    {
        "Default" => 0,
        "TransparentFX" => 1,
        "Ignore Raycast" => 2,
        "Water" => 4,
        "UI" => 5,
        _ => -1,
    };
}
