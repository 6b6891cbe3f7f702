using System.Drawing;
using System.Windows.Forms;

namespace Brarevia.NetResize
{
    /// <summary>
    /// What NetResize keeps for one control: its per-control options, and the bounds and font that
    /// the control had when the form was hooked, from which every resize pass scales it.
    /// </summary>
    internal class ControlInfo
    {
        public ControlInfo(Control oControl)
        {
            OriginalControl = oControl;
        }

        public Control OriginalControl { get; private set; }

        public bool ResizeControl { get; set; } = true;

        public bool ResizeControlInit { get; set; } = true;

        public bool ResizeChildren { get; set; } = true;

        public bool ResizeFont { get; set; } = true;

        public bool ResizeTextBoxMultiline { get; set; }

        public Rectangle OriginalBounds { get; set; }

        public Font OriginalFont { get; set; }
    }
}
