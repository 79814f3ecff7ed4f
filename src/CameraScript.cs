/*
 * Keeps an orthographic camera following a target with damped motion, and loads and saves its zoom
 * in PlayerPrefs under the key "zoom". It also steps a separate minimap camera's field of view
 * within fixed bounds. When there is no target, or the hero is in a scripted event, Update instead
 * eases the camera toward a point set by LerpCameraTo. Awake publishes the instance as current for
 * other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour {
    public static CameraScript current;

    public float dampTime = 0.3f;

    public float distance = 5;

    Vector3 velocity = Vector3.zero;
    float scriptedMoveSpeed = 1;

    public const float _defaultZoom = 10;
    const float _defaultMiniMapZoom = 80;
    const float _maxMiniMapZoom = 160;
    const float _minMiniMapZoom = 40;
    const float _miniMapZoomStep = 20;

    public Transform target;

    private Vector3 relativePosition;
    public Camera camera;

    public Camera miniMapCamera;

    Vector3 scriptedMoveTo;
    bool scriptedMove;

    private void Awake() {
        current = this;
    }
    // Start is called before the first frame update
    void Start() {
        if (PlayerPrefs.HasKey("zoom")) {
            Debug.Log("CameraScript->Start: Setting camera zoom to saved value " + PlayerPrefs.GetFloat("zoom"));
            camera.orthographicSize = PlayerPrefs.GetFloat("zoom");
        } else {
            Debug.Log("CameraScript->Start: No player preference for camera, setting default zoom of " + _defaultZoom);
            camera.orthographicSize = _defaultZoom;
        }

    }

    public void SetZoomFromSlider(Slider slider) {
        PlayerPrefs.SetFloat("zoom", slider.value);
        camera.orthographicSize = slider.value;
    }

    /// <summary>
    /// Unlike SetZoomFromSlider, this also pushes the value back into the options slider, but only
    /// while that panel is active in the hierarchy.
    /// </summary>
    public void SetZoom(float zoom) {
        PlayerPrefs.SetFloat("zoom", zoom);
        camera.orthographicSize = zoom;
        if (UI.current.optionsPanel.activeInHierarchy) {
            OptionsPanelUIScript.current.zoomSlider.value = zoom;
        }
    }

    public void ZoomMiniMapIn() {
        // The field of view moves in steps of 20 between 40 and 160; at 40 the check is 20 >= 40,
        // so zooming in further does nothing.
        if (miniMapCamera.fieldOfView - _miniMapZoomStep >= _minMiniMapZoom) {
            miniMapCamera.fieldOfView -= _miniMapZoomStep;
        }
    }

    public void ZoomMiniMapOut() {
        if (miniMapCamera.fieldOfView + _miniMapZoomStep <= _maxMiniMapZoom) {
            miniMapCamera.fieldOfView += _miniMapZoomStep;
        }
    }

    /// <summary>
    /// The change is applied only if the result stays within 40 to 160; an out-of-range request is
    /// ignored rather than clamped, so 140 plus 40 leaves 140.
    /// </summary>
    public void ZoomMiniMap(float value) {
        if (miniMapCamera.fieldOfView + value >= _minMiniMapZoom && miniMapCamera.fieldOfView + value <= _maxMiniMapZoom) {
            miniMapCamera.fieldOfView += value;
        }
    }

    // Update is called once per frame
    void Update() {
        if (target && !Hero.current.inScriptedEvent) {
            // This is the offset from the world point at the viewport centre, at depth distance,
            // to the target; adding it to the current position gives the position that centres the
            // target.
            Vector3 targetPosition = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, distance));
            Vector3 move = transform.position + targetPosition;
            transform.position = Vector3.SmoothDamp(transform.position, move, ref velocity, dampTime);

        } else {
            if (scriptedMove) {
                // Lerp by deltaTime times speed covers a fraction of the remaining gap each frame,
                // so the camera slows as it nears the point.
                transform.position = Vector3.Lerp(transform.position, scriptedMoveTo,
                                   Time.deltaTime * scriptedMoveSpeed);
            }
        }

    }

    public void LerpCameraTo(float x, float y) {
        // The two-argument Vector3 constructor sets z to 0.
        scriptedMoveTo = new Vector3(x, y);
        scriptedMove = true;
    }

    private void OnGUI() {
    }


    void FixedUpdate() {

    }
}
