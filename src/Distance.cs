/*
 * Static helpers for planar distance between Inhabitants, raw coordinates, vectors and
 * GameObjects, always ignoring z. Every GetPrecise overload funnels into the four-float Euclidean
 * form. The CheckWithin overloads test a square box, comparing each axis separately, so points up
 * to distance times √2 apart on a diagonal still count as within. GetDistanceToVector measures
 * from a Renderer's bounds center, not the transform position.
 */
using System;
using UnityEngine;

public class Distance : MonoBehaviour
{

    public static float GetPrecise(Inhabitant source, Inhabitant target)
    {
        return GetPrecise(source.x, source.y, target.x, target.y);
    }

    public static float GetPrecise(float sourceX, float sourceY, Inhabitant target)
    {
        return GetPrecise(sourceX, sourceY, target.x, target.y);
    }

    public static float GetPrecise(Vector3 position, Inhabitant target)
    {
        return GetPrecise(position.x, position.y, target.x, target.y);
    }

    /// <summary>
    /// Euclidean distance: (0,0) to (3,4) gives sqrt(9 + 16) = 5.
    /// </summary>
    public static float GetPrecise(float sourceX, float sourceY, float targetX, float targetY)
    {
        float a = Mathf.Pow(targetX - sourceX, 2);
        float b = Mathf.Pow(targetY - sourceY, 2);
        return Mathf.Sqrt(a + b);
    }
    
    /// <summary>
    /// Only this overload guards against null, logging and returning false; the others require
    /// non-null arguments.
    /// </summary>
    public static bool CheckWithin(Inhabitant source, Inhabitant target, float distance)
    {
        if (source == null) {
            Debug.LogError("Distance.CheckWithin(Inhabitant source, Inhabitant target, float distance): null sounce");
            return false;
        }
        if (target == null) {
            Debug.LogError("Distance.CheckWithin(Inhabitant source, Inhabitant target, float distance): null target");
            return false;
        }
        var xDistance = Math.Abs(source.x - target.x);
        var yDistance = Math.Abs(source.y - target.y);

        // Strict comparison: with distance 2, offsets (1.5, 1.5) pass although the straight-line
        // gap is about 2.12, while an offset of exactly 2 on either axis fails.
        if (xDistance < distance && yDistance < distance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CheckWithin(float sourceX, float sourceY, Inhabitant target, float distance)
    {
        var xDistance = Math.Abs(sourceX - target.x);
        var yDistance = Math.Abs(sourceY - target.y);

        if (xDistance < distance && yDistance < distance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CheckWithin(float sourceX, float sourceY, float targetX, float targetY, float distance)
    {
        var xDistance = Math.Abs(sourceX - targetX);
        var yDistance = Math.Abs(sourceY - targetY);

        if (xDistance < distance && yDistance < distance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CheckWithin(Inhabitant inh, Vector3 vector, float distance)
    {
        var xDistance = Math.Abs(inh.x - vector.x);
        var yDistance = Math.Abs(inh.y - vector.y);

        if (xDistance < distance && yDistance < distance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Requires a Renderer on obj; the Vector3 overload below is identical and drops z.
    /// </summary>
    public static float GetDistanceToVector(GameObject obj, Vector2 vector)
    {
        float x = vector.x;
        float y = vector.y;
        var transA = obj.transform;
        float a = Mathf.Pow(x - transA.GetComponent<Renderer>().bounds.center.x, 2);
        float b = Mathf.Pow(y - transA.GetComponent<Renderer>().bounds.center.y, 2);
        float d = Mathf.Sqrt(a + b);
        return d;
    }

    public static float GetDistanceToVector(GameObject obj, Vector3 vector)
    {
        float x = vector.x;
        float y = vector.y;
        var transA = obj.transform;
        float a = Mathf.Pow(x - transA.GetComponent<Renderer>().bounds.center.x, 2);
        float b = Mathf.Pow(y - transA.GetComponent<Renderer>().bounds.center.y, 2);
        float d = Mathf.Sqrt(a + b);
        return d;
    }
}
