using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brarevia.NetResize
{
    /// <summary>
    /// A component that a form hosts to scale its controls, fonts, toolstrips and grids with the
    /// form's size. The form hands itself over through ParentForm.
    /// </summary>
    public partial class NetResize : Component
    {
        private Form m_ParentForm;
        private bool m_Hooked;
        private bool m_FormEventsHooked;
        private bool m_LockedDesignMode;
        private bool m_StateChanged;
        private bool m_FormReallyChanged;
        private bool m_Enabled = true;
        private bool m_ResizeGrids = true;
        private bool m_FitGridColumns = true;
        private bool m_BeforeFormResizeEnabled = true;
        private bool m_GeneralMinimumSize = false;
        // user32 is only there on Windows; elsewhere it is missing or only emulated.
        private bool m_ApiAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private bool m_AutoSaveLayout;
        private bool m_RestoreSizeOnly;
        private ResizeModeEnum m_ResizeMode = ResizeModeEnum.rmExtended;
        private int m_DesignDpi = 96;
        private float m_DpiRatio = 1f;
        private float m_AspectRatioFont = 1f;
        private float m_AspectRatioHeight = 1f;
        private float m_AspectRatioWidth = 1f;
        private float m_AspectRatioFontOld = 1f;
        private float m_AspectRatioHeightOld = 1f;
        private float m_AspectRatioWidthOld = 1f;
        private Rectangle m_InitialOriginalSize;
        private Rectangle m_oInitialParentFormClientRectangle;
        private int m_ParentFormLeft;
        private int m_ParentFormTop;
        private int m_ParentFormRestoredWidth;
        private int m_ParentFormRestoredHeight;
        private FormWindowState m_ParentFormWindowState;
        private Dictionary<Control, ControlInfo> m_ControlsInfo = new Dictionary<Control, ControlInfo>();
        private List<DataGridView> m_GridListCacheToForceRefresh = new List<DataGridView>();

        [Category("NetResize"), Description("Occurs before a resize pass starts")]
        public event EventHandler BeforeFormResize;

        [Category("NetResize"), Description("Occurs when the controls are about to be resized")]
        public event EventHandler BeforeFormResizing;

        [Category("NetResize"), Description("Occurs when the controls have been resized")]
        public event EventHandler AfterFormResizing;

        [Category("NetResize"), Description("Occurs after a resize pass ends")]
        public event EventHandler AfterFormResize;

        /// <summary>
        /// Gets/Sets the form whose controls are resized; setting it attaches the form's Load,
        /// Resize and FormClosing handlers.
        /// </summary>
        [Category("NetResize"), Description("Gets/Sets the form whose controls are resized")]
        public Form ParentForm
        {
            get
            {
                return m_ParentForm;
            }

            set
            {
                m_ParentForm = value;
                if (m_ParentForm != null)
                {
                    m_ParentForm.Load += ParentForm_Load;
                    m_ParentForm.Resize += ParentForm_Resize;
                    m_ParentForm.FormClosing += ParentForm_FormClosing;
                    // A form that has already loaded raises no Load again, so it is hooked now.
                    if (m_ParentForm.Created)
                        ParentForm_Load(m_ParentForm, EventArgs.Empty);
                }
            }
        }

        private void ParentForm_Load(object sender, EventArgs e)
        {
            CalculateDpiRatio();
            m_FormEventsHooked = true;
            HookEvents_DesignMode(true, true);
            if (m_AutoSaveLayout)
                LayoutRestore();
        }

        private void ParentForm_Resize(object sender, EventArgs e)
        {
            if (m_Enabled)
                ResetResize(false);
        }

        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_AutoSaveLayout)
                LayoutSave();
        }

        /// <summary>
        /// Saves the form's window state and its normal bounds under the form's name in the
        /// user's application data registry.
        /// </summary>
        private void LayoutSave()
        {
            Rectangle oBounds = m_ParentForm.WindowState == FormWindowState.Normal ? m_ParentForm.Bounds : m_ParentForm.RestoreBounds;
            using (RegistryKey oKey = Application.UserAppDataRegistry.CreateSubKey(m_ParentForm.Name))
            {
                oKey.SetValue("WindowState", (int)m_ParentForm.WindowState);
                oKey.SetValue("Left", oBounds.Left);
                oKey.SetValue("Top", oBounds.Top);
                oKey.SetValue("Width", oBounds.Width);
                oKey.SetValue("Height", oBounds.Height);
            }
        }

        /// <summary>
        /// Restores the layout that LayoutSave kept for the form, if any: its location (unless
        /// RestoreSizeOnly is set) and size, then its window state. The resize that this causes
        /// scales the controls to the restored size.
        /// </summary>
        private void LayoutRestore()
        {
            using (RegistryKey oKey = Application.UserAppDataRegistry.OpenSubKey(m_ParentForm.Name))
            {
                if (oKey == null)
                    return;
                Size oSize = new Size((int)oKey.GetValue("Width"), (int)oKey.GetValue("Height"));
                if (m_RestoreSizeOnly)
                {
                    m_ParentForm.Size = oSize;
                }
                else
                {
                    m_ParentForm.StartPosition = FormStartPosition.Manual;
                    m_ParentForm.Bounds = new Rectangle(new Point((int)oKey.GetValue("Left"), (int)oKey.GetValue("Top")), oSize);
                }
                m_ParentForm.WindowState = (FormWindowState)oKey.GetValue("WindowState");
            }
        }

        /// <summary>
        /// Returns the control's ControlInfo, adding one with the default options when it has none.
        /// </summary>
        private ControlInfo GetCurrentControl(Control oControl)
        {
            ControlInfo oControlInfo;
            if (!m_ControlsInfo.TryGetValue(oControl, out oControlInfo))
            {
                oControlInfo = new ControlInfo(oControl);
                m_ControlsInfo.Add(oControl, oControlInfo);
            }
            return oControlInfo;
        }

        /// <summary>
        /// A form is set, is not disposed and has been hooked.
        /// </summary>
        private bool IsParentFormValid()
        {
            return m_ParentForm != null && !m_ParentForm.IsDisposed && m_Hooked;
        }

        /// <summary>
        /// Tells whether the control holds children of the form's own layout; the scrollbars of a
        /// grid, the parts of an up-down control and the controls hosted in a toolstrip are not.
        /// </summary>
        private bool HasChildControls(Control oControl)
        {
            return oControl.HasChildren && !(oControl is DataGridView || oControl is UpDownBase || oControl is ToolStrip);
        }

        /// <summary>
        /// Gives every control of the form these AutoSize and AutoScroll values, so that none sizes
        /// itself against the scaling. A text box keeps its AutoSize, so that a single-line one
        /// keeps the height that its font gives.
        /// </summary>
        private void SetFormControlProperties(bool bAutoSize, bool bAutoScroll)
        {
            SetFormControlProperties(m_ParentForm, bAutoSize, bAutoScroll);
        }

        private void SetFormControlProperties(Control oContainer, bool bAutoSize, bool bAutoScroll)
        {
            foreach (Control ctrl in oContainer.Controls)
            {
                if (!(ctrl is TextBoxBase))
                    ctrl.AutoSize = bAutoSize;
                if (ctrl is ScrollableControl)
                    ((ScrollableControl)ctrl).AutoScroll = bAutoScroll;
                if (HasChildControls(ctrl))
                    SetFormControlProperties(ctrl, bAutoSize, bAutoScroll);
            }
        }

        /// <summary>
        /// Applies the control's per-control properties, records its bounds and font as the base of
        /// every later resize pass, and does the same for its children.
        /// </summary>
        private void SetControlProperties(Control oControl)
        {
            ControlInfo oControlInfo = GetCurrentControl(oControl);
            if (oControlInfo.ResizeTextBoxMultiline && oControl is TextBox)
                ((TextBox)oControl).Multiline = true;
            oControlInfo.OriginalBounds = oControl.Bounds;
            oControlInfo.OriginalFont = oControl.Font;
            if (HasChildControls(oControl))
            {
                foreach (Control ctrl in oControl.Controls)
                    SetControlProperties(ctrl);
            }
        }

        /// <summary>
        /// Drops the ControlInfo of every control that is disposed or no longer on the form.
        /// </summary>
        private void CleanupControlLists()
        {
            List<Control> oRemoved = new List<Control>();
            foreach (Control ctrl in m_ControlsInfo.Keys)
            {
                if (ctrl.IsDisposed || !m_ParentForm.Contains(ctrl))
                    oRemoved.Add(ctrl);
            }
            foreach (Control ctrl in oRemoved)
                m_ControlsInfo.Remove(ctrl);
        }

        /// <summary>
        /// Returns the rectangle; when bCheckScreenBounds is set, its size is limited to the working
        /// area of the screen that shows the form.
        /// </summary>
        private Rectangle GetGreatestScreenForRect(Form oForm, Rectangle oRect, bool bCheckScreenBounds)
        {
            if (bCheckScreenBounds)
            {
                Rectangle oWorkingArea = Screen.FromControl(oForm).WorkingArea;
                oRect.Width = Math.Min(oRect.Width, oWorkingArea.Width);
                oRect.Height = Math.Min(oRect.Height, oWorkingArea.Height);
            }
            return oRect;
        }

        /// <summary>
        /// Scales the children of oContainer from the values recorded when the form was hooked:
        /// bounds by the height and width ratios, fonts by fFont and the DPI ratio, the own fonts of
        /// toolstrip items by the change of the font ratio since the last pass, and fits the columns
        /// of grids. Goes down into each child whose children are resized. oOriginalRect and
        /// oNewRect are the form's reference and new client areas that the ratios come from;
        /// bSuspendLayout suspends the container's layout meanwhile and bPerformLayout lays it out
        /// when it resumes.
        /// </summary>
        private void CalculateValuesNet(Control oContainer, float fHeight, float fWidth, float fFont, Rectangle oOriginalRect, Rectangle oNewRect, bool bSuspendLayout, bool bPerformLayout)
        {
            ControlInfo oControlInfo;
            if (bSuspendLayout)
                oContainer.SuspendLayout();
            foreach (Control ctrl in oContainer.Controls)
            {
                // A control added after the form was hooked has nothing recorded to scale from.
                if (!m_ControlsInfo.TryGetValue(ctrl, out oControlInfo) || oControlInfo.OriginalFont == null)
                    continue;
                if (oControlInfo.ResizeControl)
                {
                    Rectangle oBounds = oControlInfo.OriginalBounds;
                    ctrl.Bounds = new Rectangle((int)Math.Round(oBounds.X * fWidth), (int)Math.Round(oBounds.Y * fHeight), (int)Math.Round(oBounds.Width * fWidth), (int)Math.Round(oBounds.Height * fHeight));
                }
                if (oControlInfo.ResizeFont)
                {
                    Font oFont = GetFontNet(oControlInfo.OriginalFont, oControlInfo.OriginalFont.Size * fFont * m_DpiRatio);
                    if (oFont != null)
                        ctrl.Font = oFont;
                }
                if (ctrl is ToolStrip)
                {
                    CbItem_Font_ResizeToolStripItems(ctrl.Font, ((ToolStrip)ctrl).Items, m_AspectRatioFont / m_AspectRatioFontOld);
                }
                else if (ctrl is DataGridView && m_ResizeGrids && m_FitGridColumns)
                {
                    DataGridView oGrid = (DataGridView)ctrl;
                    FitGridColumns(oGrid, true, true);
                    if (m_ResizeMode == ResizeModeEnum.rmExtended && !m_GridListCacheToForceRefresh.Contains(oGrid))
                        m_GridListCacheToForceRefresh.Add(oGrid);
                }
                if (oControlInfo.ResizeChildren && HasChildControls(ctrl))
                    CalculateValuesNet(ctrl, fHeight, fWidth, fFont, oOriginalRect, oNewRect, true, true);
            }
            if (bSuspendLayout)
                oContainer.ResumeLayout(bPerformLayout);
        }

        /// <summary>
        /// Returns the same font at the given size, or null when the size is not above 0.
        /// </summary>
        private Font GetFontNet(Font oFont, float fSize)
        {
            if (fSize <= 0f)
                return null;
            return new Font(oFont.FontFamily, fSize, oFont.Style, oFont.Unit, oFont.GdiCharSet, oFont.GdiVerticalFont);
        }

        /// <summary>
        /// Sets the grid's scrollbars to the given ones and, with bRestore, back to what they were,
        /// so that the grid lays its scrollbars out again.
        /// </summary>
        private void SetGridScrollbars(DataGridView oGrid, bool bHorizontal, bool bVertical, bool bRestore)
        {
            ScrollBars oScrollBars = oGrid.ScrollBars;
            if (bHorizontal)
                oGrid.ScrollBars = bVertical ? ScrollBars.Both : ScrollBars.Horizontal;
            else
                oGrid.ScrollBars = bVertical ? ScrollBars.Vertical : ScrollBars.None;
            if (bRestore)
                oGrid.ScrollBars = oScrollBars;
        }

        /// <summary>
        /// Reads the named property of the object.
        /// </summary>
        private object GetPropertyValue(object target, string propertyName)
        {
            return Versioned.CallByName(target, propertyName, CallType.Get);
        }
    }
}
