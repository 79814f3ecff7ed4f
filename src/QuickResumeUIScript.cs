using UnityEngine;

/// <summary>
/// Fits a panel to the device's safe area when the object awakes.
/// </summary>
public class QuickResumeUIScript : MonoBehaviour
{
    public RectTransform safeArea;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        SetSafeArea();
    }


    void SetSafeArea()
    {
        // Safe area pixels are turned into 0 to 1 anchors. Example: on a 2400x1080 screen, a safe
        // area from x 100 to 2300 gives anchors of about 0.042 to 0.958 across.
        Vector2 anchorMin = Screen.safeArea.position;
        Vector2 anchorMax = Screen.safeArea.position + Screen.safeArea.size;

        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        safeArea.anchorMin = anchorMin;
        safeArea.anchorMax = anchorMax;
    }
}
