/*
 * Floating text that follows a source object, rising above the top of its renderer bounds, and
 * destroys itself about one second later or as soon as the source is gone. When isBlock is set,
 * Start plays the block sound once at the source's center.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyAwayMessageScript : MonoBehaviour{

    public Text text;

    /// <summary>
    /// Starts at 0.02 and grows by elapsed seconds, so the message lives about 0.98 s and rises
    /// that far above its start.
    /// </summary>
    float toAdd = 0.02f; // To the y axis

    public GameObject source;

    public AudioClip blockSound;
    public bool isBlock = false;

    void Start() {

        if (isBlock) {
            AudioSource.PlayClipAtPoint(blockSound, source.GetComponent<Renderer>().bounds.center);
        }

    }

    void Update() {

        // Unity's bool conversion is false once source is destroyed.
        if (source) {

            float posX = source.GetComponent<Renderer>().bounds.center.x;
            float posY = source.GetComponent<Renderer>().bounds.max.y + 1;

            toAdd += Time.deltaTime;

            posY += toAdd;

            if (toAdd >= 1) {
                Destroy(gameObject);
                return;
            }

            transform.position = new Vector3(posX, posY, 2f);
        } else {
            Destroy(gameObject);
        }

    }

}
