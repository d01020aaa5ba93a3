/// <summary>
/// Tweens from start to end as t runs from 0 to duration.
/// </summary>
public static class Easing
{
	public static float Linear(float t, float fStart, float fEnd, float fDuration)
	{
		return fStart + (fEnd - fStart) * t / fDuration;
	}
}
