/*
 * Computes, once in the constructor, the planar distance between the renderer bounds centers of
 * two GameObjects. GetDistance returns that stored snapshot, so later movement is not reflected.
 * Both objects need a Renderer.
 */
using UnityEngine;

public class GetDistanceToGameObject {

    private float distance;
    private GameObject source;
    private GameObject target;

    public GetDistanceToGameObject(GameObject source, GameObject target) {
        this.source = source;
        this.target = target;
        Transform transA = source.transform;
        Transform transB = target.transform;
        float xDistance = Mathf.Pow(transB.GetComponent<Renderer>().bounds.center.x - transA.GetComponent<Renderer>().bounds.center.x, 2);
        float yDistance = Mathf.Pow(transB.GetComponent<Renderer>().bounds.center.y - transA.GetComponent<Renderer>().bounds.center.y, 2);
        // For centers (1,1) and (4,5): sqrt(9 + 16) = 5.
        float distance = Mathf.Sqrt(xDistance + yDistance);
        this.distance = distance;
    }

    public float GetDistance() {
        return distance;
    }

}
