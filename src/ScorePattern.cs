/// <summary>
/// A pair of AI types whose kills make a pattern bonus. The types are the numbers written in the
/// two strings, 0 when a string holds no number.
/// </summary>
public class ScorePattern
{
	public enum eScorePatternBonus
	{
		SCORE_PATTERN_1,
		SCORE_PATTERN_2,
		SCORE_PATTERN_3
	}

	public int _Type1Score;
	public int _Type2Score;

	public ScorePattern(string sType1, string sType2, eScorePatternBonus eBonus)
	{
		_Type1Score = TypeNumber(sType1);
		_Type2Score = TypeNumber(sType2);
	}

	private static int TypeNumber(string sType)
	{
		int Number = 0;
		if (sType == null)
		{
			return Number;
		}
		for (int i = 0; i < sType.Length; i++)
		{
			if (sType[i] >= '0' && sType[i] <= '9')
			{
				Number = Number * 10 + (sType[i] - '0');
			}
		}
		return Number;
	}
}
