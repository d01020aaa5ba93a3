/*
 * Swaps an object for its broken version: Start hides the shatter object, and Shatter moves it
 * onto this object's position, rotation and scale, shows it and hides this object.
 */
using UnityEngine;

public class Part : MonoBehaviour {

	Transform _Transform;
	GameObject _Parent;
	public GameObject _Shatter;
	Transform _ShatterTransform;

	// Use this for initialization
	void Start () {
		
		_Transform = GetComponent<Transform> ();
		_Parent = gameObject;
		_ShatterTransform = _Shatter.GetComponent<Transform> ();
		_Shatter.SetActive (false);
	}

	public void Shatter() {
		
		_ShatterTransform.position = _Transform.position;
		_ShatterTransform.localEulerAngles = _Transform.localEulerAngles;
		_ShatterTransform.localScale = _Transform.localScale;
		_Shatter.SetActive (true);
		_Parent.SetActive (false);
	}
}
