using UnityEngine;

/// <summary>
/// A table of random values filled once from UnityEngine.Random and handed out in turn, so the
/// particle code draws many values cheaply.
/// </summary>
public static class RandomPool
{
	private static float[]	_Table = null;
	private static int		_Index;

	public static float GetRandom0To1()
	{
		if (_Table == null)
		{
			_Table = new float[4096];
			for (int i = 0; i < _Table.Length; i++)
			{
				_Table[i] = Random.Range(0.0f, 1.0f);
			}
		}
		_Index = (_Index + 1) % _Table.Length;
		return _Table[_Index];
	}

	public static float GetRandom1To1()
	{
		return GetRandom0To1() * 2.0f - 1.0f;
	}
}
