/*
 * Resizes a form's controls in proportion to how far its client area has moved from a recorded
 * baseline, and stretches DataGridView columns to fill the width they have. HookEvents_DesignMode
 * hooks the parent form once and turns off the form's own auto-scaling, auto-sizing and
 * auto-scroll. SetFormEventHooks then records the baseline client rectangle and resets every
 * scaling ratio to 1. ResetResize, also reached through the public Refresh, works out height,
 * width and font ratios against that baseline. It skips the work when the ratios match the
 * previous call, and otherwise hands them to CalculateValuesNet while the form's layout is
 * suspended.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brarevia.NetResize
{
    public partial class NetResize
    {
        /// <summary>
        /// Scales the widths of the grid's visible columns so that together they fill the client
        /// width the grid has left. If scaling made a scrollbar appear or disappear, the method
        /// runs once more, because that changes the room left for columns.
        /// </summary>
        private void FitGridColumns(DataGridView oGrid, bool bSuspendLayout, bool bCheckScrollbars)
        {
            int visibleColumns = oGrid.Columns.GetColumnCount(DataGridViewElementStates.Visible);
            // With no visible columns there is nothing to scale, and the ratio further down would
            // divide by a zero total.
            if (visibleColumns == 0)
            {
                return;
            }

            HScrollBar hScroll = null;
            VScrollBar vScroll = null;
            // The grid's scrollbars are found among its child controls, and the loop stops as soon
            // as both have been seen.
            foreach (Control ctrl in oGrid.Controls)
            {
                if (ctrl is HScrollBar)
                {
                    hScroll = (HScrollBar)ctrl;
                    if (vScroll != null)
                        break;
                }
                else if (ctrl is VScrollBar)
                {
                    vScroll = (VScrollBar)ctrl;
                    if (hScroll != null)
                        break;
                }
            }

            // Scrollbar visibility is recorded before any width changes so that it can be compared
            // with the state afterwards.
            bool hVisibleBefore = hScroll != null && hScroll.Visible;
            bool vVisibleBefore = vScroll != null && vScroll.Visible;
            // Room left for columns is the client width minus the row header width and two border
            // widths, minus the vertical scrollbar's width when that scrollbar is showing.
            int availableWidth = oGrid.ClientSize.Width - oGrid.RowHeadersWidth - SystemInformation.BorderSize.Width * 2;
            if (vScroll != null && vScroll.Visible)
                availableWidth -= vScroll.Width;

            if (bSuspendLayout)
                oGrid.SuspendLayout();

            // A single visible column takes the whole available width directly, so it needs no
            // ratio and leaves no rounding remainder.
            if (visibleColumns == 1)
            {
                DataGridViewColumn column = oGrid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                if (column != null)
                    column.Width = availableWidth;
            }
            else
            {
                HashSet<int> visibleIndexes = new HashSet<int>();
                int totalWidth = 0;
                for (int i = 0; i < oGrid.Columns.Count; i++)
                {
                    if (oGrid.Columns[i].Visible)
                    {
                        visibleIndexes.Add(i);
                        totalWidth += oGrid.Columns[i].Width;
                    }
                }

                int newTotalWidth = 0;
                // Worked case: 500 pixels available and columns of 100, 150 and 150 give a total
                // of 400 and a ratio of 1.25. Math.Round turns the scaled widths 125, 187.5 and
                // 187.5 into 125, 188 and 188, which add up to 501.
                float ratio = (float)((double)availableWidth / totalWidth);
                int lastIndex = -1;
                foreach (int index in visibleIndexes)
                {
                    int newWidth = (int)Math.Round((double)(oGrid.Columns[index].Width * ratio));
                    oGrid.Columns[index].Width = newWidth;
                    lastIndex = index;
                    newTotalWidth += newWidth;
                }

                // Rounding can leave the sum off by a few pixels, so the last column the loop
                // visited absorbs the difference. In the example above its width goes from 188 to
                // 187.
                if (lastIndex != -1 && newTotalWidth != availableWidth)
                {
                    int difference = availableWidth - newTotalWidth;
                    // The correction is applied only if that column's width would stay above zero.
                    if (oGrid.Columns[lastIndex].Width + difference > 0)
                    {
                        oGrid.Columns[lastIndex].Width += difference;
                    }
                }
            }

            bool hVisibleAfter = hScroll != null && hScroll.Visible;
            bool vVisibleAfter = vScroll != null && vScroll.Visible;
            // The recursive call passes false for both flags, so it neither suspends layout a
            // second time nor recurses again: the recursion goes at most one level deep.
            if (bCheckScrollbars && (hVisibleAfter != hVisibleBefore || vVisibleAfter != vVisibleBefore))
                FitGridColumns(oGrid, false, false);

            if (bSuspendLayout)
                oGrid.ResumeLayout();
        }

        /// <summary>
        /// Stores the design DPI divided by the current screen DPI. For example, a design DPI of 96
        /// on a 120 DPI screen gives 0.8.
        /// </summary>
        private void CalculateDpiRatio()
        {
            int currentDpi = NativeMethods.GetScreenDpi();
            // When the screen DPI reads as 0, the design DPI is used in its place, which makes the
            // ratio 1. If the design DPI is also 0, the ratio is set to 1 rather than dividing by
            // zero.
            if (currentDpi == 0)
                currentDpi = m_DesignDpi;
            if (currentDpi == 0)
            {
                m_DpiRatio = 1f;
            }
            else
            {
                m_DpiRatio = (float)((double)m_DesignDpi / currentDpi);
            }
        }

        /// <summary>
        /// Walks the whole control tree under oContainer. Only the erAll setting adds controls to
        /// the list, and the Contains check keeps each control from being added more than once.
        /// </summary>
        private void FillExcludedControl(List<Control> oExcludedControls, Control oContainer, ExcludedResizeEnum iExcludedResize)
        {
            if (iExcludedResize == ExcludedResizeEnum.erAll && !oExcludedControls.Contains(oContainer))
            {
                oExcludedControls.Add(oContainer);
            }
            if (HasChildControls(oContainer))
            {
                foreach (Control ctrl in oContainer.Controls)
                    FillExcludedControl(oExcludedControls, ctrl, iExcludedResize);
            }
        }

        /// <summary>
        /// Undoes FillExcludedControl for a subtree. A single Remove per control is enough, because
        /// the fill step never adds duplicates.
        /// </summary>
        private void FillExcludedControlRemove(List<Control> oExcludedControls, Control oContainer)
        {
            if (oExcludedControls.Contains(oContainer))
            {
                oExcludedControls.Remove(oContainer);
            }
            if (HasChildControls(oContainer))
            {
                foreach (Control ctrl in oContainer.Controls)
                    FillExcludedControlRemove(oExcludedControls, ctrl);
            }
        }

        /// <summary>
        /// Does nothing at design time or when there is no parent form. The first call performs the
        /// one-time setup, and later calls only refresh the recorded form state. When Hook is true
        /// and resizing is enabled or already locked, SetControlProperties is applied to each
        /// top-level control while layout is suspended.
        /// </summary>
        private void HookEvents_DesignMode(bool Hook, bool bResizeEnabled)
        {
            if (!DesignMode)
            {
                if (m_ParentForm != null)
                {
                    if (!m_Hooked)
                    {
                        // m_Hooked has to be set before SetFormEventHooks is called, because that
                        // method does nothing until m_Hooked is true.
                        m_Hooked = true;
                        SetFormControlProperties(false, false);
                        // The form's own auto-scaling, auto-sizing and auto-scroll are switched
                        // off, leaving control sizes to be driven only by the ratios this class
                        // computes.
                        if (m_ParentForm.AutoScaleMode != AutoScaleMode.None)
                        {
                            m_ParentForm.AutoScaleMode = AutoScaleMode.None;
                        }
                        if (m_ParentForm.AutoSize)
                        {
                            m_ParentForm.AutoSize = false;
                        }
                        if (m_ParentForm.AutoSizeMode != AutoSizeMode.GrowOnly)
                        {
                            m_ParentForm.AutoSizeMode = AutoSizeMode.GrowOnly;
                        }
                        if (m_ParentForm.AutoScroll)
                        {
                            m_ParentForm.AutoScroll = false;
                        }
                        // ResumeLayout(false) followed by an explicit PerformLayout applies a
                        // single layout pass after the property changes above.
                        m_ParentForm.ResumeLayout(false);
                        m_ParentForm.PerformLayout();
                        SetFormEventHooks(true, false);
                    }
                    else
                    {
                        SetFormEventHooks(true, Hook);
                    }
                    // Once bResizeEnabled has been true, m_LockedDesignMode stays set, so later
                    // calls with Hook true re-apply the control properties even when
                    // bResizeEnabled is false.
                    if (m_Hooked && m_FormEventsHooked && (m_LockedDesignMode || bResizeEnabled) && Hook)
                    {
                        if (bResizeEnabled)
                        {
                            m_LockedDesignMode = true;
                        }
                        m_ParentForm.SuspendLayout();
                        foreach (Control ctrl in m_ParentForm.Controls)
                        {
                            SetControlProperties(ctrl);
                        }
                        CleanupControlLists();
                        m_ParentForm.ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the scaling ratios from the form's current client area and rescales controls
        /// when the ratios have changed or bForced is set. It returns without doing anything for an
        /// invalid parent form, a minimized window or design time, because a minimized client area
        /// would give meaningless ratios.
        /// </summary>
        private void ResetResize(bool bForced)
        {
            bool bResizing = false;
            bool bUsesApi = false;
            Rectangle oNewForm;
            if (!IsParentFormValid())
            {
                return;
            }

            if (m_ParentForm.WindowState == FormWindowState.Minimized || DesignMode)
            {
                return;
            }
            try
            {
                // The message-based path is used only in the advanced or extended modes, when the
                // API is available, on the form's own thread, and when the form has a handle and
                // is visible.
                bUsesApi = (m_ResizeMode == ResizeModeEnum.rmAdvanced || m_ResizeMode == ResizeModeEnum.rmExtended) && m_ApiAvailable && (!m_ParentForm.InvokeRequired) && m_ParentForm.IsHandleCreated && m_ParentForm.Visible;
                // The baseline is taken only once, from the client rectangle recorded in
                // SetFormEventHooks. For a form without a control box that has a non-empty
                // location, the height is reduced by the caption height minus one border height.
                if (m_InitialOriginalSize.IsEmpty)
                {
                    m_InitialOriginalSize = GetGreatestScreenForRect(m_ParentForm, m_oInitialParentFormClientRectangle, false);
                    if (!m_ParentForm.ControlBox && !m_ParentForm.Location.IsEmpty)
                    {
                        m_InitialOriginalSize.Height -= SystemInformation.CaptionHeight - SystemInformation.BorderSize.Height;
                    }
                }
                var oNewFormScreenBounds = m_ParentForm.ClientRectangle;
                bool bCheckScreenBounds = m_ResizeMode == ResizeModeEnum.rmExtended && m_ParentForm.Visible;
                oNewForm = GetGreatestScreenForRect(m_ParentForm, oNewFormScreenBounds, bCheckScreenBounds);
                // Each ratio is new size divided by baseline, or 0 when the baseline is 0. For
                // example, a baseline of 800 by 600 and a new size of 1000 by 600 give a width
                // ratio of 1.25 and a height ratio of 1. The font ratio takes the smaller of the
                // two, here 1, so text never grows faster than either dimension.
                m_AspectRatioHeight = (m_InitialOriginalSize.Height == 0) ? 0f : (float)((double)oNewForm.Height / m_InitialOriginalSize.Height);
                m_AspectRatioWidth = (m_InitialOriginalSize.Width == 0) ? 0f : (float)((double)oNewForm.Width / m_InitialOriginalSize.Width);
                m_AspectRatioFont = Math.Min(m_AspectRatioHeight, m_AspectRatioWidth);
                m_FormReallyChanged = false;
                // When the ratios are unchanged and the call is not forced, controls are not
                // rescaled. Grid columns are refitted, and in extended mode the cached grids get
                // their scrollbars refreshed and the cache is emptied.
                if (!bForced && m_AspectRatioHeight == m_AspectRatioHeightOld && m_AspectRatioWidth == m_AspectRatioWidthOld && m_AspectRatioFont == m_AspectRatioFontOld)
                {
                    if (m_Enabled && m_ResizeGrids && m_FitGridColumns)
                    {
                        foreach (var oControlInfo in m_ControlsInfo.Values)
                        {
                            if (oControlInfo.OriginalControl is DataGridView)
                            {
                                DataGridView oGrid = (DataGridView)oControlInfo.OriginalControl;
                                FitGridColumns(oGrid, true, true);
                            }
                        }
                    }
                    if (bCheckScreenBounds)
                    {
                        foreach (var ct in m_GridListCacheToForceRefresh)
                        {
                            SetGridScrollbars(ct, false, false, true);
                        }

                        m_GridListCacheToForceRefresh.Clear();
                    }
                }
                else
                {
                    // The previous ratios are still updated below when this flag is off, so a
                    // later call with the same size takes the unchanged path.
                    if (m_BeforeFormResizeEnabled)
                    {
                        BeforeFormResize?.Invoke(this, EventArgs.Empty);
                        m_ParentForm.SuspendLayout();
                        bResizing = true;
                        if (bUsesApi)
                        {
                            // Message 11 is sent to the form handle with wParam 0 here and with
                            // wParam 1 once the rescaling has finished, followed by RefreshWindow.
                            NativeMethods.SendMessage(m_ParentForm.Handle, 11, IntPtr.Zero, IntPtr.Zero);
                        }
                        BeforeFormResizing?.Invoke(this, EventArgs.Empty);
                        if (!(m_ParentForm.Controls == null || m_ParentForm.Controls.Count <= 0))
                            CalculateValuesNet(m_ParentForm, m_AspectRatioHeight, m_AspectRatioWidth, m_AspectRatioFont, m_InitialOriginalSize, oNewForm, false, false);
                    }
                    m_AspectRatioHeightOld = m_AspectRatioHeight;
                    m_AspectRatioWidthOld = m_AspectRatioWidth;
                    m_AspectRatioFontOld = m_AspectRatioFont;
                    if (bResizing)
                    {
                        AfterFormResizing?.Invoke(this, EventArgs.Empty);
                        m_ParentForm.ResumeLayout(false);
                        if (bUsesApi)
                        {
                            IntPtr hWnd = m_ParentForm.Handle;
                            NativeMethods.SendMessage(hWnd, 11, new IntPtr(1), IntPtr.Zero);
                            NativeMethods.RefreshWindow(hWnd);
                            if (bCheckScreenBounds)
                            {
                                foreach (var ct in m_GridListCacheToForceRefresh)
                                {
                                    SetGridScrollbars(ct, false, false, true);
                                }

                                m_GridListCacheToForceRefresh.Clear();
                            }
                        }

                        // bResizing is cleared on the normal path, so the finally block finishes
                        // the resize only when an exception left it half done.
                        bResizing = false;
                        AfterFormResize?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                // On an exception after layout was suspended, this block sends the closing
                // message, resumes layout and raises AfterFormResize, so the form is not left
                // suspended.
                if (!(m_ParentForm is null))
                {
                    if (bResizing)
                    {
                        if (bUsesApi)
                        {
                            IntPtr hWnd = m_ParentForm.Handle;
                            NativeMethods.SendMessage(hWnd, 11, new IntPtr(1), IntPtr.Zero);
                            NativeMethods.RefreshWindow(hWnd);
                        }
                        m_ParentForm.ResumeLayout();
                        bResizing = false;
                        AfterFormResize?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Records the parent form's position, restore bounds, window state and client rectangle as
        /// the new baseline, resets all six ratios to 1, and sets or clears the minimum size and
        /// clears the maximum size. A call with bChangeState false sets m_StateChanged, which
        /// blocks every later call that also has bChangeState false. While design mode is locked, a
        /// call runs only when bOverrideStatus is true.
        /// </summary>
        private void SetFormEventHooks(bool bChangeState, bool bOverrideStatus)
        {
            if (m_ParentForm != null)
                if (m_Hooked && m_FormEventsHooked && (!m_StateChanged || bChangeState))
                    if (!m_LockedDesignMode || bOverrideStatus)
                    {
                        if (!bChangeState)
                            m_StateChanged = true;
                        Form fParent = m_ParentForm;

                        m_ParentFormLeft = fParent.Left;
                        m_ParentFormTop = fParent.Top;
                        m_ParentFormRestoredWidth = fParent.RestoreBounds.Width;
                        m_ParentFormRestoredHeight = fParent.RestoreBounds.Height;
                        m_ParentFormWindowState = fParent.WindowState;
                        m_oInitialParentFormClientRectangle = m_ParentForm.ClientRectangle;
                        m_AspectRatioFontOld = 1f;
                        m_AspectRatioHeightOld = 1f;
                        m_AspectRatioWidthOld = 1f;
                        m_AspectRatioFont = 1f;
                        m_AspectRatioHeight = 1f;
                        m_AspectRatioWidth = 1f;
                        // With m_GeneralMinimumSize on, the form cannot be made smaller than its
                        // restored size at the time it was hooked. Otherwise any minimum size is
                        // removed.
                        if (m_GeneralMinimumSize)
                        {
                            fParent.MinimumSize = new Size(m_ParentFormRestoredWidth, m_ParentFormRestoredHeight);
                        }
                        else
                        {
                            if (!fParent.MinimumSize.Equals(Size.Empty))
                            {
                                fParent.MinimumSize = new Size(0, 0);
                            }
                        }

                        if (!fParent.MaximumSize.Equals(Size.Empty))
                        {
                            fParent.MaximumSize = new Size(0, 0);
                        }
                    }
        }

        /// <summary>
        /// Scales the fonts of buttons, labels, split and drop-down buttons, combo boxes and text
        /// boxes in a ToolStrip by the given ratio. Items whose font equals the parent's font are
        /// skipped. The size is rounded to two decimals, so 9 pt at a ratio of 1.25 becomes 11.25
        /// pt.
        /// </summary>
        private void CbItem_Font_ResizeToolStripItems(Font currentParentFont, ToolStripItemCollection currentToolStripItems, float fParentFormAspectRatio)
        {

            foreach (ToolStripItem tsItem in currentToolStripItems)
            {
                if (tsItem is ToolStripButton || tsItem is ToolStripLabel || tsItem is ToolStripSplitButton || tsItem is ToolStripDropDownButton || tsItem is ToolStripComboBox || tsItem is ToolStripTextBox)
                {
                    if (tsItem.Font != null)
                    {
                        if (!tsItem.Font.Equals(currentParentFont))
                        {
                            float newSize = (float)Math.Round(tsItem.Font.Size * fParentFormAspectRatio, 2);
                            Font newFont = GetFontNet(tsItem.Font, newSize);
                            if (newFont != null)
                                tsItem.Font = newFont;
                        }
                    }
                    // Only split buttons and drop-down buttons are recursed into, which applies
                    // the same scaling to the items in their drop-downs.
                    if (tsItem is ToolStripSplitButton)
                        CbItem_Font_ResizeToolStripItems(currentParentFont, ((ToolStripSplitButton)tsItem).DropDownItems, fParentFormAspectRatio);
                    else if (tsItem is ToolStripDropDownButton)
                        CbItem_Font_ResizeToolStripItems(currentParentFont, ((ToolStripDropDownButton)tsItem).DropDownItems, fParentFormAspectRatio);
                }
            }
        }

        [Description("Force a resize refresh of controls in the form")]
        public void Refresh()
        {
            // Forcing the resize bypasses the unchanged-ratio shortcut in ResetResize, so controls
            // are rescaled even when the form size is the same.
            if (m_ParentForm != null && m_Hooked)
            {
                ResetResize(true);
            }
        }

        /// <summary>
        /// Follows a member path: the name is split on a separator, GetPropertyValue walks every
        /// segment except the last, and the last segment is assigned with CallType.Let.
        /// </summary>
        private void CallByNameLet(object target, string memberName, object value)
        {
            string[] members = new string[0];
            int upperBound = -1;
            object currentTarget = null;
            int i = 0;

            try
            {
                members = Strings.Split(memberName, (StringTable.Get(1300)), -1, Microsoft.VisualBasic.CompareMethod.Binary);
                upperBound = members.GetUpperBound(0);
                currentTarget = target;
                if (upperBound > -1)
                {
                    int loopTo = upperBound - 1;
                    for (i = 0; i <= loopTo; i++)
                        currentTarget = GetPropertyValue(currentTarget, members[i]);
                }

                // For a path with a single segment the loop above does not run, and the value is
                // assigned directly on target.
                Versioned.CallByName(currentTarget, members[upperBound], CallType.Let, value);
            }
            finally
            {
                if (currentTarget != null)
                    currentTarget = null;
            }
        }

        /// <summary>
        /// Same path walk as CallByNameLet, but the final member is assigned with CallType.Set, the
        /// VB form used for object references.
        /// </summary>
        private void CallByNameSet(object target, string memberName, object value)
        {
            string[] members = new string[0];
            int upperBound = -1;
            object currentTarget = null;
            int i = 0;

            try
            {
                members = Strings.Split(memberName, (StringTable.Get(1300)), -1, Microsoft.VisualBasic.CompareMethod.Binary);
                upperBound = members.GetUpperBound(0);
                currentTarget = target;
                if (upperBound > -1)
                {
                    int loopTo = upperBound - 1;
                    for (i = 0; i <= loopTo; i++)
                        currentTarget = GetPropertyValue(currentTarget, members[i]);
                }

                Versioned.CallByName(currentTarget, members[upperBound], CallType.Set, value);
            }
            finally
            {
                if (currentTarget != null)
                    currentTarget = null;
            }
        }

        /// <summary>
        /// This method is for internal use only
        /// </summary>
        /// <remarks></remarks>
        [Description("This method is for internal use only")]
        public void SetResizeChildren(Control oControl, bool bResizeChildren)
        {
            GetCurrentControl(oControl).ResizeChildren = bResizeChildren;
        }    

        /// <summary>
        /// This method is for internal use only
        /// </summary>
        /// <remarks></remarks>
        [Description("This method is for internal use only")]
        public void SetResizeControl(Control oControl, bool bResize)
        {
            // The setting is written both to ResizeControl and to ResizeControlInit. At design
            // time with a parent form, it also switches resizing of the control's children and
            // font on or off together with it.
            ControlInfo oControlInfo = GetCurrentControl(oControl);
            oControlInfo.ResizeControl = bResize;
            oControlInfo.ResizeControlInit = bResize;
            if (m_ParentForm != null && DesignMode)
            {
                oControlInfo.ResizeChildren = bResize;
                oControlInfo.ResizeFont = bResize;
            }
        }

        /// <summary>
        /// This method is for internal use only
        /// </summary>
        /// <remarks></remarks>
        [Description("This method is for internal use only")]
        public void SetResizeFont(Control oControl, bool bResize)
        {
            GetCurrentControl(oControl).ResizeFont = bResize;
        }

        /// <summary>
        /// This method is for internal use only
        /// </summary>
        /// <remarks></remarks>
        [Description("This method is for internal use only")]
        public void SetResizeTextBoxMultiline(Control oTextBox, bool bAllowMultiline)
        {
            GetCurrentControl(oTextBox).ResizeTextBoxMultiline = bAllowMultiline;
        }

        /// <summary>
        /// This method invokes form Show method; it checks for MDI compatibility
        /// </summary>
        /// <remarks></remarks>
        public static void ShowForm(Form oForm)
        {
            // For an MDI child whose MdiClient has a handle, Show is wrapped in message 11 to the
            // MdiClient, with wParam 0 before and 1 after, and then RefreshWindow. Any other form
            // is simply shown.
            if (oForm.IsMdiChild)
            {
                MdiClient mdiClient = NativeMethods.GetMdiClient(oForm);
                if (mdiClient != null && mdiClient.IsHandleCreated)
                {
                    IntPtr hWnd = mdiClient.Handle;
                    NativeMethods.SendMessage(hWnd, 11, IntPtr.Zero, IntPtr.Zero);
                    oForm.Show();
                    NativeMethods.SendMessage(hWnd, 11, new IntPtr(1), IntPtr.Zero);
                    NativeMethods.RefreshWindow(hWnd);
                }
                else
                {
                    oForm.Show();
                }
            }

            // No parent - use normal.
            else
            {
                oForm.Show();
            }
        }

        /// <summary>
        /// This method invokes form Select method; it checks for MDI compatibility
        /// </summary>
        /// <remarks></remarks>
        public static void SelectForm(Form oForm)
        {
            // Uses the same wrapping as ShowForm, here around Select.
            if (oForm.IsMdiChild)
            {
                MdiClient mdiClient = NativeMethods.GetMdiClient(oForm);
                if (mdiClient != null && mdiClient.IsHandleCreated)
                {
                    IntPtr hWnd = mdiClient.Handle;
                    NativeMethods.SendMessage(hWnd, 11, IntPtr.Zero, IntPtr.Zero);
                    oForm.Select();
                    NativeMethods.SendMessage(hWnd, 11, new IntPtr(1), IntPtr.Zero);
                    NativeMethods.RefreshWindow(hWnd);
                }
                else
                {
                    oForm.Select();
                }
            }

            // No parent - use normal.
            else
            {
                oForm.Select();
            }
        }

        /// <summary>
        /// Gets/Sets automatic save and restore of form state and position 
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Category("NetResize"), Description("Gets/Sets automatic save and restore of form state and position"), DefaultValue(false)]
        public bool AutoSaveLayout
        {
            get
            {
                return m_AutoSaveLayout;
            }

            set
            {
                m_AutoSaveLayout = value;
            }
        }

        /// <summary>
        /// Gets/Sets if only form size (and not location) will be restored when form layout will be restored (during FormRestore or LayoutRestore methods).
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Category("NetResize"), Description("Gets/Sets if only form size (and not location) will be restored when form layout will be restored (during FormRestore or LayoutRestore methods)."), DefaultValue(false)]
        public bool RestoreSizeOnly
        {
            get
            {
                return m_RestoreSizeOnly;
            }

            set
            {
                m_RestoreSizeOnly = value;
            }
        }

        /// <summary>
        /// Gets the current ratio resolution used to resize Font of controls
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Category("NetResize"), Description("Gets the current ratio resolution used to resize Font of controls"), Browsable(false)]
        public float CurrentRatioFont
        {
            // This is the smaller of the last height and width ratios computed by ResetResize, and
            // it is 1 right after SetFormEventHooks resets the baseline.
            get
            {
                return m_AspectRatioFont;
            }
        }
    }
}
