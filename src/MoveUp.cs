/*
 * Unity component whose Start and Update bodies are both empty.
 */
using UnityEngine;
public class MoveUp : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
