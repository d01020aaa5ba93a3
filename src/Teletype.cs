using UnityEngine;
using TMPro;

/// <summary>
/// Reveals TextMesh Pro text one character each _Delay seconds with a sound, stopping once it is
/// all shown.
/// </summary>
public class Teletype : MonoBehaviour
{
	public TextMeshProUGUI _Text;
    public AudioSource _Teletype;
    private int _TotalCharacters;
    private int _Counter;
    public float _Delay;
    private float _TextTime;
    private bool _Done;
    private bool _Initialised;

    // Start is called before the first frame update
    void Start()
    {
        _Text.maxVisibleCharacters = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Not initialised.
        if(_Initialised == false) {
            // Get total characters.
            _TotalCharacters    = _Text.textInfo.characterCount;
            // If no total characters then do nothing.
            if(_TotalCharacters == 0) {
                return;
            }
            _Initialised        = true;
        }

        // If done nothing else needs to happen.
        if(_Done == true) {
            return;
        }

        _TextTime -= Time.deltaTime;
        if(_TextTime > 0.0f) {
            return;
        }
        _Teletype.Play();
        _TextTime = _Delay;

        // Starts at 0 visible, so the full text of N characters shows on the (N+1)th tick; the
        // modulo never wraps because _Done stops ticking first.
        int Characters = (_Counter % (_TotalCharacters + 1));
        _Text.maxVisibleCharacters = Characters;
        if(Characters >= _TotalCharacters) {
            _Done = true;
        }

        _Counter++;
    }

	/// <summary>
	/// Recounts the characters but keeps _Counter and _Done, so finished text does not replay.
	/// </summary>
	public void Recreate()
	{
		_Initialised = false;
	}
}
