/*
 * Plain data holder for one login entry: display texture and colours, a name, host, user, password
 * and a favourite flag. A copy constructor duplicates another entry's values.
 */
using UnityEngine;

public class syvelinLogin2ItemProperties
{
	public Texture2D texture;
	public Color color = Color.white;
	public Color nameColor = Color.white;
	public string name = "";
	public string host = "";
	public string user = "";
	public string password = "";
	public bool favorite;
	public syvelinLogin2ItemProperties()
	{
	}
	/// <summary>
	/// Copies each field from source, which must not be null. The copy shares the same Texture2D
	/// object.
	/// </summary>
	public syvelinLogin2ItemProperties(syvelinLogin2ItemProperties source)
	{
		this.color = source.color;
		this.nameColor = source.nameColor;
		this.texture = source.texture;
		this.name = source.name;
		this.host = source.host;
		this.user = source.user;
		this.password = source.password;
		this.favorite = source.favorite;
	}
}
