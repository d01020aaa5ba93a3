using UnityEngine;

/// <summary>
/// Pooled pickup: parked far out when idle; the player flying into it advances the power-up slot.
/// </summary>
public class PowerUp : MonoBehaviour
{
	private Transform	_Transform;
	private Player		_Player;
	private bool		_Active;
	private Vector3		_FarOut;

	void Awake()
	{
		_Transform = GetComponent<Transform>();
		_FarOut = new Vector3(999999.0f, 999999.0f, 999999.0f);
		_Transform.position = _FarOut;
	}

	void Start()
	{
		_Player = GameObject.Find("Player").GetComponent<Player>();
	}

	public void Spawn(Vector3 vPosition)
	{
		_Transform.position = vPosition;
		_Active = true;
	}

	public bool IsActive()
	{
		return _Active;
	}

	void OnTriggerEnter(Collider other)
	{
		if (_Active == false || other.name != "Player")
		{
			return;
		}
		_Player.CollectPowerUp();
		_Active = false;
		_Transform.position = _FarOut;
	}
}
