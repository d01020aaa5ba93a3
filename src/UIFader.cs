/*
 * Fades the hacking text, hacking bar and back bar together toward shown or hidden at _FadeSpeed
 * per second. FadeIn and FadeOut work as a counter, so the UI stays shown until every FadeIn has a
 * matching FadeOut.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
	
public class UIFader : MonoBehaviour 
{
	public TextMeshProUGUI	_HackingText;

	public Image _HackingBar;
	public Image _BackBar;

	/// <summary>
	/// Number of FadeIn calls not yet matched; FadeOut never takes it below zero.
	/// </summary>
	int		_FadeIn;
	float	_Fade;
	
	public float	_FadeSpeed;
	
	Color32	_Colour;
	
	Color	_Colour1;
	Color32 _Colour2;
	// Use this for initialization
	void Start () 
	{
		_Colour = new Color32( 255, 255, 255, 255 );
		
		_Colour1 = new Color( 1,1,1,1 );
		
		_Colour2 = new Color32( 0,0,0,255 );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( _FadeIn > 0 )
		{
			_Fade += _FadeSpeed * Time.deltaTime;
			if( _Fade > 1.0f )
			{
				_Fade = 1.0f;
			}
		}
		else
		{
			_Fade -= _FadeSpeed * Time.deltaTime;
			if( _Fade < 0.0f )
			{
				_Fade = 0.0f;
			}
		}
		
		// Alpha as a byte, for example a _Fade of 0.5 gives 127.
		_Colour.a = (byte)( 255.0f * _Fade );
		_Colour2.a = (byte)( 255.0f * _Fade );
		_Colour1.a = _Fade;
		_HackingText.faceColor = _Colour;
		
		_HackingBar.color = _Colour1;
		_BackBar.color = _Colour1;

		_HackingText.outlineColor = _Colour2;
	}
	
	public void FadeIn()
	{
		_FadeIn++;
	}
	
	public void FadeOut()
	{
		_FadeIn--;
		if( _FadeIn < 0 )
		{
			_FadeIn = 0;
		}
	}
}
