/*
 * Maps names to UV rectangles of equally sized icons packed in rows in one texture; the
 * constructor derives icon size in UV units and icons per row, RegisterName turns an icon index
 * into a rectangle, and Get looks it up.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dAtlas
{
		private Texture2D _texture;
		private int _iconsRowCount;
		private Vector2 _iconStep = Vector2.zero;
		
		private Dictionary<string, Vector4> _mapAtlas = new Dictionary<string, Vector4>();
	
		public syvelinGui3dAtlas(Texture2D texture, Vector2 iconPixelSize)
		{
			_texture = texture;
			
			_iconStep = new Vector2(iconPixelSize.x / texture.width, iconPixelSize.y / texture.height);
			_iconsRowCount = texture.width / (int)iconPixelSize.x;
			
			_mapAtlas.Clear();
		}
		
		public Texture2D texture
		{
			get { return _texture; }	
		}
	
		public void RegisterName(string strName, int iconID)
		{
			// Holds (width, height, u, v) with rows counted from the top; 64px icons in a 256x256
			// texture give step 0.25 and 4 per row, so icon 5 maps to (0.25, 0.25, 0.25, 0.5).
			Vector4 offset = 
				new Vector4(_iconStep.x, _iconStep.y, _iconStep.x * (iconID % _iconsRowCount), 1 - _iconStep.y * (iconID / _iconsRowCount + 1));
			
			if (_mapAtlas.ContainsKey(strName)) 
			{
				_mapAtlas[strName] = offset;
			} 
			else 
			{
				_mapAtlas.Add(strName, offset);
			}
		}
		
		public Vector4 Get(string strName)
		{
			if (_mapAtlas.ContainsKey(strName)) {
				return _mapAtlas[strName];
			} else {
				// An unregistered name yields a zero rectangle instead of an exception.
				return Vector4.zero;
			}
		}
}
