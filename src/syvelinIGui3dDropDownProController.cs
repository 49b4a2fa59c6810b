/*
 * Describes a drop-down. Items are added by name, with an optional colour, texture or both, read
 * back by int index, and cleared all at once. selectedItem is an int, and a callback reports
 * selection changes.
 */
using UnityEngine;

public interface syvelinIGui3dDropDownProController : syvelinIGui3dBaseController
{
	// Properties
    syvelinIGui3dButtonProController icon { get; }
	int selectedItem { get; set; }
	syvelinGui3dDropDownProController.EVisualItemsStyle eVisualItemsStyle { get; set; }
	int countItems { get; }
	float maxTextLength { get; }
    bool keepText { get; set; }
    bool keepIcon { get; set; }

    // Public functions
    syvelinGui3dDropDownProController.Item GetItem(int index);
	void AddItem(string name);
	void AddItem(string name, Color color);
	/// <summary>
	/// A texture item always comes with a Vector4 textureTransform. The AddItem overloads cover
	/// name only, colour, texture, and colour with texture.
	/// </summary>
	void AddItem(string name, Texture2D texture, Vector4 textureTransform);
	void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform);
	void ClearAllItems();

	// Access
	syvelinIGui3dButtonProController Arrow { get; }

	// Assign callbacks
	syvelinGui3dDropDownProEvent onSelectionChangedCallback { get; set; }
}
