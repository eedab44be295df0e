/*
 * Keeps one navigator per GuiForm and, for it, a trail of panel names from the first panel shown
 * to the one now selected, with each panel's PritaViaMainScreenLogicBase registered through Add.
 * GoTo and Back trim or extend that trail, call SteppedOver on every panel they drop, select the
 * destination panel in its PanelStack and then rebuild the links in "BreadTailPanel". Shown must
 * come first to seed the trail.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Almeto.Gui.Core;

namespace Almeto.Gui.FunctionDefBase
{
    /// <summary>
    /// Moves a window between the panels of its panel stacks and keeps the bread trail: the panels
    /// from the first one to the one shown, as links in "BreadTailPanel"; a link goes back there
    /// and tells each panel it steps over.
    /// </summary>
    internal class ScreenNavigator
    {
        /// <summary>
        /// Shared by all forms; an entry lives until its form is disposed.
        /// </summary>
        private static Hashtable navigators_ = Hashtable.Synchronized(new Hashtable());

        private GuiForm form_;
        private Hashtable logics_ = new Hashtable();
        /// <summary>
        /// Panel names in order, the last one being the selected panel; a name appears at most
        /// once, because GoTo trims back to a name it finds instead of adding it again.
        /// </summary>
        private ArrayList trail_ = new ArrayList();

        private ScreenNavigator(GuiForm form)
        {
            form_ = form;
        }

        public static ScreenNavigator Of(GuiForm form)
        {
            // The lock makes the lookup and the insert one step, so two threads asking for the
            // same new form get the same navigator.
            lock (navigators_.SyncRoot)
            {
                ScreenNavigator navigator = navigators_[form] as ScreenNavigator;
                if (navigator == null)
                {
                    navigators_[form] = navigator = new ScreenNavigator(form);
                    // Removes the entry when the form goes, so a disposed form is not kept in the
                    // static table.
                    form.Disposed += delegate { navigators_.Remove(form); };
                }
                return navigator;
            }
        }

        public void Add(string panel, PritaViaMainScreenLogicBase logic)
        {
            logics_[panel] = logic;
        }

        /// <summary> A panel showed; the first one starts the trail. </summary>
        public void Shown(string panel)
        {
            // Later calls do nothing once the trail has a panel.
            if (trail_.Count == 0)
            {
                trail_.Add(panel);
                ShowTrail();
            }
        }

        public void GoTo(PritaViaMainScreenLogicBase from, string destinationPanel, PritaViaMainScreenLogicBase.TransitionMode mode, bool fromFirst)
        {
            if (StackOf(destinationPanel) == null)
            {
                GuiLogger.Log("No panel {0} to move to", GuiLogger.Level.ERROR, destinationPanel);
                return;
            }
            if (mode != PritaViaMainScreenLogicBase.TransitionMode.Scan)
            {
                from.WriteDestination(destinationPanel, mode);
            }
            // Example: trail [A, B, C] and GoTo(B) trims to [A, B]; with fromFirst and destination
            // D it first trims to [A], then appends D to get [A, D].
            if (fromFirst)
            {
                StepBack(0);
            }
            int at = trail_.IndexOf(destinationPanel);
            if (at >= 0)
            {
                StepBack(at);
            }
            else
            {
                trail_.Add(destinationPanel);
            }
            Select(destinationPanel);
        }

        /// <summary> Back to the panel at that place of the trail. </summary>
        public void Back(int index)
        {
            if (index < trail_.Count)
            {
                StepBack(index);
                Select((string)trail_[index]);
            }
        }

        private void StepBack(int index)
        {
            // Walks from the end down to just above index, so panels are dropped newest first;
            // index 0 keeps only the first panel.
            for (int i = trail_.Count - 1; i > index; i--)
            {
                // Read before RemoveAt, since trail_[i] then names another panel or is out of
                // range.
                PritaViaMainScreenLogicBase logic = logics_[trail_[i]] as PritaViaMainScreenLogicBase;
                trail_.RemoveAt(i);
                if (logic != null)
                {
                    logic.SteppedOver();
                }
            }
        }

        private PanelStack StackOf(string panel)
        {
            GuiControl control = form_.Find(panel);
            Control target = control == null ? null : control.Target as Control;
            // Null when the panel, its target control or a PanelStack parent is missing; GoTo
            // relies on this to refuse the move.
            return target == null ? null : target.Parent as PanelStack;
        }

        private void Select(string panel)
        {
            StackOf(panel).SelectedPanelName = panel;
            ShowTrail();
        }

        private void ShowTrail()
        {
            GuiControl trail = form_.Find("BreadTailPanel");
            Control links = trail == null ? null : trail.Target as Control;
            if (links == null)
            {
                return;
            }
            links.Controls.Clear();
            for (int i = 0; i < trail_.Count; i++)
            {
                string panel = (string)trail_[i];
                PritaViaMainScreenLogicBase logic = logics_[panel] as PritaViaMainScreenLogicBase;
                string text = logic != null ? logic.BreadTrail : Convert.ToString(form_.Find(panel).GetProperty("Text"));
                // Only the last entry, the shown panel, is plain text; every earlier one is a link
                // with "  >".
                Label link = i < trail_.Count - 1 ? new LinkLabel() : new Label();
                link.Name = "BreadTrail" + i;
                link.Text = i < trail_.Count - 1 ? text + "  >" : text;
                link.AutoSize = true;
                // A copy for each pass, since the delegate would otherwise capture the single loop
                // variable and see its final value.
                int index = i;
                if (link is LinkLabel)
                {
                    ((LinkLabel)link).LinkClicked += delegate { Back(index); };
                }
                links.Controls.Add(link);
            }
        }
    }
}
