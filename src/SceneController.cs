/*
 * On Awake, caps the application's target frame rate at 30.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {
    
    void Awake()
    {
        Application.targetFrameRate = 30;
    }
}
