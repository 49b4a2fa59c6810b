/*
 * Connects the login form's controller to colour feedback for its fields and buttons. Awake first
 * starts the controller on this game object, then adds this component's handlers to the events of
 * four text fields (name, host, user, password) and four buttons (Cancel, OK, Prev, Next). Each
 * handler recolours only the mesh of the item that raised the event. It uses the skin's selection
 * colour while a field is being edited or a button is held down, and the background colour once
 * editing ends or is cancelled or the button is released. OnEnable puts the four buttons back to
 * the background colour.
 */
using UnityEngine;

/// <summary>
/// Unity component that wires the login form's text fields and buttons to colour feedback; the
/// controller is created with the component, so the syvelinController getter never returns null.
/// </summary>
public class syvelinGui3dLogin : MonoBehaviour
{
    public syvelinIGui3dLoginController			syvelinController
    {
        get
        {
            return this._controller;
        }
    }

    private void Awake()
    {
        this.useGUILayout = false;
        // The controller is started on this game object before its text and button controllers are
        // read in the blocks below.
        this._controller.onAwake(base.gameObject);

        {

            // All four text fields share one set of three handlers, which colour whichever field
            // is passed in rather than a fixed one.
            syvelinIGui3dTextController oText = this._controller.textName;

            oText.onEditBeginCallback   += this.syvelin_OnEditBegin;
            oText.onEditCancelCallback  += this.syvelin_OnEditCancel;
            oText.onEditEndCallback     += this.syvelin_OnEditEnd;

        }

        {

            syvelinIGui3dTextController oText = this._controller.textHost;

            oText.onEditBeginCallback   += this.syvelin_OnEditBegin;
            oText.onEditCancelCallback  += this.syvelin_OnEditCancel;
            oText.onEditEndCallback     += this.syvelin_OnEditEnd;

        }

        {

            syvelinIGui3dTextController oText = this._controller.textUser;

            oText.onEditBeginCallback   += this.syvelin_OnEditBegin;
            oText.onEditCancelCallback  += this.syvelin_OnEditCancel;
            oText.onEditEndCallback     += this.syvelin_OnEditEnd;

        }

        {

            syvelinIGui3dTextController oText = this._controller.textPassword;

            oText.onEditBeginCallback   += this.syvelin_OnEditBegin;
            oText.onEditCancelCallback  += this.syvelin_OnEditCancel;
            oText.onEditEndCallback     += this.syvelin_OnEditEnd;

        }

        {

            // Cancel and OK each get their own down, up and click handlers, though their down and
            // up handlers set the same colours as the shared Prev/Next pair.
            syvelinIGui3dButtonController   oBtn    = this._controller.btnCancel;

            oBtn.onDownCallback     += this.syvelin_OnCancelDown;
            oBtn.onUpCallback       += this.syvelin_OnCancelUp;
            oBtn.onClickedCallback  += this.syvelin_OnCancelClicked;

        }

        {

            syvelinIGui3dButtonController  oBtn    = this._controller.btnOk;

            oBtn.onDownCallback     += this.syvelin_OnOkDown;
            oBtn.onUpCallback       += this.syvelin_OnOkUp;
            oBtn.onClickedCallback  += this.syvelin_OnOkClicked;

        }

        {

            syvelinIGui3dButtonController   oBtn = this._controller.btnPrev;

            // Prev and Next share one down/up pair and subscribe to no click event.
            oBtn.onUpCallback       += this.syvelin_OnNextPrevUp;
            oBtn.onDownCallback     += this.syvelin_OnNextPrevDown;

        }

        {

            syvelinIGui3dButtonController  oBtn = this._controller.btnNext;

            oBtn.onUpCallback       += this.syvelin_OnNextPrevUp;
            oBtn.onDownCallback     += this.syvelin_OnNextPrevDown;

        }

    }

    /// <summary>
    /// Hands teardown to the controller that this instance created.
    /// </summary>
    public void OnDestroy()
    {
        this._controller.onDestroy();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs on every enable, so a button left in the selection colour when the form was disabled
    /// starts out unhighlighted again; text field colours are not reset here.
    /// </summary>
    void OnEnable()
    {
        this._controller.btnCancel.item.mesh.color  = syvelinGui3dSystem.backgroundColor;
        this._controller.btnOk.item.mesh.color      = syvelinGui3dSystem.backgroundColor;
        this._controller.btnPrev.item.mesh.color    = syvelinGui3dSystem.backgroundColor;
        this._controller.btnNext.item.mesh.color    = syvelinGui3dSystem.backgroundColor;
    }

    void OnDisable()
    {
    }

    void syvelin_OnEditBegin(syvelinIGui3dTextController oText)
    {
        // Colours are read from the global system on each event, so a skin change shows at the
        // next edit or press.
        oText.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnEditCancel(syvelinIGui3dTextController oText)
    {
        oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnEditEnd(syvelinIGui3dTextController oText)
    {
        oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnOkDown(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.skin.selectionColor;
    }


    void syvelin_OnOkUp(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnOkClicked(syvelinIGui3dButtonController oBtn)
    {
    }

    void syvelin_OnCancelDown(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnCancelUp(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnCancelClicked(syvelinIGui3dButtonController oBtn)
    {
    }

    void syvelin_OnNextPrevDown(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnNextPrevUp(syvelinIGui3dButtonController  oBtn)
    {
        oBtn.item.mesh.color    = syvelinGui3dSystem.backgroundColor;
    }

    private syvelinGui3dLoginController _controller     = new syvelinGui3dLoginController();
}
