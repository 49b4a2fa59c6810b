using syvelin.Unity;
using static syvelin.Unity.Gui.System;
using MTLib.Scene;
using syvelinGui = syvelin.Unity.Gui.System;
using static syvelin.Eden.SceneGraph;
using System;
using System.Linq;

public partial class msSceneController 
{
    /// <summary>
    /// Builds the on-screen control for one scene-graph node, picking a factory call by node.eType
    /// and wiring a model-view controller that keeps the control in sync. Returns null for a hidden
    /// main bar or when the user's levels do not match the node's levels. If one control type
    /// throws, the partly built object is destroyed and a styled error row is returned, so the list
    /// always gets a row.
    /// </summary>
    private syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, syvelin.Unity.ResourcesManager m_resources)
	{
        // A hidden main bar gets no control at all, not even an error row.
        if (node.eType == EType.MainBar && node.isHide) return null;
        // Access check. The node is shown when there is no user, when the node lists no levels,
        // when the user has no levels, when the node is a Scene, or when the two level lists share
        // at least one entry.
        if (node.scene.user == null || node.userlevel.Count() == 0 || (node.scene.user != null && (node.scene.user.userlevel.Count == 0 || node.eType == EType.Scene || Enumerable.Count(node.userlevel.Intersect(node.scene.user.userlevel)) > 0)))
        {
            // Stays null for types that create nothing (Log, and the default case in map style),
            // so the caller may get null even past the access check.
            syvelinIGui3dBaseController _result = null;

            try
            {
              
                // Each case builds its own control type. Nearly all of them follow the same steps:
                // create, set icon, colour the background, size, set the label, wire the expand
                // click, register the controller.
                switch (node.eType)
                {
                    case EType.Combo:
                        {
                            syvelinIGui3dEveRowDropDownProController _DropDownRow = null;
                            {
                                try
                                {
                                    _DropDownRow = msFactory.CreateDropDown(node.name);
                                    Combo _TheCombo = node as Combo;
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        // List style alternates background colours A and B from
                                        // row to row through the shared rowBkgColorA field. Every
                                        // created row must flip it exactly once, or the stripes go
                                        // out of step.
                                        if (rowBkgColorA)
                                        {
                                            _DropDownRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _DropDownRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _DropDownRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        // In map style there is no striping: the colour is always
                                        // B, and the flag is reset to true so the next list-style
                                        // row starts on colour A.
                                        _DropDownRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _DropDownRow.baseItemRow.isMapStyle = true;
                                        _DropDownRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    // Matches the width of the current list container. The height
                                    // and depth the factory chose are kept.
                                    if (rowList != null)
                                    {
                                        _DropDownRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _DropDownRow.item.size.y, _DropDownRow.item.size.z);
                                    }


                                    _DropDownRow.text.text = node.name;
                                    _DropDownRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _DropDownRow.isArrowSubMenuVisible = true;
                                        // The click guard checks the node, its scene, that at
                                        // least one controller is registered, and the user,
                                        // because the click may fire after the scene has been torn
                                        // down. Other row types have no such guard.
                                        _DropDownRow.baseItemRow.onClickedCallback += delegate { if (node != null && node.scene != null && mvcListRowList.Count > 0 && node.scene.user != null) msSceneManager.ExpandComboRow(_TheCombo, this, node.scene.offlineMode); };
                                    }
                                    _result = _DropDownRow;

                                    // The controller is created after the row is fully styled and
                                    // is then kept in mvcListRowList, which holds it for updates.
                                    comboMVController _BtnRowDropDownMVC = new comboMVController(_TheCombo, m_eve, _DropDownRow, m_resources, this, false);
                                    mvcListRowList.Add(_BtnRowDropDownMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    // Rolls back the half-built row, so that a failed control
                                    // leaves no orphan GameObject in the scene.
                                    if (_DropDownRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_DropDownRow.item.gameObject);
                                        _DropDownRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + _e.Message);

                                    // The error row takes the place of the failed control and
                                    // still takes part in the striping, so the rows after it keep
                                    // alternating.
                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.InfoColor:
                        {
                            syvelinIGui3dEveRowInfoColorProController _colorInfo = null;
                            {
                                try
                                {
                                    _colorInfo = msFactory.CreateInfoColor(node.name);
                                    InfoColor _TheInfoColor = node as InfoColor;
                                    IconModel _iconA = new IconModel();
                                    // InfoColor needs at least two icons. Index 0 is the normal
                                    // state and index 1 the selected state. A shorter list throws,
                                    // and an error row is shown instead.
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheInfoColor.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheInfoColor.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheInfoColor.icons[0].textureTransform.size[0], _TheInfoColor.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheInfoColor.icons[0].textureTransform.offset[0], _TheInfoColor.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheInfoColor.icons[1].textureTransform.size[0], _TheInfoColor.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheInfoColor.icons[1].textureTransform.offset[0], _TheInfoColor.icons[1].textureTransform.offset[1]);

                                    // Default colours: white for normal, and the skin's selection
                                    // colour for selected. The node's own colour is used only when
                                    // enableColors is set on that icon.
                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if(_TheInfoColor.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheInfoColor.icons[0].color.r, _TheInfoColor.icons[0].color.g, _TheInfoColor.icons[0].color.b, _TheInfoColor.icons[0].color.a);
                                    if(_TheInfoColor.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheInfoColor.icons[1].color.r, _TheInfoColor.icons[1].color.g, _TheInfoColor.icons[1].color.b, _TheInfoColor.icons[1].color.a);

                                    
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    // The 0.75f argument is passed only for InfoColor. The other
                                    // rows call SetIcon with no scale argument.
                                    _colorInfo.SetIcon(_iconA, 0.75f);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _colorInfo.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _colorInfo.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _colorInfo.baseItemRow.isMapStyle = false;
                                        // Unlike the other row types, InfoColor sets
                                        // withoutBackground in list style rather than in map
                                        // style.
                                        _colorInfo.baseItemRow.withoutBackground = node.disableCircle;
                                    }
                                    else
                                    {
                                        _colorInfo.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _colorInfo.baseItemRow.isMapStyle = true;
                                    }

                                    if (rowList != null)
                                    {
                                        _colorInfo.item.size = new UnityEngine.Vector3(rowList.item.size.x, _colorInfo.item.size.y, _colorInfo.item.size.z);
                                    }


                                    _colorInfo.text.text = node.name;
                                    _colorInfo.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _colorInfo.isArrowSubMenuVisible = true;
                                        _colorInfo.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandInfoColorRow(_TheInfoColor, this, node.scene.offlineMode); };
                                    }

                                    infoColorMVController _infoColorMVC = new infoColorMVController(_TheInfoColor, m_eve, _colorInfo, this, false);
                                    mvcListRowList.Add(_infoColorMVC);
                                    _result = _colorInfo;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_colorInfo != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_colorInfo.item.gameObject);
                                        _colorInfo = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.InfoText:
                        {
                            syvelinIGui3dEveRowInfoColorTextProController _infoColorText = null;
                            {
                                try
                                {
                                    _infoColorText = msFactory.CreateInfoColorText(node.name);
                                    InfoText _TheInfoColorText = node as InfoText;
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _infoColorText.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _infoColorText.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _infoColorText.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _infoColorText.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _infoColorText.baseItemRow.isMapStyle = true;
                                        _infoColorText.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _infoColorText.item.size = new UnityEngine.Vector3(rowList.item.size.x, _infoColorText.item.size.y, _infoColorText.item.size.z);
                                    }


                                    _infoColorText.text.text = node.name;
                                    _infoColorText.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _infoColorText.isArrowSubMenuVisible = true;
                                        _infoColorText.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandInfoTextRow(_TheInfoColorText, this, node.scene.offlineMode); };
                                    }

                                    infoTextMVController _infoTextMVC = new infoTextMVController(_TheInfoColorText, m_eve, _infoColorText, this, false);
                                    mvcListRowList.Add(_infoTextMVC);
                                    _result = _infoColorText;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_infoColorText != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_infoColorText.item.gameObject);
                                        _infoColorText = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Info:
                        {
                            syvelinIGui3dEveRowInfoProController _info = null;
                            {
                                try
                                {
                                    _info = msFactory.CreateInfo(node.name);
                                    Info _TheInfo = node as Info;
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _info.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _info.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _info.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _info.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _info.baseItemRow.isMapStyle = true;
                                        _info.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _info.item.size = new UnityEngine.Vector3(rowList.item.size.x, _info.item.size.y, _info.item.size.z);
                                    }


                                    _info.text.text = node.name;
                                    _info.text.Update();
                                    if (node.children.Count > 0)
                                    {
                                        _info.isArrowSubMenuVisible = true;
                                        _info.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandInfoRow(_TheInfo, this, node.scene.offlineMode); };
                                    }

                                    infoMVController _infoMVC = new infoMVController(_TheInfo, m_eve, _info, this, false);
                                    mvcListRowList.Add(_infoMVC);
                                    _result = _info;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_info != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_info.item.gameObject);
                                        _info = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Lock:
                        {
                            syvelinIGui3dEveRowLockProController _lockRow = null;
                            {
                                try
                                {
                                    _lockRow = msFactory.CreateLock(node.name);

                                    Lock _TheLock = node as Lock;
                                    IconModel _iconA = new IconModel();
                                    // Lock uses two icons, like InfoColor: index 0 for normal and
                                    // index 1 for selected.
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheLock.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheLock.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheLock.icons[0].textureTransform.size[0], _TheLock.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheLock.icons[0].textureTransform.offset[0], _TheLock.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheLock.icons[1].textureTransform.size[0], _TheLock.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheLock.icons[1].textureTransform.offset[0], _TheLock.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheLock.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheLock.icons[0].color.r, _TheLock.icons[0].color.g, _TheLock.icons[0].color.b, _TheLock.icons[0].color.a);
                                    if (_TheLock.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheLock.icons[1].color.r, _TheLock.icons[1].color.g, _TheLock.icons[1].color.b, _TheLock.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _lockRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _lockRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _lockRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _lockRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _lockRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _lockRow.baseItemRow.isMapStyle = true;
                                        _lockRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _lockRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _lockRow.item.size.y, _lockRow.item.size.z);
                                    }


                                    // The lock row's text is refreshed but never set to node.name
                                    // here. The label comes from whatever the factory set.
                                    _lockRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _lockRow.isArrowSubMenuVisible = true;
                                        _lockRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandLockRow(_TheLock, this, node.scene.offlineMode); };
                                    }

                                    lockMVController _lockMVC = new lockMVController(_TheLock, m_eve, _lockRow, this);
                                    mvcListRowList.Add(_lockMVC);
                                    _result = _lockRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_lockRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_lockRow.item.gameObject);
                                        _lockRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Pulse:
                        {
                            syvelinIGui3dEveRowPulseProController _btnPulseRow = null;
                            {
                                try {
                                    _btnPulseRow = msFactory.CreatePulse(node.name);
                                    Pulse _ThePulse = node as Pulse;
                                    IconModel _iconA = new IconModel();
                                    // Pulse uses icon 0 for normal and icon 1 for selected.
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_ThePulse.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_ThePulse.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_ThePulse.icons[0].textureTransform.size[0], _ThePulse.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_ThePulse.icons[0].textureTransform.offset[0], _ThePulse.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_ThePulse.icons[1].textureTransform.size[0], _ThePulse.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_ThePulse.icons[1].textureTransform.offset[0], _ThePulse.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_ThePulse.icons[0].enableColors) _colorA = new UnityEngine.Color32(_ThePulse.icons[0].color.r, _ThePulse.icons[0].color.g, _ThePulse.icons[0].color.b, _ThePulse.icons[0].color.a);
                                    if (_ThePulse.icons[1].enableColors) _colorB = new UnityEngine.Color32(_ThePulse.icons[1].color.r, _ThePulse.icons[1].color.g, _ThePulse.icons[1].color.b, _ThePulse.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _btnPulseRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _btnPulseRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _btnPulseRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _btnPulseRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _btnPulseRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _btnPulseRow.baseItemRow.isMapStyle = true;
                                        _btnPulseRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _btnPulseRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _btnPulseRow.item.size.y, _btnPulseRow.item.size.z);
                                    }


                                    _btnPulseRow.text.text = node.name;
                                    _btnPulseRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _btnPulseRow.isArrowSubMenuVisible = true;
                                        _btnPulseRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandPulseRow(_ThePulse, this, node.scene.offlineMode); };
                                    }

                                    pulseMVController  _pulseMVC = new pulseMVController(_ThePulse, m_eve, _btnPulseRow, this);

                                    mvcListRowList.Add(_pulseMVC);
                                    _result = _btnPulseRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_btnPulseRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_btnPulseRow.item.gameObject);
                                        _btnPulseRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Scenario:
                        {
                            syvelinIGui3dEveRowScenarioProController _ScenarioRow = null;
                            {
                                try
                                {
                                    // A view mode below 1 together with a non-default graphic
                                    // style gives a list row. Anything else gives an icon whose
                                    // form depends on uiLevel.
                                    if (msUtility.EComponentGuiViewModeToInt(node.viewMode) < 1 && node.eGfxStyle != default(syvelin.Eden.SceneGraph.EGfxStyle))
                                    {
                                        _ScenarioRow = msFactory.CreateScenario(node.name);
                                        Scenario _TheScenario = node as Scenario;
                                        IconModel _iconA = new IconModel();
                                        UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheScenario.icons[0].srcId);
                                        // The scenario row uses icon 0 for both states. Only the
                                        // colour differs, and only while enableColors is off.
                                        UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheScenario.icons[0].srcId);

                                        UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheScenario.icons[0].textureTransform.size[0], _TheScenario.icons[0].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetA =
                                            new UnityEngine.Vector3(_TheScenario.icons[0].textureTransform.offset[0], _TheScenario.icons[0].textureTransform.offset[1]);

                                        UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheScenario.icons[0].textureTransform.size[0], _TheScenario.icons[0].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetB =
                                            new UnityEngine.Vector3(_TheScenario.icons[0].textureTransform.offset[0], _TheScenario.icons[0].textureTransform.offset[1]);

                                        UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                        UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                        if (_TheScenario.icons[0].enableColors)
                                        {
                                            _colorA = new UnityEngine.Color32(_TheScenario.icons[0].color.r, _TheScenario.icons[0].color.g, _TheScenario.icons[0].color.b, _TheScenario.icons[0].color.a);
                                            _colorB = new UnityEngine.Color32(_TheScenario.icons[0].color.r, _TheScenario.icons[0].color.g, _TheScenario.icons[0].color.b, _TheScenario.icons[0].color.a);
                                        }
                                        _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                        _ScenarioRow.SetIcon(_iconA);

                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _ScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _ScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _ScenarioRow.baseItemRow.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _ScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _ScenarioRow.baseItemRow.isMapStyle = true;
                                            _ScenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _ScenarioRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _ScenarioRow.item.size.y, _ScenarioRow.item.size.z);
                                        }


                                        _ScenarioRow.text.text = node.name;
                                        _ScenarioRow.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            _ScenarioRow.isArrowSubMenuVisible = true;
                                            _ScenarioRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandScenarioRow(_TheScenario, this, node.scene.offlineMode); };
                                        }

                                        scenarioMVController _scenarioMVC = new scenarioMVController(_TheScenario, m_eve, _ScenarioRow, null, this);
                                        mvcListRowList.Add(_scenarioMVC);
                                        _result = _ScenarioRow;
                                    }
                                    else
                                    {
                                        // Top-level scenario icon. A uiLevel of 2 or more in this
                                        // branch produces nothing, and _result stays null.
                                        if (node.uiLevel == UILevel.MainBar) // Level I icons
                                        {
                                            Scenario _TheScenario = node as Scenario;
                                            syvelin.Eden.SceneGraph.Icon _iconGfx = _TheScenario.icons[0];

                                            UnityEngine.Texture2D _texture2DNormal = m_resources.GetTexture2D(_iconGfx.srcId);
                                            // The selected texture is looked up under the icon id
                                            // with "_selected" appended.
                                            UnityEngine.Texture2D _texture2DSelected = m_resources.GetTexture2D(_iconGfx.srcId + "_selected");
                                            UnityEngine.Color32 _color = UnityEngine.Color.white;

                                            if (_iconGfx.enableColors)
                                                _color = new UnityEngine.Color32(_iconGfx.color.r, _iconGfx.color.g, _iconGfx.color.b, _iconGfx.color.a);
                                            else
                                                _color = UnityEngine.Color.white;

                                            _result = msFactory.CreateIcon(node.name,
                                                                        _texture2DNormal,
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                        _color,
                                                                        _texture2DSelected,
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                         new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                        _color,
                                                                        iconIDMainList);
                                            ((syvelinIGui3dEveIconProController)_result).withoutBackgroud = node.disableCircle;
                                            // Each top-level icon takes the next id from
                                            // iconIDMainList, so the order in which icons are
                                            // created decides their ids.
                                            iconIDMainList++;
                                            ((syvelinIGui3dEveIconProController)_result).isScenario = true;
                                            ((syvelinIGui3dEveIconProController)_result).text.text = _TheScenario.name; ((syvelinIGui3dEveIconProController)_result).text.Update();
                                            // A scenario with no children is shown but cannot be
                                            // selected.
                                            if (node.children.Count <= 0) ((syvelinIGui3dEveIconProController)_result).isSelectable = false;
                                            ((syvelinIGui3dEveIconProController)_result).item.selectionCallbacks.onClickedCallback += delegate { msSceneManager.ExpandScenarioIcon(_TheScenario, tabList, this); };

                                            scenarioMVController _scenarioMVC = new scenarioMVController(_TheScenario, m_eve, null, (syvelinIGui3dEveIconProController)_result, this);
                                            // In map style the controller lives in the row list.
                                            // Otherwise it goes into mvcListMainBar, which is
                                            // cleared when the main bar is clicked.
                                            if (node.scene.isGuiMapStyle)
                                            {
                                                mvcListRowList.Add(_scenarioMVC);
                                            }
                                            else
                                            {
                                                mvcListMainBar.Add(_scenarioMVC);
                                            }
                                        }
                                        else if (node.uiLevel == UILevel.TabBar) // Level II icons
                                        {
                                            Scenario _TheScenario = node as Scenario;
                                            syvelin.Eden.SceneGraph.Icon _iconGfx = _TheScenario.icons[0];

                                            UnityEngine.Texture2D _texture2DNormal = m_resources.GetTexture2D(_iconGfx.srcId);
                                            UnityEngine.Texture2D _texture2DSelected = m_resources.GetTexture2D(_iconGfx.srcId + "_selected");
                                            UnityEngine.Color32 _color = UnityEngine.Color.white;

                                            if (_iconGfx.enableColors)
                                                _color = new UnityEngine.Color32(_iconGfx.color.r, _iconGfx.color.g, _iconGfx.color.b, _iconGfx.color.a);
                                            else
                                                _color = UnityEngine.Color.white;

                                            // Second-level icons pass -1 as their id, which keeps
                                            // them out of the main-list numbering.
                                            syvelinIGui3dEveIconProController _scenarioMapIcon = msFactory.CreateIcon(node.name,
                                                                        _texture2DNormal,
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                        _color,
                                                                        _texture2DSelected,
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                        new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                         _color,
                                                                        -1);

                                            _scenarioMapIcon.isScenario = true;
                                            _scenarioMapIcon.text.text = _TheScenario.name; _scenarioMapIcon.text.Update();
                                            // Sized to the tab bar's width, with a height of 1.9
                                            // row heights. tabList must not be null here, or this
                                            // throws and the error row is used instead.
                                            _scenarioMapIcon.item.size = new UnityEngine.Vector3(tabList.item.size.x, msUtility.CalculateHeightRow(0) * 1.9f, tabList.item.size.z);
                                            if (node.children.Count <= 0) _scenarioMapIcon.isSelectable = false;
                                            // Clicking expands the tab bar for this icon instead
                                            // of the scenario's own subtree.
                                            _scenarioMapIcon.item.selectionCallbacks.onClickedCallback += delegate { msSceneManager.ExpandTabBarIcon(_scenarioMapIcon, this, false); };

                                            scenarioMVController _scenarioMVC = new scenarioMVController(_TheScenario, m_eve, null, _scenarioMapIcon, this);
                                            mvcListRowList.Add(_scenarioMVC);
                                            _result = _scenarioMapIcon;
                                        }
                                    }
                                }
                                catch (System.Exception _e)
                                {
                                    if (_ScenarioRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_ScenarioRow.item.gameObject);
                                        _ScenarioRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Seeker:
                        {
                            syvelinIGui3dEveRowSeekerProController _seekerRow = null;
                            {
                                try {
                                    _seekerRow = msFactory.CreateSeeker(node.name);
                                    Seeker _TheSeeker = node as Seeker;
                                    IconModel _iconA = new IconModel();
                                    IconModel _iconB = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheSeeker.icons[0].srcId);
                                    // Seeker builds two icon models. Each one uses a single source
                                    // icon for both states: icon 0 for the first model and icon 1
                                    // for the second.
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheSeeker.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheSeeker.icons[0].textureTransform.size[0], _TheSeeker.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheSeeker.icons[0].textureTransform.offset[0], _TheSeeker.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheSeeker.icons[0].textureTransform.size[0], _TheSeeker.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheSeeker.icons[0].textureTransform.offset[0], _TheSeeker.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheSeeker.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_TheSeeker.icons[0].color.r, _TheSeeker.icons[0].color.g, _TheSeeker.icons[0].color.b, _TheSeeker.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_TheSeeker.icons[0].color.r, _TheSeeker.icons[0].color.g, _TheSeeker.icons[0].color.b, _TheSeeker.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _textureA = m_resources.GetTexture2D(_TheSeeker.icons[1].srcId);
                                    _textureB = m_resources.GetTexture2D(_TheSeeker.icons[1].srcId);

                                    _sizeA = new UnityEngine.Vector3(_TheSeeker.icons[1].textureTransform.size[0], _TheSeeker.icons[1].textureTransform.size[1]);
                                    _spriteOffsetA = new UnityEngine.Vector3(_TheSeeker.icons[1].textureTransform.offset[0], _TheSeeker.icons[1].textureTransform.offset[1]);

                                    _sizeB = new UnityEngine.Vector3(_TheSeeker.icons[1].textureTransform.size[0], _TheSeeker.icons[1].textureTransform.size[1]);
                                    _spriteOffsetB = new UnityEngine.Vector3(_TheSeeker.icons[1].textureTransform.offset[0], _TheSeeker.icons[1].textureTransform.offset[1]);

                                    // The colours are reset before icon 1 is read, so icon 0's
                                    // custom colour does not carry over.
                                    _colorA = UnityEngine.Color.white;
                                    _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheSeeker.icons[1].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_TheSeeker.icons[1].color.r, _TheSeeker.icons[1].color.g, _TheSeeker.icons[1].color.b, _TheSeeker.icons[1].color.a);
                                        _colorB = new UnityEngine.Color32(_TheSeeker.icons[1].color.r, _TheSeeker.icons[1].color.g, _TheSeeker.icons[1].color.b, _TheSeeker.icons[1].color.a);
                                    }

                                    _iconB.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _seekerRow.SetIcon(_iconA, _iconB);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _seekerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _seekerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _seekerRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _seekerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _seekerRow.baseItemRow.isMapStyle = true;
                                        _seekerRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _seekerRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _seekerRow.item.size.y, _seekerRow.item.size.z);
                                    }


                                    _seekerRow.text.text = node.name;
                                    _seekerRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _seekerRow.isArrowSubMenuVisible = true;
                                        _seekerRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandSeekerRow(_TheSeeker, this, node.scene.offlineMode); };
                                    }

                                    seekerMVController _seekerMVC = new seekerMVController(_TheSeeker, m_eve, _seekerRow, this);
                                    mvcListRowList.Add(_seekerMVC);
                                    _result = _seekerRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_seekerRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_seekerRow.item.gameObject);
                                        _seekerRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Shutter:
                        {
                            syvelinIGui3dEveRowShutterProController _shutterRow = null;
                            {
                                try
                                {
                                    _shutterRow = msFactory.CreateShutter(node.name);
                                    Shutter _TheShutter = node as Shutter;
                                    IconModel _iconA = null;
                                    IconModel _iconB = null;
                                    IconModel _iconC = null;
                                    // Icons are looked up by index, and only indices 0 to 2 are
                                    // used. Missing entries leave their model null.
                                    for (int _iconIndex = 0; _iconIndex < _TheShutter.icons.Count; _iconIndex++)
                                    {
                                        if (_iconIndex == 0)
                                        {
                                            _iconA = new IconModel();
                                            if (_TheShutter.icons[0].enableColors)
                                            {
                                                _iconA.Init(m_resources.GetTexture2D(_TheShutter.icons[0].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.size[0], _TheShutter.icons[0].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.offset[0], _TheShutter.icons[0].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[0].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.size[0], _TheShutter.icons[0].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.offset[0], _TheShutter.icons[0].textureTransform.offset[1]),
                                                new UnityEngine.Color32(_TheShutter.icons[0].color.r, _TheShutter.icons[0].color.g, _TheShutter.icons[0].color.b, _TheShutter.icons[0].color.a));
                                            }
                                            else
                                            {
                                                _iconA.Init(m_resources.GetTexture2D(_TheShutter.icons[0].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.size[0], _TheShutter.icons[0].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.offset[0], _TheShutter.icons[0].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[0].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.size[0], _TheShutter.icons[0].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[0].textureTransform.offset[0], _TheShutter.icons[0].textureTransform.offset[1]),
                                                syvelinGui.skin.eveSelectionColor);
                                            }
                                        }
                                        else if (_iconIndex == 2)
                                        {
                                            // Icon index 2 fills _iconB and index 1 fills _iconC.
                                            // SetIcons then takes them in the order (A, C, B),
                                            // which is the icons' list order.
                                            _iconB = new IconModel();
                                            if (_TheShutter.icons[2].enableColors)
                                            {
                                                _iconB.Init(m_resources.GetTexture2D(_TheShutter.icons[2].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.size[0], _TheShutter.icons[2].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.offset[0], _TheShutter.icons[2].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[2].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.size[0], _TheShutter.icons[2].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.offset[0], _TheShutter.icons[2].textureTransform.offset[1]),
                                                new UnityEngine.Color32(_TheShutter.icons[2].color.r, _TheShutter.icons[2].color.g, _TheShutter.icons[2].color.b, _TheShutter.icons[2].color.a));
                                            }
                                            else
                                            {
                                                _iconB.Init(m_resources.GetTexture2D(_TheShutter.icons[2].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.size[0], _TheShutter.icons[2].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.offset[0], _TheShutter.icons[2].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[2].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.size[0], _TheShutter.icons[2].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[2].textureTransform.offset[0], _TheShutter.icons[2].textureTransform.offset[1]),
                                                syvelinGui.skin.eveSelectionColor);
                                            }
                                        }
                                        else if (_iconIndex == 1)
                                        {
                                            _iconC = new IconModel();
                                            if (_TheShutter.icons[1].enableColors)
                                            {
                                                _iconC.Init(m_resources.GetTexture2D(_TheShutter.icons[1].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.size[0], _TheShutter.icons[1].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.offset[0], _TheShutter.icons[1].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[1].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.size[0], _TheShutter.icons[1].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.offset[0], _TheShutter.icons[1].textureTransform.offset[1]),
                                                new UnityEngine.Color32(_TheShutter.icons[1].color.r, _TheShutter.icons[1].color.g, _TheShutter.icons[1].color.b, _TheShutter.icons[1].color.a));
                                            }
                                            else
                                            {
                                                _iconC.Init(m_resources.GetTexture2D(_TheShutter.icons[1].srcId),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.size[0], _TheShutter.icons[1].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.offset[0], _TheShutter.icons[1].textureTransform.offset[1]),
                                                UnityEngine.Color.white,
                                                 m_resources.GetTexture2D(_TheShutter.icons[1].srcId + "_selected"),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.size[0], _TheShutter.icons[1].textureTransform.size[1]),
                                                new UnityEngine.Vector3(_TheShutter.icons[1].textureTransform.offset[0], _TheShutter.icons[1].textureTransform.offset[1]),
                                                syvelinGui.skin.eveSelectionColor);
                                            }
                                        }
                                    }


                                    // Maps the shutter's current value to the starting button
                                    // state. Stop and any unknown value select the centre, Close
                                    // selects the left and Open selects the right.
                                    if (_TheShutter.value == EShutterValue.Stop) _shutterRow.SetIcons(_iconA, _iconC, _iconB, EShutterState.center);
                                    else if (_TheShutter.value == EShutterValue.Close) _shutterRow.SetIcons(_iconA, _iconC, _iconB, EShutterState.left);
                                    else if (_TheShutter.value == EShutterValue.Open) _shutterRow.SetIcons(_iconA, _iconC, _iconB, EShutterState.right);
                                    else _shutterRow.SetIcons(_iconA, _iconC, _iconB, EShutterState.center);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _shutterRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _shutterRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _shutterRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _shutterRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _shutterRow.baseItemRow.isMapStyle = true;
                                        _shutterRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _shutterRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _shutterRow.item.size.y, _shutterRow.item.size.z);
                                    }


                                    _shutterRow.text.text = node.name;
                                    _shutterRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _shutterRow.isArrowSubMenuVisible = true;
                                        _shutterRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandShutterRow(_TheShutter, this, node.scene.offlineMode); };
                                    }

                                    shutterMVController _shutterMVC = new shutterMVController(_TheShutter, m_eve, _shutterRow, this);
                                    mvcListRowList.Add(_shutterMVC);
                                    _result = _shutterRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_shutterRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_shutterRow.item.gameObject);
                                        _shutterRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Slider:
                        {
                            syvelinIGui3dEveRowSliderProController _sliderRow = null;
                            {
                                try
                                {
                                    _sliderRow = msFactory.CreateSlider(node.name);
                                    Slider _TheSlider = node as Slider;

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _sliderRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _sliderRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _sliderRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _sliderRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _sliderRow.baseItemRow.isMapStyle = true;
                                        _sliderRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _sliderRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _sliderRow.item.size.y, _sliderRow.item.size.z);
                                    }


                                    _sliderRow.text.text = node.name;
                                    _sliderRow.text.Update();
                                    if (node.children.Count > 0)
                                    {
                                        _sliderRow.isArrowSubMenuVisible = true;
                                        _sliderRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandSliderRow(_TheSlider, this, node.scene.offlineMode); };
                                    }

                                    sliderMVController _sliderMVC = new sliderMVController(_TheSlider, m_eve, _sliderRow, m_resources, this);
                                    mvcListRowList.Add(_sliderMVC);
                                    _result = _sliderRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_sliderRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_sliderRow.item.gameObject);
                                        _sliderRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Switch:
                        {
                            syvelinIGui3dEveRowSwitchProController _switchRow = null;
                            {
                                try
                                {
                                    _switchRow = msFactory.CreateSwitch(node.name);
                                    Switch _TheSwitch = node as Switch;
                                    IconModel _iconA = new IconModel();
                                    IconModel _iconB = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheSwitch.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheSwitch.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheSwitch.icons[0].textureTransform.size[0], _TheSwitch.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheSwitch.icons[0].textureTransform.offset[0], _TheSwitch.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheSwitch.icons[1].textureTransform.size[0], _TheSwitch.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheSwitch.icons[1].textureTransform.offset[0], _TheSwitch.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheSwitch.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheSwitch.icons[0].color.r, _TheSwitch.icons[0].color.g, _TheSwitch.icons[0].color.b, _TheSwitch.icons[0].color.a);
                                    if (_TheSwitch.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheSwitch.icons[1].color.r, _TheSwitch.icons[1].color.g, _TheSwitch.icons[1].color.b, _TheSwitch.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);
                                    // The second switch icon is the first icon's selected look
                                    // with no selected texture of its own. It uses a transparent
                                    // colour and a unit size for that empty slot.
                                    _iconB.Init(_textureB, _sizeB, _spriteOffsetB, _colorB, null, UnityEngine.Vector3.one, UnityEngine.Vector3.zero, UnityEngine.Color.clear);

                                    _switchRow.SetIcon(_iconA, _iconB);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _switchRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _switchRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _switchRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _switchRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _switchRow.baseItemRow.isMapStyle = true;
                                        _switchRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _switchRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _switchRow.item.size.y, _switchRow.item.size.z);
                                    }


                                    _switchRow.text.text = node.name;
                                    _switchRow.text.Update();
                                    if (node.children.Count > 0)
                                    {
                                        _switchRow.isArrowSubMenuVisible = true;
                                        _switchRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandSwitchRow(_TheSwitch, this, node.scene.offlineMode); };
                                    }

                                    switchMVController _switchMVC = new switchMVController(_TheSwitch, m_eve, _switchRow, this);
                                    mvcListRowList.Add(_switchMVC);
                                    _result = _switchRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_switchRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_switchRow.item.gameObject);
                                        _switchRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.RemoteScenario:
                        {
                            syvelinIGui3dEveRowRemoteScenarioProController _remoteScenarioRow = null;

                            {
                                try
                                {
                                    _remoteScenarioRow = msFactory.CreateRemoteScenario(node.name);
                                    RemoteScenario _TheRemoteScenario = node as RemoteScenario;
                                    IconModel _iconA = new IconModel();

                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheRemoteScenario.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheRemoteScenario.icons[0].textureTransform.size[0], _TheRemoteScenario.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheRemoteScenario.icons[0].textureTransform.offset[0], _TheRemoteScenario.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_TheRemoteScenario.icons[0].enableColors)
                                        _colorA = new UnityEngine.Color32(_TheRemoteScenario.icons[0].color.r, _TheRemoteScenario.icons[0].color.g, _TheRemoteScenario.icons[0].color.b,
                                                                          _TheRemoteScenario.icons[0].color.a);

                                    // RemoteScenario shows only its normal icon. The selected slot
                                    // is empty and fully transparent.
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f));

                                    _remoteScenarioRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _remoteScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _remoteScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _remoteScenarioRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _remoteScenarioRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        // In map style this row still sets isMapStyle to false,
                                        // unlike the other row types.
                                        _remoteScenarioRow.baseItemRow.isMapStyle = false;
                                        _remoteScenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _remoteScenarioRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _remoteScenarioRow.item.size.y, _remoteScenarioRow.item.size.z);
                                    }

                                    _remoteScenarioRow.text.text = node.name;
                                    _remoteScenarioRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _remoteScenarioRow.isArrowSubMenuVisible = true;
                                        // The expand call and the controller use the
                                        // resourceManager field, not the m_resources parameter.
                                        _remoteScenarioRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandRemoteScenarioRow(_TheRemoteScenario, this, node.scene.offlineMode, resourceManager); };
                                    }

                                    remoteScenarioMVController _remoteScenarioMVC = new remoteScenarioMVController(_TheRemoteScenario, m_eve, _remoteScenarioRow, resourceManager, this);
                                    mvcListRowList.Add(_remoteScenarioMVC);
                                    _result = _remoteScenarioRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_remoteScenarioRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_remoteScenarioRow.item.gameObject);
                                        _remoteScenarioRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteScenario]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Browser:
                        {
                            syvelinIGui3dEveRowBrowserProController _browserRow = null;
                            {
                                try
                                {
                                    _browserRow = msFactory.CreateBrowser(node.name);
                                    Browser _TheBrowser = node as Browser;
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheBrowser.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheBrowser.icons[0].textureTransform.size[0], _TheBrowser.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheBrowser.icons[0].textureTransform.offset[0], _TheBrowser.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_TheBrowser.icons[0].enableColors)
                                        _colorA = new UnityEngine.Color32(_TheBrowser.icons[0].color.r, _TheBrowser.icons[0].color.g, _TheBrowser.icons[0].color.b,
                                                                          _TheBrowser.icons[0].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _browserRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _browserRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _browserRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _browserRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _browserRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _browserRow.baseItemRow.isMapStyle = true;
                                        _browserRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        // Browser rows at level 1 take the tab bar's size, 1.9 row
                                        // heights tall, with no background. At level 0 the
                                        // factory's size is kept.
                                        if (node.uiLevel > UILevel.TabBar)
                                        {
                                            _browserRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _browserRow.item.size.y, _browserRow.item.size.z);
                                        }
                                        else if (node.uiLevel == UILevel.TabBar)
                                        {
                                            _browserRow.item.size = new UnityEngine.Vector3(tabList.item.size.x, msUtility.CalculateHeightRow(0) * 1.9f, tabList.item.size.z);
                                            _browserRow.baseItemRow.withoutBackground = true;
                                        }
                                    }


                                    _browserRow.text.text = node.name;
                                    _browserRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _browserRow.isArrowSubMenuVisible = true;
                                        _browserRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandBrowserRow(_TheBrowser, this, node.scene.offlineMode); };
                                    }

                                    browserMVController _browserMVC = new browserMVController(_TheBrowser, m_eve, _browserRow, this);
                                    mvcListRowList.Add(_browserMVC);
                                    _result = _browserRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_browserRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_browserRow.item.gameObject);
                                        _browserRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Web:
                        {
                            syvelinIGui3dEveRowBrowserProController _webRow = null;
                            {
                                try {
                                    // Web nodes reuse the browser row control. Only the controller
                                    // and the expand call differ.
                                    _webRow = msFactory.CreateBrowser(node.name);
                                    Web _TheWeb = node as Web;
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheWeb.icons[0].srcId);
                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheWeb.icons[0].textureTransform.size[0], _TheWeb.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheWeb.icons[0].textureTransform.offset[0], _TheWeb.icons[0].textureTransform.offset[1]);
                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    if (_TheWeb.icons[0].enableColors)
                                        _colorA = new UnityEngine.Color32(_TheWeb.icons[0].color.r, _TheWeb.icons[0].color.g, _TheWeb.icons[0].color.b,
                                                                          _TheWeb.icons[0].color.a);
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);
                                    _webRow.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _webRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _webRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _webRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _webRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _webRow.baseItemRow.isMapStyle = true;
                                        _webRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }
                                    if (rowList != null)
                                    {
                                        if (node.uiLevel > UILevel.TabBar)
                                        {
                                            _webRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _webRow.item.size.y, _webRow.item.size.z);
                                        }
                                        else if (node.uiLevel == UILevel.TabBar)
                                        {
                                            _webRow.item.size = new UnityEngine.Vector3(tabList.item.size.x, msUtility.CalculateHeightRow(0) * 1.9f, tabList.item.size.z);
                                            _webRow.baseItemRow.withoutBackground = true;
                                        }
                                    }
                                    _webRow.text.text = node.name;
                                    _webRow.text.Update();
                                    if (node.children.Count > 0)
                                    {
                                        _webRow.isArrowSubMenuVisible = true;
                                        _webRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandWebRow(_TheWeb, this, node.scene.offlineMode); };
                                    }
                                    webMVController _webMVC = new webMVController(_TheWeb, m_eve, _webRow, this, false);
                                    mvcListRowList.Add(_webMVC);
                                    _result = _webRow;

                                }
                                catch (System.Exception _e)
                                {
                                    if (_webRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_webRow.item.gameObject);
                                        _webRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Thermostat:
                        {
                            syvelinIGui3dEveRowTunerProController _thermostatRow = null;
                            {
                                try
                                {
                                    Thermostat _TheThermostat = node as Thermostat;
                                    IconModel _iconA = new IconModel();
                                    // Thermostat and Tuner read icon indices 0, 1 and 3, so the
                                    // node needs at least four icons. Index 2 is not used here.
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureA, _sizeA, _spriteOffsetA, _colorB);

                                    IconModel _iconB = new IconModel();
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                                    _colorA = UnityEngine.Color.white;
                                    _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[1].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                                    }

                                    _iconB.Init(_textureB, _sizeB, _spriteOffsetB, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    IconModel _iconC = new IconModel();
                                    UnityEngine.Texture2D _textureC = m_resources.GetTexture2D(node.icons[3].srcId);

                                    UnityEngine.Vector3 _sizeC = new UnityEngine.Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetC = new UnityEngine.Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);

                                    _colorA = UnityEngine.Color.white;
                                    _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[3].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                                    }

                                    _iconC.Init(_textureC, _sizeC, _spriteOffsetC, _colorA, _textureC, _sizeC, _spriteOffsetC, _colorB);

                                    // The tuner is created only after all icons are ready. If an
                                    // icon lookup throws, no tuner exists yet and there is nothing
                                    // to destroy.
                                    _thermostatRow = msFactory.CreateTuner(node.name, _TheThermostat.min, _TheThermostat.max,
                                                                           _TheThermostat.step, 1, "°C");

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _thermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _thermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _thermostatRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _thermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _thermostatRow.baseItemRow.isMapStyle = true;
                                        _thermostatRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _thermostatRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _thermostatRow.item.size.y, _thermostatRow.item.size.z);
                                    }


                                    _thermostatRow.text.text = node.name;
                                    _thermostatRow.text.Update();

                                    // Passed in the order (0, 3, 1), which is not the order the
                                    // icons were built in.
                                    _thermostatRow.setIcons(_iconA, _iconC, _iconB);

                                    if (node.children.Count > 0)
                                    {
                                        _thermostatRow.isArrowSubMenuVisible = true;
                                        _thermostatRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandThermostatRow(_TheThermostat, this, node.scene.offlineMode); };
                                    }

                                    thermostatMVController _thermostatMVC = new thermostatMVController(_TheThermostat, m_eve, _thermostatRow, this);
                                    mvcListRowList.Add(_thermostatMVC);
                                    _result = _thermostatRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_thermostatRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_thermostatRow.item.gameObject);
                                        _thermostatRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Tuner:
                        {
                            syvelinIGui3dEveRowTunerProController _tunerRow = null;
                            {
                                try
                                {
                                    Tuner _TheTuner = node as Tuner;
                                    // Tuner is created before its icons, with only the name. The
                                    // range arguments that Thermostat passes are not given here.
                                    _tunerRow = msFactory.CreateTuner(node.name);
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureA, _sizeA, _spriteOffsetA, _colorB);

                                    IconModel _iconB = new IconModel();
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                                    _colorA = UnityEngine.Color.white;
                                    _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[1].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                                    }

                                    _iconB.Init(_textureB, _sizeB, _spriteOffsetB, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    IconModel _iconC = new IconModel();

                                    UnityEngine.Texture2D _textureC = m_resources.GetTexture2D(node.icons[3].srcId);

                                    UnityEngine.Vector3 _sizeC = new UnityEngine.Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetC = new UnityEngine.Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);

                                    _colorA = UnityEngine.Color.white;
                                    _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[3].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                                    }

                                    _iconC.Init(_textureC, _sizeC, _spriteOffsetC, _colorA, _textureC, _sizeC, _spriteOffsetC, _colorB);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _tunerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _tunerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _tunerRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _tunerRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _tunerRow.baseItemRow.isMapStyle = true;
                                        _tunerRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _tunerRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _tunerRow.item.size.y, _tunerRow.item.size.z);
                                    }


                                    _tunerRow.text.text = node.name;
                                    _tunerRow.text.Update();

                                    _tunerRow.setIcons(_iconA, _iconC, _iconB);

                                    if (node.children.Count > 0)
                                    {
                                        _tunerRow.isArrowSubMenuVisible = true;
                                        _tunerRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandTunerRow(_TheTuner, this, node.scene.offlineMode); };
                                    }

                                    tunerMVController _tunerMVC = new tunerMVController(_TheTuner, m_eve, _tunerRow, this);
                                    mvcListRowList.Add(_tunerMVC);
                                    _result = _tunerRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_tunerRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_tunerRow.item.gameObject);
                                        _tunerRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.TimedThermostat:
                        {
                            syvelinIGui3dEveRowChronothermostatProController _chronothermostatRow = null;
                            {
                                try
                                {
                                    _chronothermostatRow = msFactory.CreateChronotermostatRow(node.name);
                                    TimedThermostat _TheTimedthermostat = node as TimedThermostat;

                                    // The label is set but not refreshed, and no width is taken
                                    // from rowList.
                                    _chronothermostatRow.text.text = _TheTimedthermostat.name;
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheTimedthermostat.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheTimedthermostat.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheTimedthermostat.icons[0].textureTransform.size[0], _TheTimedthermostat.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheTimedthermostat.icons[0].textureTransform.offset[0], _TheTimedthermostat.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheTimedthermostat.icons[1].textureTransform.size[0], _TheTimedthermostat.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheTimedthermostat.icons[1].textureTransform.offset[0], _TheTimedthermostat.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheTimedthermostat.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheTimedthermostat.icons[0].color.r, _TheTimedthermostat.icons[0].color.g, _TheTimedthermostat.icons[0].color.b, _TheTimedthermostat.icons[0].color.a);
                                    if (_TheTimedthermostat.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheTimedthermostat.icons[1].color.r, _TheTimedthermostat.icons[1].color.g, _TheTimedthermostat.icons[1].color.b, _TheTimedthermostat.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _chronothermostatRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _chronothermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _chronothermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _chronothermostatRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _chronothermostatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _chronothermostatRow.baseItemRow.isMapStyle = true;
                                        _chronothermostatRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }


                                    if (node.children.Count > 0)
                                    {
                                        _chronothermostatRow.isArrowSubMenuVisible = true;
                                        _chronothermostatRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandChronothermostatRow(_TheTimedthermostat, this, node.scene.offlineMode); };
                                    }

                                    // tmpIcon and the normal icon model are handed to the
                                    // controller.
                                    chronothermostatMVController _chronothermostatMVC = new chronothermostatMVController(_TheTimedthermostat, m_eve, _chronothermostatRow, m_resources, tmpIcon, _iconA, false, this);
                                    mvcListRowList.Add(_chronothermostatMVC);
                                    _result = _chronothermostatRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_chronothermostatRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_chronothermostatRow.item.gameObject);
                                        _chronothermostatRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.RGBLight:
                        {
                            syvelinIGui3dEveRowRGBProController _rgbLightRow = null;
                            {
                                try
                                {
                                    _rgbLightRow = msFactory.CreateRGBRow(node.name);
                                    RGBLight _TheRGBLight = node as RGBLight;
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheRGBLight.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheRGBLight.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheRGBLight.icons[0].textureTransform.size[0], _TheRGBLight.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheRGBLight.icons[0].textureTransform.offset[0], _TheRGBLight.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheRGBLight.icons[1].textureTransform.size[0], _TheRGBLight.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheRGBLight.icons[1].textureTransform.offset[0], _TheRGBLight.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheRGBLight.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheRGBLight.icons[0].color.r, _TheRGBLight.icons[0].color.g, _TheRGBLight.icons[0].color.b, _TheRGBLight.icons[0].color.a);
                                    if (_TheRGBLight.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheRGBLight.icons[1].color.r, _TheRGBLight.icons[1].color.g, _TheRGBLight.icons[1].color.b, _TheRGBLight.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _rgbLightRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _rgbLightRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _rgbLightRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _rgbLightRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _rgbLightRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _rgbLightRow.baseItemRow.isMapStyle = true;
                                        _rgbLightRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _rgbLightRow.isArrowSubMenuVisible = true;
                                        _rgbLightRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandRGBLightRow(_TheRGBLight, this, node.scene.offlineMode); };
                                    }

                                    rgbLightMVController _RGBLightMVC = new rgbLightMVController(_TheRGBLight, m_eve, _rgbLightRow, m_resources, tmpIcon, false, this);
                                    mvcListRowList.Add(_RGBLightMVC);
                                    _result = _rgbLightRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_rgbLightRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_rgbLightRow.item.gameObject);
                                        _rgbLightRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.RemoteControl:
                        {
                            syvelinIGui3dEveRowRemoteControlProController _remoteControlRow = null;
                            {
                                try
                                {
                                    RemoteControl _TheRemoteControl = node as RemoteControl;

                                    _remoteControlRow = msFactory.CreateRemoteControlRow(node.name);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _remoteControlRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _remoteControlRow.baseItemRow.isMapStyle = true;
                                        _remoteControlRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheRemoteControl.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheRemoteControl.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheRemoteControl.icons[0].textureTransform.size[0], _TheRemoteControl.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheRemoteControl.icons[0].textureTransform.offset[0], _TheRemoteControl.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheRemoteControl.icons[0].textureTransform.size[0], _TheRemoteControl.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheRemoteControl.icons[0].textureTransform.offset[0], _TheRemoteControl.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheRemoteControl.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_TheRemoteControl.icons[0].color.r, _TheRemoteControl.icons[0].color.g, _TheRemoteControl.icons[0].color.b,
                                                                          _TheRemoteControl.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_TheRemoteControl.icons[0].color.r, _TheRemoteControl.icons[0].color.g, _TheRemoteControl.icons[0].color.b,
                                                                          _TheRemoteControl.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB,
                                              _sizeB, _spriteOffsetB, _colorB);

                                    _remoteControlRow.SetIcon(_iconA);

                                    if (node.children.Count > 0)
                                    {
                                        _remoteControlRow.isArrowSubMenuVisible = true;
                                        _remoteControlRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandRemoteControlRow(_TheRemoteControl, this, node.scene.offlineMode); };
                                    }

                                    _result = _remoteControlRow;

                                    popup = null;
                                    _remoteControlRow.text.text = _TheRemoteControl.name;

                                    remoteControlMVController _remoteControlMVC = new remoteControlMVController(_TheRemoteControl, m_eve, _remoteControlRow, m_resources, tmpIcon, this);
                                    mvcListRowList.Add(_remoteControlMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_remoteControlRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_remoteControlRow.item.gameObject);
                                        _remoteControlRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteControl]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Chart:
                        {
                            // A viewMode of 0 gives a chart row. Any other value gives the full
                            // chart control with no row styling, label or click wiring.
                            if (node.viewMode == 0)
                            {
                                syvelinIGui3dEveRowChartProController _ChartRow = null;
                                {
                                    try
                                    {
                                        _ChartRow = msFactory.CreateChartRow(node.name);
                                        Chart _TheChart = node as Chart;
                                        IconModel _iconA = new IconModel();
                                        UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheChart.icons[0].srcId);

                                        UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheChart.icons[0].textureTransform.size[0], _TheChart.icons[0].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheChart.icons[0].textureTransform.offset[0], _TheChart.icons[0].textureTransform.offset[1]);

                                        UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                        if (_TheChart.icons[0].enableColors)
                                            _colorA = new UnityEngine.Color32(_TheChart.icons[0].color.r, _TheChart.icons[0].color.g, _TheChart.icons[0].color.b,
                                                                              _TheChart.icons[0].color.a);

                                        _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                        _ChartRow.SetIcon(_iconA);

                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _ChartRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _ChartRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _ChartRow.baseItemRow.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _ChartRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _ChartRow.baseItemRow.isMapStyle = true;
                                            _ChartRow.baseItemRow.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _ChartRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _ChartRow.item.size.y, _ChartRow.item.size.z);
                                        }


                                        _ChartRow.text.text = node.name;
                                        _ChartRow.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            // Here the arrow flag is set on baseItemRow instead of
                                            // on the row controller.
                                            _ChartRow.baseItemRow.isArrowSubMenuVisible = true;
                                            _ChartRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandChartIcon(_TheChart, this, node.scene.offlineMode); };
                                        }

                                        chartMVController _chartMVC = new chartMVController(_TheChart, m_eve, _ChartRow, m_resources, null, this);

                                        mvcListRowList.Add(_chartMVC);
                                        _result = _ChartRow;
                                    }
                                    catch (System.Exception _e)
                                    {
                                        if (_ChartRow != null)
                                        {
                                            UnityEngine.GameObject.Destroy(_ChartRow.item.gameObject);
                                            _ChartRow = null;
                                        }
                                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Chart]: " + _e.Message);

                                        _result = msFactory.CreateErrorRow();
                                        if (rowBkgColorA)
                                        {
                                            _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                syvelinIGui3dEveChartProController _ChartRow = null;
                                {
                                    try
                                    {
                                        _ChartRow = msFactory.CreateChart();
                                        Chart _TheChart = node as Chart;
                                        // The date-picker button is added only when the chart has
                                        // a dateSelector. Its colour is always applied, with no
                                        // enableColors check.
                                        if (_TheChart.dateSelector != null)
                                        {

                                            _ChartRow.SetDatePickerButton(m_resources.GetTexture2D(_TheChart.dateSelector.icons[0].srcId),
                                                                          new UnityEngine.Color32(_TheChart.dateSelector.icons[0].color.r, _TheChart.dateSelector.icons[0].color.g, _TheChart.dateSelector.icons[0].color.b, _TheChart.dateSelector.icons[0].color.a),
                                                                          new UnityEngine.Vector2(_TheChart.dateSelector.icons[0].textureTransform.size[0], _TheChart.dateSelector.icons[0].textureTransform.size[1]),
                                                                          new UnityEngine.Vector2(_TheChart.dateSelector.icons[0].textureTransform.offset[0], _TheChart.dateSelector.icons[0].textureTransform.offset[1]),
                                                                          new UnityEngine.Vector2(_TheChart.dateSelector.icons[0].textureTransform.pixelSize.x, _TheChart.dateSelector.icons[0].textureTransform.pixelSize.y));
                                        }

                                        // The full chart registers with a null row and passes the
                                        // chart control as the fifth argument. The row path does
                                        // the opposite.
                                        chartMVController _chartMVC = new chartMVController(_TheChart, m_eve, null, m_resources, _ChartRow, this);
                                        mvcListRowList.Add(_chartMVC);
                                        _result = _ChartRow;
                                    }
                                    catch (System.Exception _e)
                                    {
                                        if (_ChartRow != null)
                                        {
                                            UnityEngine.GameObject.Destroy(_ChartRow.item.gameObject);
                                            _ChartRow = null;
                                        }
                                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Chart]: " + _e.Message);

                                        _result = msFactory.CreateErrorRow();
                                        if (rowBkgColorA)
                                        {
                                            _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                    }

                                }
                            }
                        }
                        break;
                    case EType.WeekTimerCalendar:
                        {
                            syvelinIGui3dEveRowWeekTimerCalendarProController _Row = null;
                            {
                                try
                                {
                                    _Row = msFactory.CreateWeekTimerCalendarRow(node.name);
                                    WeekTimerCalendar _Base = node as WeekTimerCalendar;
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_Base.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_Base.icons[0].textureTransform.size[0], _Base.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_Base.icons[0].textureTransform.offset[0], _Base.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_Base.icons[0].enableColors)
                                        _colorA = new UnityEngine.Color32(_Base.icons[0].color.r, _Base.icons[0].color.g, _Base.icons[0].color.b,
                                                                          _Base.icons[0].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _Row.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _Row.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _Row.baseItemRow.isMapStyle = true;
                                        _Row.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    // Sizing and the label apply only in list style. There is no
                                    // rowList null check here, so a null rowList in list style
                                    // throws and leads to the error row.
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        _Row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _Row.item.size.y, _Row.item.size.z);
                                        _Row.text.text = node.name;
                                        _Row.text.Update();
                                    }


                                    if (node.children.Count > 0)
                                    {
                                        // No arrow is shown even when the node has children. Only
                                        // the click is wired.
                                        _Row.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandWeekTimerCalendarRow(_Base, this, node.scene.offlineMode); };
                                    }

                                    weekTimerCalendarMVController _baseMVC = new weekTimerCalendarMVController(_Base, m_eve, _Row, m_resources, this);
                                    mvcListRowList.Add(_baseMVC);
                                    _result = _Row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_Row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_Row.item.gameObject);
                                        _Row = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [WeekTimerCalendar]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.IPCamera:
                        {
                            syvelinIGui3dEveIPCameraProController _Row = null;
                            {
                                try
                                {
                                    IPCamera _Base = node as IPCamera;
                                    _Row = msFactory.CreateIPCamera(node.name);
                                    // IPCamera gets no styling or striping. The controller handles
                                    // the rest.
                                    ipCameraMVController _baseMVC = new ipCameraMVController(_Base, m_eve, _Row, m_resources, this);
                                    mvcListRowList.Add(_baseMVC);
                                    _result = _Row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_Row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_Row.item.gameObject);
                                        _Row = null;
                                    }
                                    // Unlike the other cases, this log also includes the stack
                                    // trace.
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [IPCamera]: " + _e.StackTrace + System.Environment.NewLine + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.TabBar:
                        {
                            // TabBar has no inner try. A failure here falls to the outer catch,
                            // and the method returns whatever _result holds at that point.
                            TabBar _TheTabBar = node as TabBar;
                            syvelinSelectionCallbacks.syvelinOnClickedCallback _tabBarCallback = delegate
                            {
                                // Before a new tab list is created, the old one is deselected and
                                // hidden. It is not destroyed.
                                if (tabList != null)
                                {
                                    tabList.UnSelect();
                                    tabList.Hide();
                                }

                                tabList = msFactory.CreateTabBarItem(_TheTabBar.name, false);

                                // The separator is resized to match the new tab list.
                                TabBarSeparatorController.CheckTabBar(tabList.item.size); 

                                // Re-enables the parent container that the main-bar click
                                // destroys. The order of these steps matters.
                                guicontroller.base_Gfx.transform.parent.gameObject.SetActive(true);
                                TabBarSeparatorController.TabBarSeparator.SetActive(true);

                                // Switches the shared GUI mode flag to online before the tab bar
                                // is expanded.
                                msSceneGraphController.OnlineGui = true;
                                msSceneManager.ExpandTabBarIcon(node, this, node.scene.offlineMode);
                            };
                            syvelin.Eden.SceneGraph.Icon _iconGfx = _TheTabBar.icons[0];
                            UnityEngine.Texture2D _texture2DNormal = m_resources.GetTexture2D(_iconGfx.srcId);
                            UnityEngine.Texture2D _texture2DSelected = m_resources.GetTexture2D(_iconGfx.srcId + "_selected");

                            UnityEngine.Color32 _color;
                            if (_iconGfx.enableColors) _color = new UnityEngine.Color32(_iconGfx.color.r, _iconGfx.color.g, _iconGfx.color.b, _iconGfx.color.a);
                            else _color = UnityEngine.Color.white;

                            syvelinIGui3dEveIconProController _tabBarIcon = msFactory.CreateIcon(node.name, _texture2DNormal, new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                           new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]), _color,
                                                           _texture2DSelected, new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                           new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]), _color,
                                                           node.scene.isGuiMapStyle ? iconIDTabList : -1);
                            if (node.scene.isGuiMapStyle)
                            {
                                iconIDTabList++;
                                _tabBarIcon.isTabBarMapIcon = true;
                            }

                            _tabBarIcon.text.text = _TheTabBar.name; _tabBarIcon.text.color = _color;
                            _tabBarIcon.text.Update();
                            if (tabList != null)
                            {
                                _tabBarIcon.item.size = new UnityEngine.Vector3(tabList.item.size.x, msUtility.CalculateHeightRow(0) * 1.9f, tabList.item.size.z);
                            }
                            // In map style a tab with no children still stays selectable.
                            if (node.children.Count <= 0 && !node.scene.isGuiMapStyle) _tabBarIcon.isSelectable = false;

                            _tabBarIcon.item.selectionCallbacks.onClickedCallback += _tabBarCallback;

                            tabBarMVController _tabBarMVC = new tabBarMVController(_TheTabBar, m_eve, _tabBarIcon, this);
                            mvcListRowList.Add(_tabBarMVC);
                            _result = _tabBarIcon;
                        }
                        break;
                    case EType.MainBar:
                        {
                            MainBar _TheMainRow = node as MainBar;
                            syvelinSelectionCallbacks.syvelinOnClickedCallback _mainBarCallback = delegate
                            {
                                // Destroys the tab-bar container and the separator before building
                                // the main-bar row.
                                UnityEngine.GameObject.Destroy(guicontroller.base_Gfx.transform.parent.gameObject);
                                UnityEngine.GameObject.Destroy(TabBarSeparatorController.TabBarSeparator);

                                syvelinIGui3dEveRowListProController _prevRowList = rowList;
                                rowList = msFactory.CreateMainBarRow(_TheMainRow.name);
                                // The new row list takes over the handlers the row list was given when it
                                // was made: rows dropped on hide, the safe button removed after the slide.
                                if (_prevRowList != null)
                                {
                                    rowList.onEndAnimation = _prevRowList.onEndAnimation;
                                    rowList.onEndHide = _prevRowList.onEndHide;
                                    rowList.onOptionClickedCallback = _prevRowList.onOptionClickedCallback;
                                }
                                // Controllers registered on the main bar stop updating and are
                                // dropped before the main bar is expanded again.
                                foreach (IBaseMVController _iBasaMVC in mvcListMainBar)
                                {
                                    _iBasaMVC.Destroy();
                                }
                                mvcListMainBar.Clear();

                                // The shared flag goes back to offline, the opposite of what a
                                // tab-bar click sets.
                                msSceneGraphController.OnlineGui = false;
                                msSceneManager.ExpandMainBarIcon(node, this, node.scene.offlineMode);
                            };
                            string _iconId = node.icons[0].srcId;
                            UnityEngine.Texture2D _texture2DNormal = m_resources.GetTexture2D(_iconId);
                            UnityEngine.Texture2D _texture2DSelected = m_resources.GetTexture2D(_iconId + "_selected");

                            UnityEngine.Color32 _color;
                            if (node.icons[0].enableColors) _color = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                            else _color = UnityEngine.Color.white;

                            _result = msFactory.CreateIcon(node.name, _texture2DNormal, new UnityEngine.Vector2(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]),
                                                           new UnityEngine.Vector2(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]), _color,
                                                           _texture2DSelected, new UnityEngine.Vector2(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]),
                                                           new UnityEngine.Vector2(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]), _color, iconIDMainList);
                            // The main-bar icon consumes a main-list id just as top-level scenario
                            // icons do, so the two share one numbering.
                            iconIDMainList++;

                            ((syvelinIGui3dEveIconProController)_result).text.text = node.name; ((syvelinIGui3dEveIconProController)_result).text.color = _color;
                            ((syvelinIGui3dEveIconProController)_result).text.Update();
                            // node.scene is checked here, although the access test at the top of
                            // the method already dereferenced it.
                            if (node.scene != null)
                            {
                                if (node.children.Count <= 0 && !node.scene.isGuiMapStyle ) ((syvelinIGui3dEveIconProController)_result).isSelectable = false;
                                if (node.scene.isGuiMapStyle) ((syvelinIGui3dEveIconProController)_result).isMainBarMapIcon = true;
                            }
                                
                            ((syvelinIGui3dEveIconProController)_result).item.selectionCallbacks.onClickedCallback += _mainBarCallback;

                            mainBarMVController _baseMVC = new mainBarMVController(_TheMainRow, m_eve, (syvelinIGui3dEveIconProController)_result, this);
                            // The main-bar controller goes into mvcListMainBar, not into the row
                            // list.
                            mvcListMainBar.Add(_baseMVC);
                        }
                        break;
                    case EType.Image:
                        {
                            syvelinIGui3dEveImageProController _ImageRow = null;
                            {
                                try
                                {
                                    _ImageRow = msFactory.CreateImage();
                                    // The image item's background is made transparent while the
                                    // image itself is drawn with no tint.
                                    _ImageRow.item.mesh.color = UnityEngine.Color.clear;
                                    _ImageRow.imageColor = UnityEngine.Color.white;
                                    Image _TheImage = node as Image;
                                    _ImageRow.item.name = _TheImage.name;
                                    imageMVController _imageMVC = new imageMVController(_TheImage, m_eve, _ImageRow, resourceManager, this);
                                    mvcListRowList.Add(_imageMVC);
                                    _result = _ImageRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_ImageRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_ImageRow.item.gameObject);
                                        _ImageRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Image]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case syvelin.Eden.SceneGraph.EType.Label:
                        {
                            syvelinIGui3dEveLabelProController _labelGfx = null;
                            {
                                _labelGfx = null;
                                syvelin.Eden.SceneGraph.Label _TheLabel = node as syvelin.Eden.SceneGraph.Label;
                                try
                                {
                                    _labelGfx = msFactory.CreateLabel(_TheLabel.name);
                                    _labelGfx.text.text = _TheLabel.name;
                                    _labelGfx.textScaleFactor = _TheLabel.scaleFactor;
                                    // The label needs the canvas height to scale its text.
                                    _labelGfx.mapHSize = _TheLabel.scene.canvas.h;

                                    syvelin.Eden.SceneGraph.ColorByte _color = _TheLabel.GetColor();
                                    _labelGfx.text.color = new UnityEngine.Color32(_color.r, _color.g, _color.b, _color.a);
                                    _labelGfx.text.Update();
                                    _labelGfx.item.isActive = !_TheLabel.isHide;

                                    // The node keeps a delegate to this label, so behaviour
                                    // changes reach the control later. The node then holds a
                                    // reference to the control.
                                    _TheLabel.onGuiBehaviourChangeCallback = _labelGfx.OnGuiBehaviourChanged;

                                    if (_TheLabel.boldText)
                                        _labelGfx.text.fontStyle = UnityEngine.FontStyle.Bold;
                                    else
                                        _labelGfx.text.fontStyle = UnityEngine.FontStyle.Normal;
                                    // A label takes no part in the background striping and
                                    // registers no controller.
                                    _result = _labelGfx;

                                    _labelGfx.Update();
                                }
                                catch (System.Exception _e)
                                {
                                    if (_labelGfx != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_labelGfx.item.gameObject);
                                        _labelGfx = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Label]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case syvelin.Eden.SceneGraph.EType.GoTo:
                        {
                            syvelinIGui3dEveIconProController _icon = null;
                            {
                                _icon = null;
                                syvelin.Eden.SceneGraph.GoTo _goToItem = node as syvelin.Eden.SceneGraph.GoTo;
                                try
                                {
                                    syvelin.Eden.SceneGraph.Icon _iconGfx = _goToItem.icons[0];
                                    UnityEngine.Texture2D _texture2DNormal = m_resources.GetTexture2D(_iconGfx.srcId);
                                    UnityEngine.Texture2D _texture2DSelected = m_resources.GetTexture2D(_iconGfx.srcId + "_selected");

                                    UnityEngine.Color32 _color;

                                    if (_iconGfx.enableColors)
                                        _color = new UnityEngine.Color32(_iconGfx.color.r, _iconGfx.color.g, _iconGfx.color.b, _iconGfx.color.a);
                                    else
                                        _color = UnityEngine.Color.white;

                                    _icon = msFactory.CreateIcon(node.name,
                                                                 _texture2DNormal,
                                                                 new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                 new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                 _color,
                                                                 _texture2DSelected,
                                                                 new UnityEngine.Vector2(_iconGfx.textureTransform.size[0], _iconGfx.textureTransform.size[1]),
                                                                 new UnityEngine.Vector2(_iconGfx.textureTransform.offset[0], _iconGfx.textureTransform.offset[1]),
                                                                 _color,
                                                                 -1);
                                    _icon.withoutBackgroud = node.disableCircle;
                                    _icon.isScenario = true;
                                    _icon.text.text = _goToItem.name; _icon.text.Update();
                                    if (node.children.Count <= 0) _icon.isSelectable = false;
                                    // GoTo shares the scenario-icon expand path and the isScenario
                                    // flag.
                                    _icon.item.selectionCallbacks.onClickedCallback += delegate { msSceneManager.ExpandScenarioIcon(_goToItem, tabList, this); };
                                    _result = _icon;

                                    goToMVController _baseMVC = new goToMVController(_goToItem, m_eve, _icon, this);
                                    mvcListRowList.Add(_baseMVC);

                                }
                                catch (System.Exception _e)
                                {
                                    if (_icon != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_icon.item.gameObject);
                                        _icon = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [GoTo]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case syvelin.Eden.SceneGraph.EType.ListView:
                        {
                            syvelinIGui3dEveRowListViewProController _listViewRow = null;
                            {
                                try
                                {
                                    ListView _TheListView = node as ListView;
                                    _listViewRow = msFactory.CreateRowListView(node.name);
                                    // This assignment is overwritten by the style branch below.
                                    _listViewRow.baseItemRow.isMapStyle = _TheListView.scene.isGuiMapStyle; ;


                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheListView.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheListView.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheListView.icons[0].textureTransform.size[0], _TheListView.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheListView.icons[0].textureTransform.offset[0], _TheListView.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheListView.icons[0].textureTransform.size[0], _TheListView.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheListView.icons[0].textureTransform.offset[0], _TheListView.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheListView.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_TheListView.icons[0].color.r, _TheListView.icons[0].color.g, _TheListView.icons[0].color.b, _TheListView.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_TheListView.icons[0].color.r, _TheListView.icons[0].color.g, _TheListView.icons[0].color.b, _TheListView.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _listViewRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _listViewRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _listViewRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _listViewRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _listViewRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _listViewRow.baseItemRow.isMapStyle = true;
                                        _listViewRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _listViewRow.isArrowSubMenuVisible = true;
                                        _listViewRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandListView(_TheListView, this, node.scene.offlineMode); };
                                    }

                                    _result = _listViewRow;
                                    // Clears the shared popup field when this row is built.
                                    popup = null;
                                    _listViewRow.text.text = _TheListView.name;

                                    listViewMVController _listViewMVC = new listViewMVController(_TheListView, m_eve, _listViewRow, m_resources, tmpIcon, this);
                                    mvcListRowList.Add(_listViewMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_listViewRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_listViewRow.item.gameObject);
                                        _listViewRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [ListView]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.DatePicker:
                        {
                            syvelinIGui3dEveRowDatePickerProController _rowDatePicker = null;
                            {
                                try
                                {
                                    _rowDatePicker = msFactory.CreateDatePickerRow(node.name);
                                    DatePicker _TheDatePicker = node as DatePicker;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheDatePicker.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheDatePicker.icons[0].textureTransform.size[0], _TheDatePicker.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheDatePicker.icons[0].textureTransform.offset[0], _TheDatePicker.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_TheDatePicker.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheDatePicker.icons[0].color.r, _TheDatePicker.icons[0].color.g, _TheDatePicker.icons[0].color.b, _TheDatePicker.icons[0].color.a);


                                    // The date-picker icon model is built but never attached to
                                    // the row.
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _rowDatePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _rowDatePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _rowDatePicker.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _rowDatePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _rowDatePicker.baseItemRow.isMapStyle = true;
                                        _rowDatePicker.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        _rowDatePicker.item.size = new UnityEngine.Vector3(rowList.item.size.x, _rowDatePicker.item.size.y, _rowDatePicker.item.size.z);
                                        _rowDatePicker.text.text = node.name;
                                        _rowDatePicker.text.Update();
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _rowDatePicker.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandDatePickerRow(_TheDatePicker, this, node.scene.offlineMode); };
                                    }

                                    datePickerMVController _baseMVC = new datePickerMVController(_TheDatePicker, m_eve, _rowDatePicker, this);
                                    mvcListRowList.Add(_baseMVC);
                                    _result = _rowDatePicker;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_rowDatePicker != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_rowDatePicker.item.gameObject);
                                        _rowDatePicker = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [DatePicker]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case syvelin.Eden.SceneGraph.EType.Clima:
                        {
                            syvelinIGui3dEveRowClimaProController _clima = null;
                            {
                                try
                                {
                                    Clima _climaGfx = node as Clima;

                                    _clima = msFactory.CreateRowClima(node.name);
                                    // isMapStyle is set from the scene here, then set again by the
                                    // style branch below.
                                    _clima.baseItemRow.isMapStyle = _climaGfx.scene.isGuiMapStyle;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                    }

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB,
                                               _sizeB, _spriteOffsetB, _colorB);

                                    _clima.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _clima.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _clima.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _clima.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _clima.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _clima.baseItemRow.isMapStyle = true;
                                        _clima.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _clima.isArrowSubMenuVisible = true;
                                        _clima.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandClimaRow(_climaGfx, this, node.scene.offlineMode); };
                                    }

                                    _result = _clima;
                                    popup = null;
                                    _clima.text.text = _climaGfx.name;

                                    // The controller takes icon 0 directly, together with a true
                                    // flag.
                                    climaMVController _climaMVC = new climaMVController(_climaGfx, m_eve, _clima, m_resources, _climaGfx.icons[0], true, this);
                                    mvcListRowList.Add(_climaMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_clima != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_clima.item.gameObject);
                                        _clima = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Clima]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.CheckIn:
                        {
                            syvelinIGui3dEveRowCheckInProController _checkIn = null;
                            {
                                try
                                {
                                    CheckIn _checkInGfx = node as CheckIn;

                                    _checkIn = msFactory.CreateRowCheckIn(node.name);
                                    _checkIn.baseItemRow.isMapStyle = _checkInGfx.scene.isGuiMapStyle;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (node.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                                    }

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB,
                                               _sizeB, _spriteOffsetB, _colorB);

                                    _checkIn.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _checkIn.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _checkIn.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _checkIn.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _checkIn.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _checkIn.baseItemRow.isMapStyle = true;
                                        _checkIn.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _checkIn.isArrowSubMenuVisible = true;
                                        _checkIn.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandCheckInRow(_checkInGfx, this, node.scene.offlineMode); };
                                    }

                                    _result = _checkIn;
                                    popup = null;
                                    _checkIn.text.text = _checkInGfx.name;

                                    checkInMVController _checkInMVC = new checkInMVController(_checkInGfx, m_eve, _checkIn, m_resources, _checkInGfx.icons[0], true, this);
                                    mvcListRowList.Add(_checkInMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_checkIn != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_checkIn.item.gameObject);
                                        _checkIn = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [CheckIn]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case syvelin.Eden.SceneGraph.EType.BarGraph:
                        {
                            syvelinIGui3dEveRowBarGraphProController _barGraph = null;
                            {
                                try
                                {
                                    BarGraph _barGraphGfx = node as BarGraph;

                                    _barGraph = msFactory.CreateBarGraphRow(node.name);
                                    // BarGraph needs no icon.
                                    _barGraph.baseItemRow.isMapStyle = _barGraphGfx.scene.isGuiMapStyle;
                                    
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _barGraph.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _barGraph.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _barGraph.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _barGraph.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _barGraph.baseItemRow.isMapStyle = true;
                                        _barGraph.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _barGraph.isArrowSubMenuVisible = true;
                                        _barGraph.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandBarGraphRow(_barGraphGfx, this, node.scene.offlineMode); };
                                    }

                                    _result = _barGraph;
                                    popup = null;
                                    _barGraph.text.text = _barGraphGfx.name;

                                    barGraphMVController _barGraphMVC = new barGraphMVController(_barGraphGfx, m_eve, _barGraph, this);
                                    mvcListRowList.Add(_barGraphMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_barGraph != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_barGraph.item.gameObject);
                                        _barGraph = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [BarGraph]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.TextEntry:
                        {
                            syvelinIGui3dEveInputTextProController _input = null;
                            {
                                try
                                {
                                    _input = msFactory.CreateInputText(node.name);

                                    TextEntry _TheTextEntry = node as TextEntry;
                                    
                                    // The text entry shows an icon only in map style. The selected
                                    // slot is empty but tinted with the selection colour.
                                    if (node.scene.isGuiMapStyle)
                                    {
                                        IconModel _iconA = new IconModel();
                                        UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheTextEntry.icons[0].srcId);

                                        UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheTextEntry.icons[0].textureTransform.size[0], _TheTextEntry.icons[0].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheTextEntry.icons[0].textureTransform.offset[0], _TheTextEntry.icons[0].textureTransform.offset[1]);

                                        UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                        UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;
                                        if (_TheTextEntry.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheTextEntry.icons[0].color.r, _TheTextEntry.icons[0].color.g, _TheTextEntry.icons[0].color.b, _TheTextEntry.icons[0].color.a);

                                        _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, _colorB);

                                        _input.SetIcon(_iconA);
                                    }
                                    
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _input.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _input.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _input.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _input.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _input.baseItemRow.isMapStyle = true;
                                        _input.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _input.item.size = new UnityEngine.Vector3(rowList.item.size.x, _input.item.size.y, _input.item.size.z);
                                    }


                                    _input.text.text = node.name;
                                    _input.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _input.isArrowSubMenuVisible = true;
                                        _input.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandInputRow(_TheTextEntry, this, node.scene.offlineMode); };
                                    }

                                    inputMVController _inputMVC = new inputMVController(_TheTextEntry, m_eve, _input, this);
                                    mvcListRowList.Add(_inputMVC);
                                    _result = _input;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_input != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_input.item.gameObject);
                                        _input = null;
                                    }
                                    // The log label says Input for the TextEntry case.
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Input]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Dynamic:
                        {
                            syvelinIGui3dEveDynamicProController _dynamicRow = null;
                            {
                                try
                                {
                                    _dynamicRow = msFactory.CreateDynamic(node.name);
                                    Dynamic _TheDynamic = node as Dynamic;

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _dynamicRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _dynamicRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _dynamicRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _dynamicRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _dynamicRow.baseItemRow.isMapStyle = true;
                                        _dynamicRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _dynamicRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _dynamicRow.item.size.y, _dynamicRow.item.size.z);
                                    }


                                    _dynamicRow.text.text = node.name;
                                    _dynamicRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _dynamicRow.isArrowSubMenuVisible = true;
                                        _dynamicRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandDynamicRow(_TheDynamic, this, node.scene.offlineMode); };
                                    }

                                    dynamicMVController _dynamicMVC = new dynamicMVController(_TheDynamic, m_eve, _dynamicRow, m_resources, this);
                                    mvcListRowList.Add(_dynamicMVC);
                                    _result = _dynamicRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_dynamicRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_dynamicRow.item.gameObject);
                                        _dynamicRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Dynamic]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Seat:
                        {
                            syvelinIGui3dEveSeatProController _seatRow = null;
                            {
                                try
                                {
                                    _seatRow = msFactory.CreateSeat(node.name);
                                    Seat _TheSeat = node as Seat;

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _seatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _seatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _seatRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _seatRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _seatRow.baseItemRow.isMapStyle = true;
                                        _seatRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _seatRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _seatRow.item.size.y, _seatRow.item.size.z);
                                    }


                                    _seatRow.text.text = node.name;
                                    _seatRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _seatRow.isArrowSubMenuVisible = true;
                                        _seatRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandSeatRow(_TheSeat, this, node.scene.offlineMode); };
                                    }

                                    seatMVController _seatMVC = new seatMVController(_TheSeat, m_eve, _seatRow, m_resources, this);
                                    mvcListRowList.Add(_seatMVC);
                                    _result = _seatRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_seatRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_seatRow.item.gameObject);
                                        _seatRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Seat]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.MediaController:
                        {
                            syvelinIGui3dEveRowRemoteControlProController _remoteControlRow = null;
                            {
                                try
                                {
                                    MediaController _TheMediaController = node as MediaController;

                                    // MediaController reuses the remote-control row.
                                    _remoteControlRow = msFactory.CreateRemoteControlRow(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheMediaController.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_TheMediaController.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheMediaController.icons[0].textureTransform.size[0], _TheMediaController.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheMediaController.icons[0].textureTransform.offset[0], _TheMediaController.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_TheMediaController.icons[0].textureTransform.size[0], _TheMediaController.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_TheMediaController.icons[0].textureTransform.offset[0], _TheMediaController.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheMediaController.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_TheMediaController.icons[0].color.r, _TheMediaController.icons[0].color.g, _TheMediaController.icons[0].color.b,
                                                                          _TheMediaController.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_TheMediaController.icons[0].color.r, _TheMediaController.icons[0].color.g, _TheMediaController.icons[0].color.b,
                                                                          _TheMediaController.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB,
                                                _spriteOffsetB, _colorB);

                                    _remoteControlRow.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _remoteControlRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _remoteControlRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _remoteControlRow.baseItemRow.isMapStyle = true;
                                        _remoteControlRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _remoteControlRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _remoteControlRow.item.size.y, _remoteControlRow.item.size.z);
                                    }


                                    _remoteControlRow.text.text = node.name;
                                    _remoteControlRow.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _remoteControlRow.isArrowSubMenuVisible = true;
                                        _remoteControlRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandMediaControllerRow(_TheMediaController, this, node.scene.offlineMode); };
                                    }

                                    _result = _remoteControlRow;

                                    mediaControllerMVController _mediaControllerMVC = new mediaControllerMVController(_TheMediaController, m_eve, _remoteControlRow, m_resources, tmpIcon, this);
                                    mvcListRowList.Add(_mediaControllerMVC);
                                }
                                catch (System.Exception _e)
                                {
                                    if (_remoteControlRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_remoteControlRow.item.gameObject);
                                        _remoteControlRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [MediaController]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Form:
                        {
                            syvelinIGui3dEveRowFormProController _form = null;
                            {
                                try
                                {
                                    Form _formGfx = node as Form;

                                    _form = msFactory.CreateFormRow(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_formGfx.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_formGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_formGfx.icons[0].textureTransform.size[0], _formGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_formGfx.icons[0].textureTransform.offset[0], _formGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_formGfx.icons[0].textureTransform.size[0], _formGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_formGfx.icons[0].textureTransform.offset[0], _formGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_formGfx.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_formGfx.icons[0].color.r, _formGfx.icons[0].color.g, _formGfx.icons[0].color.b,
                                                                          _formGfx.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_formGfx.icons[0].color.r, _formGfx.icons[0].color.g, _formGfx.icons[0].color.b,
                                                                          _formGfx.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB,
                                                _spriteOffsetB, _colorB);

                                    _form.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _form.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _form.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _form.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _form.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _form.baseItemRow.isMapStyle = true;
                                        _form.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _form.item.size = new UnityEngine.Vector3(rowList.item.size.x, _form.item.size.y, _form.item.size.z);
                                    }


                                    _form.text.text = node.name;
                                    _form.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _form.baseItemRow.isArrowSubMenuVisible = true;
                                        _form.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandFormRow(_formGfx, this, node.scene.offlineMode); };
                                    }

                                    formMVController _formMVC = new formMVController(_formGfx, m_eve, _form, m_resources, this);
                                    mvcListRowList.Add(_formMVC);
                                    _result = _form;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_form != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_form.item.gameObject);
                                        _form = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Form]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.TimerEditor:
                        {
                            syvelinIGui3dEveRowTimerEditorProController _timerEditor = null;
                            {
                                try
                                {
                                    TimerEditor _timerEditorGfx = node as TimerEditor;

                                    _timerEditor = msFactory.CreateTimerEditorRow(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_timerEditorGfx.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_timerEditorGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_timerEditorGfx.icons[0].textureTransform.size[0], _timerEditorGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_timerEditorGfx.icons[0].textureTransform.offset[0], _timerEditorGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_timerEditorGfx.icons[0].textureTransform.size[0], _timerEditorGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_timerEditorGfx.icons[0].textureTransform.offset[0], _timerEditorGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_timerEditorGfx.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_timerEditorGfx.icons[0].color.r, _timerEditorGfx.icons[0].color.g, _timerEditorGfx.icons[0].color.b,
                                                                          _timerEditorGfx.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_timerEditorGfx.icons[0].color.r, _timerEditorGfx.icons[0].color.g, _timerEditorGfx.icons[0].color.b,
                                                                          _timerEditorGfx.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB,
                                               _sizeB, _spriteOffsetB, _colorB);

                                    _timerEditor.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _timerEditor.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _timerEditor.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _timerEditor.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _timerEditor.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _timerEditor.baseItemRow.isMapStyle = true;
                                        _timerEditor.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _timerEditor.item.size = new UnityEngine.Vector3(rowList.item.size.x, _timerEditor.item.size.y, _timerEditor.item.size.z);
                                    }


                                    _timerEditor.text.text = node.name;
                                    _timerEditor.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _timerEditor.baseItemRow.isArrowSubMenuVisible = true;
                                        _timerEditor.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandTimerEditorRow(_timerEditorGfx, this, node.scene.offlineMode); };
                                    }

                                    timerEditorMVController _timerEditorMVC = new timerEditorMVController(_timerEditorGfx, m_eve, _timerEditor, m_resources, this);
                                    mvcListRowList.Add(_timerEditorMVC);
                                    _result = _timerEditor;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_timerEditor != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_timerEditor.item.gameObject);
                                        _timerEditor = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [TimerEditor]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.IPCameraImage:
                        {
                            syvelinIGui3dEveIPCameraProController _Row = null;
                            {
                                try
                                {
                                    IPCameraImage _Base = node as IPCameraImage;

                                    _Row = msFactory.CreateIPCamera(node.name);
                                    ipCameraImageMVController _baseMVC = new ipCameraImageMVController(_Base, m_eve, _Row, m_resources, this);
                                    mvcListRowList.Add(_baseMVC);
                                    _result = _Row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_Row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_Row.item.gameObject);
                                        _Row = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [IPCameraImage]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.DynamicWebPage:
                        {
                            syvelinIGui3dEveRowProController _Row = null;
                            {
                                try
                                {
                                    DynamicWebPage _Base = node as DynamicWebPage;

                                    _Row = msFactory.CreateRow(node.name);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        // Plain rows expose the style and click members directly
                                        // rather than through baseItemRow.
                                        _Row.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _Row.isMapStyle = true;
                                        _Row.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _Row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _Row.item.size.y, _Row.item.size.z);
                                    }


                                    _Row.text.text = node.name;
                                    _Row.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _Row.isArrowSubMenuVisible = true;
                                        _Row.onClickedCallback += delegate { msSceneManager.ExpandDynamicWebPagePage(_Base, this, node.scene.offlineMode); };
                                    }

                                    dynamicWebPageMVController _baseMVC = new dynamicWebPageMVController(_Base, m_eve, _Row, this);
                                    mvcListRowList.Add(_baseMVC);
                                    _result = _Row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_Row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_Row.item.gameObject);
                                        _Row = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [DynamicWebPage]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Dimmer:
                        {
                            syvelinIGui3dEveRowWidgetDimmerProController _WidgetDimmer = null;
                            syvelinIGui3dEveRowProController _Row = null;
                            unknownMVController _unknownMVC;

                            {
                                try
                                {
                                    Dimmer _Base = node as Dimmer;
                                    // Uses the full dimmer widget only when both power and
                                    // intensity are present. Otherwise it falls back to a generic
                                    // row with an unknown controller.
                                    if (_Base != null && _Base.power != null && _Base.intensity != null )
                                    {
                                        _WidgetDimmer = msFactory.CreateRowWidgetDimmer(node.name);

                                        IconModel _iconA = new IconModel();
                                        IconModel _iconB = new IconModel();
                                        UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_Base.power.icons[0].srcId);
                                        UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_Base.power.icons[1].srcId);

                                        UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_Base.power.icons[0].textureTransform.size[0], _Base.power.icons[0].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_Base.power.icons[0].textureTransform.offset[0], _Base.power.icons[0].textureTransform.offset[1]);

                                        UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_Base.power.icons[1].textureTransform.size[0], _Base.power.icons[1].textureTransform.size[1]);
                                        UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_Base.power.icons[1].textureTransform.offset[0], _Base.power.icons[1].textureTransform.offset[1]);

                                        UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                        UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                        if (_Base.power.icons[0].enableColors) _colorA = new UnityEngine.Color32(_Base.power.icons[0].color.r, _Base.power.icons[0].color.g, _Base.power.icons[0].color.b, _Base.power.icons[0].color.a);
                                        if (_Base.power.icons[1].enableColors) _colorB = new UnityEngine.Color32(_Base.power.icons[1].color.r, _Base.power.icons[1].color.g, _Base.power.icons[1].color.b, _Base.power.icons[1].color.a);

                                        _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);
                                        _iconB.Init(_textureB, _sizeB, _spriteOffsetB, _colorB, null, UnityEngine.Vector3.one, UnityEngine.Vector3.zero, UnityEngine.Color.clear);

                                        _WidgetDimmer.SetIcon(_iconA, _iconB);

                                        
                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _WidgetDimmer.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _WidgetDimmer.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _WidgetDimmer.baseItemRow.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _WidgetDimmer.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _WidgetDimmer.baseItemRow.isMapStyle = true;
                                            _WidgetDimmer.baseItemRow.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _WidgetDimmer.item.size = new UnityEngine.Vector3(rowList.item.size.x, _WidgetDimmer.item.size.y, _WidgetDimmer.item.size.z);
                                        }


                                        _WidgetDimmer.text.text = node.name;
                                        _WidgetDimmer.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            _WidgetDimmer.isArrowSubMenuVisible = true;
                                            _WidgetDimmer.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandWidgetDimmerRow(_Base, this, node.scene.offlineMode); };
                                        }

                                        widgetDimmerMVController _widgetDimmerMVC = new widgetDimmerMVController(_Base, m_eve, _WidgetDimmer, this);
                                        mvcListRowList.Add(_widgetDimmerMVC);
                                        _result = _WidgetDimmer;
                                    }
                                    else
                                    {
                                        _Row = msFactory.CreateRow(node.name);
                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _Row.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _Row.isMapStyle = true;
                                            _Row.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _Row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _Row.item.size.y, _Row.item.size.z);
                                        }


                                        _Row.text.text = node.name;
                                        _Row.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            _Row.isArrowSubMenuVisible = true;
                                            _Row.onClickedCallback += delegate { msSceneManager.ExpandUnknownRow(node, this, node.scene.offlineMode); };
                                        }

                                        _unknownMVC = new unknownMVController(node, m_eve, _Row, this);
                                        mvcListRowList.Add(_unknownMVC);
                                        _result = _Row;
                                    }
                                }
                                catch (System.Exception _e)
                                {
                                    // Only the dimmer widget is cleaned up here. A failed fallback
                                    // row is not destroyed.
                                    if (_WidgetDimmer != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_WidgetDimmer.item.gameObject);
                                        _WidgetDimmer = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [WidgetDimmer]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.PowerMeter:
                        {
                            syvelinIGui3dEvePowerMeterProController _PowerMeter = null;
                            syvelinIGui3dEveRowProController _Row = null;
                            unknownMVController _unknownMVC;

                            {
                                try
                                {
                                    PowerMeter _Base = node as PowerMeter;
                                    // The generic fallback row is used only when the node is not a
                                    // PowerMeter.
                                    if (_Base != null)
                                    {
                                        _PowerMeter = msFactory.CreatePowerMeter(node.name);

                                        IconModel _iconA = new IconModel();
                                        // Each chart icon is filled only if its chart exists. A
                                        // missing chart leaves an uninitialised IconModel.
                                        if (_Base.powerChart != null)
                                        {
                                            UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_Base.powerChart.icons[0].srcId);
                                            UnityEngine.Vector2 _sizeA = new UnityEngine.Vector2(_Base.powerChart.icons[0].textureTransform.size[0], _Base.powerChart.icons[0].textureTransform.size[1]);
                                            UnityEngine.Vector2 _spriteOffsetA = new UnityEngine.Vector2(_Base.powerChart.icons[0].textureTransform.offset[0], _Base.powerChart.icons[0].textureTransform.offset[1]);

                                            UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                            if (_Base.powerChart.icons[0].enableColors) _colorA = new UnityEngine.Color32(_Base.powerChart.icons[0].color.r, _Base.powerChart.icons[0].color.g, _Base.powerChart.icons[0].color.b, _Base.powerChart.icons[0].color.a);


                                            _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear, EEditMode.Normal);
                                        }

                                        IconModel _iconB = new IconModel();
                                        if (_Base.energyChart != null)
                                        {
                                            UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_Base.energyChart.icons[0].srcId);
                                            UnityEngine.Vector2 _sizeB = new UnityEngine.Vector2(_Base.energyChart.icons[0].textureTransform.size[0], _Base.energyChart.icons[0].textureTransform.size[1]);
                                            UnityEngine.Vector2 _spriteOffsetB = new UnityEngine.Vector2(_Base.energyChart.icons[0].textureTransform.offset[0], _Base.energyChart.icons[0].textureTransform.offset[1]);

                                            UnityEngine.Color32 _colorB = UnityEngine.Color.white;

                                            if (_Base.energyChart.icons[0].enableColors) _colorB = new UnityEngine.Color32(_Base.energyChart.icons[0].color.r, _Base.energyChart.icons[0].color.g, _Base.energyChart.icons[0].color.b, _Base.energyChart.icons[0].color.a);

                                            _iconB.Init(_textureB, _sizeB, _spriteOffsetB, _colorB, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear, EEditMode.Normal); 
                                        }

                                        
                                        // The energy icon is passed first and the power icon
                                        // second.
                                        _PowerMeter.setIcons(_iconB, _iconA);

                                        
                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _PowerMeter.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _PowerMeter.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _PowerMeter.baseItemRow.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _PowerMeter.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _PowerMeter.baseItemRow.isMapStyle = true;
                                            _PowerMeter.baseItemRow.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _PowerMeter.item.size = new UnityEngine.Vector3(rowList.item.size.x, _PowerMeter.item.size.y, _PowerMeter.item.size.z);
                                        }


                                        _PowerMeter.text.text = node.name;
                                        _PowerMeter.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            _PowerMeter.isArrowSubMenuVisible = true;
                                            _PowerMeter.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandPowerMeterRow(_Base, this, node.scene.offlineMode); };
                                        }

                                        powerMeterMVController _powerMeterMVC = new powerMeterMVController(_Base, m_eve, _PowerMeter, m_resources, this);
                                        mvcListRowList.Add(_powerMeterMVC);
                                        _result = _PowerMeter;
                                    }
                                    else
                                    {
                                        _Row = msFactory.CreateRow(node.name);
                                        if (!node.scene.isGuiMapStyle)
                                        {
                                            if (rowBkgColorA)
                                            {
                                                _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                                rowBkgColorA = false;
                                            }
                                            else
                                            {
                                                _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                                rowBkgColorA = true;
                                            }
                                            _Row.isMapStyle = false;
                                        }
                                        else
                                        {
                                            _Row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                            _Row.isMapStyle = true;
                                            _Row.withoutBackground = node.disableCircle;
                                        }

                                        if (rowList != null)
                                        {
                                            _Row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _Row.item.size.y, _Row.item.size.z);
                                        }


                                        _Row.text.text = node.name;
                                        _Row.text.Update();

                                        if (node.children.Count > 0)
                                        {
                                            _Row.isArrowSubMenuVisible = true;
                                            _Row.onClickedCallback += delegate { msSceneManager.ExpandUnknownRow(node, this, node.scene.offlineMode); };
                                        }

                                        _unknownMVC = new unknownMVController(node, m_eve, _Row, this);
                                        mvcListRowList.Add(_unknownMVC);
                                        _result = _Row;
                                    }
                                }
                                catch (System.Exception _e)
                                {
                                    if (_PowerMeter != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_PowerMeter.item.gameObject);
                                        _PowerMeter = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [PowerMeter]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Favorites:
                        {
                            syvelinIGui3dEveFavoritesRowProController _row = null;
                            {
                                try
                                {
                                    Favorites _FavoritesGfx = node as Favorites;

                                    _row = msFactory.CreateFavoritesRow(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_FavoritesGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_FavoritesGfx.icons[0].textureTransform.size[0], _FavoritesGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_FavoritesGfx.icons[0].textureTransform.offset[0], _FavoritesGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    if (_FavoritesGfx.icons[0].enableColors) _colorA = new UnityEngine.Color32(_FavoritesGfx.icons[0].color.r, _FavoritesGfx.icons[0].color.g, _FavoritesGfx.icons[0].color.b, _FavoritesGfx.icons[0].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _row.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _row.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _row.baseItemRow.isMapStyle = true;
                                        _row.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _row.item.size.y, _row.item.size.z);
                                    }

                                    _row.text.text = node.name;
                                    _row.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _row.isArrowSubMenuVisible = true;
                                        // Favorites uses the resourceManager field and tmpIcon
                                        // rather than m_resources.
                                        _row.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandFavoritesRow(_FavoritesGfx, this, node.scene.offlineMode, resourceManager, tmpIcon); };
                                    }

                                    favoritesMVController _favoritesMVC = new favoritesMVController(_FavoritesGfx, m_eve, _row, resourceManager, tmpIcon, this);
                                    mvcListRowList.Add(_favoritesMVC);
                                    _result = _row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_row.item.gameObject);
                                        _row = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Favorites]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Irrigation:
                        {
                            syvelinIGui3dEveIrrigationRowProController _row = null;
                            {
                                try
                                {
                                    Irrigation _IrrigationGfx = node as Irrigation;

                                    _row = msFactory.CreateIrrigationRow(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_IrrigationGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_IrrigationGfx.icons[0].textureTransform.size[0], _IrrigationGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_IrrigationGfx.icons[0].textureTransform.offset[0], _IrrigationGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    if (_IrrigationGfx.icons[0].enableColors) _colorA = new UnityEngine.Color32(_IrrigationGfx.icons[0].color.r, _IrrigationGfx.icons[0].color.g, _IrrigationGfx.icons[0].color.b, _IrrigationGfx.icons[0].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _row.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _row.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _row.baseItemRow.isMapStyle = true;
                                        _row.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (rowList != null)
                                    {
                                        _row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _row.item.size.y, _row.item.size.z);
                                    }

                                    _row.text.text = node.name;
                                    _row.text.Update();

                                    if (node.children.Count > 0)
                                    {
                                        _row.isArrowSubMenuVisible = true;
                                        _row.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandIrrigationRow(_IrrigationGfx, this, node.scene.offlineMode); };
                                    }

                                    irrigationMVController _irrigationMVC = new irrigationMVController(_IrrigationGfx, m_eve, _row, this);
                                    mvcListRowList.Add(_irrigationMVC);
                                    _result = _row;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_row != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_row.item.gameObject);
                                        _row = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [Irrigation]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.HUELight:
                        {
                            syvelinIGui3dEveRowHUEProController _hueRow = null;
                            {
                                try
                                {
                                    HUELight _TheHUELight = node as HUELight; ;
                                    _hueRow = msFactory.CreateHUERow(node.name);
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheHUELight.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheHUELight.icons[0].color.r, _TheHUELight.icons[0].color.g, _TheHUELight.icons[0].color.b, _TheHUELight.icons[0].color.a);
                                    if (_TheHUELight.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheHUELight.icons[1].color.r, _TheHUELight.icons[1].color.g, _TheHUELight.icons[1].color.b, _TheHUELight.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _hueRow.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _hueRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _hueRow.baseItemRow.isMapStyle = true;
                                        _hueRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _hueRow.isArrowSubMenuVisible = true;
                                        _hueRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandHueLightRow(_TheHUELight, this, node.scene.offlineMode); };
                                    }

                                    hueLightMVController _HUELightMVC = new hueLightMVController(_TheHUELight, m_eve, _hueRow, m_resources, tmpIcon, false, this);
                                    mvcListRowList.Add(_HUELightMVC);
                                    _result = _hueRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_hueRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_hueRow.item.gameObject);
                                        _hueRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [HUELight]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.HUEGroup:
                        {
                            syvelinIGui3dEveRowHUEProController _hueRow = null;
                            {
                                try
                                {
                                    HUEGroup _TheHUEGroup = node as HUEGroup;
                                    _hueRow = msFactory.CreateHUERow(node.name);
                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(node.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(node.icons[1].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_TheHUEGroup.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheHUEGroup.icons[0].color.r, _TheHUEGroup.icons[0].color.g, _TheHUEGroup.icons[0].color.b, _TheHUEGroup.icons[0].color.a);
                                    if (_TheHUEGroup.icons[1].enableColors) _colorB = new UnityEngine.Color32(_TheHUEGroup.icons[1].color.r, _TheHUEGroup.icons[1].color.g, _TheHUEGroup.icons[1].color.b, _TheHUEGroup.icons[1].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB, _spriteOffsetB, _colorB);

                                    _hueRow.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _hueRow.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _hueRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _hueRow.baseItemRow.isMapStyle = true;
                                        _hueRow.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _hueRow.isArrowSubMenuVisible = true;
                                        _hueRow.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandHueGroupRow(_TheHUEGroup, this, node.scene.offlineMode); };
                                    }

                                    hueGroupMVController _HUEGroupMVC = new hueGroupMVController(_TheHUEGroup, m_eve, _hueRow, m_resources, tmpIcon, false, this);
                                    mvcListRowList.Add(_HUEGroupMVC);
                                    _result = _hueRow;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_hueRow != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_hueRow.item.gameObject);
                                        _hueRow = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [HUEGroup]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.MapTemplate:
                        {
                            syvelinIGui3dEveMapTemplateProController _bowGfx = null;
                            syvelinIGui3dEveRowMapTemplateProController _row = null;
                            mapTemplateMVController _baseMVC;

                            try
                            {
                                MapTemplate _TheMapTemplate = node as MapTemplate;
                                // In map style, or when viewMode is 0, the full map template is
                                // used. Otherwise an icon row is created.
                                if (node.scene.isGuiMapStyle || (!node.scene.isGuiMapStyle && node.viewMode == 0))
                                {
                                    _bowGfx = msFactory.CreateMapTemplate(node.name);
                                }
                                else
                                {

                                    _row = msFactory.CreateRowMapTemplate(node.name);

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_TheMapTemplate.icons[0].srcId);
                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_TheMapTemplate.icons[0].textureTransform.size[0], _TheMapTemplate.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_TheMapTemplate.icons[0].textureTransform.offset[0], _TheMapTemplate.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    
                                    if (_TheMapTemplate.icons[0].enableColors) _colorA = new UnityEngine.Color32(_TheMapTemplate.icons[0].color.r, _TheMapTemplate.icons[0].color.g, _TheMapTemplate.icons[0].color.b,
                                                                          _TheMapTemplate.icons[0].color.a);

                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _row.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _row.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _row.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _row.baseItemRow.isMapStyle = true;
                                        _row.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        _row.item.size = new UnityEngine.Vector3(rowList.item.size.x, _row.item.size.y, _row.item.size.z);
                                        _row.text.text = node.name;
                                        _row.text.Update();
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _row.isArrowSubMenuVisible = true;
                                        _row.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandMapTemplateRow(_TheMapTemplate, this, node.scene.offlineMode); };
                                    }

                                }
                              
                                // The controller receives both controls, and one of them is always
                                // null.
                                _baseMVC = new mapTemplateMVController(_TheMapTemplate, m_eve, _bowGfx, _row, m_resources, this);
                                mvcListRowList.Add(_baseMVC);

                                if (_bowGfx != null)
                                {
                                    _result = _bowGfx;
                                }
                                else if (_row != null)
                                {
                                    _result = _row;
                                }
                            }
                            catch (System.Exception _e)
                            {
                                // Only the full template is destroyed on failure. A half-built row
                                // is not.
                                if (_bowGfx != null)
                                {
                                    UnityEngine.GameObject.Destroy(_bowGfx.item.gameObject);
                                    _bowGfx = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [mapTemplate]: " + _e.Message);

                                _result = msFactory.CreateErrorRow();
                                if (rowBkgColorA)
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                            }
                        }
                        break;
                    case EType.CustomWidget:
                        {
                            syvelinIGui3dEveImageProController _bowGfx = null;
                            customWidgetMVController _baseMVC;

                            try
                            {
                                // A custom widget is drawn on an image control with no styling.
                                _bowGfx = msFactory.CreateImage();

                                CustomWidget _TheCustomWidget = node as CustomWidget;
                                _baseMVC = new customWidgetMVController(_TheCustomWidget, m_eve, _bowGfx, this);
                                mvcListRowList.Add(_baseMVC);
                                _result = _bowGfx;
                            }
                            catch (System.Exception _e)
                            {
                                if (_bowGfx != null)
                                {
                                    UnityEngine.GameObject.Destroy(_bowGfx.item.gameObject);
                                    _bowGfx = null;
                                }
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [customWidget]: " + _e.Message);

                                _result = msFactory.CreateErrorRow();
                                if (rowBkgColorA)
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                            }
                        }
                        break;
                    case EType.PinPad:
                        {
                            syvelinIGui3dEveRowPinPadProController _pinPad = null;
                            {
                                try
                                {
                                    PinPad _PinPadGfx = node as PinPad;

                                    _pinPad = msFactory.CreatePinPadRow(node.name);
                                    _pinPad.baseItemRow.isMapStyle = _PinPadGfx.scene.isGuiMapStyle;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_PinPadGfx.icons[0].srcId);
                                    UnityEngine.Texture2D _textureB = m_resources.GetTexture2D(_PinPadGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_PinPadGfx.icons[0].textureTransform.size[0], _PinPadGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_PinPadGfx.icons[0].textureTransform.offset[0], _PinPadGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Vector3 _sizeB = new UnityEngine.Vector3(_PinPadGfx.icons[0].textureTransform.size[0], _PinPadGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetB = new UnityEngine.Vector3(_PinPadGfx.icons[0].textureTransform.offset[0], _PinPadGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;
                                    UnityEngine.Color32 _colorB = syvelinGui.skin.selectionColor;

                                    if (_PinPadGfx.icons[0].enableColors)
                                    {
                                        _colorA = new UnityEngine.Color32(_PinPadGfx.icons[0].color.r, _PinPadGfx.icons[0].color.g, _PinPadGfx.icons[0].color.b,
                                                                          _PinPadGfx.icons[0].color.a);
                                        _colorB = new UnityEngine.Color32(_PinPadGfx.icons[0].color.r, _PinPadGfx.icons[0].color.g, _PinPadGfx.icons[0].color.b,
                                                                          _PinPadGfx.icons[0].color.a);
                                    }
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, _textureB, _sizeB,
                                                _spriteOffsetB, _colorB);

                                    _pinPad.SetIcon(_iconA);
                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _pinPad.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _pinPad.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _pinPad.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _pinPad.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _pinPad.baseItemRow.isMapStyle = true;
                                        _pinPad.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (node.children.Count > 0)
                                    {
                                        _pinPad.isArrowSubMenuVisible = true;
                                        _pinPad.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandPinPadRow(_PinPadGfx, this, node.scene.offlineMode); };
                                    }

                                    _result = _pinPad;
                                    popup = null;
                                    _pinPad.text.text = _PinPadGfx.name;
                                    pinPadMVController _pinPadMVC = new pinPadMVController(_PinPadGfx, m_eve, _pinPad, _PinPadGfx.icons[0], m_resources, this);
                                    mvcListRowList.Add(_pinPadMVC);
                                    // _result is assigned a second time with the same value.
                                    _result = _pinPad;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_pinPad != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_pinPad.item.gameObject);
                                        _pinPad = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [pinPad]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.Log:
                        {
                            try
                            {
                                // Log nodes produce no control, so the method returns null for
                                // them.
                                Log _Base = node as Log;
                            }
                            catch (System.Exception _e)
                            {
                                syvelin.Console.WriteLine("exception on CreateGfxComponent [Log]: " + _e.Message);

                                _result = msFactory.CreateErrorRow();
                                if (rowBkgColorA)
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                            }
                        }
                        break;
                    case EType.TimeInterval:
                        {
                            syvelinIGui3dEveRowTimeIntervalProController _timePicker = null;
                            {
                                try
                                {
                                    _timePicker = msFactory.CreateTimeIntervalRow(node.name);
                                    TimeInterval _timePickerGfx = node as TimeInterval;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_timePickerGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_timePickerGfx.icons[0].textureTransform.size[0], _timePickerGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_timePickerGfx.icons[0].textureTransform.offset[0], _timePickerGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_timePickerGfx.icons[0].enableColors) _colorA = new UnityEngine.Color32(_timePickerGfx.icons[0].color.r, _timePickerGfx.icons[0].color.g, _timePickerGfx.icons[0].color.b, _timePickerGfx.icons[0].color.a);


                                    // As with DatePicker, this icon model is built but never
                                    // attached.
                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _timePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _timePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _timePicker.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _timePicker.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _timePicker.baseItemRow.isMapStyle = true;
                                        _timePicker.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        _timePicker.item.size = new UnityEngine.Vector3(rowList.item.size.x, _timePicker.item.size.y, _timePicker.item.size.z);
                                        _timePicker.text.text = node.name;
                                        _timePicker.text.Update();
                                    }


                                    if (node.children.Count > 0)
                                    {
                                        _timePicker.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandTimePickerRow(_timePickerGfx, this, node.scene.offlineMode); };
                                    }

                                    timeIntervalMVController _timePickerMVC = new timeIntervalMVController(_timePickerGfx, m_eve, _timePicker, this);
                                    mvcListRowList.Add(_timePickerMVC);
                                    _result = _timePicker;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_timePicker != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_timePicker.item.gameObject);
                                        _timePicker = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [TimePicker]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    case EType.EventList:
                        {
                            syvelinIGui3dEveEventListViewProController _eventList = null;
                            {
                                try
                                {
                                    _eventList = msFactory.CreateEventListViewRow(node.name);
                                    EventList _eventListGfx = node as EventList;

                                    IconModel _iconA = new IconModel();
                                    UnityEngine.Texture2D _textureA = m_resources.GetTexture2D(_eventListGfx.icons[0].srcId);

                                    UnityEngine.Vector3 _sizeA = new UnityEngine.Vector3(_eventListGfx.icons[0].textureTransform.size[0], _eventListGfx.icons[0].textureTransform.size[1]);
                                    UnityEngine.Vector3 _spriteOffsetA = new UnityEngine.Vector3(_eventListGfx.icons[0].textureTransform.offset[0], _eventListGfx.icons[0].textureTransform.offset[1]);

                                    UnityEngine.Color32 _colorA = UnityEngine.Color.white;

                                    if (_eventListGfx.icons[0].enableColors) _colorA = new UnityEngine.Color32(_eventListGfx.icons[0].color.r, _eventListGfx.icons[0].color.g, _eventListGfx.icons[0].color.b, _eventListGfx.icons[0].color.a);


                                    _iconA.Init(_textureA, _sizeA, _spriteOffsetA, _colorA, null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Color.clear);

                                    _eventList.SetIcon(_iconA);

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        if (rowBkgColorA)
                                        {
                                            _eventList.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                            rowBkgColorA = false;
                                        }
                                        else
                                        {
                                            _eventList.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                            rowBkgColorA = true;
                                        }
                                        _eventList.baseItemRow.isMapStyle = false;
                                    }
                                    else
                                    {
                                        _eventList.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                        _eventList.baseItemRow.isMapStyle = true;
                                        _eventList.baseItemRow.withoutBackground = node.disableCircle;
                                    }

                                    if (!node.scene.isGuiMapStyle)
                                    {
                                        _eventList.item.size = new UnityEngine.Vector3(rowList.item.size.x, _eventList.item.size.y, _eventList.item.size.z);
                                        _eventList.text.text = node.name;
                                        _eventList.text.Update();
                                    }


                                    if (node.children.Count > 0)
                                    {
                                        _eventList.baseItemRow.onClickedCallback += delegate { msSceneManager.ExpandEventListRow(_eventListGfx, this, node.scene.offlineMode); };
                                    }

                                    eventListViewMVController _eventListMVC = new eventListViewMVController(_eventListGfx, m_eve, _eventList, m_resources, this);
                                    mvcListRowList.Add(_eventListMVC);
                                    _result = _eventList;
                                }
                                catch (System.Exception _e)
                                {
                                    if (_eventList != null)
                                    {
                                        UnityEngine.GameObject.Destroy(_eventList.item.gameObject);
                                        _eventList = null;
                                    }
                                    syvelin.Console.WriteLine("exception on CreateGfxComponent [EventList]: " + _e.Message);

                                    _result = msFactory.CreateErrorRow();
                                    if (rowBkgColorA)
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                                        rowBkgColorA = false;
                                    }
                                    else
                                    {
                                        _result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
                                        rowBkgColorA = true;
                                    }
                                }
                            }
                        }
                        break;
                    default:
						// Unknown types get a generic row only in list style. In map style the
						// result is null.
						if(!node.scene.isGuiMapStyle){
							syvelinIGui3dEveRowProController _BtnRow = null;
							{
								try
								{
									_BtnRow = msFactory.CreateRow(node.name);

									// Always true inside the outer check, so the map-style branch
									// below is never taken.
									if(!node.scene.isGuiMapStyle){
										if(rowBkgColorA){
											_BtnRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
											rowBkgColorA = false;
										}else{
											_BtnRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
											rowBkgColorA = true;
										}
										_BtnRow.isMapStyle = false;
									}else{
										_BtnRow.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
										rowBkgColorA = true;
										_BtnRow.isMapStyle = true;
										_BtnRow.withoutBackground = node.disableCircle;
									}

									if( rowList != null )
									{
										_BtnRow.item.size = new UnityEngine.Vector3(rowList.item.size.x, _BtnRow.item.size.y, _BtnRow.item.size.z);
									}

									_BtnRow.text.text = node.name;
									_BtnRow.text.Update();

									if( node.children.Count > 0 ) {
									   _BtnRow.isArrowSubMenuVisible = true;
									   _BtnRow.onClickedCallback += delegate{ msSceneManager.ExpandUnknownRow(node,this, node.scene.offlineMode);};
									}

									unknownMVController _unknownMVC = new unknownMVController(node, m_eve, _BtnRow, this);
									mvcListRowList.Add(_unknownMVC);
									_result = _BtnRow;
								}
								catch (System.Exception _e)
								{
									if (_BtnRow != null)
									{
										UnityEngine.GameObject.Destroy(_BtnRow.item.gameObject);
										_BtnRow = null;
									}
									syvelin.Console.WriteLine("exception on CreateGfxComponent [Unknown]: " + _e.Message);

									_result = msFactory.CreateErrorRow();
									if (rowBkgColorA)
									{
										_result.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
										rowBkgColorA = false;
									}
									else
									{
										_result.item.mesh.color = syvelinGui.skin.eveBackgroundColorB;
										rowBkgColorA = true;
									}
								}
							}
						}
						break;
                }
            }
            catch (Exception _e)
            {
                // Catches anything that escapes the per-type handlers, such as the TabBar and
                // MainBar cases. The result is then whatever was assigned before the failure.
                UnityEngine.Debug.Log(_e);
            }

            return _result;
        }

        // Reached when the access check fails.
        return null;

    }
}
