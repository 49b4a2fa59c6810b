/*
 * Builds the 3D GUI row that shows one scene-graph node, plus the controller that binds the node
 * to that row. A switch on the node's eType picks a factory method on msFactory. It turns the
 * node's icon entries into IconModel objects, using textures looked up by srcId in the
 * ResourcesManager, then sets the label and background style and appends a per-type controller to
 * mvcList. Two instance flags persist across calls: rowBkgColorA alternates inside each case, and
 * bkgColorA alternates in the closing step. The closing step's color replaces the case's color, so
 * row colors depend on call order. A failing case yields an error row, and an unmatched type
 * yields null.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class remoteControlMVController : IBaseMVController
{
    /// <summary>
    /// Every case reads node.scene.isGuiMapStyle and node.name. A node without a scene therefore
    /// throws inside its case and comes back as an error row instead of an exception. The
    /// m_resources parameter supplies every icon texture looked up here. The controllers for Combo,
    /// TimedThermostat, RGBLight, Chart, WeekTimerCalendar and Clima also receive it.
    /// </summary>
    private syvelinIGui3dBaseController CreateGfxComponent(Base node, ResourcesManager m_resources)
    {
        // item stays null when eType matches no case, or when the outer catch fires before
        // anything is assigned. A null result also skips the closing background step, so bkgColorA
        // does not flip for it.
        syvelinIGui3dBaseController item = null;

        // Outer guard for exceptions the per-case handlers do not absorb. Examples are reading
        // eType on a null node, or a throw from inside a case's own catch block, such as
        // CreateErrorRow failing. Such exceptions are only logged, and execution still reaches the
        // closing step with whatever item holds.
        try
        {
            // Read once to pick the case. Each case casts node with as to the class matching this
            // tag. In cases that then read members of the cast value (icons, min, max and the
            // like), a node whose tag and class disagree gives null, throws on that read, and ends
            // in the case's error row.
            EType eType = node.eType;
            switch (eType)
            {
                case EType.Combo:
                    {
                        // Declared outside the try so the catch can reach and destroy a row that
                        // already existed when the failure happened. Every case below repeats this
                        // pattern.
                        syvelinIGui3dEveRowDropDownProController row = null;

                        try
                        {
                            // If the factory itself throws, row is still null, so the catch skips
                            // Destroy and goes straight to building the error row.
                            row = msFactory.CreateDropDown(node.name);
                            // Every case except Clima sets ignoreOptions to true right after
                            // creating its row.
                            row.baseItemRow.ignoreOptions = true;

                            // The cast value is only handed on to comboMVController; nothing in
                            // this case reads its members.
                            Combo combo = (node as Combo);
                            // List style alternates the row background between two skin colors.
                            // Map style, in the else branch, pins it to color B.
                            if (!node.scene.isGuiMapStyle)
                            {
                                // Example: with rowBkgColorA true, this row gets
                                // eveBackgroundColorA and the flag becomes false. The next
                                // list-style row then gets B and sets the flag back to true.
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                // isMapStyle mirrors the scene flag in both branches: false here,
                                // true in the map branch.
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                // Map style always uses color B and then sets the flag to true, so
                                // a list-style row that follows restarts the alternation with
                                // color A.
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                // For this row type, disableCircle reaches withoutBackground only
                                // in map style.
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            // The label shows the node's name, and Update runs once the text is
                            // assigned.
                            row.text.text = node.name;
                            row.text.Update();
                            // item points at the row before the controller is built. If the
                            // comboMVController constructor throws, the catch destroys this row's
                            // GameObject and overwrites item with an error row.
                            item = row;

                            // The controller ties the Combo node, _eve and the row together, and
                            // it also takes the resource manager.
                            comboMVController mvcRow = new comboMVController(combo, _eve, row, m_resources);
                            // mvcList gains an entry only after every earlier step of the case has
                            // succeeded, so a failed node leaves no controller in the list.
                            mvcList.Add(mvcRow);
                        }
                        catch (Exception ex)
                        {
                            // row is non-null here only if the factory returned before the
                            // failure.
                            if (row != null)
                            {
                                // Unity's Object.Destroy defers the actual removal to the end of
                                // the current frame. Clearing row afterwards drops the local
                                // reference to the doomed row.
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            // Only the exception message is logged, tagged with the case name; the
                            // stack trace is not printed by this handler.
                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + ex.Message);
                            // The error row takes the slot of the failed row, so the caller still
                            // receives something to show for the node.
                            item = msFactory.CreateErrorRow();
                            // The error row joins the same A/B alternation, so a failure does not
                            // shift the pattern for the rows that follow.
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Builds a row whose single icon comes entirely from icons[0]. With an empty icon
                // list, the first index access throws and the catch substitutes an error row.
                case EType.InfoColor:
                    {
                        syvelinIGui3dEveRowInfoColorProController row = null;

                        try
                        {
                            row = msFactory.CreateInfoColor(node.name);
                            InfoColor infoColor = (node as InfoColor);
                            row.baseItemRow.ignoreOptions = true;

                            // One IconModel carries both a normal and a pressed appearance, each
                            // with its own texture, size, offset and tint.
                            IconModel icon = new IconModel();
                            // Both textures use icons[0].srcId, so the normal and pressed states
                            // show the same image and can differ only in tint.
                            Texture2D texture1 = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                            // The two-argument Vector3 constructor leaves z at 0, and size and
                            // offset each need at least two entries. Example: size {0.5, 0.5} and
                            // offset {0.25, 0} give (0.5, 0.5, 0) and (0.25, 0, 0).
                            Vector3 size1 = new Vector3(infoColor.icons[0].textureTransform.size[0], infoColor.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(infoColor.icons[0].textureTransform.offset[0], infoColor.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(infoColor.icons[0].textureTransform.size[0], infoColor.icons[0].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(infoColor.icons[0].textureTransform.offset[0], infoColor.icons[0].textureTransform.offset[1]);
                            // These are the defaults when the entry carries no colors: opaque
                            // white (255, 255, 255, 255 as Color32) when normal, and
                            // skin.selectionColor when pressed.
                            Color32 color = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            // With colors enabled, both states take the entry's own color. For
                            // example, (200, 40, 40, 255) is used for normal and pressed alike, so
                            // pressing shows no tint change.
                            if (infoColor.icons[0].enableColors == true)
                            {
                                color = new Color32(infoColor.icons[0].color.r, infoColor.icons[0].color.g, infoColor.icons[0].color.b, infoColor.icons[0].color.a);
                                colorPressed = new Color32(infoColor.icons[0].color.r, infoColor.icons[0].color.g, infoColor.icons[0].color.b, infoColor.icons[0].color.a);
                            }
                            // Init takes the normal state's texture, size, offset and color first,
                            // then the same four values for the pressed state.
                            icon.Init(texture1, size1, offset1, color, texture2, size2, offset2, colorPressed);
                            // This is the only case that passes a second argument, 0.75f, to
                            // SetIcon.
                            row.SetIcon(icon, 0.75f);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                                // In this case, withoutBackground follows disableCircle in the
                                // list-style branch, and the map-style branch below leaves it
                                // untouched.
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                            }

                            row.text.text = node.name;
                            row.text.Update();

                            // The InfoColor controller gets the node, _eve and the row, but no
                            // resource manager.
                            infoColorMVController inforColorMvc = new infoColorMVController(infoColor, _eve, row);
                            mvcList.Add(inforColorMvc);

                            // item is set only after the controller has been added. Any failure
                            // before this point leaves item null until the catch fills it with an
                            // error row.
                            item = row;
                        }
                        catch (Exception ex)
                        {
                            // Reached by a failure in any step above, including a missing icon
                            // entry, a short size or offset array, or a texture lookup that
                            // throws.
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Builds a text-only row. No icon entries are read, so the only node data used are
                // its name, the scene style and disableCircle.
                case EType.InfoText:
                    {
                        syvelinIGui3dEveRowInfoColorTextProController row = null;

                        try
                        {
                            // CreateInfoColorText builds the row type that infoTextMVController
                            // expects below.
                            row = msFactory.CreateInfoColorText(node.name);
                            // As in the Combo case, the cast node is only passed on to the
                            // controller.
                            InfoText infoText = (node as InfoText);
                            row.baseItemRow.ignoreOptions = true;

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            row.text.text = node.name;
                            row.text.Update();

                            // infoTextMVController receives the node, _eve and the row.
                            infoTextMVController infoMvc = new infoTextMVController(infoText, _eve, row);
                            mvcList.Add(infoMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            // If the controller constructor threw, the row already exists and is
                            // destroyed here before the error row replaces it.
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Same shape as the InfoText case, differing only in factory method, row type and
                // controller; it reads no icons either.
                case EType.Info:
                    {
                        syvelinIGui3dEveRowInfoProController row = null;

                        try
                        {
                            row = msFactory.CreateInfo(node.name);
                            Info info = (node as Info);
                            row.baseItemRow.ignoreOptions = true;

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            row.text.text = node.name;
                            row.text.Update();

                            // infoMVController binds the Info node, _eve and the row.
                            infoMVController infoMvc = new infoMVController(info, _eve, row);
                            mvcList.Add(infoMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // The icon model pairs two entries: icons[0] supplies the open (normal) state and
                // icons[1] the closed (pressed) state. The node must therefore carry at least two
                // icon entries.
                case EType.Lock:
                    {
                        syvelinIGui3dEveRowLockProController row = null;

                        try
                        {
                            row = msFactory.CreateLock(node.name);
                            Lock iconLock = (node as Lock);
                            row.baseItemRow.ignoreOptions = true;

                            IconModel iconOpen = new IconModel();

                            // Each state gets its own texture here, unlike the single-entry cases
                            // that load icons[0] twice.
                            Texture2D open = m_resources.GetTexture2D(iconLock.icons[0].srcId);
                            Texture2D close = m_resources.GetTexture2D(iconLock.icons[1].srcId);
                            Vector3 sizeO = new Vector3(iconLock.icons[0].textureTransform.size[0], iconLock.icons[0].textureTransform.size[1]);
                            Vector3 offsetO = new Vector3(iconLock.icons[0].textureTransform.offset[0], iconLock.icons[0].textureTransform.offset[1]);
                            Vector3 sizeC = new Vector3(iconLock.icons[1].textureTransform.size[0], iconLock.icons[1].textureTransform.size[1]);
                            Vector3 offsetC = new Vector3(iconLock.icons[1].textureTransform.offset[0], iconLock.icons[1].textureTransform.offset[1]);

                            // Each tint is chosen from its own entry. Example: icons[0] enabled
                            // with (10, 20, 30, 255) and icons[1] not enabled give a normal tint
                            // of (10, 20, 30, 255) and a pressed tint of skin.selectionColor.
                            Color32 colorNormalOpen = (Color32)Color.white;
                            Color32 colorPressedClose = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (iconLock.icons[0].enableColors == true)
                            {
                                colorNormalOpen = new Color32(iconLock.icons[0].color.r, iconLock.icons[0].color.g, iconLock.icons[0].color.b, iconLock.icons[0].color.a);
                            }
                            if (iconLock.icons[1].enableColors == true)
                            {
                                colorPressedClose = new Color32(iconLock.icons[1].color.r, iconLock.icons[1].color.g, iconLock.icons[1].color.b, iconLock.icons[1].color.a);
                            }
                            iconOpen.Init(open, sizeO, offsetO, colorNormalOpen, close, sizeC, offsetC, colorPressedClose);

                            // SetIcon receives the single model that holds both states.
                            row.SetIcon(iconOpen);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                // Example of mixed styles in a row of calls: a list-style row gets
                                // A and clears the flag, this map-style row gets B and sets it,
                                // and a following list-style row gets A again.
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            row.text.Update();

                            // lockMVController binds the Lock node, _eve and the row.
                            lockMVController lockMvc = new lockMVController(iconLock, _eve, row);
                            mvcList.Add(lockMvc);
                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            // Like the other handlers, this one swallows the exception after
                            // logging, so the caller never sees it.
                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Pulse follows the Lock layout: icons[0] is the normal state and icons[1] the
                // pressed state, each with its own texture, size, offset and tint.
                case EType.Pulse:
                    {
                        syvelinIGui3dEveRowPulseProController row = null;

                        try
                        {
                            row = msFactory.CreatePulse(node.name);
                            Pulse iconPulse = (node as Pulse);
                            row.baseItemRow.ignoreOptions = true;

                            IconModel icon = new IconModel();

                            Texture2D texture1 = m_resources.GetTexture2D(iconPulse.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(iconPulse.icons[1].srcId);
                            Vector3 size1 = new Vector3(iconPulse.icons[0].textureTransform.size[0], iconPulse.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(iconPulse.icons[0].textureTransform.offset[0], iconPulse.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(iconPulse.icons[1].textureTransform.size[0], iconPulse.icons[1].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(iconPulse.icons[1].textureTransform.offset[0], iconPulse.icons[1].textureTransform.offset[1]);

                            // Tints start at white and skin.selectionColor. Each one is replaced
                            // only when its own entry has enableColors set.
                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (iconPulse.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(iconPulse.icons[0].color.r, iconPulse.icons[0].color.g, iconPulse.icons[0].color.b, iconPulse.icons[0].color.a);
                            }
                            if (iconPulse.icons[1].enableColors == true)
                            {
                                colorPressed = new Color32(iconPulse.icons[1].color.r, iconPulse.icons[1].color.g, iconPulse.icons[1].color.b, iconPulse.icons[1].color.a);
                            }
                            // Pressed values come from icons[1] throughout, so changing the entry
                            // order in the node swaps the two appearances.
                            icon.Init(texture1, size1, offset1, colorNormal, texture2, size2, offset2, colorPressed);
                            row.SetIcon(icon);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // pulseMVController binds the Pulse node, _eve and the row.
                            pulseMVController pulseMvc = new pulseMVController(iconPulse, _eve, row);
                            mvcList.Add(pulseMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Scenario uses one icon entry for both states, like InfoColor, but calls SetIcon
                // with no extra argument.
                case EType.Scenario:
                    {
                        syvelinIGui3dEveRowScenarioProController row = null;

                        try
                        {
                            row = msFactory.CreateScenario(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            Scenario iconScenario = (node as Scenario);

                            IconModel icon = new IconModel();

                            // Both textures come from icons[0], so pressing changes only the tint.
                            // That change happens only when the entry's colors are disabled,
                            // because an enabled color is applied to both states.
                            Texture2D texture1 = m_resources.GetTexture2D(iconScenario.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(iconScenario.icons[0].srcId);
                            Vector3 size1 = new Vector3(iconScenario.icons[0].textureTransform.size[0], iconScenario.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(iconScenario.icons[0].textureTransform.offset[0], iconScenario.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(iconScenario.icons[0].textureTransform.size[0], iconScenario.icons[0].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(iconScenario.icons[0].textureTransform.offset[0], iconScenario.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (iconScenario.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(iconScenario.icons[0].color.r, iconScenario.icons[0].color.g, iconScenario.icons[0].color.b, iconScenario.icons[0].color.a);
                                colorPressed = new Color32(iconScenario.icons[0].color.r, iconScenario.icons[0].color.g, iconScenario.icons[0].color.b, iconScenario.icons[0].color.a);
                            }
                            icon.Init(texture1, size1, offset1, colorNormal, texture2, size2, offset2, colorPressed);
                            row.SetIcon(icon);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // scenarioMVController binds the Scenario node, _eve and the row.
                            scenarioMVController scenarioMvc = new scenarioMVController(iconScenario, _eve, row);
                            mvcList.Add(scenarioMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Seeker builds two independent single-entry icon models, one from icons[0] and
                // one from icons[1]. Each model uses its entry's texture for both its normal and
                // pressed state.
                case EType.Seeker:
                    {
                        syvelinIGui3dEveRowSeekerProController row = null;

                        try
                        {
                            row = msFactory.CreateSeeker(node.name);
                            row.baseItemRow.ignoreOptions = true;
                            Seeker seeker = (node as Seeker);

                            IconModel icon1 = new IconModel();
                            IconModel icon2 = new IconModel();

                            Texture2D texture11 = m_resources.GetTexture2D(seeker.icons[0].srcId);
                            Texture2D texture12 = m_resources.GetTexture2D(seeker.icons[0].srcId);
                            Vector3 size11 = new Vector3(seeker.icons[0].textureTransform.size[0], seeker.icons[0].textureTransform.size[1]);
                            Vector3 offset11 = new Vector3(seeker.icons[0].textureTransform.offset[0], seeker.icons[0].textureTransform.offset[1]);
                            Vector3 size12 = new Vector3(seeker.icons[0].textureTransform.size[0], seeker.icons[0].textureTransform.size[1]);
                            Vector3 offset12 = new Vector3(seeker.icons[0].textureTransform.offset[0], seeker.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal1 = (Color32)Color.white;
                            Color32 colorPressed1 = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (seeker.icons[0].enableColors == true)
                            {
                                colorNormal1 = new Color32(seeker.icons[0].color.r, seeker.icons[0].color.g, seeker.icons[0].color.b, seeker.icons[0].color.a);
                                colorPressed1 = new Color32(seeker.icons[0].color.r, seeker.icons[0].color.g, seeker.icons[0].color.b, seeker.icons[0].color.a);
                            }
                            // icon1 is complete here. The Color32 arguments are structs passed by
                            // value, so reassigning the variables below does not alter what icon1
                            // received.
                            icon1.Init(texture11, size11, offset11, colorNormal1, texture12, size12, offset12, colorPressed1);

                            Texture2D texture21 = m_resources.GetTexture2D(seeker.icons[1].srcId);
                            Texture2D texture22 = m_resources.GetTexture2D(seeker.icons[1].srcId);
                            Vector3 size21 = new Vector3(seeker.icons[1].textureTransform.size[0], seeker.icons[1].textureTransform.size[1]);
                            Vector3 offset21 = new Vector3(seeker.icons[1].textureTransform.offset[0], seeker.icons[1].textureTransform.offset[1]);
                            Vector3 size22 = new Vector3(seeker.icons[1].textureTransform.size[0], seeker.icons[1].textureTransform.size[1]);
                            Vector3 offset22 = new Vector3(seeker.icons[1].textureTransform.offset[0], seeker.icons[1].textureTransform.offset[1]);

                            // The tint variables are reused, so they are reset to the defaults
                            // first. Without this reset, an icons[1] entry with colors disabled
                            // would inherit icons[0]'s tint.
                            colorNormal1 = (Color32)Color.white;
                            colorPressed1 = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (seeker.icons[1].enableColors == true)
                            {
                                colorNormal1 = new Color32(seeker.icons[1].color.r, seeker.icons[1].color.g, seeker.icons[1].color.b, seeker.icons[1].color.a);
                                colorPressed1 = new Color32(seeker.icons[1].color.r, seeker.icons[1].color.g, seeker.icons[1].color.b, seeker.icons[1].color.a);
                            }
                            icon2.Init(texture21, size21, offset21, colorNormal1, texture22, size22, offset22, colorPressed1);

                            // Both models go to the row in one call, with icons[0]'s model first.
                            row.SetIcon(icon1, icon2);
                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // seekerMVController binds the Seeker node, _eve and the row.
                            seekerMVController seekerMvc = new seekerMVController(seeker, _eve, row);
                            mvcList.Add(seekerMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Shutter walks its icon list by position instead of reading fixed indices: entry
                // 0 builds the open model, entry 1 the stop model and entry 2 the close model.
                // Entries past the third are ignored, and any model whose entry is absent stays
                // null when handed to SetIcons.
                case EType.Shutter:
                    {
                        syvelinIGui3dEveRowShutterProController row = null;

                        try
                        {
                            row = msFactory.CreateShutter(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            IconModel iconOpen = null;
                            IconModel iconClose = null;
                            IconModel iconStop = null;

                            Shutter iconShutter = (node as Shutter);
                            // Read once into a local. A null list makes icons.Count throw, and the
                            // node becomes an error row.
                            List<Icon> icons = iconShutter.icons;
                            for (int i = 0; i < icons.Count; i++)
                            {
                                // The branches test indices in the order 0, 2, 1, but each index
                                // maps to exactly one model, so the order does not change the
                                // result.
                                if (i == 0) //open
                                {
                                    iconOpen = new IconModel();
                                    // Both Init calls give the normal state the entry's texture in
                                    // white. The pressed state uses a texture whose id is srcId
                                    // with "_selected" appended, e.g. "up" becomes "up_selected".
                                    // The branch only picks the pressed tint: the entry's color
                                    // when enableColors is set, otherwise skin.eveSelectionColor,
                                    // which is a different skin field from the selectionColor the
                                    // other cases use.
                                    if (icons[i].enableColors)
                                        iconOpen.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                    else
                                        iconOpen.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                }
                                else if (i == 2) //close
                                {
                                    // The close model is built exactly like the open one, from
                                    // entry 2.
                                    iconClose = new IconModel();
                                    if (icons[i].enableColors)
                                        iconClose.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                    else
                                        iconClose.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                }
                                else if (i == 1) //stop
                                {
                                    // Entry 1 yields the stop model with the same construction.
                                    iconStop = new IconModel();
                                    if (icons[i].enableColors)
                                        iconStop.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                    else
                                        iconStop.Init(
                                        m_resources.GetTexture2D(icons[i].srcId),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)Color.white,
                                        m_resources.GetTexture2D(icons[i].srcId + "_selected"),
                                        new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]),
                                        new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]),
                                        (Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                }
                            }

                            // The node's current value picks the row's initial state: Stop maps to
                            // center, Close to left and Open to right.
                            if (iconShutter.value == EShutterValue.Stop)
                            {
                                row.SetIcons(iconOpen, iconStop, iconClose, EShutterState.center);
                            }
                            else if (iconShutter.value == EShutterValue.Close)
                            {
                                row.SetIcons(iconOpen, iconStop, iconClose, EShutterState.left);
                            }
                            else if (iconShutter.value == EShutterValue.Open)
                            {
                                row.SetIcons(iconOpen, iconStop, iconClose, EShutterState.right);
                            }
                            else
                            {
                                // Any other value falls back to center, the same state as Stop.
                                row.SetIcons(iconOpen, iconStop, iconClose,EShutterState.center);
                            }

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // shutterMVController binds the Shutter node, _eve and the row.
                            shutterMVController shutterMvc = new shutterMVController(iconShutter, _eve, row);
                            mvcList.Add(shutterMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            // The loop only visits indices below icons.Count, so a short list does
                            // not throw there. Failures in this case come from a texture lookup, a
                            // short size or offset array, or a later call.
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Slider rows carry no icon. The row gets only its name, background and style
                // before its controller is created.
                case EType.Slider:
                    {
                        syvelinIGui3dEveRowSliderProController row = null;

                        try
                        {
                            row = msFactory.CreateSlider(node.name);
                            Slider slider = (node as Slider);
                            row.baseItemRow.ignoreOptions = true;

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            row.text.text = node.name;
                            row.text.Update();

                            // The controller receives a null final argument in addition to the
                            // node, _eve, the row and a resource manager.
                            sliderMVController sliderMvc = new sliderMVController(slider, _eve, row, _m_resources, null);
                            mvcList.Add(sliderMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // A switch row shows two models built from two entries: icons[0] for the off state
                // and icons[1] for the on state.
                case EType.Switch:
                    {
                        syvelinIGui3dEveRowSwitchProController row = null;

                        try
                        {
                            row = msFactory.CreateSwitch(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            syvelin.Eden.SceneGraph.Switch switchL = (node as syvelin.Eden.SceneGraph.Switch);

                            // iconOff uses icons[0] as its normal state and icons[1] as its
                            // pressed state, with each tint chosen from its own entry.
                            IconModel iconOff = new IconModel();

                            Texture2D texture1 = m_resources.GetTexture2D(switchL.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(switchL.icons[1].srcId);
                            Vector3 size1 = new Vector3(switchL.icons[0].textureTransform.size[0], switchL.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(switchL.icons[0].textureTransform.offset[0], switchL.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(switchL.icons[1].textureTransform.size[0], switchL.icons[1].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(switchL.icons[1].textureTransform.offset[0], switchL.icons[1].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (switchL.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(switchL.icons[0].color.r, switchL.icons[0].color.g, switchL.icons[0].color.b, switchL.icons[0].color.a);
                            }
                            if (switchL.icons[1].enableColors == true)
                            {
                                colorPressed = new Color32(switchL.icons[1].color.r, switchL.icons[1].color.g, switchL.icons[1].color.b, switchL.icons[1].color.a);
                            }
                            iconOff.Init(texture1, size1, offset1, colorNormal, texture2, size2, offset2, colorPressed);

                            // iconOn reuses icons[1]'s texture, size and offset, plus the pressed
                            // tint, as its normal state. It has no pressed state: a null texture,
                            // unit size, zero offset and a transparent tint. Example: icons[1]
                            // enabled with (0, 200, 0, 255) gives that tint to both iconOff's
                            // pressed state and iconOn's normal state.
                            IconModel iconOn = new IconModel();

                            iconOn.Init(texture2, size2, offset2, colorPressed, null, Vector3.one, Vector3.zero, (Color32)Color.clear);

                            // The off model goes first and the on model second.
                            row.SetIcon(iconOff, iconOn);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // switchMVController binds the switch node, _eve and the row.
                            switchMVController switchMvc = new switchMVController(switchL, _eve, row);
                            mvcList.Add(switchMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            // A node with a single icon entry fails at the icons[1] texture lookup
                            // and arrives here, where the row built so far is destroyed.
                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Browser rows show one icon from icons[0], with a normal state only.
                case EType.Browser:
                    {
                        syvelinIGui3dEveRowBrowserProController row = null;

                        try
                        {
                            row = msFactory.CreateBrowser(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            Browser browser = (node as Browser);

                            IconModel icon = new IconModel();

                            Texture2D texture = m_resources.GetTexture2D(browser.icons[0].srcId);
                            Vector3 size = new Vector3(browser.icons[0].textureTransform.size[0], browser.icons[0].textureTransform.size[1]);
                            Vector3 offset = new Vector3(browser.icons[0].textureTransform.offset[0], browser.icons[0].textureTransform.offset[1]);

                            // Only a normal tint exists: white, or the entry's color when enabled.
                            Color32 colorNormal = (Color32)Color.white;

                            if (browser.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(browser.icons[0].color.r, browser.icons[0].color.g, browser.icons[0].color.b, browser.icons[0].color.a);
                            }
                            // The second state is empty: null texture, zero size and offset,
                            // transparent tint. Vector2.zero converts implicitly to a Vector3 with
                            // all components 0.
                            icon.Init(texture, size, offset, colorNormal, null, Vector2.zero, Vector2.zero, (Color32)Color.clear);

                            row.SetIcon(icon);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // browserMVController binds the Browser node, _eve and the row.
                            browserMVController mvcBrowser = new browserMVController(browser, _eve, row);
                            mvcList.Add(mvcBrowser);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Web nodes reuse the Browser row factory and row type. What differs is the node
                // cast and the controller attached below.
                case EType.Web:
                    {
                        syvelinIGui3dEveRowBrowserProController row = null;

                        try
                        {
                            row = msFactory.CreateBrowser(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            Web web = (node as Web);

                            IconModel icon = new IconModel();

                            Texture2D texture = m_resources.GetTexture2D(web.icons[0].srcId);
                            Vector3 size = new Vector3(web.icons[0].textureTransform.size[0], web.icons[0].textureTransform.size[1]);
                            Vector3 offset = new Vector3(web.icons[0].textureTransform.offset[0], web.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;

                            if (web.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(web.icons[0].color.r, web.icons[0].color.g, web.icons[0].color.b, web.icons[0].color.a);
                            }
                            icon.Init(texture, size, offset, colorNormal, null, Vector2.zero, Vector2.zero, (Color32)Color.clear);

                            row.SetIcon(icon);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // webMVController, not browserMVController, drives this row.
                            webMVController mvcWeb = new webMVController(web, _eve, row);
                            mvcList.Add(mvcWeb);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Thermostat nodes get a tuner row with a fixed digits argument of 1 and a "°C"
                // suffix, while the range and step come from the node.
                case EType.Thermostat:
                    {
                        syvelinIGui3dEveRowTunerProController row = null;

                        try
                        {
                            // The cast happens before the factory call because CreateTuner needs
                            // min, max and step. If the cast yields null, the first read throws
                            // while row is still null, so the catch has nothing to destroy.
                            Thermostat thermostat = (node as Thermostat);

                            // Example: a node with min 5, max 30 and step 0.5 passes (name, 5, 30,
                            // 0.5, 1, "°C") to the factory.
                            row = msFactory.CreateTuner(node.name, thermostat.min, thermostat.max, thermostat.step, 1, "°C");
                            row.baseItemRow.ignoreOptions = true;

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // thermostatMVController binds the Thermostat node, _eve and the tuner
                            // row.
                            thermostatMVController thermostatMvc = new thermostatMVController(thermostat, _eve, row);
                            mvcList.Add(thermostatMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Tuner nodes use the same row type and factory as Thermostat, but supply their
                // own digits and suffix.
                case EType.Tuner:
                    {
                        syvelinIGui3dEveRowTunerProController row = null;

                        try
                        {

                            Tuner tuner = (node as Tuner);

                            // Example: digits 0 and suffix "%" on the node reach the factory
                            // unchanged, in the same positions where the Thermostat case passes 1
                            // and "°C".
                            row = msFactory.CreateTuner(node.name, tuner.min, tuner.max, tuner.step, tuner.digits, tuner.suffix);
                            row.baseItemRow.ignoreOptions = true;
                            // Only this case sets zHeigthNumericPad, so thermostat tuner rows keep
                            // whatever value the factory gave them.
                            row.zHeigthNumericPad = -1;
                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // tunerMVController binds the Tuner node, _eve and the row.
                            tunerMVController tunerMvc = new tunerMVController(tuner, _eve, row);
                            mvcList.Add(tunerMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // The chronothermostat row needs five icon entries. icons[0] and icons[1] form the
                // two-state model, and icons[2] to icons[4] are read for three normal-only models.
                // A node with fewer than five entries throws and gets an error row.
                case EType.TimedThermostat:
                    {
                        syvelinIGui3dEveRowChronothermostatProController row = null;

                        try
                        {
                            row = msFactory.CreateChronotermostatRow(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            TimedThermostat timedThermostat = (node as TimedThermostat);
                            // The label is assigned from the node's name right after the row is
                            // created.
                            row.text.text = timedThermostat.name;

                            IconModel iconTemps = new IconModel();
                            Texture2D texture1 = m_resources.GetTexture2D(timedThermostat.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(timedThermostat.icons[1].srcId);
                            Vector3 size1 = new Vector3(timedThermostat.icons[0].textureTransform.size[0], timedThermostat.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(timedThermostat.icons[0].textureTransform.offset[0], timedThermostat.icons[0].textureTransform.offset[1]);
                            Vector3 Size3 = new Vector3(timedThermostat.icons[1].textureTransform.size[0], timedThermostat.icons[1].textureTransform.size[1]);
                            Vector3 offset3 = new Vector3(timedThermostat.icons[1].textureTransform.offset[0], timedThermostat.icons[1].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (timedThermostat.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(timedThermostat.icons[0].color.r, timedThermostat.icons[0].color.g, timedThermostat.icons[0].color.b, timedThermostat.icons[0].color.a);
                            }
                            if (timedThermostat.icons[1].enableColors == true)
                            {
                                colorPressed = new Color32(timedThermostat.icons[1].color.r, timedThermostat.icons[1].color.g, timedThermostat.icons[1].color.b, timedThermostat.icons[1].color.a);
                            }
                            // iconTemps pairs icons[0] as normal with icons[1] as pressed, the
                            // same scheme as the Lock case.
                            iconTemps.Init(texture1, size1, offset1, colorNormal, texture2, Size3, offset3, colorPressed);

                            // The four-argument Init builds a model with only a normal state.
                            IconModel iconWeek1 = new IconModel();
                            Texture2D texture3 = m_resources.GetTexture2D(timedThermostat.icons[2].srcId);
                            Vector3 size4 = new Vector3(timedThermostat.icons[2].textureTransform.size[0], timedThermostat.icons[2].textureTransform.size[1]);
                            Vector3 offset4 = new Vector3(timedThermostat.icons[2].textureTransform.offset[0], timedThermostat.icons[2].textureTransform.offset[1]);
                            Color32 colorNormal2 = (Color32)Color.white;
                            if (timedThermostat.icons[2].enableColors == true)
                            {
                                colorNormal2 = new Color32(timedThermostat.icons[2].color.r, timedThermostat.icons[2].color.g, timedThermostat.icons[2].color.b, timedThermostat.icons[2].color.a);
                            }
                            iconWeek1.Init(texture3, size4, offset4, colorNormal2);

                            IconModel iconWeek2 = new IconModel();
                            Texture2D texture4 = m_resources.GetTexture2D(timedThermostat.icons[3].srcId);
                            Vector3 size5 = new Vector3(timedThermostat.icons[3].textureTransform.size[0], timedThermostat.icons[3].textureTransform.size[1]);
                            Vector3 offset5 = new Vector3(timedThermostat.icons[3].textureTransform.offset[0], timedThermostat.icons[3].textureTransform.offset[1]);
                            Color32 colorNormal3 = (Color32)Color.white;
                            if (timedThermostat.icons[3].enableColors == true)
                            {
                                colorNormal3 = new Color32(timedThermostat.icons[3].color.r, timedThermostat.icons[3].color.g, timedThermostat.icons[3].color.b, timedThermostat.icons[3].color.a);
                            }
                            iconWeek2.Init(texture4, size5, offset5, colorNormal3);

                            IconModel iconWeek3 = new IconModel();
                            Texture2D texture5 = m_resources.GetTexture2D(timedThermostat.icons[4].srcId);
                            Vector3 size6 = new Vector3(timedThermostat.icons[4].textureTransform.size[0], timedThermostat.icons[4].textureTransform.size[1]);
                            Vector3 offset6 = new Vector3(timedThermostat.icons[4].textureTransform.offset[0], timedThermostat.icons[4].textureTransform.offset[1]);
                            Color32 colorNormal4 = (Color32)Color.white;
                            if (timedThermostat.icons[4].enableColors == true)
                            {
                                colorNormal4 = new Color32(timedThermostat.icons[4].color.r, timedThermostat.icons[4].color.g, timedThermostat.icons[4].color.b, timedThermostat.icons[4].color.a);
                            }
                            iconWeek3.Init(texture5, size6, offset6, colorNormal4);

                            // SetIcon receives only iconTemps.
                            row.SetIcon(iconTemps);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            // Besides the node, _eve and the row, the controller receives the
                            // resource manager, the tmpIcon field, iconTemps and a true flag.
                            chronothermostatMVController iconChronothermostat = new chronothermostatMVController(timedThermostat, _eve, row, m_resources, tmpIcon, iconTemps, true);
                            mvcList.Add(iconChronothermostat);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            // A node with, say, three icon entries reaches here after iconTemps is
                            // already built. The row is destroyed, and nothing was added to
                            // mvcList.
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // RGB rows use the two-entry scheme: icons[0] is the normal state and icons[1] the
                // pressed state, each tinted from its own entry when colors are enabled.
                case EType.RGBLight:
                    {
                        syvelinIGui3dEveRowRGBProController row = null;

                        try
                        {
                            row = msFactory.CreateRGBRow(node.name);
                            row.baseItemRow.ignoreOptions = true;

                            RGBLight rgbLight = (node as RGBLight);
                            IconModel iconRGB = new IconModel();

                            Texture2D texture1 = m_resources.GetTexture2D(rgbLight.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(rgbLight.icons[1].srcId);
                            Vector3 size1 = new Vector3(rgbLight.icons[0].textureTransform.size[0], rgbLight.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(rgbLight.icons[0].textureTransform.offset[0], rgbLight.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(rgbLight.icons[1].textureTransform.size[0], rgbLight.icons[1].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(rgbLight.icons[1].textureTransform.offset[0], rgbLight.icons[1].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (rgbLight.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(rgbLight.icons[0].color.r, rgbLight.icons[0].color.g, rgbLight.icons[0].color.b, rgbLight.icons[0].color.a);
                            }
                            if (rgbLight.icons[1].enableColors == true)
                            {
                                colorPressed = new Color32(rgbLight.icons[1].color.r, rgbLight.icons[1].color.g, rgbLight.icons[1].color.b, rgbLight.icons[1].color.a);
                            }
                            iconRGB.Init(texture1, size1, offset1, colorNormal, texture2, size2, offset2, colorPressed);
                            // The row receives the single two-state model.
                            row.SetIcon(iconRGB);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            // As with the chronothermostat controller, this one receives
                            // m_resources, tmpIcon and a true flag.
                            rgbLightMVController rgbLightMvc = new rgbLightMVController(rgbLight, _eve, row, m_resources, tmpIcon, true);
                            mvcList.Add(rgbLightMvc);
                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Chart rows show one normal-only icon taken from icons[0].
                case EType.Chart:
                    {
                        syvelinIGui3dEveRowChartProController row = null;

                        try
                        {
                            row = msFactory.CreateChartRow(node.name);
                            row.baseItemRow.ignoreOptions = true;
                            syvelin.Eden.SceneGraph.Chart chart = (node as syvelin.Eden.SceneGraph.Chart);
                            IconModel icon = new IconModel();
                            Texture2D texture = m_resources.GetTexture2D(chart.icons[0].srcId);
                            Vector3 size = new Vector3(chart.icons[0].textureTransform.size[0], chart.icons[0].textureTransform.size[1]);
                            Vector3 offset = new Vector3(chart.icons[0].textureTransform.offset[0], chart.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            if (chart.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(chart.icons[0].color.r, chart.icons[0].color.g, chart.icons[0].color.b, chart.icons[0].color.a);
                            }
                            // The four-argument Init leaves the model without a pressed state.
                            icon.Init(texture, size, offset, colorNormal);

                            row.SetIcon(icon);
                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // chartMVController also receives the resource manager.
                            chartMVController chartMvc = new chartMVController(chart, _eve, row, m_resources);
                            mvcList.Add(chartMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Chart]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Built the same way as the Chart case, using the week timer calendar factory, row
                // type and controller.
                case EType.WeekTimerCalendar:
                    {
                        syvelinIGui3dEveRowWeekTimerCalendarProController row = null;

                        try
                        {
                            row = msFactory.CreateWeekTimerCalendarRow(node.name);
                            row.baseItemRow.ignoreOptions = true;
                            syvelin.Eden.SceneGraph.WeekTimerCalendar weekTimerCalendar = (node as syvelin.Eden.SceneGraph.WeekTimerCalendar);
                            IconModel icon = new IconModel();
                            Texture2D texture = m_resources.GetTexture2D(weekTimerCalendar.icons[0].srcId);
                            Vector3 size = new Vector3(weekTimerCalendar.icons[0].textureTransform.size[0], weekTimerCalendar.icons[0].textureTransform.size[1]);
                            Vector3 offset = new Vector3(weekTimerCalendar.icons[0].textureTransform.offset[0], weekTimerCalendar.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            if (weekTimerCalendar.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(weekTimerCalendar.icons[0].color.r, weekTimerCalendar.icons[0].color.g, weekTimerCalendar.icons[0].color.b, weekTimerCalendar.icons[0].color.a);
                            }
                            icon.Init(texture, size, offset, colorNormal);

                            row.SetIcon(icon);
                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }
                            row.text.text = node.name;
                            row.text.Update();

                            // The controller receives the resource manager alongside the node,
                            // _eve and the row.
                            weekTimerCalendarMVController weekTimerCalendarMvc = new weekTimerCalendarMVController(weekTimerCalendar, _eve, row, m_resources);
                            mvcList.Add(weekTimerCalendarMvc);

                            item = row;
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [WeekTimerCalendar]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
                // Clima is the one case that never sets ignoreOptions. Its icon comes from
                // icons[0] for both states, as in the Scenario case.
                case EType.Clima:
                    {
                        syvelinIGui3dEveRowClimaProController row = null;

                        try
                        {
                            syvelin.Eden.SceneGraph.Clima clima = (node as syvelin.Eden.SceneGraph.Clima);

                            // The cast is done before the factory call, but nothing in between
                            // reads the cast value, so a null cast first throws at the icons read
                            // below, after the row exists.
                            row = msFactory.CreateRowClima(node.name);
                            IconModel icon = new IconModel();

                            Texture2D texture1 = m_resources.GetTexture2D(clima.icons[0].srcId);
                            Texture2D texture2 = m_resources.GetTexture2D(clima.icons[0].srcId);
                            Vector3 size1 = new Vector3(clima.icons[0].textureTransform.size[0], clima.icons[0].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(clima.icons[0].textureTransform.offset[0], clima.icons[0].textureTransform.offset[1]);
                            Vector3 size2 = new Vector3(clima.icons[0].textureTransform.size[0], clima.icons[0].textureTransform.size[1]);
                            Vector3 offset2 = new Vector3(clima.icons[0].textureTransform.offset[0], clima.icons[0].textureTransform.offset[1]);

                            Color32 colorNormal = (Color32)Color.white;
                            Color32 colorPressed = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
                            if (clima.icons[0].enableColors == true)
                            {
                                colorNormal = new Color32(clima.icons[0].color.r, clima.icons[0].color.g, clima.icons[0].color.b, clima.icons[0].color.a);
                                colorPressed = new Color32(clima.icons[0].color.r, clima.icons[0].color.g, clima.icons[0].color.b, clima.icons[0].color.a);
                            }
                            icon.Init(texture1, size1, offset1, colorNormal, texture2, size2, offset2, colorPressed);

                            row.SetIcon(icon);

                            if (!node.scene.isGuiMapStyle)
                            {
                                if (rowBkgColorA)
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                    rowBkgColorA = false;
                                }
                                else
                                {
                                    row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                    rowBkgColorA = true;
                                }
                                row.baseItemRow.isMapStyle = false;
                            }
                            else
                            {
                                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                                row.baseItemRow.isMapStyle = true;
                                row.baseItemRow.withoutBackground = node.disableCircle;
                            }

                            // The submenu arrow is shown only when the node has children.
                            // node.children must not be null, or the Count read throws and the row
                            // is replaced by an error row.
                            if (node.children.Count > 0)
                            {
                                row.isArrowSubMenuVisible = true;
                            }
                            // item is set before the label and controller. If the
                            // climaMVController constructor throws, the catch still destroys this
                            // row and swaps in an error row.
                            item = row;
                            // The label is taken from the cast node's name.
                            row.text.text = clima.name;


                            // The controller gets the resource manager and the tmpIcon field.
                            climaMVController climaMvc = new climaMVController(clima, _eve, row, m_resources, tmpIcon);
                            mvcList.Add(climaMvc);
                        }
                        catch (Exception ex)
                        {
                            if (row != null)
                            {
                                UnityEngine.Object.Destroy(row.item.gameObject);
                                row = null;
                            }

                            syvelin.Console.WriteLine("exception on CreateGfxComponent [Clima]: " + ex.Message);
                            item = msFactory.CreateErrorRow();
                            if (rowBkgColorA)
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                        }
                        break;
                    }
            }
        }
        catch(Exception ex)
        {
            // Logs the whole exception object. item keeps whatever it held when the throw happened
            // and flows into the step below.
            Debug.Log(ex);
        }
        // This closing step applies to every returned row, real or error, and is skipped only when
        // item is null.
        if (item != null)
        {
            // Every returned row gets the skin's background texture.
            item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            // This color replaces the one the case set, so bkgColorA alone decides the final tint.
            // Example: bkgColorA true gives this row color A and leaves the flag false, so the
            // next non-null row gets B.
            if (bkgColorA)
            {
                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            }
            bkgColorA = !bkgColorA;
        }
        // Returns the built row, an error row, or null for an unmatched type.
        return item;
    }

}
