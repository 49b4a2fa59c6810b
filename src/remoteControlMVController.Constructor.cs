/*
 * Builds a remote-control row controller. When the row's popup button is clicked, it hooks
 * value-change handlers on every navigator button and keypad key of each multimedia device, builds
 * a RemoteControllerModel from their icons, then creates, wires and shows a popup remote. Popup
 * input reaches nodes through SetValue: pulses get 1 on press and 0 on release, switches toggle,
 * and scenarios get 1. Node changes flagged Model go to the client controller with the feedback
 * bar shown. Changes flagged Remote are mirrored into the popup by device index and by command or
 * key index. Closing the popup clears those callbacks and both popup references.
 */
using System;
using System.Collections.Generic;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

public partial class remoteControlMVController : IBaseMVController
{
	/// <summary>
	/// This list and mvcListMainBar below start empty, and nothing in this constructor adds to
	/// either of them. Whatever they hold at run time is put there by other members of the partial
	/// class, so a change here does not affect them.
	/// </summary>
	List<IBaseMVController> mvcList = new List<IBaseMVController>();
	List<IBaseMVController> mvcListMainBar = new List<IBaseMVController>();
	/// <summary>
	/// Starts as true. The reload handler and the destroyListView handler in this constructor both
	/// write rowBkgColorA, a separate member, and leave this field untouched, so keep the two apart
	/// when changing row background behaviour.
	/// </summary>
	bool bkgColorA = true;
	/// <summary>
	/// Holds the exact delegate instance passed to msSceneController.onReloadScene. A lambda
	/// written again with the same body would be a different delegate and would not match when
	/// removed, so unsubscribing needs this stored reference; overwriting it before removal would
	/// leave the old handler attached to the static event.
	/// </summary>
	mSceneControllerEvent _onReloadScene;

	/// <summary>
	/// msSceneController is optional and is only stored. Inside the body, the static reload event
	/// is reached through global::msSceneController because the parameter name hides the type name.
	/// When remoteNode, remoteRowGfx or m_resources is null, only the fields, the edit-mode sync
	/// and the reload hook are set up, and the row gets no popup behaviour, no click-component
	/// handler and no behaviour-change subscription.
	/// </summary>
	public remoteControlMVController(RemoteControl remoteNode, IEveClientController eve, syvelinIGui3dEveRowRemoteControlProController remoteRowGfx, ResourcesManager m_resources, Icon popUpIcon, msSceneController msSceneController = null)
	{
		// Fields are filled first because the edit-mode call, the reload handler and the popup
		// handlers read state through them. The model-building code later captures the m_resources
		// and popUpIcon parameters directly instead, and these refer to the same objects as
		// _m_resources and tmpIcon.
		_remoteNode = remoteNode;
		_eve = eve;
		_remoteRowGfx = remoteRowGfx;
		_m_resources = m_resources;
		// Stored under the name tmpIcon. Inside the popup handler, several blocks declare
		// Texture2D locals also called tmpIcon that hide this member within those blocks, so the
		// popup-creation code uses the popUpIcon parameter when it needs the popup icon.
		tmpIcon = popUpIcon;
		_msSceneController = msSceneController;

		// Applies the current edit mode before subscribing, so the controller starts in step even
		// if the mode never changes again afterwards.
		onChangeEditMode(msUtility.editMode);
		// Subscribing to a static event keeps this controller reachable from msUtility for as long
		// as the handler stays attached.
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);
		// On scene reload, any open popup's GameObject is destroyed, and the row background flag
		// is reset. Destroy removes the handler again.
		global::msSceneController.onReloadScene += _onReloadScene = new mSceneControllerEvent(() =>
		{
			// _popUpGfx is read when the reload happens, not at construction. It is set only
			// between a click creating the popup and onClosePopUp clearing it, so a reload with no
			// popup open destroys nothing.
			if (_popUpGfx != null)
			{
				// Unity destroys the GameObject at the end of the current frame, but the C#
				// references in _popUpGfx and _remotePopUpGfx are not cleared here; only
				// onClosePopUp sets them to null.
				UnityEngine.Object.Destroy(_popUpGfx.item.gameObject);
			}

			rowBkgColorA = false;
		});

