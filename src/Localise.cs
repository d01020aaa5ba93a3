/*
 * Sets this TextMeshPro text from LocalisedText using _TextID and the current Steam game language,
 * and switches font and material for schinese and arabic. Without Steam initialised, the text is
 * left unchanged. On the first LateUpdate any Teletype is asked to Recreate, and then this
 * component disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Localise : MonoBehaviour 
{
	TextMeshProUGUI _Text;
	Teletype _TT;
	public string _TextID;
	
	public TMP_FontAsset _ChineseFont;
	public Material _ChineseMaterial;
	
	public TMP_FontAsset _ArabicFont;
	public Material _ArabicMaterial;
	
	private bool _LocaliseDone;
	// Use this for initialization
	void Awake () 
	{
		_Text = GetComponent<TextMeshProUGUI>();
		_TT = GetComponent<Teletype>();

		LocalisedText Localised = GameObject.Find("LocalisedText").GetComponent<LocalisedText>();
		
		if (SteamManager.Initialized)
		{
			string ValveLanguage = Steamworks.SteamApps.GetCurrentGameLanguage();
			_Text.text = Localised.GetText(_TextID, ValveLanguage);
			
			if (ValveLanguage == "schinese")
			{
				_Text.font = _ChineseFont;
				_Text.fontSharedMaterial = _ChineseMaterial;
			}
			
			if (ValveLanguage == "arabic")
			{
				_Text.font = _ArabicFont;
				_Text.fontSharedMaterial = _ArabicMaterial;
				
				// For Arabic the Teletype is turned off, though LateUpdate still calls its
				// Recreate.
				if (_TT != null)
				{
					_TT.enabled = false;
				}
			}
		}
	}
	
	void LateUpdate()
	{
		if (_LocaliseDone == true)
		{
			return;
		}

		_LocaliseDone = true;

		if (_TT != null)
		{
			_TT.Recreate();
		}

		this.enabled = false;
	}
}
