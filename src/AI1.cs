using UnityEngine;

/// <summary>
/// An enemy that sleeps, its object inactive, until a Trigger zone wakes it.
/// </summary>
public class AI1 : MonoBehaviour
{
	void Awake()
	{
		gameObject.SetActive(false);
	}

	public void Trigger()
	{
		gameObject.SetActive(true);
	}
}
