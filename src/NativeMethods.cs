using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brarevia.NetResize
{
    /// <summary>
    /// The calls that NetResize makes outside Windows Forms: user32's SendMessage, and the screen,
    /// redraw and MDI helpers built on Windows Forms itself.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns the horizontal DPI of the screen, or 0 when it cannot be read.
        /// </summary>
        internal static int GetScreenDpi()
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return (int)g.DpiX;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Redraws the control that owns the window handle at once.
        /// </summary>
        internal static void RefreshWindow(IntPtr hWnd)
        {
            Control ctrl = Control.FromHandle(hWnd);
            if (ctrl != null)
                ctrl.Refresh();
        }

        /// <summary>
        /// Returns the MdiClient of the MDI parent of an MDI child form, or null when there is none.
        /// </summary>
        internal static MdiClient GetMdiClient(Form oForm)
        {
            if (oForm.MdiParent != null)
            {
                foreach (Control ctrl in oForm.MdiParent.Controls)
                {
                    if (ctrl is MdiClient)
                        return (MdiClient)ctrl;
                }
            }
            return null;
        }
    }
}
