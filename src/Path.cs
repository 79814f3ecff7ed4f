/*
 * Unity component whose Start and Update bodies are both empty.
 */
using UnityEngine;

public class Path : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
