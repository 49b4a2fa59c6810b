/*
 * Builds one scene-graph component from a JSON entry held as a string-keyed dictionary. A type
 * string picks the concrete SceneGraph class, and that class's settings are copied from the entry.
 * Many cases link to other components by UId through parse_global_component or
 * parse_global_component_without_duplicates, and register them with
 * scene_update_component_reference, so one entry can pull in several others. Scene state is shared
 * through m_scene: audio and image sources are cached in its audios and images maps, and widget
 * children read names and icons from m_jsonComponents. An exception while building is printed and
 * swallowed, then a usertitle, when present, is applied to whatever was produced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using UnityEngine;
using TextFormat = syvelin.Eden.SceneGraph.TextFormat;

using System.Security.Principal;
using System.Threading;
using System.Collections.Concurrent;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        /// <summary>
        /// Returns the component built for one JSON entry, or null when something throws before the
        /// chosen case assigns its result. Many keys are read with the dictionary indexer and no
        /// ContainsKey check, so a missing required key raises KeyNotFoundException and the catch
        /// at the end turns that into a null return. A null type or a null dictionary fails the
        /// same way. A type string that no case matches gives an Unknown component rather than
        /// null, so callers can tell unknown types from failed ones.
        /// </summary>
        Base parse_component(string type, Dictionary<string, object> jsonRefComponet)
        {
            // Stays null until a case finishes. Most cases assign it as their last step, so a
            // throw part way through leaves it null. The rgb-light, huelight and huegroup cases
            // assign it right after Init instead, so a throw in their later linking steps still
            // returns the object, configured up to the point of failure.
            Base component = null;
            try
            {
                // Every type that begins with chart_ is folded into the single chart case before
                // the switch. For example chart_line and chart_bar both become chart, so all chart
                // variants share one parser and one Chart class.
                if (type.StartsWith("chart_"))
                {
                    type = "chart";
                }
                switch (type)
                {
                    // A check-in collects reader and zone components that are defined elsewhere in
                    // the scene and are looked up by their UId. Both lists are optional, and
                    // either may be absent without affecting the other.
                    case "access_control_checkin":
                        {
                            {
                                SceneGraph.CheckIn accessControlCheckIn = new SceneGraph.CheckIn(m_scene);
                                accessControlCheckIn.Init();

                                // gui/readers may hold a real JSON array or a string that itself
                                // contains a JSON array. GetArray is tried first, and the string
                                // form is parsed only when that gives null. An empty string leaves
                                // readersNodes null, so no readers are added and the loop below is
                                // skipped.
                                if (jsonRefComponet.ContainsKey("gui/readers"))
                                {
                                    var readersNodes = syvelinJson.GetArray(jsonRefComponet["gui/readers"]);
                                    if (readersNodes == null)
                                    {
                                        var srcReaders = syvelinJson.GetValueAsString(jsonRefComponet["gui/readers"]);

                                        if (!string.IsNullOrEmpty(srcReaders))
                                        {
                                            readersNodes = syvelinJson.ParseAsArray(srcReaders);
                                        }
                                    }
                                    if (readersNodes != null)
                                        for (int i = 0; i < readersNodes.Count; i++)
                                        {
                                            try
                                            {
                                                // Each element must be an object with a UId key. A
                                                // missing key or a failed lookup throws and is
                                                // caught just below, so one bad element is printed
                                                // and skipped while the later elements are still
                                                // processed.
                                                var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(readersNodes, i)["UId"]);

                                                // The as cast yields null when the UId resolves to a
                                                // component of some other type, and that null is
                                                // still added. So readers holds one entry for every
                                                // element that did not throw, and some of those
                                                // entries may be null.
                                                SceneGraph.AccessControlReader newReader = parse_global_component(reader) as SceneGraph.AccessControlReader;
                                                accessControlCheckIn.readers.Add(newReader);
                                            }
                                            catch (Exception e)
                                            {
                                                // Only the exception message goes to the console.
                                                // The element is dropped and the loop moves on to
                                                // the next index.
                                                Console.WriteLine(e.Message);
                                            }
                                        }
                                }

                                // Zones use the same rule as readers: a JSON array, or a string
                                // holding one. They are resolved in a separate loop, so a failure
                                // in the reader list does not stop the zones from loading.
                                if (jsonRefComponet.ContainsKey("gui/zones"))
                                {
                                    var zonesNodes = syvelinJson.GetArray(jsonRefComponet["gui/zones"]);
                                    if (zonesNodes == null)
                                    {
                                        var srcZones = syvelinJson.GetValueAsString(jsonRefComponet["gui/zones"]);

                                        if (!string.IsNullOrEmpty(srcZones))
                                        {
                                            zonesNodes = syvelinJson.ParseAsArray(srcZones);
                                        }
                                    }
                                    if (zonesNodes != null)
                                        for (int i = 0; i < zonesNodes.Count; i++)
                                        {
                                            try
                                            {
                                                var zone = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(zonesNodes, i)["UId"]);
                                                // A UId that resolves to something other than an
                                                // AccessControlZone adds a null entry here, just as
                                                // with readers.
                                                SceneGraph.AccessControlZone newZone = parse_global_component(zone) as SceneGraph.AccessControlZone;
                                                accessControlCheckIn.zones.Add(newZone);
                                            }
                                            catch (Exception e)
                                            {
                                                Console.WriteLine(e.Message);
                                            }
                                        }
                                }


                                // Assigned only after both optional lists have been processed. An
                                // exception that escapes the per-element catches, for example from
                                // a null node list element, leaves the method returning null.
                                component = accessControlCheckIn;
                            }
                        }
                        break;
                    case "access_control_zone":
                        {
                            {
                                // A zone holds gates, resolved by UId from gui/gates. The
                                // array-or-string handling is the same as for the check-in lists.
                                SceneGraph.AccessControlZone accessControlZone = new SceneGraph.AccessControlZone(m_scene);
                                accessControlZone.Init();

                                if (jsonRefComponet.ContainsKey("gui/gates"))
                                {
                                    var gatesNodes = syvelinJson.GetArray(jsonRefComponet["gui/gates"]);
                                    if (gatesNodes == null)
                                    {
                                        var srcGates = syvelinJson.GetValueAsString(jsonRefComponet["gui/gates"]);

                                        if (!string.IsNullOrEmpty(srcGates))
                                        {
                                            gatesNodes = syvelinJson.ParseAsArray(srcGates);
                                        }
                                    }
                                    if (gatesNodes != null)
                                        for (int i = 0; i < gatesNodes.Count; i++)
                                        {
                                            try
                                            {
                                                // Each gate element needs a UId. Elements that throw
                                                // are printed and skipped, and the remaining gates
                                                // still load.
                                                var gate = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(gatesNodes, i)["UId"]);

                                                SceneGraph.AccessControlGate newGate = parse_global_component(gate) as SceneGraph.AccessControlGate;
                                                // A UId that does not resolve to an
                                                // AccessControlGate still adds a null entry, because
                                                // of the as cast above.
                                                accessControlZone.gates.Add(newGate);
                                            }
                                            catch (Exception e)
                                            {
                                                Console.WriteLine(e.Message);
                                            }
                                        }
                                }
                                component = accessControlZone;
                            }
                        }
                        break;
                    case "access_control_gate":
                        {
                            {
                                // A gate holds readers taken from gui/readers, with the same
                                // array-or-string handling and per-element error handling as the
                                // check-in case.
                                SceneGraph.AccessControlGate accessControlGate = new SceneGraph.AccessControlGate(m_scene);
                                accessControlGate.Init();

                                if (jsonRefComponet.ContainsKey("gui/readers"))
                                {
                                    var readersNodes = syvelinJson.GetArray(jsonRefComponet["gui/readers"]);
                                    if (readersNodes == null)
                                    {
                                        var srcReaders = syvelinJson.GetValueAsString(jsonRefComponet["gui/readers"]);

                                        if (!string.IsNullOrEmpty(srcReaders))
                                        {
                                            readersNodes = syvelinJson.ParseAsArray(srcReaders);
                                        }
                                    }
                                    if (readersNodes != null)
                                        for (int i = 0; i < readersNodes.Count; i++)
                                        {
                                            try
                                            {
                                                var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(readersNodes, i)["UId"]);

                                                // The gate keeps its own readers list. The same
                                                // reader UId may appear under a check-in and under a
                                                // gate, and each list gets the result of its own
                                                // lookup.
                                                SceneGraph.AccessControlReader newReader = parse_global_component(reader) as SceneGraph.AccessControlReader;
                                                accessControlGate.readers.Add(newReader);
                                            }
                                            catch (Exception e)
                                            {
                                                Console.WriteLine(e.Message);
                                            }
                                        }
                                }
                                component = accessControlGate;
                            }
                        }
                        break;
                    case "access_control_reader":
                        {
                            {
                                // A reader has no extra settings in its JSON entry; Init alone
                                // configures it.
                                SceneGraph.AccessControlReader accessControlReader = new SceneGraph.AccessControlReader(m_scene);
                                accessControlReader.Init();
                                component = accessControlReader;
                            }
                        }
                        break;
                    case "group":
                        {
                            {
                                // A group is built with Init only; no keys of the entry are read
                                // here.
                                SceneGraph.Group group = new SceneGraph.Group(m_scene);
                                group.Init();

                                component = group;
                            }
                        }
                        break;
                    case "switch":
                        {
                            {
                                // A switch needs a reversed flag and may have a send mode.
                                SceneGraph.Switch switchComponent = new SceneGraph.Switch(m_scene);
                                switchComponent.Init();
                                // reversed is required. bool.Parse accepts only true or false in
                                // any letter case, so "True" works but "1" or a missing key
                                // throws, and the outer catch then returns null for the whole
                                // switch.
                                switchComponent.reversed = bool.Parse(syvelinJson.GetValueAsString(jsonRefComponet["reversed"]));
                                // gui/mode is optional and compared case-sensitively: toggle maps
                                // to Normal, on to SendOnlyOn, off to SendOnlyOff. Any other
                                // value, such as "Toggle", leaves switchMode as Init set it.
                                if (jsonRefComponet.ContainsKey("gui/mode"))
                                {
                                    switch (syvelinJson.GetValueAsString(jsonRefComponet["gui/mode"]))
                                    {
                                        case "toggle":
                                            switchComponent.switchMode = ESwitchMode.Normal;
                                            break;
                                        case "on":
                                            switchComponent.switchMode = ESwitchMode.SendOnlyOn;
                                            break;
                                        case "off":
                                            switchComponent.switchMode = ESwitchMode.SendOnlyOff;
                                            break;
                                    }
                                }
                                component = switchComponent;
                            }
                        }
                        break;
                    case "goto":
                        {
                            {
                                // A goto entry carries a menu item id and a tab item id. Both keys
                                // are read by indexer, so both must be present.
                                SceneGraph.GoTo goTo = new SceneGraph.GoTo(m_scene);
                                goTo.Init();
                                int intMenu;
                                // int.TryParse always writes its out value, so this -1 is replaced
                                // on every path. An unparsable or empty menu id therefore becomes
                                // 0, not -1. For example "3" gives 3 and "abc" gives 0.
                                intMenu = -1;
                                int.TryParse(syvelinJson.GetValueAsString(jsonRefComponet["gui/menu_item_id"]), out intMenu);
                                int intTab;
                                // Same as the menu id: the -1 is overwritten, and a tab id that
                                // does not parse ends up as 0.
                                intTab = -1;
                                int.TryParse(syvelinJson.GetValueAsString(jsonRefComponet["gui/tab_item_id"]), out intTab);
                                // The parsed menu value is stored in x and the parsed tab value in
                                // y.
                                goTo.x = intMenu;
                                goTo.y = intTab;
                                component = goTo;
                            }
                        }
                        break;
                    case "lock":
                        {
                            {
                                // A lock needs reversed and password. It may also set when a
                                // password is asked for, and may link a text entry that supplies
                                // the password at run time.
                                SceneGraph.Lock lockComponent = new SceneGraph.Lock(m_scene);
                                lockComponent.Init();
                                // reversed uses bool.Parse, so a missing or non-boolean value
                                // fails the whole lock. password is a required key as well.
                                lockComponent.reversed = bool.Parse(syvelinJson.GetValueAsString(jsonRefComponet["reversed"]));
                                lockComponent.password = syvelinJson.GetValueAsString(jsonRefComponet["password"]);

                                if (jsonRefComponet.ContainsKey("gui/passwordrequest"))
                                {
                                    // The raw object's ToString is lower-cased, so matching
                                    // ignores case: "Always" and "ALWAYS" both give Always. Any
                                    // other text, including an empty string, gives Unknown. When
                                    // the key is absent, passwordRequest keeps its Init value.
                                    switch (jsonRefComponet["gui/passwordrequest"].ToString().ToLower())
                                    {
                                        case "always":
                                            lockComponent.passwordRequest = ELockPasswordRequest.Always;
                                            break;
                                        case "activation":
                                            lockComponent.passwordRequest = ELockPasswordRequest.Activation;
                                            break;
                                        case "deactivation":
                                            lockComponent.passwordRequest = ELockPasswordRequest.Deactivation;
                                            break;
                                        default:
                                            lockComponent.passwordRequest = ELockPasswordRequest.Unknown;
                                            break;
                                    }
                                }
                                // A text entry is linked only when gui/textentry is present, not
                                // empty and not none in any letter case. It is resolved without
                                // duplicates, and a result that is not a TextEntry leaves
                                // dynamicPassword null.
                                if (jsonRefComponet.ContainsKey("gui/textentry") && !string.IsNullOrEmpty(jsonRefComponet["gui/textentry"].ToString()) && jsonRefComponet["gui/textentry"].ToString().ToLower() != "none")
                                {
                                    lockComponent.dynamicPassword = this.parse_global_component_without_duplicates(jsonRefComponet["gui/textentry"].ToString()) as TextEntry;

                                }

                                component = lockComponent;
                            }
                        }
                        break;
                    case "pulse":
                        {
                            {
                                // A pulse reads only its required reversed flag. bool.Parse throws
                                // on a missing or non-boolean value, and the outer catch then
                                // returns null.
                                SceneGraph.Pulse pulseComponent = new SceneGraph.Pulse(m_scene);
                                pulseComponent.Init();
                                pulseComponent.reversed = bool.Parse(syvelinJson.GetValueAsString(jsonRefComponet["reversed"]));

                                component = pulseComponent;
                            }
                        }
                        break;
                    case "shutter":
                        {
                            {
                                // A shutter has no settings beyond what Init provides.
                                SceneGraph.Shutter shutterComponent = new SceneGraph.Shutter(m_scene);
                                shutterComponent.Init();

                                component = shutterComponent;
                            }
                        }
                        break;
                    case "slider":
                        {
                            {
                                // A slider reads label, range, step, suffix, digits, side and
                                // optional value ranges. Every key is optional, but a present key
                                // must parse.
                                SceneGraph.Slider slider = new SceneGraph.Slider(m_scene);
                                slider.Init();

                                if (jsonRefComponet.ContainsKey("nolabel"))
                                {
                                    // nolabel uses bool.Parse, so a present but non-boolean value
                                    // throws and the slider is not returned. An absent key keeps
                                    // the Init value.
                                    slider.noLabel = bool.Parse(syvelinJson.GetValueAsString(jsonRefComponet["nolabel"]));
                                }
                                if (jsonRefComponet.ContainsKey("min"))
                                {
                                    // min, max and step use the invariant culture, so a dot is
                                    // always the decimal separator. "0.5" parses as one half on
                                    // any device locale, while "0,5" throws and fails the whole
                                    // slider.
                                    slider.min = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["min"]), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (jsonRefComponet.ContainsKey("max"))
                                {
                                    slider.max = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["max"]), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (jsonRefComponet.ContainsKey("step"))
                                {
                                    slider.step = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["step"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("suffix"))
                                {
                                    // suffix is taken as text, with no check.
                                    slider.suffix = syvelinJson.GetValueAsString(jsonRefComponet["suffix"]);
                                }
                                if (jsonRefComponet.ContainsKey("digits"))
                                {
                                    try
                                    {
                                        // digits is the only slider number with its own catch. A
                                        // value that does not parse as an integer becomes 0
                                        // instead of failing the slider; "2" gives 2.
                                        slider.digits = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["digits"]), System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        slider.digits = 0;
                                    }
                                }

                                if (jsonRefComponet.ContainsKey("gui/rightside"))
                                {
                                    bool isRight = false;
                                    // TryParse leaves isRight false on failure, so an unparsable
                                    // value means false. Only true in any letter case sets
                                    // rightSide.
                                    Boolean.TryParse(jsonRefComponet["gui/rightside"].ToString(), out isRight);
                                    slider.rightSide = isRight;
                                }

                                if (jsonRefComponet.ContainsKey("values"))
                                {
                                    // Each element of values adds a pair of bounds to ranges. The
                                    // pair is the previous upper bound and the element's own to
                                    // value divided by 100, and the first lower bound is fixed at
                                    // 0. For example to values 30 and 100 give ranges 0, 0.3, 0.3,
                                    // 1. There is no null check here, so if GetArray gives null
                                    // the Count access throws and the outer catch returns null.
                                    var nodes = syvelinJson.GetArray(jsonRefComponet["values"]);
                                    float lastValue = 0.0f;
                                    for (int i = 0; i < nodes.Count; i++)
                                    {
                                        var node = syvelinJson.GetNodeAt(nodes, i);
                                        slider.ranges.Add(lastValue);
                                        // to is parsed in the invariant culture and scaled down by
                                        // 100 before it is stored. It then becomes the lower bound
                                        // of the next pair, so the pairs join without gaps.
                                        lastValue = float.Parse(syvelinJson.GetValueAsString(node["to"]), System.Globalization.CultureInfo.InvariantCulture) / 100;
                                        slider.ranges.Add(lastValue);
                                    }
                                }
                                component = slider;
                            }
                        }
                        break;

                    case "combo":
                        {
                            {
                                // A combo reads a required read-only flag and a required values
                                // array of option entries.
                                SceneGraph.Combo combo = new SceneGraph.Combo(m_scene);
                                combo.Init();

                                // read-only must be present. Its text is lower-cased and compared
                                // with "true", so "True" and "TRUE" set onlyView, and any other
                                // text clears it.
                                if (syvelinJson.GetValueAsString(jsonRefComponet["read-only"]).ToLower() == Boolean.TrueString.ToLower())
                                {
                                    combo.onlyView = true;
                                }
                                else
                                {
                                    combo.onlyView = false;
                                }

                                // values is required and read without a null check. If GetArray
                                // gives null, Count throws and the whole combo fails into the
                                // outer catch.
                                var nodes = syvelinJson.GetArray(jsonRefComponet["values"]);
                                for (int i = 0; i < nodes.Count; i++)
                                {
                                    var node = syvelinJson.GetNodeAt(nodes, i);
                                    // descriptions grows only when an element has a description,
                                    // while descriptionsEnabled grows for every element. The two
                                    // lists line up by index only when every element has a
                                    // description. For example three elements where only the
                                    // second has one give one description and three flags.
                                    if (node.ContainsKey("description"))
                                    {
                                        combo.descriptions.Add(syvelinJson.GetValueAsString(node["description"]));
                                    }

                                    // hideInApp is stored inverted, as an enabled flag. A missing
                                    // or unparsable value counts as visible. For example "true"
                                    // adds false, and "yes" adds true.
                                    if (node.ContainsKey("hideInApp") && bool.TryParse(node["hideInApp"].ToString(), out bool hideInApp))
                                    {
                                        combo.descriptionsEnabled.Add(!hideInApp);
                                    }
                                    else
                                    {
                                        combo.descriptionsEnabled.Add(true);
                                    }
                                }
                                component = combo;
                            }
                        }
                        break;

                    case "label":
                        {
                            {
                                // A label needs only Init here. Template labels inside maptemplate
                                // are built separately further down.
                                SceneGraph.Label label = new SceneGraph.Label(m_scene);
                                label.Init();
                                component = label;
                            }
                        }
                        break;
                    case "mediacontroller":
                        {
                            {
                                // A media controller may name a default device through
                                // gui/udndevice, stored as text. When the key is absent the Init
                                // value stays.
                                SceneGraph.MediaController mediaController = new SceneGraph.MediaController(m_scene);
                                mediaController.Init();
                                if (jsonRefComponet.ContainsKey("gui/udndevice"))
                                {
                                    mediaController.udnDefaultDevice = syvelinJson.GetValueAsString(jsonRefComponet["gui/udndevice"]);
                                }
                                component = mediaController;
                            }
                        }
                        break;
                    case "form":
                        {
                            {
                                // A form may set three button titles and a title, each optional
                                // and stored as text, plus a list of linked components.
                                SceneGraph.Form form = new SceneGraph.Form(m_scene);
                                form.Init();
                                if (jsonRefComponet.ContainsKey("gui/button1title"))
                                {
                                    form.button1Title = syvelinJson.GetValueAsString(jsonRefComponet["gui/button1title"]);
                                }
                                if (jsonRefComponet.ContainsKey("gui/button2title"))
                                {
                                    form.button2Title = syvelinJson.GetValueAsString(jsonRefComponet["gui/button2title"]);
                                }
                                if (jsonRefComponet.ContainsKey("gui/button3title"))
                                {
                                    form.button3Title = syvelinJson.GetValueAsString(jsonRefComponet["gui/button3title"]);
                                }
                                if (jsonRefComponet.ContainsKey("gui/title"))
                                {
                                    form.title = syvelinJson.GetValueAsString(jsonRefComponet["gui/title"]);
                                }

                                if (jsonRefComponet.ContainsKey("gui/linkedComponents"))
                                {
                                    // Linked components use the same array-or-string fallback as
                                    // the access-control lists, under the key gui/linkedComponents
                                    // with a capital C.
                                    var nodes = syvelinJson.GetArray(jsonRefComponet["gui/linkedComponents"]);
                                    if (nodes == null)
                                    {
                                        var srcLinkedC = syvelinJson.GetValueAsString(jsonRefComponet["gui/linkedComponents"]);

                                        if (!string.IsNullOrEmpty(srcLinkedC))
                                        {
                                            nodes = syvelinJson.ParseAsArray(srcLinkedC);
                                        }
                                    }
                                    if (nodes != null)
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            try
                                            {
                                                var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(nodes, i)["UId"]);

                                                // There is no cast here, so a form accepts
                                                // components of any type, and whatever
                                                // parse_global_component returns is added. An
                                                // element that throws, for example one without a
                                                // UId, is printed and skipped.
                                                var comp = parse_global_component(reader);

                                                form.components.Add(comp);
                                            }
                                            catch (Exception e)
                                            {
                                                Console.WriteLine(e.Message);
                                            }

                                        }
                                }
                                component = form;
                            }
                        }
                        break;
                    case "timereditor":
                        {
                            {
                                // A timer editor may name the component it edits through
                                // gui/component.
                                SceneGraph.TimerEditor timerEditor = new SceneGraph.TimerEditor(m_scene);
                                timerEditor.Init();
                                if (jsonRefComponet.ContainsKey("gui/component"))
                                {
                                    // The UId is resolved without a type cast, so any component
                                    // kind can be the edited target.
                                    timerEditor.componentToEdit = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/component"]));
                                }
                                component = timerEditor;
                            }
                        }
                        break;
                    case "powermeter":
                        {
                            {
                                // A power meter links up to four components and may set a maximum
                                // power.
                                SceneGraph.PowerMeter powerMeter = new SceneGraph.PowerMeter(m_scene);
                                powerMeter.Init();
                                if (jsonRefComponet.ContainsKey("gui/activepower"))
                                {
                                    // activePower and activeEnergy take whatever component the UId
                                    // resolves to. The two chart links below are cast to Chart,
                                    // and become null when the UId names something else.
                                    powerMeter.activePower = this.parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/activepower"]));
                                }
                                if (jsonRefComponet.ContainsKey("gui/activeenergy"))
                                {
                                    powerMeter.activeEnergy = this.parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/activeenergy"]));
                                }
                                if (jsonRefComponet.ContainsKey("gui/powerchart"))
                                {
                                    powerMeter.powerChart = this.parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/powerchart"])) as SceneGraph.Chart;
                                }
                                if (jsonRefComponet.ContainsKey("gui/energychart"))
                                {
                                    powerMeter.energyChart = this.parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/energychart"])) as SceneGraph.Chart;
                                }
                                if (jsonRefComponet.ContainsKey("gui/maxpower"))
                                {
                                    // maxPower stays 0 when the value is empty. float.TryParse
                                    // here uses the current culture and writes 0 on failure, so
                                    // unparsable text also gives 0, while "1500" gives 1500.
                                    float maxPower = 0.0f;
                                    if (!string.IsNullOrEmpty(jsonRefComponet["gui/maxpower"].ToString()))
                                    {
                                        float.TryParse(jsonRefComponet["gui/maxpower"].ToString(), out maxPower);
                                    }

                                    powerMeter.maxPower = maxPower;
                                }
                                component = powerMeter;
                            }
                        }
                        break;
                    case "info":
                        {
                            {
                                // An info entry becomes either a Label or an Info, depending on
                                // its gateway. Exactly one of these two locals is created below.
                                SceneGraph.Info info = null;
                                SceneGraph.Label label = null;
                                // gateway is required. When it matches the literal here, ignoring
                                // case under the current culture, the entry becomes a Label;
                                // otherwise it becomes an Info. The text formats below go to
                                // whichever object was created.
                                if (syvelinJson.GetValueAsString(jsonRefComponet["gateway"]).Equals("eve-gui", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    label = new SceneGraph.Label(m_scene);
                                    label.Init();
                                }
                                else
                                {
                                    info = new SceneGraph.Info(m_scene);
                                    info.Init();
                                }

                                // textFormat must be an object with a format array. Each array
                                // element becomes one TextFormat, appended in array order. A
                                // textFormat that GetNode does not return as an object, or one
                                // without a format array, leaves the formats empty.
                                if (jsonRefComponet.ContainsKey("textFormat"))
                                {
                                    var nodes = (List<object>)null;
                                    var format = syvelinJson.GetNode(jsonRefComponet["textFormat"]);
                                    if (format != null)
                                    {
                                        if (format.ContainsKey("format"))
                                        {
                                            nodes = syvelinJson.GetArray(format["format"]);
                                        }
                                        if (nodes != null)
                                            for (int i = 0; i < nodes.Count; i++)
                                            {
                                                var node = syvelinJson.GetNodeAt(nodes, i);

                                                var textFormat = new SceneGraph.TextFormat();
                                                // decimals and digits must fit a byte, 0 to 255, so
                                                // "300" throws and fails the whole component. div
                                                // uses double.Parse in the current culture, so its
                                                // decimal separator depends on the device locale.
                                                // Every element needs all four keys: decimals,
                                                // digits, div and suffix.
                                                textFormat.decimals = byte.Parse(syvelinJson.GetValueAsString(node["decimals"]));
                                                textFormat.digits = byte.Parse(syvelinJson.GetValueAsString(node["digits"]));
                                                textFormat.divisor = double.Parse(syvelinJson.GetValueAsString(node["div"]));
                                                textFormat.suffix = syvelinJson.GetValueAsString(node["suffix"]);

                                                if (label != null)
                                                {
                                                    label.TextFormat.Add(textFormat);
                                                }
                                                else if (info != null)
                                                {
                                                    info.TextFormat.Add(textFormat);
                                                }
                                            }
                                    }
                                }
                                // When execution gets here, exactly one of label and info is
                                // non-null, so component always receives the object built above.
                                if (label != null)
                                {
                                    component = label;
                                }
                                else if (info != null)
                                {
                                    component = info;

                                }
                            }
                        }
                        break;
                    case "info-color":
                        {
                            {

                                // An info-color entry holds two colors. Both are required hex
                                // strings.
                                SceneGraph.InfoColor infoColor = new SceneGraph.InfoColor(m_scene);
                                infoColor.Init();

                                // Every # is removed, then the first six hex digits give red,
                                // green and blue. For example "#FF8000" gives r 255, g 128, b 0. A
                                // string shorter than six characters makes Substring throw, and
                                // the method returns null.
                                String value0 = syvelinJson.GetValueAsString(jsonRefComponet["color-0"]).Replace("#", "");
                                String value1 = syvelinJson.GetValueAsString(jsonRefComponet["color-1"]).Replace("#", "");

                                infoColor.color0.r = Convert.ToByte(value0.Substring(0, 2), 16);
                                infoColor.color0.g = Convert.ToByte(value0.Substring(2, 2), 16);
                                infoColor.color0.b = Convert.ToByte(value0.Substring(4, 2), 16);

                                // An eighth hex digit pair supplies alpha: "FF800080" gives a 128.
                                // With fewer than eight characters the color is fully opaque at
                                // 255.
                                if (value0.Length >= 8)
                                {
                                    infoColor.color0.a = Convert.ToByte(value0.Substring(6, 2), 16);
                                }
                                else
                                {
                                    infoColor.color0.a = 255;
                                }

                                // color1 follows the same rule as color0. Each color gets its
                                // alpha from its own length, so one can be translucent while the
                                // other is opaque.
                                infoColor.color1.r = Convert.ToByte(value1.Substring(0, 2), 16);
                                infoColor.color1.g = Convert.ToByte(value1.Substring(2, 2), 16);
                                infoColor.color1.b = Convert.ToByte(value1.Substring(4, 2), 16);

                                if (value1.Length >= 8)
                                {
                                    infoColor.color1.a = Convert.ToByte(value1.Substring(6, 2), 16);
                                }
                                else
                                {
                                    infoColor.color1.a = 255;
                                }

                                component = infoColor;
                            }
                        }
                        break;
                    case "info-text":
                        {
                            {
                                // Same two-color parsing as info-color, plus the text strings
                                // text-0 and text-1. All four keys are required.
                                SceneGraph.InfoText infoText = new SceneGraph.InfoText(m_scene);
                                infoText.Init();

                                String value0 = syvelinJson.GetValueAsString(jsonRefComponet["color-0"]).Replace("#", "");
                                String value1 = syvelinJson.GetValueAsString(jsonRefComponet["color-1"]).Replace("#", "");

                                infoText.color0.r = Convert.ToByte(value0.Substring(0, 2), 16);
                                infoText.color0.g = Convert.ToByte(value0.Substring(2, 2), 16);
                                infoText.color0.b = Convert.ToByte(value0.Substring(4, 2), 16);

                                if (value0.Length >= 8)
                                {
                                    infoText.color0.a = Convert.ToByte(value0.Substring(6, 2), 16);
                                }
                                else
                                {
                                    infoText.color0.a = 255;
                                }

                                infoText.color1.r = Convert.ToByte(value1.Substring(0, 2), 16);
                                infoText.color1.g = Convert.ToByte(value1.Substring(2, 2), 16);
                                infoText.color1.b = Convert.ToByte(value1.Substring(4, 2), 16);

                                if (value1.Length >= 8)
                                {
                                    infoText.color1.a = Convert.ToByte(value1.Substring(6, 2), 16);
                                }
                                else
                                {
                                    infoText.color1.a = 255;
                                }

                                // The texts are stored as read, with no trimming. A missing key
                                // throws and the whole entry is lost.
                                infoText.text0 = syvelinJson.GetValueAsString(jsonRefComponet["text-0"]);
                                infoText.text1 = syvelinJson.GetValueAsString(jsonRefComponet["text-1"]);

                                component = infoText;
                            }
                        }
                        break;
                    case "tuner":
                        {
                            {
                                // A tuner reads the same settings as a slider, plus text formats.
                                // Here every number has its own fallback.
                                SceneGraph.Tuner tuner = new SceneGraph.Tuner(m_scene);
                                tuner.Init();
                                if (jsonRefComponet.ContainsKey("nolabel"))
                                {
                                    bool isRight = false;
                                    // TryParse leaves the local false on failure, so an unparsable
                                    // nolabel means false rather than failing the tuner.
                                    bool.TryParse(syvelinJson.GetValueAsString(jsonRefComponet["nolabel"]), out isRight);
                                    tuner.noLabel = isRight;
                                }


                                // Unlike the slider, each numeric tuner setting is guarded: an
                                // unparsable min, max or step becomes 0 instead of failing the
                                // component. For example min "abc" gives 0 and min "-10.5" gives
                                // -10.5, parsed in the invariant culture.
                                if (jsonRefComponet.ContainsKey("min"))
                                {
                                    try
                                    {
                                        tuner.min = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["min"]), System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        tuner.min = 0.0f;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("max"))
                                {
                                    try
                                    {
                                        tuner.max = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["max"]), System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        tuner.max = 0.0f;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("step"))
                                {
                                    try
                                    {
                                        tuner.step = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["step"]), System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        tuner.step = 0.0f;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("suffix"))
                                {
                                    tuner.suffix = syvelinJson.GetValueAsString(jsonRefComponet["suffix"]);
                                }
                                if (jsonRefComponet.ContainsKey("digits"))
                                {
                                    try
                                    {
                                        // digits uses the current culture here, not the invariant
                                        // one the slider uses. Any parse failure gives 0.
                                        tuner.digits = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["digits"]));
                                    }
                                    catch
                                    {
                                        tuner.digits = 0;
                                    }
                                }

                                // Text formats are parsed the same way as in the info case, and
                                // the same byte and culture limits apply. Unlike the numbers
                                // above, a bad format element is not guarded and fails the whole
                                // tuner.
                                if (jsonRefComponet.ContainsKey("textFormat"))
                                {
                                    var nodes = (List<object>)null;
                                    var format = syvelinJson.GetNode(jsonRefComponet["textFormat"]);
                                    if (format != null)
                                    {
                                        if (format.ContainsKey("format"))
                                        {
                                            nodes = syvelinJson.GetArray(format["format"]);
                                        }
                                        if (nodes != null)
                                            for (int i = 0; i < nodes.Count; i++)
                                            {
                                                var node = syvelinJson.GetNodeAt(nodes, i);

                                                var textFormat = new SceneGraph.TextFormat();
                                                textFormat.decimals = byte.Parse(syvelinJson.GetValueAsString(node["decimals"]));
                                                textFormat.digits = byte.Parse(syvelinJson.GetValueAsString(node["digits"]));
                                                textFormat.divisor = double.Parse(syvelinJson.GetValueAsString(node["div"]));
                                                textFormat.suffix = syvelinJson.GetValueAsString(node["suffix"]);

                                                tuner.TextFormat.Add(textFormat);
                                            }
                                    }
                                }
                                component = tuner;
                            }
                        }
                        break;
                    case "thermostat":
                        {
                            {
                                SceneGraph.Thermostat thermostat = new SceneGraph.Thermostat(m_scene);
                                thermostat.Init();
                                // These defaults apply when the keys are absent: a range of 5 to
                                // 40 in steps of 0.5. Present keys override them, but they must
                                // parse in the invariant culture or the whole component fails.
                                thermostat.min = 5.0f;
                                thermostat.max = 40.0f;
                                thermostat.step = 0.5f;

                                if (jsonRefComponet.ContainsKey("min"))
                                {
                                    thermostat.min = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["min"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("max"))
                                {
                                    thermostat.max = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["max"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("step"))
                                {
                                    thermostat.step = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["step"]), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                // Thermostat text formats follow the same rules as the info and
                                // tuner cases. Each element needs decimals, digits, div and
                                // suffix.
                                if (jsonRefComponet.ContainsKey("textFormat"))
                                {
                                    var nodes = (List<object>)null;
                                    var format = syvelinJson.GetNode(jsonRefComponet["textFormat"]);
                                    if (format != null)
                                    {
                                        if (format.ContainsKey("format"))
                                        {
                                            nodes = syvelinJson.GetArray(format["format"]);
                                        }
                                        if (nodes != null)
                                            for (int i = 0; i < nodes.Count; i++)
                                            {
                                                var node = syvelinJson.GetNodeAt(nodes, i);

                                                var textFormat = new SceneGraph.TextFormat();
                                                textFormat.decimals = byte.Parse(syvelinJson.GetValueAsString(node["decimals"]));
                                                textFormat.digits = byte.Parse(syvelinJson.GetValueAsString(node["digits"]));
                                                textFormat.divisor = double.Parse(syvelinJson.GetValueAsString(node["div"]));
                                                textFormat.suffix = syvelinJson.GetValueAsString(node["suffix"]);

                                                thermostat.TextFormat.Add(textFormat);
                                            }
                                    }
                                }
                                component = thermostat;
                            }
                        }
                        break;
                    case "timed-thermostat":
                        {
                            {
                                SceneGraph.TimedThermostat timedThermostat = new SceneGraph.TimedThermostat(m_scene);
                                timedThermostat.Init();
                                // A timed thermostat starts from the same 5 to 40 range and 0.5
                                // step as the thermostat, but it reads no text formats.
                                timedThermostat.min = 5.0f;
                                timedThermostat.max = 40.0f;
                                timedThermostat.step = 0.5f;

                                if (jsonRefComponet.ContainsKey("min"))
                                {
                                    // An override that does not parse throws and loses the whole
                                    // component, just as in the thermostat case.
                                    timedThermostat.min = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["min"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("max"))
                                {
                                    timedThermostat.max = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["max"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("step"))
                                {
                                    timedThermostat.step = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["step"]), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                component = timedThermostat;
                            }
                        }
                        break;
                    case "datepicker":
                        {
                            {
                                // A date picker may also show a time. gui/timepicker true means a
                                // time picker is shown, so dateOnly is set to its negation. An
                                // unparsable value leaves dateOnly at its Init value.
                                SceneGraph.DatePicker datePicker = new SceneGraph.DatePicker(m_scene);
                                datePicker.Init();
                                if (jsonRefComponet.ContainsKey("gui/timepicker") && Boolean.TryParse(jsonRefComponet["gui/timepicker"].ToString(), out bool showTP))
                                {
                                    datePicker.dateOnly = !showTP;
                                }
                                component = datePicker;
                            }
                        }
                        break;
                    case "time_interval":
                        {
                            {
                                // A time interval has no settings beyond Init.
                                SceneGraph.TimeInterval timeInterval = new SceneGraph.TimeInterval(m_scene);
                                timeInterval.Init();
                                component = timeInterval;
                            }
                        }
                        break;
                    case "eventlist":
                        {
                            {
                                // An event list has no settings beyond Init.
                                SceneGraph.EventList eventList = new SceneGraph.EventList(m_scene);
                                eventList.Init();
                                component = eventList;
                            }
                        }
                        break;
                    case "audio":
                        {
                            {
                                // gui/src holds a resource id, and an empty id leaves the audio
                                // source unset. The first component that names a given id creates
                                // a SourceAudio and registers it through
                                // scene_add_reference_audio. Later components with the same id
                                // swap their new source for the one already in m_scene.audios, so
                                // they all share one object.
                                SceneGraph.Audio audio = new SceneGraph.Audio(m_scene);
                                audio.Init();
                                if (jsonRefComponet.ContainsKey("gui/src"))
                                {
                                    var audioId = syvelinJson.GetValueAsString(jsonRefComponet["gui/src"]);
                                    if (!string.IsNullOrEmpty(audioId))
                                    {
                                        audio.audio = new SourceAudio();
                                        audio.audio.id = audioId;
                                        // The resource path is derived from the id by
                                        // parse_resource_id before the cache is checked. A later
                                        // component whose id is already cached discards this
                                        // freshly built source and its path.
                                        audio.audio.path = parse_resource_id(audio.audio.id);
                                        if (!string.IsNullOrEmpty(audio.audio.id))
                                        {
                                            if (!m_scene.audios.ContainsKey(audio.audio.id))
                                            {
                                                this.scene_add_reference_audio(audio, audio.audio.id, audio.audio);
                                            }
                                            else
                                            {
                                                audio.audio = m_scene.audios[audio.audio.id];
                                            }
                                        }
                                    }
                                }
                                component = audio;
                            }
                        }
                        break;
                    case "ipcamera":
                        {
                            {
                                // An IP camera may choose UDP and a buffer size.
                                SceneGraph.IPCamera ipcamera = new SceneGraph.IPCamera(m_scene);
                                ipcamera.Init();
                                // Both settings are read only when connection is present, so a
                                // buffer value alone is ignored.
                                if (jsonRefComponet.ContainsKey("connection"))
                                {
                                    // Only udp, in any letter case, switches to UDP. Any other
                                    // value leaves useTCP at its Init value.
                                    if (!string.IsNullOrEmpty(jsonRefComponet["connection"].ToString()) && jsonRefComponet["connection"].ToString().ToLower() == "udp")
                                    {
                                        ipcamera.useTCP = false;
                                    }

                                    if (jsonRefComponet.ContainsKey("buffer"))
                                    {
                                        // 500 is kept only when the buffer value is empty.
                                        // TryParse writes its out value on every call, so
                                        // unparsable text gives 0. For example "" gives 500, "x"
                                        // gives 0 and "250" gives 250.
                                        var buffer = 500;
                                        if (!string.IsNullOrEmpty(jsonRefComponet["buffer"].ToString()))
                                        {
                                            int.TryParse(jsonRefComponet["buffer"].ToString(), out buffer);
                                        }

                                        ipcamera.buffer = buffer;
                                    }
                                }
                                component = ipcamera;
                            }
                        }
                        break;
                    case "ipcameraimage":
                        {
                            {
                                SceneGraph.IPCameraImage ipcameraimage = new SceneGraph.IPCameraImage(m_scene);
                                ipcameraimage.Init();
                                if (jsonRefComponet.ContainsKey("gui/imagepath"))
                                {
                                    // The image path is copied with the raw object's ToString,
                                    // with no check.
                                    ipcameraimage.url = jsonRefComponet["gui/imagepath"].ToString();
                                }
                                component = ipcameraimage;
                            }
                        }
                        break;
                    case "web":
                        {
                            {
                                SceneGraph.Web web = new SceneGraph.Web(m_scene);
                                web.Init();
                                component = web;
                            }
                        }
                        break;
                    case "dynamicwebpage":
                        {
                            {
                                // Up to three links are added, in the order link1, link2, link3. A
                                // missing key is skipped, so urls may hold zero to three entries
                                // and the positions shift: with only link1 and link3, link3 ends
                                // up at index 1. Empty strings are still added.
                                SceneGraph.DynamicWebPage dynamicwebpage = new SceneGraph.DynamicWebPage(m_scene);
                                dynamicwebpage.Init();
                                if (jsonRefComponet.ContainsKey("gui/link1"))
                                {
                                    dynamicwebpage.urls.Add(jsonRefComponet["gui/link1"].ToString());
                                }
                                if (jsonRefComponet.ContainsKey("gui/link2"))
                                {
                                    dynamicwebpage.urls.Add(jsonRefComponet["gui/link2"].ToString());
                                }
                                if (jsonRefComponet.ContainsKey("gui/link3"))
                                {
                                    dynamicwebpage.urls.Add(jsonRefComponet["gui/link3"].ToString());
                                }
                                if (jsonRefComponet.ContainsKey("gui/forcereload"))
                                {
                                    bool newValue = false;
                                    // A value that does not parse as a boolean turns forced reload
                                    // off. An absent key leaves the Init value.
                                    if (Boolean.TryParse(jsonRefComponet["gui/forcereload"].ToString(), out newValue))
                                    {
                                        dynamicwebpage.forceReload = newValue;
                                    }
                                    else
                                    {
                                        dynamicwebpage.forceReload = false;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/reloadtime"))
                                {
                                    int newValue = -1;
                                    // TryParse overwrites the -1 start value. A value that does
                                    // not parse as an integer becomes 5, "30" gives 30, and an
                                    // absent key leaves the Init value.
                                    if (Int32.TryParse(jsonRefComponet["gui/reloadtime"].ToString(), out newValue))
                                    {
                                        dynamicwebpage.reloadTime = newValue;
                                    }
                                    else
                                    {
                                        dynamicwebpage.reloadTime = 5;
                                    }
                                }

                                component = dynamicwebpage;
                            }
                        }
                        break;
                    case "rgb-light":
                        {
                            {
                                // An RGB light may link a switch for its power and may switch to
                                // HSL colors.
                                SceneGraph.RGBLight rgbLight = new SceneGraph.RGBLight(m_scene);
                                rgbLight.Init();
                                // Set before the linked lookups, so a failure in them still
                                // returns this light, though without any later settings such as
                                // hsb.
                                component = rgbLight;

                                if (jsonRefComponet.ContainsKey("gui/switch"))
                                {
                                    // gui/switch must parse as a UInt32. For example "42" is
                                    // looked up, while "none" or "abc" fails TryParse and leaves
                                    // virtualPower untouched.
                                    var switchUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/switch"]);

                                    UInt32 switchUIntUId = 0;

                                    if (UInt32.TryParse(switchUId, out switchUIntUId))
                                    {
                                        // Resolved with the without-duplicates variant, then the
                                        // switch is registered under its own reference. A UId that
                                        // resolves to another type gives null from the cast,
                                        // reading reference then throws, and the light is returned
                                        // as it stands.
                                        SceneGraph.Switch switchComp = this.parse_global_component_without_duplicates(switchUIntUId.ToString()) as SceneGraph.Switch;
                                        rgbLight.virtualPower = switchComp;
                                        this.scene_update_component_reference(rgbLight.virtualPower.reference, rgbLight.virtualPower);
                                    }
                                }

                                if (jsonRefComponet.ContainsKey("gui/hsb") && Boolean.TryParse(jsonRefComponet["gui/hsb"].ToString(), out bool HsbEnabled))
                                {
                                    rgbLight.UseHSL = HsbEnabled;
                                }
                            }
                        }
                        break;
                    case "huelight":
                        {
                            {
                                // A HUE light may link a power switch, an intensity slider and an
                                // RGB color component, and may set its light type.
                                SceneGraph.HUELight huelight = new SceneGraph.HUELight(m_scene);
                                huelight.Init();
                                component = huelight;
                                // Each of the three links is followed only when its value parses
                                // as a UInt32, and each uses parse_global_component, unlike
                                // rgb-light. The string as read is what gets looked up, so "007"
                                // is looked up as "007", not as 7.
                                if (jsonRefComponet.ContainsKey("gui/switch"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/switch"]);

                                    UInt32 outUInt = 0;

                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        huelight.virtualPower = parse_global_component(componentUId) as SceneGraph.Switch;
                                        this.scene_update_component_reference(huelight.virtualPower.reference, huelight.virtualPower);
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/intensity"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/intensity"]);

                                    UInt32 outUInt = 0;

                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        // The intensity link must resolve to a Slider. Otherwise
                                        // the cast gives null and reading reference throws;
                                        // component is already set, so the light is returned
                                        // without the later links.
                                        huelight.intensity = parse_global_component(componentUId) as SceneGraph.Slider;
                                        this.scene_update_component_reference(huelight.intensity.reference, huelight.intensity);
                                    }
                                }

                                if (jsonRefComponet.ContainsKey("gui/rgb"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/rgb"]);

                                    UInt32 outUInt = 0;

                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        // The color link must resolve to an RGBLight, so one RGB
                                        // light entry can serve as the color part of a HUE light.
                                        huelight.color = parse_global_component(componentUId) as SceneGraph.RGBLight;
                                        this.scene_update_component_reference(huelight.color.reference, huelight.color);
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/lighttype"))
                                {
                                    // Matching ignores case: rgb gives RGB, white gives White, and
                                    // any other value gives Unknown. An absent key keeps the Init
                                    // light type.
                                    switch (syvelinJson.GetValueAsString(jsonRefComponet["gui/lighttype"]).ToLower())
                                    {
                                        case "rgb":
                                            huelight.lightType = HUELightType.RGB;
                                            break;
                                        case "white":
                                            huelight.lightType = HUELightType.White;
                                            break;
                                        default:
                                            huelight.lightType = HUELightType.Unknown;
                                            break;
                                    }
                                }


                            }
                        }
                        break;
                    case "huegroup":
                        {
                            {
                                // A HUE group links the same three components as a HUE light, in
                                // the same way, but has no light type.
                                SceneGraph.HUEGroup huegroup = new SceneGraph.HUEGroup(m_scene);
                                huegroup.Init();
                                component = huegroup;
                                if (jsonRefComponet.ContainsKey("gui/switch"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/switch"]);

                                    UInt32 outUInt = 0;

                                    // Only values that parse as a UInt32 are followed. For example
                                    // "none" leaves virtualPower unset.
                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        huegroup.virtualPower = parse_global_component(componentUId) as SceneGraph.Switch;
                                        this.scene_update_component_reference(huegroup.virtualPower.reference, huegroup.virtualPower);
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/intensity"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/intensity"]);

                                    UInt32 outUInt = 0;

                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        huegroup.intensity = parse_global_component(componentUId) as SceneGraph.Slider;
                                        this.scene_update_component_reference(huegroup.intensity.reference, huegroup.intensity);
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/rgb"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/rgb"]);

                                    UInt32 outUInt = 0;

                                    if (UInt32.TryParse(componentUId, out outUInt))
                                    {
                                        huegroup.color = parse_global_component(componentUId) as SceneGraph.RGBLight;
                                        this.scene_update_component_reference(huegroup.color.reference, huegroup.color);
                                    }
                                }

                            }
                        }
                        break;
                    case "custom_widget":
                        {
                            {
                                // A custom widget reads a size and two optional links. Each step
                                // has its own try, so a failure in one does not stop the next.
                                SceneGraph.CustomWidget customwidget = new SceneGraph.CustomWidget(m_scene);
                                customwidget.Init();

                                try
                                {

                                    // Width and height are parsed as floats in the current culture
                                    // and truncated toward zero. For example "120.9" gives 120 and
                                    // "-3.5" gives -3. A missing or unparsable value keeps the
                                    // Init size.
                                    if (jsonRefComponet.ContainsKey("gui/width") && float.TryParse(jsonRefComponet["gui/width"].ToString(), out float width))
                                    {
                                        customwidget.width = (int)width;
                                    }
                                }
                                catch
                                {
                                    customwidget.width = 0;
                                }

                                try
                                {

                                    if (jsonRefComponet.ContainsKey("gui/height") && float.TryParse(jsonRefComponet["gui/height"].ToString(), out float height))
                                    {
                                        customwidget.heigth = (int)height;
                                    }
                                }
                                catch
                                {
                                    customwidget.width = 0;
                                }


                                try
                                {

                                    // The click link must be a UInt32 UId, and it is kept only
                                    // when it resolves to a Pulse. Any other type leaves userClick
                                    // null and skips the registration.
                                    if (jsonRefComponet.ContainsKey("logic_data/click"))
                                    {
                                        var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["logic_data/click"]);

                                        UInt32 outUInt = 0;

                                        if (UInt32.TryParse(componentUId, out outUInt))
                                        {
                                            customwidget.userClick = parse_global_component(componentUId) as SceneGraph.Pulse;
                                            if (customwidget.userClick != null)
                                            {
                                                this.scene_update_component_reference(customwidget.userClick.reference, customwidget.userClick);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                    customwidget.userClick = null;
                                }

                                try
                                {
                                    // The map-template link follows the same rule: it must be a
                                    // UInt32 UId, it is kept only as a MapTemplate, and a failure
                                    // sets it to null.
                                    if (jsonRefComponet.ContainsKey("logic_data/maptemplate"))
                                    {
                                        var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["logic_data/maptemplate"]);

                                        UInt32 outUInt = 0;

                                        if (UInt32.TryParse(componentUId, out outUInt))
                                        {
                                            customwidget.mapTemplateClick = parse_global_component(componentUId) as SceneGraph.MapTemplate;
                                            if (customwidget.mapTemplateClick != null)
                                            {
                                                this.scene_update_component_reference(customwidget.mapTemplateClick.reference, customwidget.mapTemplateClick);
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    customwidget.mapTemplateClick = null;
                                }


                                component = customwidget;
                            }
                            break;
                        }
                    case "maptemplate":
                        {
                            {
                                // A map template describes a canvas of positioned parts: existing
                                // components, labels, images and one container. It can also name a
                                // component to show.
                                SceneGraph.MapTemplate customwidget = new SceneGraph.MapTemplate(m_scene);
                                customwidget.Init();
                                // The whole template parse sits in one try whose catch does
                                // nothing. A throw in any entry, such as an array element that is
                                // not an object, ends the loop and skips the Components
                                // assignment, so the widget keeps the Components it had after
                                // Init. Color parsing has its own catches, and its errors do not
                                // reach this one.
                                try
                                {
                                    if (jsonRefComponet.ContainsKey("gui/templateData"))
                                    {
                                        // templateData must be a dictionary. Any other value makes
                                        // the cast give null, and the template is left empty
                                        // without error.
                                        var templateData = jsonRefComponet["gui/templateData"] as Dictionary<string, object>;
                                        if (templateData != null)
                                        {
                                            if (templateData.ContainsKey("components"))
                                            {
                                                var templateComponents = templateData["components"] as List<object>;
                                                if (templateComponents != null)
                                                {
                                                    // The parts are collected in template order and
                                                    // assigned in one step at the end, so the widget
                                                    // never holds a half-built list.
                                                    List<Base> newComponents = new List<Base>();
                                                    foreach (Dictionary<string, object> templateComponent in templateComponents)
                                                    {
                                                        // Entries with no type, an empty type or none are
                                                        // skipped. container, image and label are drawn from
                                                        // the template itself; every other type refers to an
                                                        // existing scene component through component_id.
                                                        if (templateComponent.ContainsKey("type") && !string.IsNullOrEmpty(templateComponent["type"].ToString()) && templateComponent["type"].ToString() != "none")
                                                        {
                                                            if (templateComponent["type"].ToString() != "container" && templateComponent["type"].ToString() != "image" && templateComponent["type"].ToString() != "label")
                                                            {
                                                                // component_id is required for these entries. An
                                                                // empty id, or the text null, skips the entry.
                                                                var templateComponentId = syvelinJson.GetValueAsString(templateComponent["component_id"]);
                                                                if (!string.IsNullOrEmpty(templateComponentId) && templateComponentId != "null")
                                                                {
                                                                    var comp = parse_global_component(templateComponentId);
                                                                    if (comp != null)
                                                                    {
                                                                        // Registered even if the entry lacks coordinates and
                                                                        // is never added to newComponents below.
                                                                        this.scene_update_component_reference(comp.reference, comp);
                                                                    }
                                                                    if (comp != null && comp.eType == SceneGraph.EType.Info)
                                                                    {

                                                                        if (templateComponent.ContainsKey("custom"))
                                                                        {

                                                                            // custom is expected to be an object. A null result
                                                                            // from the cast makes ContainsKey throw outside the
                                                                            // color try, and that throw reaches the
                                                                            // template-wide catch.
                                                                            var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                            if (custom.ContainsKey("font_size"))
                                                                            {
                                                                                float fontSize = 0.0f;
                                                                                if (float.TryParse(custom["font_size"].ToString(), out fontSize))
                                                                                {
                                                                                    // The font size becomes a scale factor through
                                                                                    // calculateCharSize, which also receives the
                                                                                    // component type. A size that does not parse leaves
                                                                                    // scaleFactor unchanged.
                                                                                    comp.scaleFactor = calculateCharSize(fontSize, comp.eType);
                                                                                }
                                                                            }
                                                                            if (custom.ContainsKey("font_color"))
                                                                            {
                                                                                try
                                                                                {
                                                                                    // font_color accepts rgba(r,g,b,a), with a from 0 to
                                                                                    // 1, or a hex string containing #. Any other text
                                                                                    // leaves the icon color unchanged, and any parse
                                                                                    // error is swallowed by the empty catch below.
                                                                                    var fontColor = custom["font_color"].ToString();

                                                                                    if (!string.IsNullOrEmpty(fontColor))
                                                                                    {

                                                                                        if (fontColor.Contains("rgba"))
                                                                                        {
                                                                                            fontColor = fontColor.Replace("rgba(", "");
                                                                                            fontColor = fontColor.Replace(")", "");
                                                                                            // After the wrapper is stripped, "rgba(255,0,0,0.5)"
                                                                                            // splits into 255, 0, 0 and 0.5. Alpha becomes
                                                                                            // Convert.ToByte(127.5), which rounds to 128. Spaces
                                                                                            // after the commas are accepted by Byte.Parse and
                                                                                            // float.Parse, and the alpha part is parsed in the
                                                                                            // current culture.
                                                                                            var parts = fontColor.Split(new char[] { ',' });

                                                                                            // The color is stored on the first icon, so an icon
                                                                                            // is created when the list is empty.
                                                                                            if (comp.icons.Count == 0)
                                                                                            {
                                                                                                comp.icons = new List<Icon>() { new Icon() };
                                                                                            }
                                                                                            comp.icons[0].enableColors = true;
                                                                                            comp.icons[0].color = new ColorByte() { a = Convert.ToByte(float.Parse(parts[3]) * 255), r = Byte.Parse(parts[0]), g = Byte.Parse(parts[1]), b = Byte.Parse(parts[2]) };
                                                                                        }
                                                                                        else if (fontColor.Contains("#"))
                                                                                        {
                                                                                            if(fontColor.IndexOf('#') != -1)
                                                                                            {
                                                                                                fontColor = fontColor.Replace("#", "");
                                                                                            }
                                                                                            
                                                                                            if (comp.icons.Count == 0)
                                                                                            {
                                                                                                comp.icons = new List<Icon>() { new Icon() };
                                                                                            }
                                                                                            comp.icons[0].enableColors = true;
                                                                                            // Only the first six hex digits are read, and alpha
                                                                                            // is fixed at 255. For example "#336699" gives r 51,
                                                                                            // g 102, b 153.
                                                                                            comp.icons[0].color = new ColorByte() { a = 255, r = Byte.Parse(fontColor.Substring(0, 2), NumberStyles.HexNumber), g = Byte.Parse(fontColor.Substring(2, 2), NumberStyles.HexNumber), b = Byte.Parse(fontColor.Substring(4, 2), NumberStyles.HexNumber) };

                                                                                        }
                                                                                    }

                                                                                }
                                                                                catch
                                                                                {

                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (comp != null && comp.eType == SceneGraph.EType.InfoText)
                                                                    {
                                                                        // InfoText components take only the font size from
                                                                        // custom. font_color is not applied to them.
                                                                        if (templateComponent.ContainsKey("custom"))
                                                                        {

                                                                            var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                            if (custom.ContainsKey("font_size"))
                                                                            {
                                                                                float fontSize = 0.0f;
                                                                                if (float.TryParse(custom["font_size"].ToString(), out fontSize))
                                                                                {
                                                                                    comp.scaleFactor = calculateCharSize(fontSize, comp.eType);
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // A resolved component is added only when the entry
                                                                    // has x, y, height and width. Without them it is
                                                                    // still registered, but it is not part of the
                                                                    // template.
                                                                    if (comp != null && templateComponent.ContainsKey("x") && templateComponent.ContainsKey("y") && templateComponent.ContainsKey("height") && templateComponent.ContainsKey("width"))
                                                                    {
                                                                        // Coordinates are parsed as floats in the current
                                                                        // culture and truncated, so x "10.7" gives 10.
                                                                        comp.position = new PositionPx() { x = (int)float.Parse(templateComponent["x"].ToString()), y = (int)float.Parse(templateComponent["y"].ToString()) };

                                                                        if (comp.eType == SceneGraph.EType.Info && templateComponent.ContainsKey("custom"))
                                                                        {
                                                                            var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                            float fontSize = 0.0f;
                                                                            // For Info the position is shifted only when
                                                                            // font_size is present and parses.
                                                                            if (custom.ContainsKey("font_size") && float.TryParse(custom["font_size"].ToString(), out fontSize))
                                                                            {
                                                                                // Both axes are shifted by the offsets that
                                                                                // calculateCharOffsetW and calculateCharOffsetH give
                                                                                // for this size. For example x 100 with a width
                                                                                // offset of 6 is stored as 94.
                                                                                comp.position = new PositionPx() { x = (int)float.Parse(templateComponent["x"].ToString()) - calculateCharOffsetW(fontSize, comp.eType), y = (int)float.Parse(templateComponent["y"].ToString()) - calculateCharOffsetH(fontSize, comp.eType) };
                                                                            }
                                                                        }

                                                                        // Size is stored on the first icon, so one is
                                                                        // created when the component has none.
                                                                        if (comp.icons == null || comp.icons.Count == 0)
                                                                        {
                                                                            comp.icons = new List<Icon>();
                                                                            comp.icons.Add(new Icon());
                                                                        }
                                                                        // height and width are truncated floats, just like
                                                                        // the position, so "48.5" gives 48.
                                                                        comp.icons[0].size = new SizePx() { h = (int)float.Parse(templateComponent["height"].ToString()), w = (int)float.Parse(templateComponent["width"].ToString()) };

                                                                        try
                                                                        {
                                                                            if (templateComponent.ContainsKey("custom"))
                                                                            {
                                                                                var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                                if (custom != null)
                                                                                {
                                                                                    if (custom.ContainsKey("viewmode"))
                                                                                    {
                                                                                        // viewmode is an integer cast straight to
                                                                                        // EComponentGuiViewMode. Non-numeric text leaves
                                                                                        // viewMode unchanged, and any integer is stored as
                                                                                        // it is, since an enum cast does not check for a
                                                                                        // named member.
                                                                                        string uintViewMode = custom["viewmode"].ToString();
                                                                                        if (!string.IsNullOrEmpty(uintViewMode) )
                                                                                        {
                                                                                            Int32 intViewMode = 0;
                                                                                            if(Int32.TryParse(uintViewMode, out intViewMode))
                                                                                            {
                                                                                                comp.viewMode = (EComponentGuiViewMode)intViewMode;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                // This lookup sits outside the null check above.
                                                                                // When custom is not an object it throws, and the
                                                                                // catch sets viewMode to Classic.
                                                                                if (custom.ContainsKey("circle_icon"))
                                                                                {
                                                                                    if(bool.TryParse(custom["circle_icon"].ToString(), out bool enableCircle))
                                                                                    {
                                                                                        // The parsed circle_icon value is stored inverted in
                                                                                        // disableCircle.
                                                                                        comp.disableCircle = !enableCircle;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                            // Any failure in the viewmode or circle_icon steps
                                                                            // ends with Classic, even when a view mode had
                                                                            // already been read.
                                                                            comp.viewMode = EComponentGuiViewMode.Classic;
                                                                        }

                                                                        newComponents.Add(comp);
                                                                    }
                                                                }
                                                            }
                                                            else if (templateComponent["type"].ToString() == "label" && templateComponent.ContainsKey("name"))
                                                            {

                                                                // A label entry needs a name, and it creates a fresh
                                                                // Label instead of looking one up in the scene. It
                                                                // is added only when x, y, height and width are
                                                                // present.
                                                                var label = new SceneGraph.Label(m_scene);
                                                                label.Init();
                                                                label.name = templateComponent["name"].ToString();
                                                                if (label != null && templateComponent.ContainsKey("x") && templateComponent.ContainsKey("y") && templateComponent.ContainsKey("height") && templateComponent.ContainsKey("width"))
                                                                {
                                                                    label.position = new PositionPx() { x = (int)float.Parse(templateComponent["x"].ToString()), y = (int)float.Parse(templateComponent["y"].ToString()) };

                                                                    if (label.icons == null || label.icons.Count == 0)
                                                                    {
                                                                        label.icons = new List<Icon>();
                                                                        label.icons.Add(new Icon());
                                                                    }

                                                                    label.icons[0].size = new SizePx() { h = (int)float.Parse(templateComponent["height"].ToString()), w = (int)float.Parse(templateComponent["width"].ToString()) };

                                                                    if (templateComponent.ContainsKey("custom"))
                                                                    {
                                                                        var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                        if (custom != null)
                                                                        {
                                                                            if (custom.ContainsKey("font_size"))
                                                                            {
                                                                                float fontSize = 0.0f;
                                                                                if (float.TryParse(custom["font_size"].ToString(), out fontSize))
                                                                                {
                                                                                    // A label keeps its x and moves only up, by the
                                                                                    // height offset. An Info shifts on both axes.
                                                                                    label.scaleFactor = calculateCharSize(fontSize, label.eType);
                                                                                    label.position = new PositionPx() { x = label.position.x, y = label.position.y - calculateCharOffsetH(fontSize, label.eType) };
                                                                                }
                                                                            }
                                                                            // Label font colors follow the same rgba and hex
                                                                            // rules as Info colors, and errors are swallowed in
                                                                            // the same way.
                                                                            if (custom.ContainsKey("font_color"))
                                                                            {
                                                                                try
                                                                                {
                                                                                    var fontColor = custom["font_color"].ToString();

                                                                                    if (!string.IsNullOrEmpty(fontColor))
                                                                                    {

                                                                                        if (fontColor.Contains("rgba"))
                                                                                        {
                                                                                            fontColor = fontColor.Replace("rgba(", "");
                                                                                            fontColor = fontColor.Replace(")", "");
                                                                                            var parts = fontColor.Split(new char[] { ',' });

                                                                                            if (label.icons.Count == 0)
                                                                                            {
                                                                                                label.icons = new List<Icon>() { new Icon() };
                                                                                            }
                                                                                            label.icons[0].enableColors = true;
                                                                                            label.icons[0].color = new ColorByte() { a = Convert.ToByte(float.Parse(parts[3]) * 255), r = Byte.Parse(parts[0]), g = Byte.Parse(parts[1]), b = Byte.Parse(parts[2]) };
                                                                                        }
                                                                                        else if (fontColor.Contains("#"))
                                                                                        {
                                                                                            if(fontColor.IndexOf('#') != -1)
                                                                                            {
                                                                                                fontColor = fontColor.Replace("#", "");
                                                                                            }
                                                                                            
                                                                                            if (label.icons.Count == 0)
                                                                                            {
                                                                                                label.icons = new List<Icon>() { new Icon() };
                                                                                            }
                                                                                            label.icons[0].enableColors = true;
                                                                                            label.icons[0].color = new ColorByte() { a = 255, r = Byte.Parse(fontColor.Substring(0, 2), NumberStyles.HexNumber), g = Byte.Parse(fontColor.Substring(2, 2), NumberStyles.HexNumber), b = Byte.Parse(fontColor.Substring(4, 2), NumberStyles.HexNumber) };

                                                                                        }
                                                                                    }

                                                                                }
                                                                                catch
                                                                                {

                                                                                }
                                                                            }
                                                                        }

                                                                    }


                                                                    newComponents.Add(label);
                                                                }
                                                            }
                                                            else if (templateComponent["type"].ToString() == "image")
                                                            {
                                                                // image must be an object with path, height and
                                                                // width keys, and all three are read by indexer.
                                                                var json_image = syvelinJson.GetNode(templateComponent["image"]);

                                                                if (json_image != null)
                                                                {
                                                                    var image64 = json_image["path"].ToString();

                                                                    try
                                                                    {
                                                                        // The path is split on commas and only the second
                                                                        // part is kept. For example
                                                                        // "data:image/png;base64,AAAA" keeps "AAAA". Without
                                                                        // a comma, index 1 is out of range, the empty catch
                                                                        // ignores that, and the whole path is used.
                                                                        image64 = image64.Split(new char[] { ',' })[1];
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    // The image node's own height and width only have to
                                                                    // be non-empty. The drawn size comes from the
                                                                    // entry's height and width below.
                                                                    var height = json_image["height"].ToString();
                                                                    var width = json_image["width"].ToString();

                                                                    if (!string.IsNullOrEmpty(image64) && !string.IsNullOrEmpty(height) && !string.IsNullOrEmpty(width))
                                                                    {
                                                                        if (templateComponent.ContainsKey("x") && templateComponent.ContainsKey("y") && templateComponent.ContainsKey("height") && templateComponent.ContainsKey("width"))
                                                                        {
                                                                            SceneGraph.Image image = new SceneGraph.Image(m_scene);
                                                                            image.Init();

                                                                            if (!string.IsNullOrEmpty(image64))
                                                                            {
                                                                                image.imageBase64 = image64;
                                                                            }

                                                                            // Position and icon size are truncated floats, as
                                                                            // for the other template parts.
                                                                            image.position = new PositionPx() { x = (int)float.Parse(templateComponent["x"].ToString()), y = (int)float.Parse(templateComponent["y"].ToString()) };
                                                                            if (image.icons == null || image.icons.Count == 0)
                                                                            {
                                                                                image.icons = new List<Icon>();
                                                                                image.icons.Add(new Icon());
                                                                            }

                                                                            image.icons[0].size = new SizePx() { h = (int)float.Parse(templateComponent["height"].ToString()), w = (int)float.Parse(templateComponent["width"].ToString()) };

                                                                            newComponents.Add(image);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (templateComponent["type"].ToString() == "container")
                                                            {
                                                                // The container sets the widget's own frame and
                                                                // colors instead of adding a part. When there are
                                                                // several container entries, the last one wins.
                                                                if (templateComponent != null)
                                                                {
                                                                    if (templateComponent.ContainsKey("x") && templateComponent.ContainsKey("y") && templateComponent.ContainsKey("height") && templateComponent.ContainsKey("width"))
                                                                    {

                                                                        // Size and position are set only when all four
                                                                        // coordinates are present.
                                                                        customwidget.ContainerSize = new SizePx() { h = (int)float.Parse(templateComponent["height"].ToString()), w = (int)float.Parse(templateComponent["width"].ToString()) };
                                                                        customwidget.ContainerPosition = new PositionPx() { x = (int)float.Parse(templateComponent["x"].ToString()), y = (int)float.Parse(templateComponent["y"].ToString()) };

                                                                        if (templateComponent.ContainsKey("custom"))
                                                                        {
                                                                            try
                                                                            {

                                                                                var custom = syvelinJson.GetNode(templateComponent["custom"]);


                                                                                if (custom != null)
                                                                                {

                                                                                    // Any value without rgba goes to the hex branch,
                                                                                    // with or without #. That branch reads an alpha pair
                                                                                    // unconditionally, so it needs eight digits:
                                                                                    // "#11223380" gives alpha 128, while a six-digit
                                                                                    // value throws at Substring(6, 2) and the catch
                                                                                    // leaves BackgroundColor unchanged.
                                                                                    if (custom.ContainsKey("bg_color"))
                                                                                    {
                                                                                        var colorvalue = custom["bg_color"].ToString();


                                                                                        if (colorvalue.Contains("rgba"))
                                                                                        {
                                                                                            colorvalue = colorvalue.Replace("rgba(", "");
                                                                                            colorvalue = colorvalue.Replace(")", "");
                                                                                            var parts = colorvalue.Split(new char[] { ',' });

                                                                                            // rgba alpha runs from 0 to 1 and is scaled to a
                                                                                            // byte. For example 0.25 gives
                                                                                            // Convert.ToByte(63.75), which is 64.
                                                                                            customwidget.BackgroundColor = new ColorByte() { a = Convert.ToByte(float.Parse(parts[3]) * 255), r = Byte.Parse(parts[0]), g = Byte.Parse(parts[1]), b = Byte.Parse(parts[2]) };

                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (colorvalue.IndexOf('#') != -1)
                                                                                            {
                                                                                                colorvalue = colorvalue.Replace("#", "");
                                                                                            }
                                                                                            Byte a = 0; ;
                                                                                            var r = Byte.Parse(colorvalue.Substring(0, 2), NumberStyles.HexNumber);
                                                                                            var g = Byte.Parse(colorvalue.Substring(2, 2), NumberStyles.HexNumber);
                                                                                            var b = Byte.Parse(colorvalue.Substring(4, 2), NumberStyles.HexNumber);
                                                                                            a = Byte.Parse(colorvalue.Substring(6, 2), NumberStyles.HexNumber);
                                                                                            customwidget.BackgroundColor = new ColorByte() { a = a, r = r, g = g, b = b };
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                            catch (Exception)
                                                                            {

                                                                            }
                                                                        }


                                                                    }
                                                                    // dash_color is read whenever custom is present,
                                                                    // even without coordinates. It is read by indexer,
                                                                    // so a custom object without it throws and the empty
                                                                    // catch skips the border color.
                                                                    if (templateComponent.ContainsKey("custom"))
                                                                    {
                                                                        try
                                                                        {
                                                                            var custom = templateComponent["custom"] as Dictionary<string, object>;
                                                                            if (custom != null)
                                                                            {

                                                                                var colorvalue = custom["dash_color"].ToString();

                                                                                if (!string.IsNullOrEmpty(colorvalue))
                                                                                {


                                                                                    // Unlike the background, hex border colors use only
                                                                                    // six digits and are always opaque. Text with
                                                                                    // neither rgba nor # is ignored.
                                                                                    if (colorvalue.Contains("rgba"))
                                                                                    {
                                                                                        colorvalue = colorvalue.Replace("rgba(", "");
                                                                                        colorvalue = colorvalue.Replace(")", "");
                                                                                        var parts = colorvalue.Split(new char[] { ',' });

                                                                                        customwidget.BorderColor = new ColorByte() { a = Convert.ToByte(float.Parse(parts[3]) * 255), r = Byte.Parse(parts[0]), g = Byte.Parse(parts[1]), b = Byte.Parse(parts[2]) };

                                                                                    }
                                                                                    else if (colorvalue.Contains("#"))
                                                                                    {
                                                                                        if(colorvalue.IndexOf('#') != -1)
                                                                                        {
                                                                                            colorvalue = colorvalue.Replace("#", "");
                                                                                        }
                                                                                        Byte a = 0; ;
                                                                                        var r = Byte.Parse(colorvalue.Substring(0, 2), NumberStyles.HexNumber);
                                                                                        var g = Byte.Parse(colorvalue.Substring(2, 2), NumberStyles.HexNumber);
                                                                                        var b = Byte.Parse(colorvalue.Substring(4, 2), NumberStyles.HexNumber);
                                                                                        a = 255;
                                                                                        customwidget.BorderColor = new ColorByte() { a = a, r = r, g = g, b = b };
                                                                                    }
                                                                                }


                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Replaces the widget's parts only when the whole
                                                    // loop finished without an exception.
                                                    customwidget.Components = newComponents;

                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                // gui/showtemplate names the component to display. An empty value,
                                // none, or the text null in any letter case leaves ShowComponent
                                // untouched.
                                if (jsonRefComponet.ContainsKey("gui/showtemplate"))
                                {
                                    var componentUId = syvelinJson.GetValueAsString(jsonRefComponet["gui/showtemplate"]);

                                    if (!string.IsNullOrEmpty(componentUId) && componentUId.ToLower() != "none" && componentUId.ToLower() != "null")
                                    {
                                        // The scene is searched by reference first. Only a UId not
                                        // yet in the scene is parsed, without duplicates, and then
                                        // registered.
                                        var comp = scene.GetComponentByReference(componentUId);

                                        if (comp == null)
                                        {
                                            comp = parse_global_component_without_duplicates(componentUId);
                                            if (comp != null)
                                            {
                                                this.scene_update_component_reference(comp.reference, comp);
                                            }
                                        }


                                        // Only a Pulse, an Image or a MapTemplate is accepted. Any
                                        // other type, or a failed lookup, clears ShowComponent.
                                        if (comp != null && (comp is SceneGraph.Pulse || comp is SceneGraph.Image || comp is SceneGraph.MapTemplate))
                                        {
                                            customwidget.ShowComponent = comp;
                                        }
                                        else
                                        {
                                            customwidget.ShowComponent = null;
                                        }
                                    }
                                }

                                component = customwidget;
                            }
                            break;
                        }
                    case "pinpad":
                        {
                            {
                                // A pin pad may set a digit count and an Info to read its value
                                // from.
                                SceneGraph.PinPad pinpad = new SceneGraph.PinPad(m_scene);
                                pinpad.Init();

                                if (jsonRefComponet.ContainsKey("any/digits"))
                                {
                                    // A value that does not parse as an integer keeps the Init
                                    // digit count.
                                    if (int.TryParse(jsonRefComponet["any/digits"].ToString(), out int digits))
                                    {
                                        pinpad.Digits = digits;
                                    }
                                }

                                if (jsonRefComponet.ContainsKey("any/getfrom") && !string.IsNullOrEmpty(jsonRefComponet["any/getfrom"].ToString()) && jsonRefComponet["any/getfrom"].ToString().ToLower() != "none")
                                {
                                    // The raw object's ToString is passed as the UId here, not
                                    // GetValueAsString. A component that is not an Info gives null
                                    // and is not registered.
                                    pinpad.ValueFrom = parse_global_component(jsonRefComponet["any/getfrom"].ToString()) as SceneGraph.Info;
                                    if (pinpad.ValueFrom != null)
                                    {
                                        this.scene_update_component_reference(pinpad.ValueFrom.reference, pinpad.ValueFrom);
                                    }
                                }



                                component = pinpad;
                            }
                        }
                        break;
                    case "scenario":
                        {
                            {
                                // A scenario is marked as hardware or not, from its gateway and
                                // its ghost list.
                                SceneGraph.Scenario scenario = new SceneGraph.Scenario(m_scene);
                                scenario.Init();

                                // gateway is required, and it is compared with the literal below
                                // ignoring case.
                                var gateway = syvelinJson.GetValueAsString(jsonRefComponet["gateway"]);

                                var ghostproperties = (List<object>)null;

                                if (jsonRefComponet.ContainsKey("ghost"))
                                {
                                    ghostproperties = syvelinJson.GetArray(jsonRefComponet["ghost"]);
                                }
                                // isHardware is true only when the gateway is not the literal
                                // below and, if a ghost array exists, that array is empty. For
                                // example gateway "x" with ghost [] gives true, with ghost [1]
                                // gives false, and the literal gateway always gives false.
                                if (ghostproperties == null)
                                {
                                    scenario.isHardware = !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase);
                                }
                                else
                                {
                                    scenario.isHardware = (ghostproperties.Count == 0 && !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase));
                                }

                                component = scenario;
                            }
                        }
                        break;
                    case "remoteScenario":
                        {
                            {
                                // A remote scenario has no settings beyond Init.
                                SceneGraph.RemoteScenario remoteScenario = new SceneGraph.RemoteScenario(m_scene);
                                remoteScenario.Init();
                                component = remoteScenario;
                            }
                        }
                        break;
                    case "seeker":
                        {
                            {
                                SceneGraph.Seeker seeker = new SceneGraph.Seeker(m_scene);
                                seeker.Init();

                                //Next and previous must be fetch from json dynamocally
                                var componentsUId = syvelinJson.GetArray(jsonRefComponet["widget/components"]);
                                // Only the first two entries are used, as prev and next. With
                                // fewer than two, both stay as Init made them. widget/components
                                // is read by indexer, so the key must be present.
                                if (componentsUId != null && componentsUId.Count >= 2)
                                {
                                    seeker.prev.reference = syvelinJson.GetValueAsString(componentsUId[0]);
                                    seeker.next.reference = syvelinJson.GetValueAsString(componentsUId[1]);
                                    // Each reference is registered twice: once with the child
                                    // object and once with the seeker. Both objects are then tied
                                    // to the same reference.
                                    this.scene_update_component_reference(seeker.prev.reference, seeker.prev);
                                    this.scene_update_component_reference(seeker.next.reference, seeker.next);

                                    this.scene_update_component_reference(seeker.prev.reference, seeker);
                                    this.scene_update_component_reference(seeker.next.reference, seeker);
                                }

                                component = seeker;
                            }
                        }
                        break;
                    case "dimmer":
                        {
                            {
                                SceneGraph.Dimmer dimmer = new SceneGraph.Dimmer(m_scene);
                                dimmer.Init();
                                // The power link is followed only when it is present, not empty
                                // and not none. A result that is not a Switch leaves power null
                                // and skips the registration.
                                if (jsonRefComponet.ContainsKey("gui/switch") && !string.IsNullOrEmpty(jsonRefComponet["gui/switch"].ToString()) && jsonRefComponet["gui/switch"].ToString().ToLower() != "none")
                                {
                                    dimmer.power = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/switch"])) as SceneGraph.Switch;
                                    if (dimmer.power != null)
                                    {
                                        this.scene_update_component_reference(dimmer.power.reference, dimmer.power);
                                        // Like the seeker, the dimmer registers each linked
                                        // reference both for the child and for itself.
                                        this.scene_update_component_reference(dimmer.power.reference, dimmer);
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/slider") && !string.IsNullOrEmpty(jsonRefComponet["gui/slider"].ToString()) && jsonRefComponet["gui/slider"].ToString().ToLower() != "none")
                                {
                                    // The intensity slider follows the same rule, registering the
                                    // slider and the dimmer under the slider's reference.
                                    dimmer.intensity = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/slider"])) as SceneGraph.Slider;
                                    if (dimmer.intensity != null)
                                    {
                                        this.scene_update_component_reference(dimmer.intensity.reference, dimmer.intensity);
                                        this.scene_update_component_reference(dimmer.intensity.reference, dimmer);
                                    }
                                }



                                component = dimmer;
                            }
                        }
                        break;
                    case "favorites":
                        {
                            {
                                // Favorites has no settings beyond Init.
                                SceneGraph.Favorites favorites = new SceneGraph.Favorites(m_scene);
                                favorites.Init();

                                component = favorites;
                            }
                        }
                        break;
                    case "irrigation":
                        {
                            {
                                SceneGraph.Irrigation irrigation=null;
                                
                                    irrigation = new SceneGraph.Irrigation(m_scene);
                                    irrigation.Init();

                                    // The key here is lowercase gui/linkedcomponents, unlike the
                                    // gui/linkedComponents used by form and listview. The
                                    // array-or-string fallback is the same.
                                    if (jsonRefComponet.ContainsKey("gui/linkedcomponents"))
                                    {
                                        var nodes = syvelinJson.GetArray(jsonRefComponet["gui/linkedcomponents"]);
                                        if (nodes == null)
                                        {
                                            var srcLinkedC = syvelinJson.GetValueAsString(jsonRefComponet["gui/linkedcomponents"]);

                                            if (!string.IsNullOrEmpty(srcLinkedC))
                                            {
                                                nodes = syvelinJson.ParseAsArray(srcLinkedC);
                                            }
                                        }
                                        if (nodes != null)
                                            for (int i = 0; i < nodes.Count; i++)
                                            {
                                                var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(nodes, i)["UId"]);

                                                // Only Switch components are kept, so zonesList can
                                                // be shorter than the array. There is no per-element
                                                // try here, so an element without a UId fails the
                                                // whole irrigation component.
                                                var comp = parse_global_component(reader) as SceneGraph.Switch;

                                                if (comp != null)
                                                {
                                                    irrigation.zonesList.Add(comp);
                                                }
                                            }
                                    }
                                    if (jsonRefComponet.ContainsKey("gui/timing"))
                                    {
                                        // Only seconds, in any letter case, selects seconds. Every
                                        // other value selects minutes, and an absent key keeps the
                                        // Init timing.
                                        var timing = jsonRefComponet["gui/timing"].ToString().ToLower();
                                        if (timing == "seconds")
                                        {
                                            irrigation.timingType = EIrrigationTimingType.Seconds;
                                        }
                                        else
                                        {
                                            irrigation.timingType = EIrrigationTimingType.Minutes;
                                        }

                                    }

                                    component = irrigation;
                                
                              

                            }
                        }
                        break;
                    case "navigationpad":
                        {
                            {
                                // A navigation pad maps fifteen named slots to components, and may
                                // set a repeat time.
                                SceneGraph.NavigationPad navigationPad = new SceneGraph.NavigationPad(m_scene);
                                navigationPad.Init();

                                // gui/repeattime is required and divided by ten, so "5" gives 0.5.
                                // When the parse fails, repeatTime keeps its Init value; the -1
                                // start value is always overwritten by TryParse.
                                float repeatTime = -1.0f;
                                if (float.TryParse(syvelinJson.GetValueAsString(jsonRefComponet["gui/repeattime"]), out repeatTime))
                                {
                                    navigationPad.repeatTime = repeatTime / 10.0f;
                                }

                                // Present keys fill the matching slot, and absent keys leave that
                                // slot as Init set it.
                                string[] keys = { "gui/up", "gui/down", "gui/left", "gui/right", "gui/ok",
                                 "gui/f1", "gui/f2", "gui/f3", "gui/f4", "gui/preset1",
                                 "gui/preset2", "gui/preset3", "gui/preset4", "gui/preset5", "gui/preset6"
                                };

                                for (int i = 0; i < keys.Length; i++)
                                {

                                    if (jsonRefComponet != null && jsonRefComponet.ContainsKey(keys[i]))
                                    {
                                        // The slot value is read before the key is matched. A
                                        // value that resolves to no component leaves the slot
                                        // null, because of the ?. call.
                                        var cid = syvelinJson.GetValueAsString(jsonRefComponet[keys[i]]);

                                        switch (keys[i])
                                        {
                                            case "gui/up":
                                                // "none", in any case, clears the slot. Any other
                                                // UId is resolved and adopted by the pad when it
                                                // resolves to a component.
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Up = parse_global_component(cid);
                                                    navigationPad.Up?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Up = null;
                                                }
                                                break;
                                            // The down, left, right and ok slots follow the same
                                            // rule as up.
                                            case "gui/down":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Down = parse_global_component(cid);
                                                    navigationPad.Down?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Down = null;
                                                }
                                                break;
                                            case "gui/left":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Left = parse_global_component(cid);
                                                    navigationPad.Left?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Left = null;
                                                }
                                                break;
                                            case "gui/right":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Right = parse_global_component(cid);
                                                    navigationPad.Right?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Right = null;
                                                }
                                                break;
                                            case "gui/ok":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Ok = parse_global_component(cid);
                                                    navigationPad.Ok?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Ok = null;
                                                }
                                                break;
                                            // The four function slots follow the same rule: the
                                            // text none clears the slot, and any other value is
                                            // looked up and parented.
                                            case "gui/f1":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.F1 = parse_global_component(cid);
                                                    navigationPad.F1?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.F1 = null;
                                                }
                                                break;
                                            case "gui/f2":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.F2 = parse_global_component(cid);
                                                    navigationPad.F2?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.F2 = null;
                                                }
                                                break;
                                            case "gui/f3":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.F3 = parse_global_component(cid);
                                                    navigationPad.F3?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.F3 = null;
                                                }
                                                break;
                                            case "gui/f4":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.F4 = parse_global_component(cid);
                                                    navigationPad.F4?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.F4 = null;
                                                }
                                                break;
                                            // The six preset slots follow the same rule as the
                                            // other slots.
                                            case "gui/preset1":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset1 = parse_global_component(cid);
                                                    navigationPad.Preset1?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset1 = null;
                                                }
                                                break;
                                            case "gui/preset2":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset2 = parse_global_component(cid);
                                                    navigationPad.Preset2?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset2 = null;
                                                }
                                                break;
                                            case "gui/preset3":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset3 = parse_global_component(cid);
                                                    navigationPad.Preset3?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset3 = null;
                                                }
                                                break;
                                            case "gui/preset4":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset4 = parse_global_component(cid);
                                                    navigationPad.Preset4?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset4 = null;
                                                }
                                                break;
                                            case "gui/preset5":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset5 = parse_global_component(cid);
                                                    navigationPad.Preset5?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset5 = null;
                                                }
                                                break;
                                            case "gui/preset6":
                                                if (cid.ToLower() != "none")
                                                {
                                                    navigationPad.Preset6 = parse_global_component(cid);
                                                    navigationPad.Preset6?.SetParent(navigationPad);
                                                }
                                                else
                                                {
                                                    navigationPad.Preset6 = null;
                                                }
                                                break;
                                        }

                                    }
                                }

                                component = navigationPad;
                            }
                        }
                        break;
                    case "remotecontrol":
                        {
                            {
                                // A remote control lists multimedia devices taken from
                                // gui/rc_components.
                                SceneGraph.RemoteControl remoteControl = new SceneGraph.RemoteControl(m_scene);
                                remoteControl.Init();
                                if (jsonRefComponet.ContainsKey("gui/rc_components"))
                                {
                                    var nodes = syvelinJson.GetArray(jsonRefComponet["gui/rc_components"]);
                                    if (nodes == null)
                                    {
                                        var srcLinkedC = syvelinJson.GetValueAsString(jsonRefComponet["gui/rc_components"]);

                                        if (!string.IsNullOrEmpty(srcLinkedC))
                                        {
                                            nodes = syvelinJson.ParseAsArray(srcLinkedC);
                                        }
                                    }
                                    if (nodes != null)
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(nodes, i)["UId"]);

                                            // A UId that does not resolve to a MultimediaDevice
                                            // still adds null. There is no per-element try, so an
                                            // element without a UId fails the whole remote
                                            // control.
                                            var comp = parse_global_component(reader) as SceneGraph.MultimediaDevice;

                                            remoteControl.multimediaDevice.Add(comp);
                                        }
                                }
                                component = remoteControl;
                            }
                        }
                        break;
                    case "listview":
                        {
                            {
                                // A list view may set a filter value and linked components of any
                                // type.
                                SceneGraph.ListView listview = new SceneGraph.ListView(m_scene);
                                listview.Init();
                                if (jsonRefComponet.ContainsKey("gui/filtervalue"))
                                {
                                    listview.filterValue = syvelinJson.GetValueAsString(jsonRefComponet["gui/filtervalue"]);
                                }

                                if (jsonRefComponet.ContainsKey("gui/linkedComponents"))
                                {
                                    var nodes = syvelinJson.GetArray(jsonRefComponet["gui/linkedComponents"]);
                                    if (nodes == null)
                                    {
                                        var srcLinkedC = syvelinJson.GetValueAsString(jsonRefComponet["gui/linkedComponents"]);

                                        if (!string.IsNullOrEmpty(srcLinkedC))
                                        {
                                            nodes = syvelinJson.ParseAsArray(srcLinkedC);
                                        }
                                    }
                                    if (nodes != null)
                                        for (int i = 0; i < nodes.Count; i++)
                                        {
                                            var reader = syvelinJson.GetValueAsString(syvelinJson.GetNodeAt(nodes, i)["UId"]);

                                            var comp = parse_global_component(reader);

                                            // Every lookup result is handed to AddComponent, with
                                            // no type cast and no null check here.
                                            listview.AddComponent(comp);
                                        }
                                }

                                component = listview;
                            }
                        }
                        break;
                    case "clima":
                        {
                            {
                                // A clima entry groups up to thirteen optional links. A key is
                                // followed only when it is present and not none in any letter
                                // case. Each result is cast to the expected type, so a UId of
                                // another type leaves that field null.
                                SceneGraph.Clima clima = new SceneGraph.Clima(m_scene);
                                clima.Init();
                                if (jsonRefComponet.ContainsKey("gui/temperature") && syvelinJson.GetValueAsString(jsonRefComponet["gui/temperature"]).ToLower() != "none")
                                {
                                    // An empty value is not filtered, unlike in the dimmer case,
                                    // and is passed to parse_global_component as it is.
                                    clima.temperature = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/temperature"])) as SceneGraph.Info;
                                }
                                if (jsonRefComponet.ContainsKey("gui/thermostat") && syvelinJson.GetValueAsString(jsonRefComponet["gui/thermostat"]).ToLower() != "none")
                                {
                                    clima.setPoint = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/thermostat"])) as SceneGraph.Thermostat;
                                }
                                if (jsonRefComponet.ContainsKey("gui/mode") && syvelinJson.GetValueAsString(jsonRefComponet["gui/mode"]).ToLower() != "none")
                                {
                                    clima.mode = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/mode"])) as SceneGraph.Combo;
                                }
                                if (jsonRefComponet.ContainsKey("gui/fanspeed") && syvelinJson.GetValueAsString(jsonRefComponet["gui/fanspeed"]).ToLower() != "none")
                                {
                                    clima.fanSpeed = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/fanspeed"])) as SceneGraph.Combo;
                                }
                                if (jsonRefComponet.ContainsKey("gui/vvanepos") && syvelinJson.GetValueAsString(jsonRefComponet["gui/vvanepos"]).ToLower() != "none")
                                {
                                    clima.verticalVanePosition = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/vvanepos"])) as SceneGraph.Combo;
                                }
                                if (jsonRefComponet.ContainsKey("gui/hvanepos") && syvelinJson.GetValueAsString(jsonRefComponet["gui/hvanepos"]).ToLower() != "none")
                                {
                                    clima.horizontalVanePosition = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/hvanepos"])) as SceneGraph.Combo;
                                }
                                if (jsonRefComponet.ContainsKey("gui/season") && syvelinJson.GetValueAsString(jsonRefComponet["gui/season"]).ToLower() != "none")
                                {
                                    clima.season = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/season"])) as SceneGraph.Combo;
                                }
                                if (jsonRefComponet.ContainsKey("gui/timedthermostat") && syvelinJson.GetValueAsString(jsonRefComponet["gui/timedthermostat"]).ToLower() != "none")
                                {
                                    clima.timedThermostat = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/timedthermostat"])) as SceneGraph.TimedThermostat;
                                }
                                if (jsonRefComponet.ContainsKey("gui/workingstatus") && syvelinJson.GetValueAsString(jsonRefComponet["gui/workingstatus"]).ToLower() != "none")
                                {
                                    clima.workingStatus = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/workingstatus"])) as SceneGraph.Switch;
                                }
                                if (jsonRefComponet.ContainsKey("gui/workingspeed") && syvelinJson.GetValueAsString(jsonRefComponet["gui/workingspeed"]).ToLower() != "none")
                                {
                                    clima.workingSpeed = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/workingspeed"])) as SceneGraph.Info;
                                }
                                if (jsonRefComponet.ContainsKey("gui/onoff") && syvelinJson.GetValueAsString(jsonRefComponet["gui/onoff"]).ToLower() != "none")
                                {
                                    clima.onOffSwitch = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/onoff"])) as SceneGraph.Switch;
                                }
                                if (jsonRefComponet.ContainsKey("gui/on") && syvelinJson.GetValueAsString(jsonRefComponet["gui/on"]).ToLower() != "none")
                                {
                                    clima.powerOnScenario = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/on"])) as SceneGraph.Scenario;
                                }
                                if (jsonRefComponet.ContainsKey("gui/off") && syvelinJson.GetValueAsString(jsonRefComponet["gui/off"]).ToLower() != "none")
                                {
                                    clima.powerOffScenario = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/off"])) as SceneGraph.Scenario;
                                }


                                component = clima;
                            }
                        }
                        break;
                    case "multimediadevice":
                        {
                            {
                                // A multimedia device reads a hide-icon flag, a title and three
                                // linked parts: a navigator, a keypad and more.
                                SceneGraph.MultimediaDevice mediaDevice = new SceneGraph.MultimediaDevice(m_scene);
                                mediaDevice.Init();
                                try
                                {
                                    // Only this flag is guarded, so a missing gui/hideicon gives
                                    // false. gui/title, gui/main, gui/key and gui/more are read by
                                    // indexer, so a missing key fails the whole device.
                                    if (syvelinJson.GetValueAsString(jsonRefComponet["gui/hideicon"]).ToLower() == Boolean.TrueString.ToLower())
                                    {
                                        mediaDevice.hideIcon = true;
                                    }
                                    else
                                    {
                                        mediaDevice.hideIcon = false;
                                    }
                                }
                                catch (Exception)
                                {
                                    mediaDevice.hideIcon = false;
                                }
                                mediaDevice.title = syvelinJson.GetValueAsString(jsonRefComponet["gui/title"]);


                                var Main = syvelinJson.GetValueAsString(jsonRefComponet["gui/main"]);
                                // The text none in any letter case clears the navigator. Any other
                                // value is looked up, kept only as a NavigationPad, and parented
                                // to this device.
                                if (Main.ToLower() != "none")
                                {
                                    mediaDevice.navigator = parse_global_component(Main) as NavigationPad;
                                    if (mediaDevice.navigator != null)
                                    {
                                        mediaDevice.navigator.SetParent(mediaDevice);
                                    }
                                }
                                else
                                {
                                    mediaDevice.navigator = null;
                                }

                                if (syvelinJson.GetValueAsString(jsonRefComponet["gui/key"]).ToLower() != "none")
                                {
                                    // The keypad link follows the same rule, and a result that is
                                    // not a KeyPad leaves keyPad null.
                                    mediaDevice.keyPad = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/key"])) as SceneGraph.KeyPad;
                                    if (mediaDevice.keyPad != null)
                                    {
                                        mediaDevice.keyPad.SetParent(mediaDevice);
                                    }
                                }
                                else
                                {
                                    mediaDevice.keyPad = null;
                                }

                                var more = syvelinJson.GetValueAsString(jsonRefComponet["gui/more"]);
                                if (more.ToLower() != "none")
                                {
                                    // more accepts any component type and is parented to the
                                    // device when it resolves.
                                    mediaDevice.more = parse_global_component(more);
                                    if (mediaDevice.more != null)
                                    {
                                        mediaDevice.more.SetParent(mediaDevice);
                                    }
                                }
                                else
                                {
                                    mediaDevice.more = null;
                                }
                                component = mediaDevice;
                            }
                        }
                        break;
                    case "keypad":
                        {
                            {
                                // A keypad fills twelve key slots from gui/K1 through gui/KB.
                                SceneGraph.KeyPad keyPad = new SceneGraph.KeyPad(m_scene);
                                keyPad.Init();
                                // The slots keep this fixed order, and Keys gets exactly one entry
                                // per slot, so index i of Keys always matches keys[i]. For example
                                // index 9 is KA and index 10 is K0.
                                string[] keys = { "gui/K1", "gui/K2", "gui/K3", "gui/K4", "gui/K5", "gui/K6", "gui/K7", "gui/K8", "gui/K9", "gui/KA", "gui/K0", "gui/KB" };

                                for (int i = 0; i < keys.Length; i++)
                                {
                                    var key = keys[i];
                                    try
                                    {
                                        // A missing key throws here, and the catch adds null, so
                                        // the slot count still holds.
                                        var srcKeyVal = syvelinJson.GetValueAsString(jsonRefComponet[key]);

                                        if (srcKeyVal.ToLower() != "none")
                                        {
                                            var newKey = parse_global_component(srcKeyVal);
                                            // SetParent runs before the type check, so a component
                                            // of another type is still parented to the keypad,
                                            // though its slot stores null. A null lookup result
                                            // throws here, and the catch adds null.
                                            newKey.SetParent(keyPad);

                                            if (newKey is SceneGraph.Scenario || newKey is SceneGraph.Pulse || newKey is SceneGraph.Switch)
                                            {
                                                keyPad.Keys.Add(newKey);
                                            }
                                            else
                                            {
                                                keyPad.Keys.Add(null);
                                            }
                                        }
                                        else
                                        {
                                            keyPad.Keys.Add(null);
                                        }


                                    }
                                    catch (Exception)
                                    {
                                        keyPad.Keys.Add(null);
                                    }

                                }

                                component = keyPad;
                            }
                        }
                        break;

                    case "bargraph":
                        {
                            {
                                // The BarGraph lives inside an UnderBar wrapper, and only the
                                // BarGraph is returned. The wrapper stays reachable only through
                                // the value-change callback attached below, and only when a data
                                // component resolves.
                                SceneGraph.UnderBar underbar = new SceneGraph.UnderBar();
                                underbar.item = new BarGraph(m_scene);
                                underbar.item.Init();

                                // gui/components is required. When it is not an array, its text is
                                // used as a single UId in the else branch below.
                                var nodes = syvelinJson.GetArray(jsonRefComponet["gui/components"]);

                                // An unparsable hide_text leaves HideText as Init set it.
                                if (jsonRefComponet.ContainsKey("gui/hide_text") && bool.TryParse(jsonRefComponet["gui/hide_text"].ToString(), out bool hiden))
                                {
                                    underbar.item.HideText = hiden;
                                }

                                if (nodes != null)
                                {


                                    if (nodes.Count >= 1)
                                    {
                                        var node = syvelinJson.GetNodeAt(nodes, 0);

                                        // Only the first node's "value" UId is used. A UId that is
                                        // not an Info gives null, and nothing is registered.
                                        underbar.item.data = parse_global_component(syvelinJson.GetValueAsString(node["value"])) as Info;

                                        if (underbar.item.data != null)
                                        {
                                            this.scene_update_component_reference(underbar.item.data.reference, underbar.item.data);

                                            underbar.item.data.onValueChangeCallback += new Base.PtrOnValueChangeCallback(underbar.RadarMapValueChangedSetpoint);
                                        }
                                    }
                                }
                                else
                                {
                                    // In the single-UId form the callback is
                                    // EventsHandlerValueChangedSensor, while the array form uses
                                    // RadarMapValueChangedSetpoint. An empty string links no data
                                    // component.
                                    string srcData = jsonRefComponet["gui/components"].ToString();

                                    if (!string.IsNullOrEmpty(srcData))
                                    {
                                        underbar.item.data = parse_global_component(srcData) as Info;

                                        if (underbar.item.data != null)
                                        {

                                            this.scene_update_component_reference(underbar.item.data.reference, underbar.item.data);

                                            underbar.item.data.onValueChangeCallback += new Base.PtrOnValueChangeCallback(underbar.EventsHandlerValueChangedSensor);

                                        }
                                    }
                                }



                                // The range bounds use the invariant culture. The bar count, mode
                                // and direction use int.Parse in the current culture. Any present
                                // value that fails to parse loses the whole bar graph.
                                if (jsonRefComponet.ContainsKey("gui/range-min"))
                                {
                                    underbar.item.min = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/range-min"]), CultureInfo.InvariantCulture);
                                }
                                if (jsonRefComponet.ContainsKey("gui/range-max"))
                                    underbar.item.max = float.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/range-max"]), CultureInfo.InvariantCulture);
                                if (jsonRefComponet.ContainsKey("gui/number-bars"))
                                    underbar.item.bars = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/number-bars"]));
                                if (jsonRefComponet.ContainsKey("gui/mode"))
                                    underbar.item.mode = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/mode"]));
                                if (jsonRefComponet.ContainsKey("gui/direction"))
                                    underbar.item.direction = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/direction"]));





                                //bargraph colors
                                if ((jsonRefComponet.ContainsKey("gui/color1")))
                                {
                                    // Trim removes # only at the ends of the string. For example
                                    // "#00FF0080" gives r 0, g 255, b 0, a 128, while "00FF00"
                                    // gives the same color at alpha 255. An empty value leaves
                                    // color1 unset.
                                    String value = jsonRefComponet["gui/color1"].ToString();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = value.Trim(new Char[] { '#' });

                                        underbar.item.color1 = new ColorByte();

                                        underbar.item.color1.r = Convert.ToByte(value.Substring(0, 2), 16);
                                        underbar.item.color1.g = Convert.ToByte(value.Substring(2, 2), 16);
                                        underbar.item.color1.b = Convert.ToByte(value.Substring(4, 2), 16);

                                        if (value.Length >= 8)
                                        {
                                            underbar.item.color1.a = Convert.ToByte(value.Substring(6, 2), 16);
                                        }
                                        else
                                        {
                                            underbar.item.color1.a = 255;
                                        }
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/color2"))
                                {
                                    // color2 uses the same hex rules as color1. A string shorter
                                    // than six characters throws, and the bar graph is lost.
                                    String value = jsonRefComponet["gui/color2"].ToString();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = value.Trim(new Char[] { '#' });

                                        underbar.item.color2 = new ColorByte();

                                        underbar.item.color2.r = Convert.ToByte(value.Substring(0, 2), 16);
                                        underbar.item.color2.g = Convert.ToByte(value.Substring(2, 2), 16);
                                        underbar.item.color2.b = Convert.ToByte(value.Substring(4, 2), 16);

                                        if (value.Length >= 8)
                                        {
                                            underbar.item.color2.a = Convert.ToByte(value.Substring(6, 2), 16);
                                        }
                                        else
                                        {
                                            underbar.item.color2.a = 255;
                                        }
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/color3"))
                                {
                                    // color3 follows the same rules. Each of the four colors is
                                    // optional and independent.
                                    String value = jsonRefComponet["gui/color3"].ToString();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = value.Trim(new Char[] { '#' });

                                        underbar.item.color3 = new ColorByte();

                                        underbar.item.color3.r = Convert.ToByte(value.Substring(0, 2), 16);
                                        underbar.item.color3.g = Convert.ToByte(value.Substring(2, 2), 16);
                                        underbar.item.color3.b = Convert.ToByte(value.Substring(4, 2), 16);

                                        if (value.Length >= 8)
                                        {
                                            underbar.item.color3.a = Convert.ToByte(value.Substring(6, 2), 16);
                                        }
                                        else
                                        {
                                            underbar.item.color3.a = 255;
                                        }
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/color4"))
                                {
                                    // color4 follows the same rules as the other three colors.
                                    String value = jsonRefComponet["gui/color4"].ToString();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = value.Trim(new Char[] { '#' });

                                        underbar.item.color4 = new ColorByte();

                                        underbar.item.color4.r = Convert.ToByte(value.Substring(0, 2), 16);
                                        underbar.item.color4.g = Convert.ToByte(value.Substring(2, 2), 16);
                                        underbar.item.color4.b = Convert.ToByte(value.Substring(4, 2), 16);

                                        if (value.Length >= 8)
                                        {
                                            underbar.item.color4.a = Convert.ToByte(value.Substring(6, 2), 16);
                                        }
                                        else
                                        {
                                            underbar.item.color4.a = 255;
                                        }
                                    }
                                }





                                // Only the inner BarGraph is returned to the caller, not the
                                // UnderBar wrapper.
                                component = underbar.item;
                            }
                        }
                        break;

                    case "chart":
                        {
                            {

                                // A chart may link a date selector, a view selector and a refresh
                                // pulse, and may pick a default view.
                                SceneGraph.Chart chart = new SceneGraph.Chart(m_scene);
                                chart.Init();
                                if (jsonRefComponet.ContainsKey("gui/dateSelector"))
                                {
                                    var uid = syvelinJson.GetValueAsString(jsonRefComponet["gui/dateSelector"]);
                                    // An empty value or none clears the date selector. Any other
                                    // UId is kept only when it resolves to a DatePicker.
                                    if (string.IsNullOrEmpty(uid) || uid.ToLower() == "none")
                                    {
                                        chart.dateSelector = null;
                                    }
                                    else
                                    {
                                        chart.dateSelector = parse_global_component(uid) as SceneGraph.DatePicker;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/view"))
                                {
                                    var uid = syvelinJson.GetValueAsString(jsonRefComponet["gui/view"]);

                                    // The view selector follows the same rule and is kept only as
                                    // a Combo.
                                    if (string.IsNullOrEmpty(uid) || uid.ToLower() == "none")
                                    {
                                        chart.viewSelector = null;
                                    }
                                    else
                                    {
                                        chart.viewSelector = parse_global_component(uid) as SceneGraph.Combo;
                                    }
                                }
                                if (jsonRefComponet.ContainsKey("gui/remoterefreshpulse"))
                                {
                                    if (jsonRefComponet.ContainsKey("gui/remoterefreshpulse"))
                                        chart.enableDataReceive = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/remoterefreshpulse"])) as SceneGraph.Pulse;
                                    // The refresh time is read only alongside a refresh pulse.
                                    // int.Parse throws on text that is not an integer, and the
                                    // chart is then lost.
                                    if (jsonRefComponet.ContainsKey("gui/remoterefreshtime"))
                                        chart.refreshTime = int.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/remoterefreshtime"]));
                                }
                                if (jsonRefComponet.ContainsKey("gui/defaultView"))
                                {

                                    // Matching ignores case: day, week, month and year give the
                                    // matching view, and any other value gives Unknown.
                                    switch (jsonRefComponet["gui/defaultView"].ToString().ToLower())
                                    {

                                        case "day":
                                            chart.defaultView = EChartViewType.Day;
                                            break;

                                        case "week":
                                            chart.defaultView = EChartViewType.Week;
                                            break;

                                        case "month":
                                            chart.defaultView = EChartViewType.Month;
                                            break;
                                        case "year":
                                            chart.defaultView = EChartViewType.Year;
                                            break;
                                        default:
                                            chart.defaultView = EChartViewType.Unknown;
                                            break;
                                    }

                                }
                                component = chart;
                            }
                        }
                        break;
                    case "browser":
                        {
                            {
                                SceneGraph.Browser browser = new SceneGraph.Browser(m_scene);
                                browser.Init();
                                // url/browser-url is required; a missing key fails the browser.
                                browser.url = syvelinJson.GetValueAsString(jsonRefComponet["url/browser-url"]);
                                component = browser;
                            }
                        }
                        break;
                    case "textentry":
                        {
                            {
                                // The fields below are set before Init is called, while most cases
                                // call Init first.
                                SceneGraph.TextEntry textentry = new SceneGraph.TextEntry(m_scene);

                                if (jsonRefComponet != null && jsonRefComponet.ContainsKey("gui/info"))
                                {
                                    // An info link that is not an Info gives null.
                                    textentry.infoValue = parse_global_component(syvelinJson.GetValueAsString(jsonRefComponet["gui/info"])) as Info;
                                }

                                if (jsonRefComponet.ContainsKey("gui/md5"))
                                {
                                    bool isMd5 = false;
                                    // An unparsable md5 flag is treated as false.
                                    if (Boolean.TryParse(jsonRefComponet["gui/md5"].ToString(), out isMd5))
                                    {
                                        textentry.isMd5Entry = isMd5;
                                    }
                                    else
                                    {
                                        textentry.isMd5Entry = false;
                                    }
                                }

                                textentry.Init();
                                component = textentry;
                            }
                        }
                        break;
                    case "dynamic":
                        {
                            {
                                // A dynamic entry has no settings beyond Init.
                                SceneGraph.Dynamic dynamic = new SceneGraph.Dynamic(m_scene);
                                dynamic.Init();
                                component = dynamic;
                            }
                        }
                        break;
                    case "seat":
                        {
                            {
                                // A seat reads its parts by position in gui/components and calls
                                // Init only after they are set.
                                SceneGraph.Seat seat = new SceneGraph.Seat(m_scene);
                                if (jsonRefComponet != null && jsonRefComponet.ContainsKey("gui/components"))
                                {
                                    var nodeList = syvelinJson.GetArray(jsonRefComponet["gui/components"]);
                                    if (nodeList != null)
                                    {
                                        // The position i decides the meaning: element 0 gives the
                                        // name Info, element 1 the id Info and element 2 the
                                        // Dynamic. Elements after the third are ignored.
                                        var i = 0;
                                        var uid = "";
                                        foreach (Dictionary<string, object> jsonNode in nodeList)
                                        {
                                            if (jsonNode != null)
                                            {
                                                //name
                                                if (i == 0)
                                                {
                                                    // Each position has its own try, so a failed name
                                                    // lookup is printed and does not stop the id or the
                                                    // dynamic part.
                                                    uid = syvelinJson.GetValueAsString(jsonNode["name"]);
                                                    if (!string.IsNullOrEmpty(uid))
                                                    {
                                                        try
                                                        {
                                                            seat.seatName = parse_global_component(uid) as Info;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            Console.WriteLine(e.Message);
                                                        }
                                                    }
                                                }

                                                //uid
                                                if (i == 1)
                                                {
                                                    uid = syvelinJson.GetValueAsString(jsonNode["uid"]);
                                                    if (!string.IsNullOrEmpty(uid))
                                                    {
                                                        try
                                                        {
                                                            seat.seatID = parse_global_component(uid) as Info;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            Console.WriteLine(e.Message);
                                                        }
                                                    }
                                                }

                                                //dynamic
                                                if (i == 2)
                                                {
                                                    uid = syvelinJson.GetValueAsString(jsonNode["dynamic"]);
                                                    if (!string.IsNullOrEmpty(uid))
                                                    {
                                                        try
                                                        {
                                                            seat.dynamic = parse_global_component(uid) as Dynamic;
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            Console.WriteLine(e.Message);
                                                        }
                                                    }
                                                }
                                            }
                                            // The counter also advances for null elements, so a
                                            // null at position 0 still moves the uid to position
                                            // 1.
                                            i++;
                                        }
                                    }
                                }

                                seat.Init();
                                component = seat;
                            }
                        }
                        break;
                    case "image":
                        {
                            {
                                // An image entry shares one source per resource id through
                                // m_scene.images, just as audio does through m_scene.audios.
                                SceneGraph.Image image = new SceneGraph.Image(m_scene);
                                image.Init();

                                if (jsonRefComponet.ContainsKey("gui/src"))
                                {
                                    var imgId = syvelinJson.GetValueAsString(jsonRefComponet["gui/src"]);
                                    if (!string.IsNullOrEmpty(imgId))
                                    {

                                        image.image = new SourceImage();
                                        image.image.id = imgId;
                                        image.image.path = parse_resource_id(image.image.id);

                                        if (!string.IsNullOrEmpty(image.image.id))
                                        {
                                            // The first component with this id registers the
                                            // source, and later ones reuse the cached object and
                                            // drop the new one.
                                            if (!m_scene.images.ContainsKey(image.image.id))
                                            {
                                                this.scene_add_reference_image(image, image.image.id, image.image);
                                            }
                                            else
                                            {
                                                image.image = m_scene.images[image.image.id];
                                            }
                                        }
                                    }
                                }

                                component = image;
                            }
                        }
                        break;
                    case "time":
                        {
                            {
                                SceneGraph.Time time = new SceneGraph.Time(m_scene);
                                time.Init();
                                component = time;
                            }
                        }
                        break;
                    case "weektimer":
                        {
                            {
                                SceneGraph.WeekTimer weekTimer = new SceneGraph.WeekTimer(m_scene);
                                weekTimer.Init();

                                if (jsonRefComponet.ContainsKey("gui/default"))
                                {
                                    // isDefault uses bool.Parse, so a present but non-boolean
                                    // value fails the week timer.
                                    weekTimer.isDefault = bool.Parse(syvelinJson.GetValueAsString(jsonRefComponet["gui/default"]));
                                }
                                component = weekTimer;
                            }
                        }
                        break;
                    case "weektimercalendar":
                        {
                            {
                                // A week-timer calendar has no settings beyond Init.
                                SceneGraph.WeekTimerCalendar weektimerCalendar = new SceneGraph.WeekTimerCalendar(m_scene);
                                weektimerCalendar.Init();

                                component = weektimerCalendar;
                            }
                        }
                        break;
                    case "w-thermostat":
                        {
                            {
                                SceneGraph.WidgetThermostat widgetThermostat = new SceneGraph.WidgetThermostat(m_scene);
                                widgetThermostat.Init();

                                // gui/components is required. Only the reference text is stored
                                // here, and the temperature component itself is not looked up.
                                var componentsUId = syvelinJson.GetArray(jsonRefComponet["gui/components"]);
                                if (componentsUId != null)
                                {
                                    for (int i = 0; i < componentsUId.Count; i++)
                                    {
                                        var node = syvelinJson.GetNodeAt(componentsUId, i);

                                        if (node.ContainsKey("gui/temperature"))
                                        {
                                            // The first element that has gui/temperature wins, and
                                            // the loop stops there.
                                            widgetThermostat.temperature.reference = syvelinJson.GetValueAsString(node["gui/temperature"]);
                                            break;
                                        }
                                    }
                                }
                                component = widgetThermostat;
                            }
                        }
                        break;
                    case "widget":
                        {
                            // widget/type is required and picks the widget kind. Only dimmer is
                            // handled; any other kind gives Unknown.
                            string progress = syvelinJson.GetValueAsString(jsonRefComponet["widget/type"]);
                            switch (progress)
                            {
                                case "dimmer":
                                    {

                                        SceneGraph.WidgetDimmer widgetDimmer = new SceneGraph.WidgetDimmer(m_scene);
                                        widgetDimmer.Init();

                                        // widget/components is read by indexer and must be
                                        // present. An element is handled as a power link or as an
                                        // intensity link.
                                        var componentsUId = syvelinJson.GetArray(jsonRefComponet["widget/components"]);
                                        if (componentsUId != null)
                                        {
                                            for (int i = 0; i < componentsUId.Count; i++)
                                            {
                                                var node = syvelinJson.GetNodeAt(componentsUId, i);

                                                // switch is checked first, so an element that has
                                                // both keys sets only the power link.
                                                if (node.ContainsKey("switch"))
                                                {
                                                    widgetDimmer.power.reference = syvelinJson.GetValueAsString(node["switch"]);
                                                    // The name and icons are copied from the referenced
                                                    // component's JSON in m_jsonComponents, without
                                                    // building that component. A reference not found
                                                    // there leaves only the reference text set.
                                                    if (m_jsonComponents.ContainsKey(widgetDimmer.power.reference))
                                                    {
                                                        var jsonComponent = m_jsonComponents[widgetDimmer.power.reference];
                                                        widgetDimmer.power.name = syvelinJson.GetValueAsString(jsonComponent["name"]);
                                                        
                                                        // The icons array is read without a null check, so
                                                        // the referenced JSON must contain an icons array.
                                                        var iconsNodes = syvelinJson.GetArray(jsonComponent["icons"]);

                                                        for (int j = 0; j < iconsNodes.Count; j++)
                                                        {
                                                            widgetDimmer.power.icons.Add(parse_icon(syvelinJson.GetNodeAt(iconsNodes, j), widgetDimmer.power));
                                                        }
                                                    }
                                                }
                                                else if (node.ContainsKey("intensity"))
                                                {
                                                    widgetDimmer.intensity.reference = syvelinJson.GetValueAsString(node["intensity"]);

                                                    if (m_jsonComponents.ContainsKey(widgetDimmer.intensity.reference))
                                                    {
                                                        var jsonComponent = m_jsonComponents[widgetDimmer.intensity.reference];
                                                        widgetDimmer.intensity.name = syvelinJson.GetValueAsString(jsonComponent["name"]);

                                                        var iconsNodes = syvelinJson.GetArray(jsonComponent["icons"]);

                                                        for (int j = 0; j < iconsNodes.Count; j++)
                                                        {
                                                            widgetDimmer.intensity.icons.Add(parse_icon(syvelinJson.GetNodeAt(iconsNodes, j), widgetDimmer.intensity));
                                                            // When the intensity element is the first element,
                                                            // only its first icon is copied; at any later index
                                                            // every icon is copied. For example intensity at
                                                            // index 0 with three icons adds one, while at index
                                                            // 1 it adds three.
                                                            if (i == 0)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        component = widgetDimmer;
                                        break;
                                    }
                                default:
                                    {
                                        // A widget type other than dimmer becomes an Unknown
                                        // component.
                                        SceneGraph.Unknown unknown = new SceneGraph.Unknown(m_scene);
                                        unknown.Init();
                                        component = unknown;
                                        break;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            // A type with no case becomes an Unknown component rather than null.
                            SceneGraph.Unknown unknown = new SceneGraph.Unknown(m_scene);
                            unknown.Init();
                            component = unknown;
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // The whole exception, including its stack trace, is printed and not rethrown. The
                // caller sees only the null or partly built result.
                Console.WriteLine(e);
            }
            // A usertitle is applied to any non-null result, including Unknown components. A
            // failure while reading it is ignored, and the component is still returned.
            if (component != null && jsonRefComponet != null && jsonRefComponet.ContainsKey("usertitle"))
            {
                try
                {
                    component.usertitle = syvelinJson.GetValueAsString(jsonRefComponet["usertitle"]);
                }
                catch
                {

                }

            }
            return component;
        }

    }
}
