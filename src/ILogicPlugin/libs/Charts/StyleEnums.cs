/*
 * Defines where chart text sits on a three-by-three grid, and four font style combinations.
 */
namespace ILogicPlugin.libs.Charts
{
	public enum textAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum textStyle
	{
		Normal,
		Bold,
		Italic,
		BoldItalic
	}
}
