using UnityEngine;
using TMPro;

/// <summary>
/// Keeps the ten best scores in PlayerPrefs, highest first, and shows them in _Rows as "rank. score"
/// from a first shown entry that can be scrolled.
/// </summary>
public class HiScores : MonoBehaviour
{
	public TextMeshProUGUI[]	_Rows;
	private int[]				_Scores;
	private int					_First;

	void Awake()
	{
		_Scores = new int[10];
		for (int i = 0; i < _Scores.Length; i++)
		{
			_Scores[i] = PlayerPrefs.GetInt("HISCORE" + i);
		}
		ShowRows();
	}

	/// <summary>
	/// Puts iScore in its place below any equal score and drops the score pushed off the end.
	/// </summary>
	public void UpdateScore(int iScore)
	{
		for (int i = 0; i < _Scores.Length; i++)
		{
			if (iScore > _Scores[i])
			{
				for (int j = _Scores.Length - 1; j > i; j--)
				{
					_Scores[j] = _Scores[j - 1];
				}
				_Scores[i] = iScore;
				break;
			}
		}
		for (int i = 0; i < _Scores.Length; i++)
		{
			PlayerPrefs.SetInt("HISCORE" + i, _Scores[i]);
		}
		PlayerPrefs.Save();
		ShowRows();
	}

	public void ScrollUp()
	{
		if (_First > 0)
		{
			_First--;
		}
		ShowRows();
	}

	public void ScrollDown()
	{
		if (_First < _Scores.Length - _Rows.Length)
		{
			_First++;
		}
		ShowRows();
	}

	private void ShowRows()
	{
		for (int i = 0; i < _Rows.Length; i++)
		{
			_Rows[i].text = (_First + i + 1) + ". " + _Scores[_First + i];
		}
	}
}
