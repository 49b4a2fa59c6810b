using UnityEngine;
using static syvelin.Eden.SceneGraph;

public delegate void editorUIMVControllerActionEvent(editUIMVController sender);
/// <summary>
/// Passes the full replacement array of icons.
/// </summary>
public delegate void editorUIMVControllerIconEvent(editUIMVController sender, Icon[] newIcons);
public delegate void editorUIMVControllerTextEvent(editUIMVController sender, string text);

/// <summary>
/// Opens the edit panel of one component in EditUI mode: a new name is stored through the node
/// (SetEditUI, which saves it locally), a new icon replaces the node's icon, and the delete button
/// reports onRemoveClicked so the caller can take the node out of its parent.
/// </summary>
public class editUIMVController
{
    public editorUIMVControllerActionEvent onRemoveClicked;
    public editorUIMVControllerIconEvent onIconsChanged;
    public editorUIMVControllerTextEvent onTextChanged;

    private Base _node;
    private syvelinIGui3dBaseController _gfx;
    private syvelinIGui3dEveEditUIProController _editGfx;

    public editUIMVController(Base node, syvelinIGui3dBaseController gfx, bool allowRemove = false)
    {
        _node = node;
        _gfx = gfx;

        _editGfx = msFactory.CreateEditUI();
        // In front of the list, like the other option panels.
        _editGfx.item.transform.localPosition = new Vector3(_editGfx.item.transform.localPosition.x, _editGfx.item.transform.localPosition.y, -1f);
        _editGfx.disableRemoveButton = !allowRemove;
        _editGfx.SetText(_node.name);
        _editGfx.SetIcons(_node.icons);

        _editGfx.onTextChange = (syvelinIGui3dEveEditUIProController sender, string text) =>
        {
            _node.SetEditUI(new EditUIModel() { Name = text });
            if (_gfx != null)
            {
                _gfx.text.text = text;
                _gfx.text.Update();
            }
            if (onTextChanged != null) onTextChanged(this, text);
        };

        _editGfx.onChangeIcon = (syvelinIGui3dEveEditUIProController sender, Icon newIcon, int id) =>
        {
            if (id >= 0 && id < _node.icons.Count)
            {
                _node.icons[id] = newIcon;
            }
            if (onIconsChanged != null) onIconsChanged(this, _node.icons.ToArray());
        };

        _editGfx.onDeleteClicked = (syvelinIGui3dEveEditUIProController sender) =>
        {
            if (allowRemove && onRemoveClicked != null) onRemoveClicked(this);
            Object.Destroy(_editGfx.item.gameObject);
        };
    }
}
