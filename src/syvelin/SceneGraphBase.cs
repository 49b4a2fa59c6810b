/*
 * Gives scene-graph nodes their listener delegate types and the routine that sets a node's hide,
 * disable and blink flags from another node's value. compute_gui_behaviour receives a sender node.
 * For each flag whose configured reference (hideIcon, disableIcon, blinkIcon) equals the sender's
 * reference, it tests the sender's current value with SceneMath.SimpleLogic Equal against the
 * matching configured value (hideIconValue, disableIconValue, blinkIconValue) and sets the flag to
 * the result. When the sender carries this node's own reference, the words "always" and "never"
 * can force a flag instead. The behaviour listener is then called once, unless the caller turns
 * that off.
 */
using System;

using syvelin;

using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            public partial class Base : Tree
            {
                /// <summary>
                /// Listener type for a node whose hide, disable or blink flags were just worked out
                /// again. Its one-argument shape matches the call compute_gui_behaviour makes with
                /// the node itself at its end.
                /// </summary>
                public delegate void PtrOnGuiBehaviourChangeCallback(Base sender);
				
                /// <summary>
                /// Listener type that receives the node, a week timer and an EChanger value
                /// whenever a timer of the node changes.
                /// </summary>
                public delegate void PtrOnTimerChangeCallback(Base sender, SceneWeekTimer oTimer, EChanger eChanger);

                /// <summary>
                /// Listener type for value changes. In the nodes shown, EChanger.Eve goes with
                /// values taken from an incoming frame (Switch, BroadcastMessage), and
                /// EChanger.Model goes with values set locally through Switch.SetValue(byte).
                /// </summary>
                public delegate void PtrOnValueChangeCallback(Base sender, EChanger eChanger);

				/// <summary>
				/// Listener type that receives the node and an EditUIModel when its edited-UI
				/// behaviour changes.
				/// </summary>
				public delegate void PtrOnEditUIBehaviourChangeCallback(Base sender, EditUIModel editUI);

                /// <summary>
                /// Updates the hide, disable and blink states from the value of the sender.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="bDispatchEvent"></param>
                private void compute_gui_behaviour (SceneGraph.Base sender, bool bDispatchEvent = true)
				{
					// There are two paths. A sender with a different reference can only drive the
					// flags whose configured reference names it. A sender that shares this node's
					// reference also lets the "always" and "never" words below force a flag. A
					// flag that matches neither case keeps its earlier value.
					if (sender.reference != this.reference)
					{
                        // Hide
                        if (sender.reference == this.hideIcon)
                        {
                            // All five casts are made up front. Each one is null unless the sender
                            // is that node type, and the if-chain below acts on the first one that
                            // is not null.
                            SceneGraph.Switch bSwitch         = sender as SceneGraph.Switch;
                            SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                            SceneGraph.InfoText boxInfoText   = sender as SceneGraph.InfoText;
                            SceneGraph.Lock bLock             = sender as SceneGraph.Lock;
                            SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                            // Only Switch, InfoColor, InfoText, Lock and Pulse senders are read. A
                            // sender of any other type with a matching reference leaves isHide as
                            // it was.
                            if (bSwitch != null)
                            {
                                // The flag is written on both outcomes, so it follows the sender's
                                // latest value rather than staying set. For example, a matching
                                // Switch whose value later fails the Equal test clears isHide
                                // again on the next call.
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.hideIconValue))
                                {
                                    this.isHide = true;
                                }
                                else
                                {
                                    this.isHide = false;
                                }
                            }
                            else if (boxInfoColor != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.hideIconValue))
                                {
                                    this.isHide = true;
                                }
                                else
                                {
                                    this.isHide = false;
                                }
                            }
                            else if (boxInfoText != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.hideIconValue))
                                {
                                    this.isHide = true;
                                }
                                else
                                {
                                    this.isHide = false;
                                }
                            }
                            else if (bLock != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.hideIconValue))
                                {
                                    this.isHide = true;
                                }
                                else
                                {
                                    this.isHide = false;
                                }
                            }
							else if (bPulse != null)
							{
								if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.hideIconValue))
								{
									this.isHide = true;
								}
								else
								{
									this.isHide = false;
								}
							}
                        }

                        // Disable
                        if (sender.reference == this.disableIcon)
                        {
                            // This is the same five-type dispatch as for hiding, now keyed on
                            // disableIcon and compared with disableIconValue. One sender can drive
                            // several flags at once if more than one of hideIcon, disableIcon and
                            // blinkIcon names it.
                            SceneGraph.Switch bSwitch         = sender as SceneGraph.Switch;
                            SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                            SceneGraph.InfoText boxInfoText   = sender as SceneGraph.InfoText;
                            SceneGraph.Lock bLock			  = sender as SceneGraph.Lock;
                            SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                            if (bSwitch != null)
                            {
                                // As with hiding, isDisable is set or cleared on every matching
                                // call, never left stuck.
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
                            }
                            else if (boxInfoColor != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.disableIconValue))
									{
										this.isDisable = true;
									}
									else
									{
										this.isDisable = false;
									}
                            }
                            else if (boxInfoText != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.disableIconValue))
									{
										this.isDisable = true;
									}
									else
									{
										this.isDisable = false;
									}
                            }
                            else if (bLock != null)
                            {
								if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
                            }
							else if (bPulse != null)
							{
								if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
							}
                        }

                        // Blink
                        if (sender.reference == this.blinkIcon)
                        {
                            // Blink follows the same pattern against blinkIcon and blinkIconValue.
                            // The three checks are separate ifs, not else-ifs, so all three run
                            // for every sender.
                            SceneGraph.Switch bSwitch = sender as SceneGraph.Switch;
                            SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                            SceneGraph.InfoText boxInfoText = sender as SceneGraph.InfoText;
                            SceneGraph.Lock bLock			= sender as SceneGraph.Lock;
                            SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                            // The sender's value is handed to SceneMath.SimpleLogic as it is,
                            // whatever the sender's type. How values of different types compare is
                            // decided inside SimpleLogic.
                            if (bSwitch != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.blinkIconValue))
								{
									this.isBlinking = true;
								}
								else
								{
									this.isBlinking = false;
								}
                            }
                            else if (boxInfoColor != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.blinkIconValue))
									{
										this.isBlinking = true;
									}
									else
									{
										this.isBlinking = false;
									}
                            }
                            else if (boxInfoText != null)
                            {
                                if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.blinkIconValue))
									{
										this.isBlinking = true;
									}
									else
									{
										this.isBlinking = false;
									}
                            }
                            else if (bLock != null)
                            {
								if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.blinkIconValue))
								{
									this.isBlinking = true;
								}
								else
								{
									this.isBlinking = false;
								}
                            }
							else if (bPulse != null)
							{
								if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.blinkIconValue))
								{
									this.isBlinking = true;
								}
								else
								{
									this.isBlinking = false;
								}
							}
                        }
                    }
                    else
                    {
                        // Hide
                        switch (this.hideIcon.ToLower())
                        {
                            // C# picks a case by its label, not by its position, so this default
                            // runs only when the lowercased hideIcon is neither "always" nor
                            // "never". It then acts like the first branch. A hideIcon equal to the
                            // sender's reference, which here is also this node's own reference,
                            // makes isHide follow the node's own value.
                            default:
                                {
                                    if (sender.reference == this.hideIcon)
                                    {
                                        // Same casts and dispatch as in the first branch. A sender
                                        // that is none of the five types leaves isHide unchanged.
                                        SceneGraph.Switch bSwitch = sender as SceneGraph.Switch;
                                        SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                                        SceneGraph.InfoText boxInfoText = sender as SceneGraph.InfoText;
                                        SceneGraph.Lock bLock			= sender as SceneGraph.Lock;
                            			SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                                        if (bSwitch != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.hideIconValue))
											{
												this.isHide = true;
											}
											else
											{
												this.isHide = false;
											}
                                        }
                                        else if (boxInfoColor != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.hideIconValue))
												{
													this.isHide = true;
												}
												else
												{
													this.isHide = false;
												}
                                        }
                                        else if (boxInfoText != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.hideIconValue))
												{
													this.isHide = true;
												}
												else
												{
													this.isHide = false;
												}
                                        }
                                        else if (bLock != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.hideIconValue))
											{
												this.isHide = true;
											}
											else
											{
												this.isHide = false;
											}
                                        }
										else if (bPulse != null)
										{
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.hideIconValue))
											{
												this.isHide = true;
											}
											else
											{
												this.isHide = false;
											}
										}
                                    }
                                    break;
                                }

                            // The match ignores case because hideIcon was lowercased, so "Always"
                            // and "ALWAYS" also set isHide to true, whatever the sender's value.
                            // These words are only read in this branch, where the sender shares
                            // this node's reference.
                            case "always":
                                {
                                    this.isHide = true;
                                    break;
                                }

                            // "never" forces isHide to false in the same way, whatever value the
                            // sender holds.
                            case "never":
                                {
                                    this.isHide = false;
                                    break;
                                }
                        }

                        // Disable
                        switch (this.disableIcon.ToLower())
                        {
                            // Disable uses the same three-way rule. "always" and "never" force
                            // isDisable, and any other text is treated as a reference that must
                            // equal the sender's.
                            default:
                                {
                                    if (sender.reference == this.disableIcon)
                                    {
                                        SceneGraph.Switch bSwitch         = sender as SceneGraph.Switch;
                                        SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                                        SceneGraph.InfoText boxInfoText   = sender as SceneGraph.InfoText;
                                        SceneGraph.Lock bLock			  = sender as SceneGraph.Lock;
                            			SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                                        if (bSwitch != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.disableIconValue))
											{
												this.isDisable = true;
											}
											else
											{
												this.isDisable = false;
											}
                                        }
                                        else if (boxInfoColor != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.disableIconValue))
												{
													this.isDisable = true;
												}
												else
												{
													this.isDisable = false;
												}
                                        }
                                        else if (boxInfoText != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.disableIconValue))
												{
													this.isDisable = true;
												}
												else
												{
													this.isDisable = false;
												}
                                        }
                                        else if (bLock != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.disableIconValue))
											{
												this.isDisable = true;
											}
											else
											{
												this.isDisable = false;
											}
                                        }
										else if (bPulse != null)
										{
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.disableIconValue))
											{
												this.isDisable = true;
											}
											else
											{
												this.isDisable = false;
											}
										}
                                    }
                                    break;
                                }

                            // For example, a disableIcon of "Always" lowercases to "always" and
                            // sets isDisable to true on every call with a sender of the same
                            // reference.
                            case "always":
                                {
                                    this.isDisable = true;
                                    break;
                                }

                            case "never":
                                {
                                    this.isDisable = false;
                                    break;
                                }
                        }

                        // Blink
                        switch (this.blinkIcon.ToLower())
                        {
                            // Blink repeats the rule for blinkIcon. The three switches run one
                            // after another, and each changes only its own flag.
                            default:
                                {
                                    if (sender.reference == this.blinkIcon)
                                    {
                                        SceneGraph.Switch bSwitch         = sender as SceneGraph.Switch;
                                        SceneGraph.InfoColor boxInfoColor = sender as SceneGraph.InfoColor;
                                        SceneGraph.InfoText boxInfoText   = sender as SceneGraph.InfoText;
                                        SceneGraph.Lock bLock			  = sender as SceneGraph.Lock;
                                        SceneGraph.Pulse bPulse 		  = sender as SceneGraph.Pulse;

                                        if (bSwitch != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bSwitch.value, this.blinkIconValue))
											{
												this.isBlinking = true;
											}
											else
											{
												this.isBlinking = false;
											}
                                        }
                                        else if (boxInfoColor != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoColor.value, this.blinkIconValue))
												{
													this.isBlinking = true;
												}
												else
												{
													this.isBlinking = false;
												}
                                        }
                                        else if (boxInfoText != null)
                                        {
                                            if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, boxInfoText.value, this.blinkIconValue))
												{
													this.isBlinking = true;
												}
												else
												{
													this.isBlinking = false;
												}
                                        }
                                        else if (bLock != null)
                                        {
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bLock.value, this.blinkIconValue))
											{
												this.isBlinking = true;
											}
											else
											{
												this.isBlinking = false;
											}
                                        }
										else if (bPulse != null)
										{
											if (SceneMath.SimpleLogic(SceneMath.EOperands.Equal, bPulse.value, this.blinkIconValue))
											{
												this.isBlinking = true;
											}
											else
											{
												this.isBlinking = false;
											}
										}
                                    }
                                    break;
                                }

                            case "always":
                                {
                                    this.isBlinking = true;
                                    break;
                                }

                            case "never":
                                {
                                    this.isBlinking = false;
                                    break;
                                }
                        }
                    }

                    // The listener fires once per call, after all three flags are worked out, even
                    // when none of them changed. Passing false for bDispatchEvent updates the
                    // flags without telling anyone. Nothing is called when no listener is stored.
                    if (bDispatchEvent && this.m_onGuiBehaviourChangeCallback != null && this != null)
                    {
                        this.m_onGuiBehaviourChangeCallback(this);
                    }
				}
            }
        }
    }
}
