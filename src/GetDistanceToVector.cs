/*
 * Object form of a point-to-object distance: either constructor keeps only x and y of the given
 * vector, then Calculate measures from obj's renderer bounds center and caches the result.
 * GetDistance returns that cached value.
 */
using UnityEngine;

public class GetDistanceToVector {

    private float distance;
    private GameObject obj;
    private float x;
    private float y;

    public GetDistanceToVector(GameObject obj, Vector3 vector) {
        this.obj = obj;
        this.x = vector.x;
        this.y = vector.y;
        Calculate();
    }

    public GetDistanceToVector(GameObject obj, Vector2 vector) {
        this.obj = obj;
        this.x = vector.x;
        this.y = vector.y;
        Calculate();
    }

    /// <summary>
    /// Called only from the constructors, so the distance stays fixed after construction.
    /// </summary>
    private void Calculate() {
        Transform transA = obj.transform;
        float xDistance = Mathf.Pow(x - transA.GetComponent<Renderer>().bounds.center.x, 2);
        float yDistance = Mathf.Pow(y - transA.GetComponent<Renderer>().bounds.center.y, 2);
        float distance = Mathf.Sqrt(xDistance + yDistance);
        this.distance = distance;
    }

    public float GetDistance() {
        return distance;
    }

}
