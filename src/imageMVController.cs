/*
 * Connects an Image scene node to an image control. The texture is chosen and tinted once, in the
 * constructor; after that only the hide, disable and blink state is kept in sync through a single
 * node subscription, which Destroy removes.
 */
using System;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an Image node to an image control: the picture is the node's project image, or its
/// embedded Base64 image (map templates), or else its first icon, tinted with the node's colour.
/// An image has no value of its own; it only follows the node's hide and disable state.
/// </summary>
public class imageMVController : IBaseMVController
{
    private SceneGraph.Image _imageNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveImageProController _imageGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _imageGfx; } }
    public string referenceID { get { return _imageNode != null ? _imageNode.reference : "-1"; } }
    public Base nodeBase { get { return _imageNode; } }

    public imageMVController(SceneGraph.Image imageNode, IEveClientController eve, syvelinIGui3dEveImageProController imageGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _imageNode = imageNode;
        _eve = eve;
        _imageGfx = imageGfx;
        _msSceneController = msSceneController;

        if (_imageNode != null && _imageGfx != null)
        {
            // The three sources are tried in order. If none applies, the control gets a null
            // texture.
            Texture2D texture = null;
            if (_imageNode.image != null && m_resources != null)
            {
                // When the project image carries data, GetOrCreateTexture2D is called with its id;
                // otherwise the texture is looked up by id alone.
                texture = _imageNode.image.data != null ? m_resources.GetOrCreateTexture2D(_imageNode.image.id, _imageNode.image.data) : m_resources.GetTexture2D(_imageNode.image.id);
            }
            else if (!string.IsNullOrEmpty(_imageNode.imageBase64))
            {
                // LoadImage resizes the texture to the decoded image, so the initial 2x2 size does
                // not last.
                texture = new Texture2D(2, 2);
                ImageConversion.LoadImage(texture, Convert.FromBase64String(_imageNode.imageBase64));
            }
            else if (_imageNode.icons.Count > 0 && m_resources != null)
            {
                Icon icon = _imageNode.icons[0];
                texture = m_resources.GetTexture2D(icon.srcId);
                // Only the icon source sets the texture size and offset, taken from the icon's
                // texture transform.
                _imageGfx.imageTextureSize = new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]);
                _imageGfx.imageTextureOffset = new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
            }
            _imageGfx.image = texture;
            // The tint applies to whichever texture was chosen, including a null one.
            ColorByte color = _imageNode.GetColor();
            _imageGfx.imageColor = new Color32(color.r, color.g, color.b, color.a);

            _imageNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            // Called after subscribing, so any behaviour change it raises reaches
            // onGuiBehaviourChangeCallback before the first Update.
            _imageNode.ComputeGuiBehaviour();
            _imageGfx.Update();
        }
    }

    public void Destroy()
    {
        if (_imageNode != null)
        {
            _imageNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        _eve = null;
        _imageNode = null;
        _imageGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_imageGfx != null)
        {
            _imageGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _imageGfx.IsHide = sender.isHide;
        _imageGfx.IsDisable = sender.isDisable;
        // Blinking is forwarded as well as hide and disable.
        _imageGfx.isBlinking = sender.isBlinking;
    }
}
