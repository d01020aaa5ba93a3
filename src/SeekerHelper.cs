using UnityEngine;

/// <summary>
/// Marks an object as a drone target and reports its player distance to the one object named
/// "Seeker" every frame until it is dead.
/// </summary>
public class SeekerHelper : MonoBehaviour
{
    public  Transform _Transform;
    private Transform _PlayerTransform;
    private Seeker _Seeker;

    /// <summary>
    /// The drone drops this target once it is set true.
    /// </summary>
    public  bool _Dead;

    private void Start()
    {
        _Transform          = GetComponent<Transform>();
        _PlayerTransform    = GameObject.Find("Player").GetComponent<Transform>();
        _Seeker             = GameObject.Find("Seeker").GetComponent<Seeker>();
        _Dead               = false;
    }

    private void Update()
    {
        // Find this objects distance from player. If it is within the seeker's range then it'll be the seeker's new target.
        float Distance      = Vector3.Distance(_Transform.position, _PlayerTransform.position);
        // Not reported once dead, so the drone does not pick the dropped target again.
        if (_Dead == false)
        {
            _Seeker.AddTarget(Distance, this);
        }
    }
}
