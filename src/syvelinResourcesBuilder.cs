/*
 * Static helpers that decode image bytes into a texture, compute the four UV corners of a canvas
 * sub-rectangle, and build an atlas that maps each name to its array index.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinResourcesBuilder 
{
	public static Texture2D BuildTexture2D( byte[] aData )
	{
		Texture2D oTexture = null;

		// Null data returns null; LoadImage replaces the 2x2 size and the format with those of the
		// decoded image.
		if( aData != null )
		{
			oTexture = new Texture2D( 2, 2, TextureFormat.PVRTC_RGBA4, false );
			oTexture.LoadImage( aData );
			oTexture.Apply( false, false );
		}

		return oTexture;
	}

    public static Vector2[] BuildQuadUVCoordinatesFromEveManagerData(float canvasWidth, float canvasHeight, Vector2 pos, Vector2 size)
    {
		Vector2[] uvs = new Vector2[ 4 ];

		Vector2 uv0 = new Vector2( ( canvasWidth - ( canvasWidth - pos.x ) ) % canvasWidth * -1, ( canvasHeight - ( canvasHeight - pos.y ) ) % canvasHeight * -1 );
		Vector2 uv1 = new Vector2( uv0.x + size.x, uv0.y + size.y );

		// Y is flipped to count from the canvas bottom, then both corners are divided by the
		// canvas size.
		uv0.y = canvasHeight - uv0.y;
		uv1.y = canvasHeight - uv1.y;

		uv0.x /= canvasWidth;
		uv0.y /= canvasHeight;
		uv1.x /= canvasWidth;
		uv1.y /= canvasHeight;
 
		uvs[0] = new Vector2( uv0.x , uv0.y );
		uvs[1] = new Vector2( uv0.x , uv1.y );
		uvs[2] = new Vector2( uv1.x , uv0.y );
		uvs[3] = new Vector2( uv1.x , uv1.y );

		return uvs;
    }
	
	public static syvelinGui3dAtlas BuildAtlas( Texture2D texture, Vector2 iconSize, string[] names )
	{
		syvelinGui3dAtlas oAtlas = new syvelinGui3dAtlas( texture, iconSize );

		for( int i = 0; i < names.Length; i++ )
			oAtlas.RegisterName( names[i], i );
			
		return oAtlas;
	}
}
