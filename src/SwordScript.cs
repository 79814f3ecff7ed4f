using UnityEngine;
using UnityEngine.SceneManagement;

public class SwordScript : MonoBehaviour
{
    /// <summary>
    /// Sprite references are public fields, and no lifecycle method here uses them.
    /// </summary>
    public SpriteRenderer swordRenderer;
    public Sprite swordIcon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {

    }


}
