/*
 * Shows an image inside a 3D GUI panel made of a background item, a centred "Image" label and a
 * non-interactive button whose mesh carries a Texture2D or WebCamTexture. update_presentation runs
 * on Update, screen changes and size changes. It makes the image fill the panel, or with letterBox
 * on, fits it to the content's aspect and places it at one of nine anchors. It then turns the
 * image by imageRotation about the panel centre and records the resulting z in zHeight. The scale,
 * rotation and letterbox setters only store values that the next layout applies, while the colour
 * and texture setters write to the mesh at once.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dImageProController : syvelinIGui3dImageProController
{
    //	protected vars
    protected MonoBehaviour _behaviour;
    protected syvelinGui3dItem _baseItem;
    protected syvelinGui3dMeshText _textItem;
    /// <summary>
    /// onAwake sets this to -0.008; each layout refreshes it from the image's local z after
    /// rotation.
    /// </summary>
    protected float _zHeight;

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    protected Vector3 _imageScale = Vector3.one;
    /// <summary>
    /// Degrees, passed to Transform.RotateAround.
    /// </summary>
    protected float _imageRotation = 0.0f;
    protected syvelinIGui3dButtonProController _image;

    protected bool _letterBox = false;
    protected EImageLetterBoxAnchor _letterBoxAnchor = EImageLetterBoxAnchor.MiddleCenter;
    /// <summary>
    /// Zero means the letterbox uses the texture's own pixel size.
    /// </summary>
    protected Vector2 _letterBoxContentSize = Vector2.zero;


    public syvelinIGui3dItem letterBoxImage
    {
        get
        {
            return _image.item;
        }
    }
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    public void Update()
    {
        update_presentation();
    }



    //NON MONOBEHAVIOUR PUBLIC FUNCTIONS
    public void onAwake(MonoBehaviour behaviour) //Only this object (_behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        Vector3 localTranslation = new Vector3(0.0f, 0.0f, -0.001f);

        //TEXT
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "Image";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = localTranslation;


        //IMAGE
        localTranslation.z += -0.007f;
        _image = syvelin.Unity.Gui.System.CreateButton();
        _image.item.name = "_image";
        _image.text.text = "";
        _image.item.isInteractive = false;
        _image.item.transform.parent = gameObject.transform;
        // Assigns an empty handler, replacing any handler the factory set, so gfx state changes do
        // nothing to the image.
        _image.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _image.item.transform.localPosition = localTranslation;
        _image.item.mesh.color = Color.white;
        _zHeight = localTranslation.z;
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    //	data types
    //	consts
    //	static public vars
    //	static protected vars
    //	static private vars
    //	public vars

    public bool letterBox
    {
        get
        {
            return _letterBox;
        }
        set
        {
            // Only stored; it takes effect on the next Update, screen change or size change.
            _letterBox = value;
        }
    }

    public Color backgroundColor
    {
        get
        {
            return _baseItem.mesh.color;
        }
        set
        {
            _baseItem.mesh.color = value;
        }
    }

    public Color imageColor
    {
        get
        {
            return _image.item.mesh.color;
        }
        set
        {
            _image.item.mesh.color = value;
        }
    }


    public Vector3 imageScale
    {
        get
        {
            return _imageScale;
        }
        set
        {
            // Applied as the image's mesh scale on the next layout.
            _imageScale = value;
        }
    }
    public float imageRotation
    {
        get
        {
            return _imageRotation;
        }
        set
        {
            _imageRotation = value;
        }
    }

    public Texture2D image
    {
        get
        {
            return _image.item.mesh.texture;
        }
        set
        {
            // Written straight to the mesh; letterbox sizing reads it on the next layout.
            _image.item.mesh.texture = value;
        }
    }
    public WebCamTexture imageWebCam
    {
        get
        {
            return _image.item.mesh.textureWebCam;
        }
        set
        {
            _image.item.mesh.textureWebCam = value;
        }
    }
    public Vector3 imageTextureOffset
    {
        get
        {
            return _image.item.mesh.textureOffset;
        }
        set
        {
            _image.item.mesh.textureOffset = value;
        }
    }
    public Vector3 imageTextureSize
    {
        get
        {
            return _image.item.mesh.textureSize;
        }
        set
        {
            _image.item.mesh.textureSize = value;
        }
    }

    public Vector3 imageLetterBoxSize
    {
        get
        {
            // Holds the size from the last layout, which is the full panel size when letterBox is
            // off.
            return  _image.item.size;
        }
    }

    public Transform imageTrasform
    {
        get
        {
            return _image.item.transform;
        }
    }


    public EImageLetterBoxAnchor letterBoxAnchor
    {
        get
        {
            return _letterBoxAnchor;
        }
        set
        {
            _letterBoxAnchor = value;
        }
    }
    public Vector2 letterBoxContentSize
    {
        get
        {
            return _letterBoxContentSize;
        }
        set
        {
            _letterBoxContentSize = value;
        }
    }
    //	protected vars
    //	private vars
    //	public funcs
    //	protected funcs
    //	private funcs

    //CALLBACKS
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The label and the image take the base object's new layer.
        _image.item.layer = _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _image.item.transparency = _textItem.transparency = transparency;
    }

    //Update local gfx attributes
    void update_presentation()
    {
        _image.item.mesh.scale = _imageScale;

        // Both start at the full panel size; without letterboxing the image keeps it.
        _image.item.size = _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 pos = Vector3.zero;
        if (_letterBox)
        {
            // With no texture of either kind, the content stays 1 x 1, which means a square
            // aspect.
            Vector3 contentSize = Vector3.one;
            Texture2D texture = _image.item.mesh.texture;
            // A Texture2D takes precedence over a WebCamTexture. A 1920 x 1080 texture is used at
            // that size unless letterBoxContentSize is set, for example to (4, 3), which then
            // fixes a 4:3 aspect instead.
            if (texture != null)
            {
                if (_letterBoxContentSize == Vector2.zero)
                {
                    contentSize.x = texture.width;
                    contentSize.y = texture.height;
                }
                else
                {
                    contentSize.x = _letterBoxContentSize.x;
                    contentSize.y = _letterBoxContentSize.y;
                }
            }
            else
            {
                WebCamTexture webCamTexture = _image.item.mesh.textureWebCam;
                if (webCamTexture != null)
                {
                    if (_letterBoxContentSize == Vector2.zero)
                    {
                        contentSize.x = webCamTexture.width;
                        contentSize.y = webCamTexture.height;
                    }
                    else
                    {
                        contentSize.x = _letterBoxContentSize.x;
                        contentSize.y = _letterBoxContentSize.y;
                    }
                }
            }
            _image.item.size = syvelinMathUtility.LetterBox(_baseItem.size, contentSize);

            // Keeps the current z; only x and y are replaced per anchor.
            pos = _image.item.transform.localPosition;
            // x grows rightward from the panel's left edge, and y goes negative from the top edge.
            // A 3 x 2 image in a 4 x 2 panel at MiddleCenter lands at (0.5, 0), and a 4 x 1.5
            // image at LowerRight lands at (0, -0.5).
            switch (_letterBoxAnchor)
            {
                case EImageLetterBoxAnchor.UpperLeft:
                    pos.x = 0.0f;
                    pos.y = 0.0f;
                    break;
                case EImageLetterBoxAnchor.UpperCenter:
                    pos.x = (_baseItem.size.x - _image.item.size.x) * 0.5f;
                    pos.y = 0.0f;
                    break;
                case EImageLetterBoxAnchor.UpperRight:
                    pos.x = _baseItem.size.x - _image.item.size.x;
                    pos.y = 0.0f;
                    break;
                case EImageLetterBoxAnchor.MiddleLeft:
                    pos.x = 0.0f;
                    pos.y = (_baseItem.size.y - _image.item.size.y) * -0.5f;
                    break;
                case EImageLetterBoxAnchor.MiddleCenter:
                    pos.x = (_baseItem.size.x - _image.item.size.x) * 0.5f;
                    pos.y = (_baseItem.size.y - _image.item.size.y) * -0.5f;
                    break;
                case EImageLetterBoxAnchor.MiddleRight:
                    pos.x = _baseItem.size.x - _image.item.size.x;
                    pos.y = (_baseItem.size.y - _image.item.size.y) * -0.5f;
                    break;
                case EImageLetterBoxAnchor.LowerLeft:
                    pos.x = 0.0f;
                    pos.y = -(_baseItem.size.y - _image.item.size.y);
                    break;
                case EImageLetterBoxAnchor.LowerCenter:
                    pos.x = (_baseItem.size.x - _image.item.size.x) * 0.5f;
                    pos.y = -(_baseItem.size.y - _image.item.size.y);
                    break;
                case EImageLetterBoxAnchor.LowerRight:
                    pos.x = _baseItem.size.x - _image.item.size.x;
                    pos.y = -(_baseItem.size.y - _image.item.size.y);
                    break;
            }
            _image.item.transform.localPosition = pos;
        }
        else
        {
            // Fills the panel from its origin while keeping the image's depth.
            _image.item.transform.localPosition = new Vector3(0.0f, 0.0f, _image.item.transform.localPosition.z);
        }

        // Resetting the rotation here, and the position just above, stops RotateAround from
        // accumulating across layouts; it turns the image about the panel's world-space bounds
        // centre.
        _image.item.transform.localRotation = Quaternion.identity;
        _image.item.transform.RotateAround(_baseItem.bounds.center, -_baseItem.transform.forward, _imageRotation);
        _zHeight = _image.item.transform.localPosition.z;
        _image.item.mesh.Update();
    }
};