		//set graphic aspect
		if (_remoteNode != null && _remoteRowGfx != null && _m_resources != null)
		{
			// Copies the node's bold-text flag onto the row item once, at construction. The click
			// handler registered next does all popup work lazily, only when the user presses the
			// row's popup button.
			_remoteRowGfx.baseItemRow.boldText = _remoteNode.boldText;
			//register local event to update graphic
			_remoteRowGfx.onRemoteControlPopUpClick += new syvelinGui3dEveRemoteControlRowProEvent((syvelinIGui3dEveRowRemoteControlProController senderss) =>
			{
				// Runs on each popup click in three stages: hook value-change handlers on the
				// scene-graph nodes, build a RemoteControllerModel, then create and show the
				// popup. Handlers are appended with +=, and onClosePopUp removes them by setting
				// the callbacks to null, so they are meant to exist only while a popup is open.
				foreach (MultimediaDevice multimediaDeviceNode in _remoteNode.multimediaDevice)
                {
					// Null devices are skipped here and again in the model loop, so such an entry
					// gets neither value-change handlers nor a device model.
					if (multimediaDeviceNode != null)
                    {
						#region register event for each comand
						// Fifteen navigator nodes are handled: Up, Down, Left, Right, Ok, F1 to F4
						// and Preset1 to Preset6. Each is hooked only when present, and every
						// handler has the same body apart from the ENavigatorCommand it reports to
						// the popup, so a change to one usually has to be made to all fifteen.
						if (multimediaDeviceNode.navigator != null)
						{
							if (multimediaDeviceNode.navigator.Up != null)
							{
								// Up handler; sender is the Up node. On a Remote change it updates
								// the popup's Up button for the owning device, and on a Model
								// change it hands the node to the client controller. Any other
								// EChanger value reaches neither branch and is ignored.
								multimediaDeviceNode.navigator.Up.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									// The owning device is expected two levels above the button in
									// the scene graph, button to navigator to device. The as-cast
									// gives null when that node is not a MultimediaDevice, and
									// then no device index is looked up and no value is sent to
									// the popup.
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									// The three casts sort the node into Switch, Pulse or
									// Scenario. A node of none of these types leaves every flag
									// false, so a Remote change on it neither touches the feedback
									// bar nor sends a value.
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									// These flags only record which cast succeeded; they mirror
									// the null checks on refSwitch, refPulse and refScenario and
									// are what the branches below test.
									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									// Remote branch: mirrors the node into the popup. The Model
									// branch further down instead forwards the node to _eve, so
									// between them the two branches cover both directions in which
									// a value can travel.
									if (eChanger == EChanger.Remote)
									{
										// Fixed per handler: this lambda always reports its node
										// as the up command, whichever device owns it; the device
										// is told apart only by the index found below.
										ENavigatorCommand eCommand = ENavigatorCommand.up;

										if (flagSwitch || flagScenario || flagPulse)
										{
											// The feedback bar follows the node's
											// isWaitingResponse, checked in the order Switch,
											// Pulse, Scenario. With isWaitingResponse true the bar
											// stays visible, and a later Remote change with false
											// hides it.
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											// Stays -1 when no device in _remoteNode carries the
											// parent's reference; setValue below is still called
											// in that case, with -1 as the device index.
											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												// Matches on the reference value rather than object
												// identity and stops at the first hit. With three
												// devices and the owner at position 2, i goes 0, 1,
												// 2 and the index becomes 2.
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														// break keeps the first match, so a later device
														// with the same reference is never chosen.
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													// The popup only gets on or off. Value 0 sends false
													// and any other value sends true, so a value of 1
													// and a value of 255 both show the Up button as on
													// for that device.
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										// Model branch: the node itself is passed to
										// DispatchNodeValue and the feedback bar is shown at once,
										// without a type check. The bar is set from
										// isWaitingResponse again only when a Remote change
										// arrives for a Switch, Pulse or Scenario node.
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Down != null)
							{
								// Down handler, reported as ENavigatorCommand.down. Each lambda is
								// created per device, but the device is found again from sender on
								// every call instead of being taken from the loop variable.
								multimediaDeviceNode.navigator.Down.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									// Re-derived on every call, so if the node were moved under
									// another device in the scene graph, the handler would report
									// the new owner.
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.down;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												// Linear scan on every Remote change. The cost grows
												// with the number of devices, and when two devices
												// share a reference the earlier one wins.
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										// _eve receives the node rather than a bare value; what it
										// reads from the node is decided inside DispatchNodeValue.
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Left != null)
							{
								// Left handler, reported as ENavigatorCommand.left; apart from
								// that value it matches the Up handler line for line.
								multimediaDeviceNode.navigator.Left.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									// Only Remote and Model are handled; any other EChanger value
									// makes the call a no-op for this button.
									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.left;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											// For Left, as for every navigator button, a sender
											// whose grandparent is not a MultimediaDevice skips
											// the lookup and the setValue calls entirely, although
											// the feedback bar has already been set just above.
											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Right != null)
							{
								// Registered only when Right exists. An absent button gets no
								// handler here and a null icon model in stage two, and the popup
								// events for it find a null node and do nothing.
								multimediaDeviceNode.navigator.Right.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										// The enum member is spelled rigth. The popup event
										// switches further down use the same member for the Right
										// node, so both sides must change together if it is
										// renamed.
										ENavigatorCommand eCommand = ENavigatorCommand.rigth;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Ok != null)
							{
								// Ok handler, reported to the popup as ENavigatorCommand.click.
								multimediaDeviceNode.navigator.Ok.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.click;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												// The popup has a single feedback bar, so whichever
												// button last had a Remote or Model change decides
												// whether it shows; Ok sets it from its own
												// isWaitingResponse just like the others.
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else
												{
													// A plain else is enough here: the enclosing check
													// already requires one of the three flags, so
													// reaching this point with neither switch nor pulse
													// set means the node is a Scenario.
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.F1 != null)
							{
								// Function keys are numbered from zero in the enum: F1 is reported
								// as function0, F2 as function1, F3 as function2 and F4 as
								// function3.
								multimediaDeviceNode.navigator.F1.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.function0;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.F2 != null)
							{
								// F2 handler, reported as function1, following the zero-based
								// numbering noted for F1.
								multimediaDeviceNode.navigator.F2.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.function1;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}

												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.F3 != null)
							{
								// F3 handler, reported as function2.
								multimediaDeviceNode.navigator.F3.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.function2;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.F4 != null)
							{
								// F4 handler, reported as function3; it is the last of the
								// function keys.
								multimediaDeviceNode.navigator.F4.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.function3;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset1 != null)
							{
								// Presets are also numbered from zero in the enum: Preset1 is
								// reported as preset0, and so on up to Preset6 as preset5. The
								// popup event switches map the commands back to the nodes the same
								// way.
								multimediaDeviceNode.navigator.Preset1.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset0;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset2 != null)
							{
								// Preset2 handler, reported as preset1.
								multimediaDeviceNode.navigator.Preset2.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset1;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}

												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset3 != null)
							{
								// Preset3 handler, reported as preset2.
								multimediaDeviceNode.navigator.Preset3.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset2;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset4 != null)
							{
								// Preset4 handler, reported as preset3.
								multimediaDeviceNode.navigator.Preset4.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset3;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset5 != null)
							{
								// Preset5 handler, reported as preset4.
								multimediaDeviceNode.navigator.Preset5.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset4;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}

							if (multimediaDeviceNode.navigator.Preset6 != null)
							{
								// Preset6 handler, reported as preset5, the last navigator
								// command.
								multimediaDeviceNode.navigator.Preset6.onValueChangeCallback += (Base sender, EChanger eChanger) =>
								{
									MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
									Switch refSwitch = sender as Switch;
									Pulse refPulse = sender as Pulse;
									Scenario refScenario = sender as Scenario;

									bool flagSwitch = false;
									bool flagPulse = false;
									bool flagScenario = false;

									if (refSwitch != null)
									{
										flagSwitch = true;
									}

									if (refPulse != null)
									{
										flagPulse = true;
									}

									if (refScenario != null)
									{
										flagScenario = true;
									}

									if (eChanger == EChanger.Remote)
									{
										ENavigatorCommand eCommand = ENavigatorCommand.preset5;

										if (flagSwitch || flagScenario || flagPulse)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;

											if (parentDevice != null)
											{
												for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
												{
													if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
													{
														multimediaDeviceIndex = i;
														break;
													}
												}
												//build responses for UI layer 

												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, eCommand);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, eCommand);
													}
												}
											}
										}
									}
									else if (eChanger == EChanger.Model)
									{
										_eve.DispatchNodeValue(sender);
										_remotePopUpGfx.isFeedbackBarVisible = true;
									}
								};
							}
						}
						#endregion
						#region register events for KeyPad
						// Left keypad: every non-null key in keyPad.Keys gets a handler that
						// reports its state by device index and key position, tagged
						// EKeyPadType.KeyPadLeft, instead of by navigator command.
						if (multimediaDeviceNode.keyPad != null)
						{
							// Only keys in the list at click time are hooked; a key added
							// afterwards gets a handler on the next click.
							foreach (Base node in multimediaDeviceNode.keyPad.Keys)
							{
								if (node != null)
								{
									node.onValueChangeCallback += (Base sender, EChanger eChanger) =>
									{
										MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
										Switch refSwitch = sender as Switch;
										Pulse refPulse = sender as Pulse;
										Scenario refScenario = sender as Scenario;

										bool flagSwitch = false;
										bool flagPulse = false;
										bool flagScenario = false;

										if (refSwitch != null)
										{
											flagSwitch = true;
										}

										// Flags are set scenario before pulse here, but the
										// branches below still test switch, then pulse, then
										// scenario, so the order of these assignments has no
										// effect.
										if (refScenario != null)
										{
											flagScenario = true;
										}

										if (refPulse != null)
										{
											flagPulse = true;
										}

										// There is no outer type check as in the navigator
										// handlers. A key of another type still runs both index
										// searches, but it matches no flag, so nothing is sent and
										// the feedback bar is untouched.
										if (eChanger == EChanger.Remote)
										{
											if (flagSwitch)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
											}
											else if (flagPulse)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
											}
											else if (flagScenario)
											{
												_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
											}

											int multimediaDeviceIndex = -1;
											// Stays -1 if the key is not found by reference; a key
											// at position 3 of Keys is reported to the popup as
											// key index 3.
											int multimediaDeviceKeyPadIndex = -1;
									
											for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
											{
												if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
												{
													multimediaDeviceIndex = i;
													break;
												}
											}

											// The device is looked up again by index, and its
											// keypad is re-checked, before the keys are scanned.
											if (_remoteNode.multimediaDevice[multimediaDeviceIndex].keyPad != null)
											{
												for (int j = 0; j < _remoteNode.multimediaDevice[multimediaDeviceIndex].keyPad.Keys.Count; j++)
												{
													// Null slots are skipped but still counted, so j is
													// the position within Keys including null entries.
													// This agrees with the keypad model, which adds a
													// placeholder for each null slot, so a key has the
													// same position in the popup as in Keys.
													if ((_remoteNode.multimediaDevice[multimediaDeviceIndex].keyPad.Keys[j] != null) && (_remoteNode.multimediaDevice[multimediaDeviceIndex].keyPad.Keys[j].reference == sender.reference))
													{
														multimediaDeviceKeyPadIndex = j;
														break;
													}
												}
												//build responses for UI layer 
												if (flagSwitch)
												{
													if (refSwitch.value == 0)
													{
														// Values map to booleans as for navigator buttons,
														// zero to false and anything else to true, with
														// KeyPadLeft telling the popup which keypad holds
														// the key.
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
												}
												else if (flagPulse)
												{
													if (refPulse.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
												}
												else if (flagScenario)
												{
													if (refScenario.value == 0)
													{
														_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
													else
													{
														_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadLeft);
													}
												}
											}
										}
										else if (eChanger == EChanger.Model)
										{
											// Model changes on a key go out exactly as for
											// navigator buttons: the node goes to
											// DispatchNodeValue and the feedback bar is shown.
											_eve.DispatchNodeValue(sender);
											_remotePopUpGfx.isFeedbackBarVisible = true;
										}
									};
								}						
							}
						}
						#endregion
						#region register keypad right events
						// The more slot can hold a KeyPad or a ListView; only the KeyPad case
						// registers handlers here, reported as EKeyPadType.KeyPadRight.
						if (multimediaDeviceNode.more != null)
						{
							KeyPad refKeypad = multimediaDeviceNode.more as KeyPad;
							ListView refListView = multimediaDeviceNode.more as ListView;
							if (refKeypad != null)
							{
								// A null Keys list means no handlers for this keypad; the click
								// goes on with the model build.
								if (refKeypad.Keys != null)
								{
									foreach (Base node in refKeypad.Keys)
									{
										if (node != null)
										{
											node.onValueChangeCallback += (Base sender, EChanger eChanger) =>
											{
												MultimediaDevice parentDevice = sender.parent.parent as MultimediaDevice;
												Switch refSwitch = sender as Switch;
												Pulse refPulse = sender as Pulse;
												Scenario refScenario = sender as Scenario;

												bool flagSwitch = false;
												bool flagPulse = false;
												bool flagScenario = false;

												if (refSwitch != null)
												{
													flagSwitch = true;
												}

												if (refPulse != null)
												{
													flagPulse = true;
												}

												if (refScenario != null)
												{
													flagScenario = true;
												}

												if (eChanger == EChanger.Remote)
												{
													if (flagSwitch)
													{
														_remotePopUpGfx.isFeedbackBarVisible = refSwitch.isWaitingResponse;
													}
													else if (flagPulse)
													{
														_remotePopUpGfx.isFeedbackBarVisible = refPulse.isWaitingResponse;
													}
													else if (flagScenario)
													{
														_remotePopUpGfx.isFeedbackBarVisible = refScenario.isWaitingResponse;
													}

													int multimediaDeviceIndex = -1;
													int multimediaDeviceKeyPadIndex = -1;
											
													for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
													{
														if (_remoteNode.multimediaDevice[i].reference == parentDevice.reference)
														{
															multimediaDeviceIndex = i;
															break;
														}
													}

													// Re-checks at call time that the device's more slot
													// holds a KeyPad before scanning its keys. If it
													// does not, no value is sent, though the feedback
													// bar was already set above.
													if (_remoteNode.multimediaDevice[multimediaDeviceIndex].more is KeyPad)
													{
														for (int j = 0; j < (_remoteNode.multimediaDevice[multimediaDeviceIndex].more as KeyPad).Keys.Count; j++)
														{
															// Same positional rule as the left keypad: null
															// entries count toward j, matching the placeholders
															// in the right keypad model.
															if (((_remoteNode.multimediaDevice[multimediaDeviceIndex].more as KeyPad).Keys[j] != null) && ((_remoteNode.multimediaDevice[multimediaDeviceIndex].more as KeyPad).Keys[j].reference == sender.reference))
															{
																multimediaDeviceKeyPadIndex = j;
																break;
															}
														}
														//build responses for UI layer 
														if (flagSwitch)
														{
															if (refSwitch.value == 0)
															{
																// Tagged KeyPadRight so the popup updates the keypad
																// built from the more slot rather than the device's
																// own keypad.
																_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
															else
															{
																_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
														}
														else if (flagPulse)
														{
															if (refPulse.value == 0)
															{
																_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
															else
															{
																_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
														}
														else if (flagScenario)
														{
															if (refScenario.value == 0)
															{
																_remotePopUpGfx.setValue(false, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
															else
															{
																_remotePopUpGfx.setValue(true, multimediaDeviceIndex, multimediaDeviceKeyPadIndex, EKeyPadType.KeyPadRight);
															}
														}
													}
												}
												else if (eChanger == EChanger.Model)
												{
													_eve.DispatchNodeValue(sender);
													_remotePopUpGfx.isFeedbackBarVisible = true;
												}
											};
										}
									}
								}
							}
						}
						#endregion		
					}
				}
				
				#region build mvc model
				// Stage two: a fresh model is built on every click, holding one
				// MultimediaDeviceModel per non-null device in list order.
				RemoteControllerModel tmpRemoteControllerModel = new RemoteControllerModel();
				foreach (MultimediaDevice multimediaDeviceNode in _remoteNode.multimediaDevice)
                {
					if (multimediaDeviceNode != null)
					{
						#region build multimedia navigator model
						// The pad model is created up front and replaced by null when the device
						// has no navigator, so MultimediaDeviceModel gets null for an absent pad.
						NavigationPadModel tmpNavigationPadModel = new NavigationPadModel();
						IconModel tmpNavigationpadIconModel = new IconModel();
						if (multimediaDeviceNode.navigator != null)
						{
							// The navigator's own icon always comes from icons[0], so a navigator
							// needs at least one icon entry. Size and offset take elements 0 and 1
							// of the texture transform arrays as x and y, and z stays 0.
							tmpNavigationpadIconModel.Icon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.icons[0].srcId);
							tmpNavigationpadIconModel.IconTextureSize = new Vector3(multimediaDeviceNode.navigator.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.icons[0].textureTransform.size[1]);
							tmpNavigationpadIconModel.IconTextureOffset = new Vector3(multimediaDeviceNode.navigator.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.icons[0].textureTransform.offset[1]);
							// Colours come from the icon only when enableColors is set, otherwise
							// Color.white is used; the same rule applies to every icon built
							// below.
							if (multimediaDeviceNode.navigator.icons[0].enableColors == true)
							{
								tmpNavigationpadIconModel.IconTextureColor = new Color32(multimediaDeviceNode.navigator.icons[0].color.r, multimediaDeviceNode.navigator.icons[0].color.g, multimediaDeviceNode.navigator.icons[0].color.b, multimediaDeviceNode.navigator.icons[0].color.a);
							}
							else
							{
								tmpNavigationpadIconModel.IconTextureColor = Color.white;
							}

							if (tmpNavigationPadModel != null)
							{
								   
								// One icon model per navigator button. Each ends up either
								// initialised from its node or null, and all fifteen go to
								// tmpNavigationPadModel.Init in a fixed order.
								IconModel tmpUpIconModel = new IconModel();
								IconModel tmpDownIconModel = new IconModel();
								IconModel tmpLeftIconModel = new IconModel();
								IconModel tmpRightIconModel = new IconModel();
								IconModel tmpOkIconModel = new IconModel();
								IconModel tmpF1IconModel = new IconModel();
								IconModel tmpF2IconModel = new IconModel();
								IconModel tmpF3IconModel = new IconModel();
								IconModel tmpF4IconModel = new IconModel();
								IconModel tmpPreset1IconModel = new IconModel();
								IconModel tmpPreset2IconModel = new IconModel();
								IconModel tmpPreset3IconModel = new IconModel();
								IconModel tmpPreset4IconModel = new IconModel();
								IconModel tmpPreset5IconModel = new IconModel();
								IconModel tmpPreset6IconModel = new IconModel();
								// Scratch values reused for every button. Each branch assigns all
								// eight texture variables before Init reads them, which also
								// satisfies C#'s definite-assignment rule for these uninitialised
								// locals.
								Texture2D tmpIcon;
								Texture2D tmpIcon1;
								Vector3 tmpSize;
								Vector3 tmpSize1;
								Vector3 tmpOffset;
								Vector3 tmpOffset1;
								Color32 tmpColor;
								Color32 tmpColor1;

								bool tmpSwitchFlag = false;
								bool tmpSwitchValue = false;
								// Read once per navigator and passed to the Init of every button
								// on it.
								float repeatTime = multimediaDeviceNode.navigator.repeatTime;
	
								//UP
								if (multimediaDeviceNode.navigator.Up != null)
								{
									// More than one icon: icons[0] and icons[1] give two full
									// texture sets of texture, size, offset and colour; any
									// entries past the second are ignored.
									if (multimediaDeviceNode.navigator.Up.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Up.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Up.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Up.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Up.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Up.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Up.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Up.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Up.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Up.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Up.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Up.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Up.icons[0].color.r, multimediaDeviceNode.navigator.Up.icons[0].color.g, multimediaDeviceNode.navigator.Up.icons[0].color.b, multimediaDeviceNode.navigator.Up.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Up.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Up.icons[1].color.r, multimediaDeviceNode.navigator.Up.icons[1].color.g, multimediaDeviceNode.navigator.Up.icons[1].color.b, multimediaDeviceNode.navigator.Up.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										// Exactly one icon: the second set is blanked to a null
										// texture, zero size and offset and a fully transparent
										// colour. This branch reads icons[0] without a count
										// check, so Up needs at least one icon entry.
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Up.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Up.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Up.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Up.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Up.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Up.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Up.icons[0].color.r, multimediaDeviceNode.navigator.Up.icons[0].color.g, multimediaDeviceNode.navigator.Up.icons[0].color.b, multimediaDeviceNode.navigator.Up.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									// Marks the button as a switch for the popup and passes its
									// current state: value 0 gives false, any other value true.
									if (multimediaDeviceNode.navigator.Up is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Up as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									// Init gets both texture sets, an empty text, the switch flag
									// and state, and the navigator's repeat time.
									tmpUpIconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									// No Up node: the pad receives null in the Up slot.
									tmpUpIconModel = null;
								}

								//DOWN
								if (multimediaDeviceNode.navigator.Down != null)
								{
									// Down follows the Up rules: two texture sets with more than
									// one icon, otherwise one set plus blanks.
									if (multimediaDeviceNode.navigator.Down.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Down.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Down.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Down.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Down.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Down.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Down.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Down.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Down.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Down.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Down.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Down.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Down.icons[0].color.r, multimediaDeviceNode.navigator.Down.icons[0].color.g, multimediaDeviceNode.navigator.Down.icons[0].color.b, multimediaDeviceNode.navigator.Down.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Down.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Down.icons[1].color.r, multimediaDeviceNode.navigator.Down.icons[1].color.g, multimediaDeviceNode.navigator.Down.icons[1].color.b, multimediaDeviceNode.navigator.Down.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Down.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Down.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Down.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Down.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Down.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Down.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Down.icons[0].color.r, multimediaDeviceNode.navigator.Down.icons[0].color.g, multimediaDeviceNode.navigator.Down.icons[0].color.b, multimediaDeviceNode.navigator.Down.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.Down is Switch)
									{

										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Down as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									// The switch state passed here is the node value at click
									// time. Later Remote changes reach the popup through the
									// stage-one handlers, not through the model.
									tmpDownIconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpDownIconModel = null;
								}

								//Left
								if (multimediaDeviceNode.navigator.Left != null)
								{
									if (multimediaDeviceNode.navigator.Left.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Left.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Left.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Left.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Left.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Left.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Left.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Left.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Left.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Left.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Left.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Left.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Left.icons[0].color.r, multimediaDeviceNode.navigator.Left.icons[0].color.g, multimediaDeviceNode.navigator.Left.icons[0].color.b, multimediaDeviceNode.navigator.Left.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Left.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Left.icons[1].color.r, multimediaDeviceNode.navigator.Left.icons[1].color.g, multimediaDeviceNode.navigator.Left.icons[1].color.b, multimediaDeviceNode.navigator.Left.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										// Worked example for a single-icon Left: size {0.5, 0.25}
										// and offset {0.5, 0} give tmpSize (0.5, 0.25, 0) and
										// tmpOffset (0.5, 0, 0), while tmpSize1 and tmpOffset1 are
										// zero and tmpColor1 is (0, 0, 0, 0).
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Left.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Left.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Left.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Left.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Left.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Left.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Left.icons[0].color.r, multimediaDeviceNode.navigator.Left.icons[0].color.g, multimediaDeviceNode.navigator.Left.icons[0].color.b, multimediaDeviceNode.navigator.Left.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.Left is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Left as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpLeftIconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpLeftIconModel = null;
								}

								//Right
								if (multimediaDeviceNode.navigator.Right != null)
								{
									// Right builds its icon model the same way; its Init below
									// reads navigator.repeatTime directly, the same value already
									// held in repeatTime.
									if (multimediaDeviceNode.navigator.Right.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Right.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Right.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Right.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Right.icons[0].textureTransform.size[1]);

										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Right.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Right.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Right.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Right.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Right.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Right.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Right.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Right.icons[0].color.r, multimediaDeviceNode.navigator.Right.icons[0].color.g, multimediaDeviceNode.navigator.Right.icons[0].color.b, multimediaDeviceNode.navigator.Right.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Right.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Right.icons[1].color.r, multimediaDeviceNode.navigator.Right.icons[1].color.g, multimediaDeviceNode.navigator.Right.icons[1].color.b, multimediaDeviceNode.navigator.Right.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Right.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Right.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Right.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Right.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Right.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Right.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Right.icons[0].color.r, multimediaDeviceNode.navigator.Right.icons[0].color.g, multimediaDeviceNode.navigator.Right.icons[0].color.b, multimediaDeviceNode.navigator.Right.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.Right is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Right as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpRightIconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, multimediaDeviceNode.navigator.repeatTime);
								}
								else
								{
									tmpRightIconModel = null;
								}

								//Ok
								if (multimediaDeviceNode.navigator.Ok != null)
								{
									// Ok uses the same two-icon or one-icon handling as the
									// direction buttons.
									if (multimediaDeviceNode.navigator.Ok.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Ok.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Ok.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Ok.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Ok.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Ok.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Ok.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Ok.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Ok.icons[0].color.r, multimediaDeviceNode.navigator.Ok.icons[0].color.g, multimediaDeviceNode.navigator.Ok.icons[0].color.b, multimediaDeviceNode.navigator.Ok.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Ok.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Ok.icons[1].color.r, multimediaDeviceNode.navigator.Ok.icons[1].color.g, multimediaDeviceNode.navigator.Ok.icons[1].color.b, multimediaDeviceNode.navigator.Ok.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Ok.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Ok.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Ok.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Ok.icons[0].color.r, multimediaDeviceNode.navigator.Ok.icons[0].color.g, multimediaDeviceNode.navigator.Ok.icons[0].color.b, multimediaDeviceNode.navigator.Ok.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.Ok is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Ok as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpOkIconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpOkIconModel = null;
								}

								//F1
								if (multimediaDeviceNode.navigator.F1 != null)
								{
									// F1 to F4 repeat the same rules; like the direction buttons,
									// they read icons[0] without a count check, so each needs at
									// least one icon entry.
									if (multimediaDeviceNode.navigator.F1.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F1.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F1.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F1.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F1.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.F1.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.F1.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F1.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F1.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.F1.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.F1.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.F1.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F1.icons[0].color.r, multimediaDeviceNode.navigator.F1.icons[0].color.g, multimediaDeviceNode.navigator.F1.icons[0].color.b, multimediaDeviceNode.navigator.F1.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.F1.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.F1.icons[1].color.r, multimediaDeviceNode.navigator.F1.icons[1].color.g, multimediaDeviceNode.navigator.F1.icons[1].color.b, multimediaDeviceNode.navigator.F1.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F1.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F1.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F1.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F1.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F1.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.F1.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F1.icons[0].color.r, multimediaDeviceNode.navigator.F1.icons[0].color.g, multimediaDeviceNode.navigator.F1.icons[0].color.b, multimediaDeviceNode.navigator.F1.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.F1 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.F1 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpF1IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpF1IconModel = null;
								}

								//F2
								if (multimediaDeviceNode.navigator.F2 != null)
								{
									if (multimediaDeviceNode.navigator.F2.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F2.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F2.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F2.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F2.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.F2.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.F2.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F2.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F2.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.F2.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.F2.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.F2.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F2.icons[0].color.r, multimediaDeviceNode.navigator.F2.icons[0].color.g, multimediaDeviceNode.navigator.F2.icons[0].color.b, multimediaDeviceNode.navigator.F2.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.F2.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.F2.icons[1].color.r, multimediaDeviceNode.navigator.F2.icons[1].color.g, multimediaDeviceNode.navigator.F2.icons[1].color.b, multimediaDeviceNode.navigator.F2.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F2.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F2.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F2.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F2.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F2.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.F2.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F2.icons[0].color.r, multimediaDeviceNode.navigator.F2.icons[0].color.g, multimediaDeviceNode.navigator.F2.icons[0].color.b, multimediaDeviceNode.navigator.F2.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.F2 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.F2 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpF2IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpF2IconModel = null;
								}

								//F3
								if (multimediaDeviceNode.navigator.F3 != null)
								{
									if (multimediaDeviceNode.navigator.F3.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F3.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F3.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F3.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F3.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.F3.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.F3.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F3.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F3.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.F3.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.F3.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.F3.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F3.icons[0].color.r, multimediaDeviceNode.navigator.F3.icons[0].color.g, multimediaDeviceNode.navigator.F3.icons[0].color.b, multimediaDeviceNode.navigator.F3.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.F3.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.F3.icons[1].color.r, multimediaDeviceNode.navigator.F3.icons[1].color.g, multimediaDeviceNode.navigator.F3.icons[1].color.b, multimediaDeviceNode.navigator.F3.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F3.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F3.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F3.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F3.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F3.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.F3.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F3.icons[0].color.r, multimediaDeviceNode.navigator.F3.icons[0].color.g, multimediaDeviceNode.navigator.F3.icons[0].color.b, multimediaDeviceNode.navigator.F3.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.F3 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.F3 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpF3IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpF3IconModel = null;
								}

								//F4
								if (multimediaDeviceNode.navigator.F4 != null)
								{
									if (multimediaDeviceNode.navigator.F4.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F4.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F4.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F4.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F4.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.F4.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.F4.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F4.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F4.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.F4.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.F4.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.F4.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F4.icons[0].color.r, multimediaDeviceNode.navigator.F4.icons[0].color.g, multimediaDeviceNode.navigator.F4.icons[0].color.b, multimediaDeviceNode.navigator.F4.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.F4.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.F4.icons[1].color.r, multimediaDeviceNode.navigator.F4.icons[1].color.g, multimediaDeviceNode.navigator.F4.icons[1].color.b, multimediaDeviceNode.navigator.F4.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.F4.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.F4.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.F4.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.F4.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.F4.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.F4.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.F4.icons[0].color.r, multimediaDeviceNode.navigator.F4.icons[0].color.g, multimediaDeviceNode.navigator.F4.icons[0].color.b, multimediaDeviceNode.navigator.F4.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									if (multimediaDeviceNode.navigator.F4 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.F4 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpF4IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpF4IconModel = null;
								}

								//Preset1
								if (multimediaDeviceNode.navigator.Preset1 != null)
								{
									// Preset1 to Preset6 differ from the other buttons by
									// accepting an empty icons list, which is handled in the third
									// branch below.
									if (multimediaDeviceNode.navigator.Preset1.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset1.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset1.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset1.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset1.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset1.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset1.icons[0].color.r, multimediaDeviceNode.navigator.Preset1.icons[0].color.g, multimediaDeviceNode.navigator.Preset1.icons[0].color.b, multimediaDeviceNode.navigator.Preset1.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset1.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset1.icons[1].color.r, multimediaDeviceNode.navigator.Preset1.icons[1].color.g, multimediaDeviceNode.navigator.Preset1.icons[1].color.b, multimediaDeviceNode.navigator.Preset1.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset1.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset1.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset1.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset1.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset1.icons[0].color.r, multimediaDeviceNode.navigator.Preset1.icons[0].color.g, multimediaDeviceNode.navigator.Preset1.icons[0].color.b, multimediaDeviceNode.navigator.Preset1.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										// No icons: the button keeps null textures, Color.clear
										// for both colours, size (1, 1) and zero offsets, instead
										// of reading icons[0].
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset1 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset1 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									// A preset with no icons is still initialised and kept in the
									// pad, unlike an absent preset node, which gives a null slot.
									tmpPreset1IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset1IconModel = null;
								}

								//Preset2
								if (multimediaDeviceNode.navigator.Preset2 != null)
								{
									// Preset2 uses the same three cases as Preset1: two icons, one
									// icon, or none.
									if (multimediaDeviceNode.navigator.Preset2.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset2.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset2.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset2.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset2.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset2.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset2.icons[0].color.r, multimediaDeviceNode.navigator.Preset2.icons[0].color.g, multimediaDeviceNode.navigator.Preset2.icons[0].color.b, multimediaDeviceNode.navigator.Preset2.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset2.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset2.icons[1].color.r, multimediaDeviceNode.navigator.Preset2.icons[1].color.g, multimediaDeviceNode.navigator.Preset2.icons[1].color.b, multimediaDeviceNode.navigator.Preset2.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset2.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset2.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset2.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset2.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset2.icons[0].color.r, multimediaDeviceNode.navigator.Preset2.icons[0].color.g, multimediaDeviceNode.navigator.Preset2.icons[0].color.b, multimediaDeviceNode.navigator.Preset2.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset2 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset2 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpPreset2IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset2IconModel = null;
								}

								//Preset3
								if (multimediaDeviceNode.navigator.Preset3 != null)
								{
									// Preset3 uses the same three cases: two icons, one icon, or
									// none.
									if (multimediaDeviceNode.navigator.Preset3.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset3.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset3.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset3.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset3.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset3.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset3.icons[0].color.r, multimediaDeviceNode.navigator.Preset3.icons[0].color.g, multimediaDeviceNode.navigator.Preset3.icons[0].color.b, multimediaDeviceNode.navigator.Preset3.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset3.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset3.icons[1].color.r, multimediaDeviceNode.navigator.Preset3.icons[1].color.g, multimediaDeviceNode.navigator.Preset3.icons[1].color.b, multimediaDeviceNode.navigator.Preset3.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset3.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset3.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset3.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset3.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset3.icons[0].color.r, multimediaDeviceNode.navigator.Preset3.icons[0].color.g, multimediaDeviceNode.navigator.Preset3.icons[0].color.b, multimediaDeviceNode.navigator.Preset3.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset3 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset3 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpPreset3IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset3IconModel = null;
								}

								//Preset4
								if (multimediaDeviceNode.navigator.Preset4 != null)
								{
									// Preset4 uses the same three cases: two icons, one icon, or
									// none.
									if (multimediaDeviceNode.navigator.Preset4.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset4.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset4.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset4.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset4.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset4.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset4.icons[0].color.r, multimediaDeviceNode.navigator.Preset4.icons[0].color.g, multimediaDeviceNode.navigator.Preset4.icons[0].color.b, multimediaDeviceNode.navigator.Preset4.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset4.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset4.icons[1].color.r, multimediaDeviceNode.navigator.Preset4.icons[1].color.g, multimediaDeviceNode.navigator.Preset4.icons[1].color.b, multimediaDeviceNode.navigator.Preset4.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset4.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset4.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset4.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset4.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset4.icons[0].color.r, multimediaDeviceNode.navigator.Preset4.icons[0].color.g, multimediaDeviceNode.navigator.Preset4.icons[0].color.b, multimediaDeviceNode.navigator.Preset4.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset4 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset4 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpPreset4IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset4IconModel = null;
								}

								//Preset5
								if (multimediaDeviceNode.navigator.Preset5 != null)
								{
									// Preset5 uses the same three cases: two icons, one icon, or
									// none.
									if (multimediaDeviceNode.navigator.Preset5.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset5.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset5.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset5.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset5.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset5.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset5.icons[0].color.r, multimediaDeviceNode.navigator.Preset5.icons[0].color.g, multimediaDeviceNode.navigator.Preset5.icons[0].color.b, multimediaDeviceNode.navigator.Preset5.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset5.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset5.icons[1].color.r, multimediaDeviceNode.navigator.Preset5.icons[1].color.g, multimediaDeviceNode.navigator.Preset5.icons[1].color.b, multimediaDeviceNode.navigator.Preset5.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset5.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset5.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset5.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset5.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset5.icons[0].color.r, multimediaDeviceNode.navigator.Preset5.icons[0].color.g, multimediaDeviceNode.navigator.Preset5.icons[0].color.b, multimediaDeviceNode.navigator.Preset5.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset5 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset5 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpPreset5IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset5IconModel = null;
								}

								//Preset6
								if (multimediaDeviceNode.navigator.Preset6 != null)
								{
									// Preset6 uses the same three cases: two icons, one icon, or
									// none.
									if (multimediaDeviceNode.navigator.Preset6.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset6.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset6.icons[1].srcId);
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[1].textureTransform.size[0], multimediaDeviceNode.navigator.Preset6.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[1].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset6.icons[1].textureTransform.offset[1]);
										if (multimediaDeviceNode.navigator.Preset6.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset6.icons[0].color.r, multimediaDeviceNode.navigator.Preset6.icons[0].color.g, multimediaDeviceNode.navigator.Preset6.icons[0].color.b, multimediaDeviceNode.navigator.Preset6.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (multimediaDeviceNode.navigator.Preset6.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(multimediaDeviceNode.navigator.Preset6.icons[1].color.r, multimediaDeviceNode.navigator.Preset6.icons[1].color.g, multimediaDeviceNode.navigator.Preset6.icons[1].color.b, multimediaDeviceNode.navigator.Preset6.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else if (multimediaDeviceNode.navigator.Preset6.icons.Count > 0)
									{
										tmpIcon = m_resources.GetTexture2D(multimediaDeviceNode.navigator.Preset6.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.size[0], multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.offset[0], multimediaDeviceNode.navigator.Preset6.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (multimediaDeviceNode.navigator.Preset6.icons[0].enableColors == true)
										{
											tmpColor = new Color32(multimediaDeviceNode.navigator.Preset6.icons[0].color.r, multimediaDeviceNode.navigator.Preset6.icons[0].color.g, multimediaDeviceNode.navigator.Preset6.icons[0].color.b, multimediaDeviceNode.navigator.Preset6.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}
									else
									{
										tmpIcon = null;
										tmpIcon1 = null;
										tmpColor = Color.clear;
										tmpColor1 = Color.clear;
										tmpSize = new Vector3(1f, 1f);
										tmpSize1 = new Vector3(1f, 1f);
										tmpOffset = new Vector3(0f, 0f);
										tmpOffset1 = new Vector3(0f, 0f);
									}

									if (multimediaDeviceNode.navigator.Preset6 is Switch)
									{
										tmpSwitchFlag = true;
										if ((multimediaDeviceNode.navigator.Preset6 as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpPreset6IconModel.Init(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, "", tmpSwitchFlag, tmpSwitchValue, repeatTime);
								}
								else
								{
									tmpPreset6IconModel = null;
								}
								// Slots are positional: Up, Down, Left, Right, Ok, F1 to F4,
								// Preset1 to Preset6, then the navigator's own icon. Any button
								// slot may be null.
								tmpNavigationPadModel.Init(tmpUpIconModel, tmpDownIconModel, tmpLeftIconModel, tmpRightIconModel, tmpOkIconModel, tmpF1IconModel, tmpF2IconModel, tmpF3IconModel, tmpF4IconModel, tmpPreset1IconModel, tmpPreset2IconModel, tmpPreset3IconModel, tmpPreset4IconModel, tmpPreset5IconModel, tmpPreset6IconModel, tmpNavigationpadIconModel);
							}
						}
						else
						{
							// No navigator: the device model receives no pad.
							tmpNavigationPadModel = null;
						}
						#endregion
						#region build multimedia keypad
						// Left keypad model: its header icon comes from keyPad.icons[0], so a
						// keypad needs at least one icon, followed by one entry per slot in Keys.
						KeyPadModel tmpKeyPadModel;
						if (multimediaDeviceNode.keyPad != null)
						{
							IconModel tmpKeyPadIconModel = new IconModel();
							tmpKeyPadIconModel.Icon = m_resources.GetTexture2D(multimediaDeviceNode.keyPad.icons[0].srcId);
							tmpKeyPadIconModel.IconTextureSize = new Vector3(multimediaDeviceNode.keyPad.icons[0].textureTransform.size[0], multimediaDeviceNode.keyPad.icons[0].textureTransform.size[1]);
							tmpKeyPadIconModel.IconTextureOffset = new Vector3(multimediaDeviceNode.keyPad.icons[0].textureTransform.offset[0], multimediaDeviceNode.keyPad.icons[0].textureTransform.offset[1]);
							if (multimediaDeviceNode.keyPad.icons[0].enableColors == true)
							{
								tmpKeyPadIconModel.IconTextureColor = new Color32(multimediaDeviceNode.keyPad.icons[0].color.r, multimediaDeviceNode.keyPad.icons[0].color.g, multimediaDeviceNode.keyPad.icons[0].color.b, multimediaDeviceNode.keyPad.icons[0].color.a);
							}
							else
							{
								tmpKeyPadIconModel.IconTextureColor = Color.white;
							}

							tmpKeyPadModel = new KeyPadModel(tmpKeyPadIconModel);
							// Each slot of Keys produces exactly one AddKey call, so key positions
							// in the model equal positions in Keys; the value-change handlers and
							// onNumberCallback rely on that.
							foreach (Base tmpKey in multimediaDeviceNode.keyPad.Keys)
							{
								Texture2D tmpIcon;
								Texture2D tmpIcon1;
								Vector3 tmpSize;
								Vector3 tmpSize1;
								Vector3 tmpOffset;
								Vector3 tmpOffset1;
								Color32 tmpColor;
								Color32 tmpColor1;
								// Keypad keys always get an empty name; only ListView components
								// can carry one.
								string tmpName = "";

								bool tmpSwitchFlag = false;
								bool tmpSwitchValue = false;

								if (tmpKey != null)
								{
									// Key icons follow the navigator rules: two texture sets with
									// more than one icon, or one set plus blanks otherwise.
									if (tmpKey.icons.Count > 1)
									{
										tmpIcon = m_resources.GetTexture2D(tmpKey.icons[0].srcId);
										tmpIcon1 = m_resources.GetTexture2D(tmpKey.icons[1].srcId);
										tmpSize = new Vector3(tmpKey.icons[0].textureTransform.size[0], tmpKey.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(tmpKey.icons[1].textureTransform.size[0], tmpKey.icons[1].textureTransform.size[1]);
										tmpOffset = new Vector3(tmpKey.icons[0].textureTransform.offset[0], tmpKey.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(tmpKey.icons[1].textureTransform.offset[0], tmpKey.icons[1].textureTransform.offset[1]);
										if (tmpKey.icons[0].enableColors == true)
										{
											tmpColor = new Color32(tmpKey.icons[0].color.r, tmpKey.icons[0].color.g, tmpKey.icons[0].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										if (tmpKey.icons[1].enableColors == true)
										{
											tmpColor1 = new Color32(tmpKey.icons[1].color.r, tmpKey.icons[1].color.g, tmpKey.icons[1].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpColor1 = Color.white;
										}
									}
									else
									{
										tmpIcon = m_resources.GetTexture2D(tmpKey.icons[0].srcId);
										tmpIcon1 = null;
										tmpSize = new Vector3(tmpKey.icons[0].textureTransform.size[0], tmpKey.icons[0].textureTransform.size[1]);
										tmpSize1 = new Vector3(0f, 0f);
										tmpOffset = new Vector3(tmpKey.icons[0].textureTransform.offset[0], tmpKey.icons[0].textureTransform.offset[1]);
										tmpOffset1 = new Vector3(0f, 0f);
										if (tmpKey.icons[0].enableColors == true)
										{
											tmpColor = new Color32(tmpKey.icons[0].color.r, tmpKey.icons[0].color.g, tmpKey.icons[0].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpColor = Color.white;
										}

										tmpColor1 = new Color32(0, 0, 0, 0);
									}

									// Switch keys pass their state as navigator buttons do: value
									// 0 gives false, anything else true.
									if (tmpKey is Switch)
									{

										tmpSwitchFlag = true;
										if ((tmpKey as Switch).value == 0)
										{
											tmpSwitchValue = false;
										}
										else
										{
											tmpSwitchValue = true;
										}
									}
									else
									{
										tmpSwitchFlag = false;
									}

									tmpKeyPadModel.AddKey(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, tmpName, tmpSwitchFlag, tmpSwitchValue);
								}
								else
								{
									// A null slot becomes an empty placeholder rather than being
									// skipped, so the keys after it keep their Keys position.
									tmpKeyPadModel.AddKey(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), "", false, false);
								}
							}
						}
						else
						{
							tmpKeyPadModel = null;
						}
						#endregion
						#region build multimedia more (keypad or listview)
						// Stays null unless more is a KeyPad or a ListView.
						BaseModel tmpMoreModel = null;
						if (multimediaDeviceNode.more is KeyPad)
						{
							#region KeyPad
							// Right keypad: built like the left keypad, but from the KeyPad in the
							// more slot, with its own header icon from icons[0].
							KeyPad refKeyPad = multimediaDeviceNode.more as KeyPad;

							IconModel tmpKeyPadRightIconModel = new IconModel();
							tmpKeyPadRightIconModel.Icon = m_resources.GetTexture2D(refKeyPad.icons[0].srcId);
							tmpKeyPadRightIconModel.IconTextureSize = new Vector3(refKeyPad.icons[0].textureTransform.size[0], refKeyPad.icons[0].textureTransform.size[1]);
							tmpKeyPadRightIconModel.IconTextureOffset = new Vector3(refKeyPad.icons[0].textureTransform.offset[0], refKeyPad.icons[0].textureTransform.offset[1]);
							if (refKeyPad.icons[0].enableColors == true)
							{
								tmpKeyPadRightIconModel.IconTextureColor = new Color32(refKeyPad.icons[0].color.r, refKeyPad.icons[0].color.g, refKeyPad.icons[0].color.b, refKeyPad.icons[0].color.a);
							}
							else
							{
								tmpKeyPadRightIconModel.IconTextureColor = Color.white;
							}

							// Each slot of refKeyPad.Keys becomes one key, null slots included as
							// placeholders, so positions match what the KeyPadRight handlers and
							// onNumberCallback use.
							KeyPadModel tmpKeyPadRightModel = new KeyPadModel(tmpKeyPadRightIconModel);
							foreach (Base tmpKey in refKeyPad.Keys)
							{
								Texture2D tmpRightIcon;
								Texture2D tmpRightIcon1;
								Vector3 tmpRightSize;
								Vector3 tmpRightSize1;
								Vector3 tmpRightOffset;
								Vector3 tmpRightOffset1;
								Color32 tmpRightColor;
								Color32 tmpRightColor1;
								string tmpRightName = "";

								bool tmpRightSwitchFlag = false;
								bool tmpRightSwitchValue = false;

								if (tmpKey != null)
								{
									if (tmpKey.icons.Count > 1)
									{
										tmpRightIcon = m_resources.GetTexture2D(tmpKey.icons[0].srcId);
										tmpRightIcon1 = m_resources.GetTexture2D(tmpKey.icons[1].srcId);
										tmpRightSize = new Vector3(tmpKey.icons[0].textureTransform.size[0], tmpKey.icons[0].textureTransform.size[1]);
										tmpRightSize1 = new Vector3(tmpKey.icons[1].textureTransform.size[0], tmpKey.icons[1].textureTransform.size[1]);
										tmpRightOffset = new Vector3(tmpKey.icons[0].textureTransform.offset[0], tmpKey.icons[0].textureTransform.offset[1]);
										tmpRightOffset1 = new Vector3(tmpKey.icons[1].textureTransform.offset[0], tmpKey.icons[1].textureTransform.offset[1]);
										if (tmpKey.icons[0].enableColors == true)
										{
											tmpRightColor = new Color32(tmpKey.icons[0].color.r, tmpKey.icons[0].color.g, tmpKey.icons[0].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpRightColor = Color.white;
										}

										if (tmpKey.icons[1].enableColors == true)
										{
											tmpRightColor1 = new Color32(tmpKey.icons[1].color.r, tmpKey.icons[1].color.g, tmpKey.icons[1].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpRightColor1 = Color.white;
										}
									}
									else
									{
										tmpRightIcon = m_resources.GetTexture2D(tmpKey.icons[0].srcId);
										tmpRightIcon1 = null;
										tmpRightSize = new Vector3(tmpKey.icons[0].textureTransform.size[0], tmpKey.icons[0].textureTransform.size[1]);
										tmpRightSize1 = new Vector3(0f, 0f);
										tmpRightOffset = new Vector3(tmpKey.icons[0].textureTransform.offset[0], tmpKey.icons[0].textureTransform.offset[1]);
										tmpRightOffset1 = new Vector3(0f, 0f);
										if (tmpKey.icons[0].enableColors == true)
										{
											tmpRightColor = new Color32(tmpKey.icons[0].color.r, tmpKey.icons[0].color.g, tmpKey.icons[0].color.b, tmpKey.icons[0].color.a);
										}
										else
										{
											tmpRightColor = Color.white;
										}

										tmpRightColor1 = new Color32(0, 0, 0, 0);
									}

									if (tmpKey is Switch)
									{
										tmpRightSwitchFlag = true;
										if ((tmpKey as Switch).value == 0)
										{
											tmpRightSwitchValue = false;
										}
										else
										{
											tmpRightSwitchValue = true;
										}
									}
									else
									{
										tmpRightSwitchFlag = false;
									}

									tmpKeyPadRightModel.AddKey(tmpRightIcon, tmpRightSize, tmpRightOffset, tmpRightColor, tmpRightIcon1, tmpRightSize1, tmpRightOffset1, tmpRightColor1, tmpRightName, tmpRightSwitchFlag, tmpRightSwitchValue);
								}
								else
								{
									tmpKeyPadRightModel.AddKey(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), "", false, false);
								}
							}
							// The finished right keypad becomes the more model handed to the
							// device model.
							tmpMoreModel = tmpKeyPadRightModel;
							#endregion
						}
						if (multimediaDeviceNode.more is ListView)
						{
							#region ListView
							// ListView case: the header icon comes from icons[0], and its text
							// from the more node's name.
							ListView refListView = multimediaDeviceNode.more as ListView;

							IconModel tmpListViewIconModel = new IconModel();
							tmpListViewIconModel.Icon = m_resources.GetTexture2D(refListView.icons[0].srcId);
							tmpListViewIconModel.IconTextureSize = new Vector3(refListView.icons[0].textureTransform.size[0], refListView.icons[0].textureTransform.size[1]);
							tmpListViewIconModel.IconTextureOffset = new Vector3(refListView.icons[0].textureTransform.offset[0], refListView.icons[0].textureTransform.offset[1]);
							if (refListView.icons[0].enableColors == true)
							{
								tmpListViewIconModel.IconTextureColor = new Color32(refListView.icons[0].color.r, refListView.icons[0].color.g, refListView.icons[0].color.b, refListView.icons[0].color.a);
							}
							else
							{
								tmpListViewIconModel.IconTextureColor = Color.white;
							}
							tmpListViewIconModel.text = multimediaDeviceNode.more.name;


							ListViewModel tmpListModel = new ListViewModel(tmpListViewIconModel);
							foreach (Base tmpChildNode in refListView.components)
							{
								// MenuRow components are left out of the model; null components
								// are kept as empty placeholders, so they do not shift the
								// positions of the entries after them.
								if (tmpChildNode == null || tmpChildNode.eType != EType.MenuRow)
								{
									Texture2D tmpIcon;
									Texture2D tmpIcon1;
									Vector3 tmpSize;
									Vector3 tmpSize1;
									Vector3 tmpOffset;
									Vector3 tmpOffset1;
									Color32 tmpColor;
									Color32 tmpColor1;
									string tmpName = "";

									bool tmpSwitchFlag = false;
									bool tmpSwitchValue = false;

									if (tmpChildNode != null)
									{
										// Component icons follow the same two-icon or one-icon
										// rules and read icons[0] without a count check for
										// non-null components.
										if (tmpChildNode.icons.Count > 1)
										{
											tmpIcon = m_resources.GetTexture2D(tmpChildNode.icons[0].srcId);
											tmpIcon1 = m_resources.GetTexture2D(tmpChildNode.icons[1].srcId);
											tmpSize = new Vector3(tmpChildNode.icons[0].textureTransform.size[0], tmpChildNode.icons[0].textureTransform.size[1]);
											tmpSize1 = new Vector3(tmpChildNode.icons[1].textureTransform.size[0], tmpChildNode.icons[1].textureTransform.size[1]);
											tmpOffset = new Vector3(tmpChildNode.icons[0].textureTransform.offset[0], tmpChildNode.icons[0].textureTransform.offset[1]);
											tmpOffset1 = new Vector3(tmpChildNode.icons[1].textureTransform.offset[0], tmpChildNode.icons[1].textureTransform.offset[1]);
											if (tmpChildNode.icons[0].enableColors == true)
											{
												tmpColor = new Color32(tmpChildNode.icons[0].color.r, tmpChildNode.icons[0].color.g, tmpChildNode.icons[0].color.b, tmpChildNode.icons[0].color.a);
											}
											else
											{
												tmpColor = Color.white;
											}

											if (tmpChildNode.icons[1].enableColors == true)
											{
												tmpColor1 = new Color32(tmpChildNode.icons[1].color.r, tmpChildNode.icons[1].color.g, tmpChildNode.icons[1].color.b, tmpChildNode.icons[0].color.a);
											}
											else
											{
												tmpColor1 = Color.white;
											}
											tmpName = tmpChildNode.name;
										}
										else
										{
											tmpIcon = m_resources.GetTexture2D(tmpChildNode.icons[0].srcId);
											tmpIcon1 = null;
											tmpSize = new Vector3(tmpChildNode.icons[0].textureTransform.size[0], tmpChildNode.icons[0].textureTransform.size[1]);
											tmpSize1 = new Vector3(0f, 0f);
											tmpOffset = new Vector3(tmpChildNode.icons[0].textureTransform.offset[0], tmpChildNode.icons[0].textureTransform.offset[1]);
											tmpOffset1 = new Vector3(0f, 0f);
											if (tmpChildNode.icons[0].enableColors == true)
											{
												tmpColor = new Color32(tmpChildNode.icons[0].color.r, tmpChildNode.icons[0].color.g, tmpChildNode.icons[0].color.b, tmpChildNode.icons[0].color.a);
											}
											else
											{
												tmpColor = Color.white;
											}

											tmpColor1 = new Color32(0, 0, 0, 0);
										}

										if (tmpChildNode is Switch)
										{

											tmpSwitchFlag = true;
											if ((tmpChildNode as Switch).value == 0)
											{
												tmpSwitchValue = false;
											}
											else
											{
												tmpSwitchValue = true;
											}
										}
										else
										{
											tmpSwitchFlag = false;
										}

										// AddComponentSceneGraph and AddComponent are called in
										// pairs, so componentsSceneGraph[i] and the visual
										// component at i describe the same child;
										// buildListViewElement relies on that index.
										tmpListModel.AddComponentSceneGraph(tmpChildNode);
										tmpListModel.AddComponent(tmpIcon, tmpSize, tmpOffset, tmpColor, tmpIcon1, tmpSize1, tmpOffset1, tmpColor1, tmpName, tmpSwitchFlag, tmpSwitchValue);
									}
									else
									{
										// A null component still adds a null scene-graph entry and
										// an empty visual entry, keeping the pairs aligned.
										tmpListModel.AddComponentSceneGraph(null);
										tmpListModel.AddComponent(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), "", false, false);
									}
								}
								// Set on every pass of the loop. With an empty components list the
								// body never runs, and tmpMoreModel stays null.
								tmpMoreModel = tmpListModel;
							}
							#endregion
						}
						#endregion
						#region build popup icon
						// Per-device icon shown in the popup; hideIcon true gives an all-empty
						// icon and leaves the device's icons unread.
						IconModel tmpPopupIconModel = new IconModel();

						if (multimediaDeviceNode.hideIcon == false)
						{
							// Colour defaults to white and is replaced only when enableColors is
							// set. The second texture set is always empty, and both switch values
							// are false.
							Color32 tmpColor = Color.white;
							if (multimediaDeviceNode.icons[0].enableColors == true)
							{
								tmpColor = new Color32(multimediaDeviceNode.icons[0].color.r, multimediaDeviceNode.icons[0].color.g, multimediaDeviceNode.icons[0].color.b, multimediaDeviceNode.icons[0].color.a);
							}

							tmpPopupIconModel.Init(m_resources.GetTexture2D(multimediaDeviceNode.icons[0].srcId), new Vector3(multimediaDeviceNode.icons[0].textureTransform.size[0], multimediaDeviceNode.icons[0].textureTransform.size[1]), new Vector3(multimediaDeviceNode.icons[0].textureTransform.offset[0], multimediaDeviceNode.icons[0].textureTransform.offset[1]), tmpColor, null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), "", false, false);
						}
						else
						{
							tmpPopupIconModel.Init(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), "", false, false);
						}
						#endregion
						#region build multimedia device model
						// Combines pad, left keypad, title, popup icon and the optional more
						// model; the pad, keypad and more model may each be null.
						MultimediaDeviceModel tmpMultimediaDeviceModel = new MultimediaDeviceModel(tmpNavigationPadModel, tmpKeyPadModel, multimediaDeviceNode.title, tmpPopupIconModel, tmpMoreModel);
						#endregion
						// Devices are added in list order, skipping null entries.
						tmpRemoteControllerModel.AddMultimediaDevice(tmpMultimediaDeviceModel);
					}
				}
				#endregion
				// Stage three runs only when at least one device was modelled. Otherwise no popup
				// is created, and both popup fields keep whatever they held.
				if (tmpRemoteControllerModel.multimediaDevices.Count > 0)
				{
					#region create popup controller
					// A new popup is created on every click; _popUpGfx holds it until onClosePopUp
					// sets it back to null.
					_popUpGfx = msFactory.CreatePopUp();
					// The popup's own icon comes from the popUpIcon parameter, with white as the
					// colour unless enableColors is set.
					_popUpGfx.iconTexture = m_resources.GetTexture2D(popUpIcon.srcId);
					if (popUpIcon.enableColors == true)
					{
						_popUpGfx.iconColor = new Color32(popUpIcon.color.r, popUpIcon.color.g, popUpIcon.color.b, popUpIcon.color.a);
					}
					else
					{
						_popUpGfx.iconColor = Color.white;
					}
					// Offset and size are taken as 2D vectors here, unlike the Vector3 values used
					// in the icon models.
					_popUpGfx.iconTextureOffset = new Vector2(popUpIcon.textureTransform.offset[0], popUpIcon.textureTransform.offset[1]);
					_popUpGfx.iconTextureSize = new Vector2(popUpIcon.textureTransform.size[0], popUpIcon.textureTransform.size[1]);
					// The popup title is the remote node's name.
					_popUpGfx.title = _remoteNode.name;
					// The remote view is built from the whole model. Its events below report a
					// device as sourceID, which the handlers use as an index into
					// _remoteNode.multimediaDevice.
					_remotePopUpGfx = msFactory.CreateRemoteControl(tmpRemoteControllerModel);
					// When the view reports its list view destroyed, Clean runs and rowBkgColorA
					// is cleared.
					_remotePopUpGfx.destroyListView += new syvelinGui3dEveRemoteControlDestroyListViewProEvent((syvelinIGui3dEveRemoteControlProController sender) =>
					{
						Clean();
						rowBkgColorA = false;
					});

					// Called by the view for each list element it builds. index addresses
					// lViewModel.componentsSceneGraph, which was filled alongside the visual
					// components in stage two.
					_remotePopUpGfx.buildListViewElement += new syvelinGui3dEveRemoteControlBuilListViewProEvent((syvelinIGui3dEveRemoteControlProController sender, 
						ListViewModel lViewModel, int index, float xSize) =>
					{			
						// Nested remote-control nodes are not turned into list items. Other nodes
						// go through CreateGfxComponent, and a null result adds nothing.
						if (lViewModel.componentsSceneGraph[index].eType != EType.RemoteControl)
						{
							syvelinIGui3dBaseController tmpGfxController = CreateGfxComponent(lViewModel.componentsSceneGraph[index], _m_resources);
							if (tmpGfxController != null)
							{
								// Each item takes the width given by the view and one row height
								// from msUtility.CalculateHeightRow(0f).
								tmpGfxController.item.size = new Vector3(xSize, msUtility.CalculateHeightRow(0f));
								_remotePopUpGfx.listView.AddItem(tmpGfxController, null, false);
							}
						}
					});

					// The remote view fills the popup minus one row height and sits one row lower
					// than the popup item, with z lowered by 0.001. Example: popup size (4, 6) and
					// row height 0.5 give a view size of (4, 5.5, 0).
					_remotePopUpGfx.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - (msUtility.CalculateHeightRow(0f)));
					_remotePopUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - (msUtility.CalculateHeightRow(0f)), _popUpGfx.item.transform.localPosition.z - 0.001f);
					// The view becomes an item of the popup's list.
					_popUpGfx.list.AddItem(_remotePopUpGfx, null, false);

					// Press event: only Pulse buttons react, and they are set to 1; switches and
					// scenarios are handled by onNavigatorEvent. sourceID indexes
					// _remoteNode.multimediaDevice directly.
					_remotePopUpGfx.onNavigatorDownEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, ENavigatorCommand command) =>
					{
						switch (command)
						{
							// Commands map back to nodes with the zero-based shift used in stage
							// one: function0 goes to F1 and preset0 to Preset1.
							case ENavigatorCommand.up:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Up != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Up as Pulse;
									if (refPulse != null)
									{
										// SetValue(1) on press pairs with SetValue(0) from
										// onNavigatorUpEvent for the same command.
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.down:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Down != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Down as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.left:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Left != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Left as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.rigth:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Right != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Right as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.click:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Ok != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Ok as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.function0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F1 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F1 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.function1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F2 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F2 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.function2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F3 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F3 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.function3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F4 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F4 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							// preset0 reaches Preset1, matching the numbering used when stage one
							// reports presets.
							case ENavigatorCommand.preset0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset1 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset1 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.preset1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset2 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset2 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.preset2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset3 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset3 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.preset3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset4 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset4 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.preset4:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset5 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset5 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
							case ENavigatorCommand.preset5:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset6 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset6 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(1);
									}
								}
								break;
						}
					});

					// Activation event: a Switch flips between 0 and 1 based on its current value,
					// and a Scenario that is not a Pulse is set to 1.
					_remotePopUpGfx.onNavigatorEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, ENavigatorCommand command) =>
					{
						switch (command)
						{
							case ENavigatorCommand.up:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Up != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Up as Switch;
									if (refSwitch != null)
									{
										// Toggle example: value 0 becomes 1; value 1, or any other
										// nonzero value, becomes 0.
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Up is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Up as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
										else if (_remoteNode.multimediaDevice[sourceID].navigator.Up is Pulse)
										{
											Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Up as Pulse;
											if (refPulse != null)
											{
												refPulse.SetValue(1);
											}
										}
									}
								}
								break;
							// Down: a Switch toggles and a non-Pulse Scenario is set to 1; a Pulse
							// Down gets nothing on activation and relies on the press and release
							// events.
							case ENavigatorCommand.down:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Down != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Down as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Down is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Down as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.left:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Left != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Left as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Left as Scenario;
										if (refScenario != null)
										{
											refScenario.SetValue(1);
										}
									}
								}
								break;
							case ENavigatorCommand.rigth:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Right != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Right as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Right is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Right as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.click:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Ok != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Ok as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Ok is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Ok as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.function0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F1 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.F1 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.F1 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.F1 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.function1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F2 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.F2 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.F2 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.F2 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.function2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F3 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.F3 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.F3 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.F3 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.function3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F4 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.F4 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.F4 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.F4 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset1 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset1 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset1 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset1 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset2 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset2 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset2 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset2 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset3 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset3 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset3 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset3 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset4 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset4 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset4 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset4 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset4:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset5 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset5 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset5 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset5 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
							case ENavigatorCommand.preset5:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset6 != null)
								{
									Switch refSwitch = _remoteNode.multimediaDevice[sourceID].navigator.Preset6 as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(_remoteNode.multimediaDevice[sourceID].navigator.Preset6 is Pulse))
										{
											Scenario refScenario = _remoteNode.multimediaDevice[sourceID].navigator.Preset6 as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
								break;
						}
					});

					// Release event: sets a Pulse button back to 0, completing the 1-then-0
					// sequence begun by onNavigatorDownEvent; other node types are ignored.
					_remotePopUpGfx.onNavigatorUpEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, ENavigatorCommand command) =>
					{				
						switch (command)
						{
							case ENavigatorCommand.up:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Up != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Up as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.down:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Down != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Down as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.left:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Left != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Left as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.rigth:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Right != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Right as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.click:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Ok != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Ok as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.function0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F1 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F1 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.function1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F2 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F2 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.function2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F3 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F3 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.function3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.F4 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.F4 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset0:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset1 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset1 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset1:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset2 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset2 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset2:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset3 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset3 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset3:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset4 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset4 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset4:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset5 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset5 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
							case ENavigatorCommand.preset5:
								if (_remoteNode.multimediaDevice[sourceID].navigator != null && _remoteNode.multimediaDevice[sourceID].navigator.Preset6 != null)
								{
									Pulse refPulse = _remoteNode.multimediaDevice[sourceID].navigator.Preset6 as Pulse;
									if (refPulse != null)
									{
										refPulse.SetValue(0);
									}
								}
								break;
						}
					});

					// Keypad activation: number is a key position in Keys of the keypad named by
					// keyPad. The guard checks bounds and null first, so number 12 on a ten-key
					// pad does nothing.
					_remotePopUpGfx.onNumberCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, int number, EKeyPadType keyPad) =>
					{
						if (keyPad == EKeyPadType.KeyPadLeft)
						{
							if (_remoteNode.multimediaDevice[sourceID].keyPad != null && _remoteNode.multimediaDevice[sourceID].keyPad.Keys.Count > number && _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] != null)
							{
								Switch refSwitch = _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] as Switch;
								if (refSwitch != null)
								{
									if (refSwitch.value == 0)
									{
										refSwitch.SetValue(1);
									}
									else
									{
										refSwitch.SetValue(0);
									}
								}
								else
								{
									if (!(_remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] is Pulse))
									{
										Scenario refScenario = _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] as Scenario;
										if (refScenario != null)
										{
											refScenario.SetValue(1);
										}
									}
								}
							}						
						}
						else if (keyPad == EKeyPadType.KeyPadRight)
						{
							// The right keypad lives in the more slot; a ListView there, or a null
							// Keys list, makes the call do nothing.
							if (_remoteNode.multimediaDevice[sourceID].more != null)
                            {
								KeyPad refKeyPad = _remoteNode.multimediaDevice[sourceID].more as KeyPad;

								if (refKeyPad != null && refKeyPad.Keys != null && refKeyPad.Keys.Count > number && refKeyPad.Keys[number] != null)
								{
									Switch refSwitch = refKeyPad.Keys[number] as Switch;
									if (refSwitch != null)
									{
										if (refSwitch.value == 0)
										{
											refSwitch.SetValue(1);
										}
										else
										{
											refSwitch.SetValue(0);
										}
									}
									else
									{
										if (!(refKeyPad.Keys[number] is Pulse))
										{
											Scenario refScenario = refKeyPad.Keys[number] as Scenario;
											if (refScenario != null)
											{
												refScenario.SetValue(1);
											}
										}
									}
								}
							}
						}
					});

					// Key press: only Pulse keys react, and they are set to 1. Any keyPad value
					// other than KeyPadLeft is treated as the right keypad in more.
					_remotePopUpGfx.onNumberDownCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, int number, EKeyPadType keyPad) =>
					{
						if (keyPad == EKeyPadType.KeyPadLeft)
						{
							if (_remoteNode.multimediaDevice[sourceID].keyPad != null && _remoteNode.multimediaDevice[sourceID].keyPad.Keys.Count > number && _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] != null)
							{
								Pulse refPulse = _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] as Pulse;
								if (refPulse != null)
								{
									refPulse.SetValue(1);
								}
							}
						}
						else
						{
							KeyPad refKeyPad = _remoteNode.multimediaDevice[sourceID].more as KeyPad;
							if ((refKeyPad != null) && (refKeyPad.Keys != null) && (refKeyPad.Keys.Count > number) && (refKeyPad.Keys[number] != null))
							{
								Pulse refPulse = refKeyPad.Keys[number] as Pulse;
								if (refPulse != null)
								{
									refPulse.SetValue(1);
								}
							}
						}
					});

					// Key release: Pulse keys are set back to 0, pairing with
					// onNumberDownCallback.
					_remotePopUpGfx.onNumberUpCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((syvelinIGui3dEveRemoteControlProController senders, int sourceID, int number, EKeyPadType keyPad) =>
					{
						if (keyPad == EKeyPadType.KeyPadLeft)
						{
							if (_remoteNode.multimediaDevice[sourceID].keyPad != null && _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] != null)
							{
								Pulse refPulse = _remoteNode.multimediaDevice[sourceID].keyPad.Keys[number] as Pulse;
								if (refPulse != null)
								{
									refPulse.SetValue(0);
								}
							}
						}
						else
						{
							KeyPad refKeyPad = _remoteNode.multimediaDevice[sourceID].more as KeyPad;
							if ((refKeyPad != null) && (refKeyPad.Keys != null) && (refKeyPad.Keys.Count > number) && (refKeyPad.Keys[number] != null))
							{
								Pulse refPulse = refKeyPad.Keys[number] as Pulse;
								if (refPulse != null)
								{
									refPulse.SetValue(0);
								}
							}
						}
					});

					//open popup
					syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);

					// Assigned with = rather than +=, so this becomes the popup's only close
					// handler. It hides the layer, clears the node callbacks, then drops both
					// popup references.
					_popUpGfx.onClosePopUp = new syvelinGui3dEvePopUpProEvent((syvelinIGui3dEvePopUpProController s) =>
					{
						syvelin.Unity.Gui.System.HideLayerPopUp();

						//remove listen  events
						if (_remoteNode != null)
						{
							// Walks the devices again and sets onValueChangeCallback to null on
							// each navigator button and keypad key hooked in stage one, replacing
							// the whole delegate rather than removing single handlers.
							foreach (MultimediaDevice multimediaDeviceNode in _remoteNode.multimediaDevice)
							{
								if (multimediaDeviceNode.navigator != null)
								{
									if (multimediaDeviceNode.navigator.Up != null)
									{
										multimediaDeviceNode.navigator.Up.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Down != null)
									{
										multimediaDeviceNode.navigator.Down.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Left != null)
									{
										multimediaDeviceNode.navigator.Left.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Right != null)
									{
										multimediaDeviceNode.navigator.Right.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Ok != null)
									{
										multimediaDeviceNode.navigator.Ok.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.F1 != null)
									{
										multimediaDeviceNode.navigator.F1.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.F2 != null)
									{
										multimediaDeviceNode.navigator.F2.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.F3 != null)
									{
										multimediaDeviceNode.navigator.F3.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.F4 != null)
									{
										multimediaDeviceNode.navigator.F4.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset1 != null)
									{
										multimediaDeviceNode.navigator.Preset1.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset2 != null)
									{
										multimediaDeviceNode.navigator.Preset2.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset3 != null)
									{
										multimediaDeviceNode.navigator.Preset3.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset4 != null)
									{
										multimediaDeviceNode.navigator.Preset4.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset5 != null)
									{
										multimediaDeviceNode.navigator.Preset5.onValueChangeCallback = null;
									}

									if (multimediaDeviceNode.navigator.Preset6 != null)
									{
										multimediaDeviceNode.navigator.Preset6.onValueChangeCallback = null;
									}
								}

								// Left keypad keys are cleared slot by slot, the same non-null
								// slots stage one hooked.
								if (multimediaDeviceNode.keyPad != null)
								{
									foreach (Base refNode in multimediaDeviceNode.keyPad.Keys)
									{
										if (refNode != null)
										{
											refNode.onValueChangeCallback = null;
										}
									}
								}

								// The more slot is cleared whether it holds a KeyPad or a
								// ListView.
								if (multimediaDeviceNode.more != null)
								{
									KeyPad refKeyPad = multimediaDeviceNode.more as KeyPad;
									ListView refListView = multimediaDeviceNode.more as ListView;
									if (refKeyPad != null)
									{
										foreach (Base refNode in refKeyPad.Keys)
										{
											if (refNode != null)
											{
												refNode.onValueChangeCallback = null;
											}
										}
									}
									else if (refListView != null)
									{
										// ListView components are cleared too, so any value-change
										// handler on them is gone once the popup closes.
										foreach (Base refNode in refListView.components)
										{
											if (refNode != null)
											{
												refNode.onValueChangeCallback = null;
											}
										}
									}
								}
							}
						}

						// Callbacks are cleared before these references are nulled, so no
						// stage-one handler remains to run against a null _remotePopUpGfx. The
						// null _popUpGfx also tells the reload handler that no popup is open.
						_remotePopUpGfx = null;
						_popUpGfx = null;
					});
					#endregion
				}
			});

			//Attach on click callback event in Graphic Layer
			_remoteRowGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);

			//attach EvE event
			_remoteNode.onGuiBehaviourChangeCallback += new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			// Called after the behaviour-change handler is attached, so if it raises
			// onGuiBehaviourChangeCallback, the controller already receives it.
			_remoteNode.ComputeGuiBehaviour();
		}
	}
}
