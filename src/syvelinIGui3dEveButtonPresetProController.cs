using UnityEngine;

/// <summary>
/// It mirrors syvelinIGui3dButtonProController and adds shade, a second image and a string ID, but
/// it does not derive from it.
/// </summary>
public interface syvelinIGui3dEveButtonPresetProController : syvelinIGui3dBaseController
{
	// Properties
	string label { get; set; }
	bool toggle { get; set; }
	bool selected { get; set; }
	bool disable { get; set; }
	bool longDown { get; set; }
	// custom properties
	float shadeAlpha { get; set; }
	bool useShade { get; set; }
	syvelinGui3dMesh secondImage { get; set; }
	/// <summary>
	/// ID is a string set by callers. It is separate from the int index that GetButtonID returns.
	/// </summary>
	string ID { get; set;}
    
	// Public functions
	void Draw();

	// Callbacks
	syvelinGui3dButtonPresetProEvent onDownCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onLongDownCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onClickedCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onLostClickCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onUpCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onSelectCallback { get; set; }
	syvelinGui3dButtonPresetProEvent onDisableCallback { get; set; }
	syvelinGui3dButtonPresetProGfxEvent onGfxStateCallback { get; set; }
}
