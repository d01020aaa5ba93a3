/*
 * Builds, and caches per size, an index list that splits each four vertices into triangles 0,1,2
 * and 2,3,0, all callers sharing one array. Sizes not divisible by six leave trailing zeros.
 */
using System.Collections.Generic;

public class XGDKIndexCache
{
	private static Dictionary<int, int[]>	_IndexCache = null;

	public static int[] GetIndexTable( int iSize )
	{
		if( _IndexCache == null )
		{
			_IndexCache = new Dictionary<int, int[]>();
		}
		
		if( _IndexCache.ContainsKey( iSize ) == true )
		{
			return _IndexCache[ iSize ];
		}
		
		int[] ret = new int[iSize];
		int baseIndex;
		int VertexIndex = 0;

		// For example size 12 gives 0,1,2,2,3,0,4,5,6,6,7,4.
		for( int quad = 0; quad < iSize / 6; quad++ )
		{
			baseIndex = quad * 6;
			
			ret[ baseIndex + 0 ] = VertexIndex + 0;
			ret[ baseIndex + 1 ] = VertexIndex + 1;
			ret[ baseIndex + 2 ] = VertexIndex + 2;
			
			ret[ baseIndex + 3 ] = VertexIndex + 2;
			ret[ baseIndex + 4 ] = VertexIndex + 3;
			ret[ baseIndex + 5 ] = VertexIndex + 0;
			
			VertexIndex += 4;
		}
		
		_IndexCache.Add( iSize, ret );
		return ret;
	}
}
