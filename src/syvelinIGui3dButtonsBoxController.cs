/*
 * Describes a box of simple buttons. It creates buttons, gets and selects them by int id, returns
 * the selected one, deselects all, and reports selection and deselection through callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dButtonsBoxController : syvelinIGui3dBaseController
{
	// Properties
	float buttonSize { get; set; }
	float spaceBetweenItems { get; set; }
	Vector3 bestFitSize { get; }
    int buttonsCount { get; }

    // Public functions
	syvelinIGui3dButtonController CreateButton();
    syvelinIGui3dButtonController GetButton(int id);
    syvelinIGui3dButtonController SelectButton(int id);
    syvelinIGui3dButtonController GetSelectButton();
    void DeselectAll();
    /// <summary>
    /// GetBestButtonSize and ReorderButtons both take maxItemsPerRow, so callers can pass the same
    /// value to both and keep size and layout consistent.
    /// </summary>
    float GetBestButtonSize(int maxItemsPerRow);
	void ReorderButtons(int maxItemsPerRow);

	// Callback
	syvelinButtonsBoxSelectCallback onSelectCallback { get; set; }
	syvelinButtonsBoxDeselectCallback onDeselectCallback { get; set; }
}
