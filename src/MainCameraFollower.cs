using UnityEngine;

/// <summary>
/// Copies the main camera's world position and local rotation onto this object each frame.
/// </summary>
public class MainCameraFollower : MonoBehaviour
{
    public Transform _MainCamera;                                                                                                               //the transform of our Main Camera

    void Start()
    {
        _Transform = GetComponent<Transform>();
    }

    /// <summary>
    /// Runs in LateUpdate so it reads the camera after the frame's Update moves. _MainCamera must
    /// be assigned, or this throws every frame.
    /// </summary>
    void LateUpdate()
    {
        _Position = _MainCamera.position;
        _Transform.position = _Position;
        // Local angles are copied, which matches world rotation only when the two objects have
        // matching parent rotations.
        _Transform.localEulerAngles = _MainCamera.localEulerAngles;
    }

    private Transform _Transform;                                                                                                               //the transform of our Folder
    private Vector3 _Position;                                                                                                                  //a Vector3 to store information about our positions
}
