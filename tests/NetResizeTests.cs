/*
 * Runs xUnit checks on NetResize against real, shown forms, mostly designed at a 400 by 300 client
 * area. Most tests resize the form, then compare control bounds and font sizes with the designed
 * values multiplied by the width and height ratios. Other tests cover the resize events, Refresh,
 * per-control opt-outs, text boxes, MDI helpers and layouts saved in the registry. Every test
 * closes the forms it shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// Windows Forms objects are tied to the thread that made them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brarevia.NetResize.Tests
{
    public class NetResizeTests
    {
        /// <summary>
        /// A manual start position at 0,0 makes the form's location predictable for the layout
        /// tests. ParentForm is set only after the controls are added.
        /// </summary>
        private static Form NewForm(NetResize netResize, params Control[] controls)
        {
            Form form = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            form.Controls.AddRange(controls);
            netResize.ParentForm = form;
            return form;
        }

        private static Button NewButton()
        {
            // These bounds and this 8.25 font size are the baseline that most expected values
            // below are computed from.
            return new Button { Bounds = new Rectangle(10, 10, 100, 30), Font = new Font(FontFamily.GenericSansSerif, 8.25f) };
        }

        [Fact]
        public void ControlsFontsAndToolStripItemsScaleWithTheFormAndComeBack()
        {
            NetResize netResize = new NetResize();
            Button button = NewButton();
            Label label = new Label { Bounds = new Rectangle(10, 50, 60, 20), AutoSize = true, Text = "Label" };
            Panel panel = new Panel { Bounds = new Rectangle(100, 100, 200, 100) };
            CheckBox check = new CheckBox { Bounds = new Rectangle(10, 20, 80, 20) };
            panel.Controls.Add(check);
            ToolStrip toolStrip = new ToolStrip();
            ToolStripLabel ownFont = new ToolStripLabel("Own") { Font = new Font(FontFamily.GenericSansSerif, 10f) };
            ToolStripLabel parentFont = new ToolStripLabel("Parent");
            toolStrip.Items.AddRange(new ToolStripItem[] { ownFont, parentFont });
            Form form = NewForm(netResize, button, label, panel, toolStrip);
            form.Show();
            Rectangle labelBounds = label.Bounds;
            Font toolStripFont = toolStrip.Font;

            // Going from 400x300 to 800x450 gives a width ratio of 2 and a height ratio of 1.5.
            // The button at 10,10,100,30 becomes 20,15,200,45, and its font scales by the smaller
            // ratio: 8.25 becomes 12.375.
            form.ClientSize = new Size(800, 450);
            Assert.Equal(new Rectangle(20, 15, 200, 45), button.Bounds);
            Assert.Equal(8.25f * 1.5f, button.Font.Size, 3);
            Assert.Equal(labelBounds.Width * 2, label.Width);
            Assert.Equal(new Rectangle(200, 150, 400, 150), panel.Bounds);
            // The check box keeps coordinates relative to the panel, so 10,20,80,20 scales to
            // 20,30,160,30 inside the scaled panel.
            Assert.Equal(new Rectangle(20, 30, 160, 30), check.Bounds);
            // A toolstrip item with its own font scales 10 to 15. An item without one keeps
            // following the toolstrip's font.
            Assert.Equal(15f, ownFont.Font.Size, 2);
            Assert.Equal(toolStrip.Font, parentFont.Font);

            // Returning to the designed size must bring back the original bounds and font sizes
            // exactly, not values drifted by rounding.
            form.ClientSize = new Size(400, 300);
            Assert.Equal(new Rectangle(10, 10, 100, 30), button.Bounds);
            Assert.Equal(8.25f, button.Font.Size, 3);
            Assert.Equal(new Rectangle(10, 20, 80, 20), check.Bounds);
            Assert.Equal(10f, ownFont.Font.Size, 2);
            Assert.Equal(toolStripFont.Size, toolStrip.Font.Size, 3);
            form.Close();
        }

        [Fact]
        public void EventsComeInOrderOnEachPassAndCurrentRatioFontIsTheSmallerRatio()
        {
            NetResize netResize = new NetResize();
            List<string> events = new List<string>();
            netResize.BeforeFormResize += (s, e) => events.Add("BeforeFormResize");
            netResize.BeforeFormResizing += (s, e) => events.Add("BeforeFormResizing");
            netResize.AfterFormResizing += (s, e) => events.Add("AfterFormResizing");
            netResize.AfterFormResize += (s, e) => events.Add("AfterFormResize");
            Form form = NewForm(netResize, NewButton());
            form.Show();

            form.ClientSize = new Size(800, 450);
            // One resize pass fires the four events in this order.
            Assert.Equal(new[] { "BeforeFormResize", "BeforeFormResizing", "AfterFormResizing", "AfterFormResize" }, events);
            // The ratios are 2 and 1.5, so CurrentRatioFont takes the smaller one.
            Assert.Equal(1.5f, netResize.CurrentRatioFont);
            // 600x450 gives ratios of 1.5 and 1.5. These differ from the previous pass, so a
            // second pass runs and adds four more events.
            form.ClientSize = new Size(600, 450);
            Assert.Equal(8, events.Count);
            form.Close();
        }

        [Fact]
        public void RefreshPutsBackAMovedControlWithTheSizeUnchanged()
        {
            NetResize netResize = new NetResize();
            Button button = NewButton();
            Form form = NewForm(netResize, button);
            form.Show();
            form.ClientSize = new Size(800, 450);
            button.Bounds = new Rectangle(300, 300, 10, 10);

            // The form size does not change here, yet Refresh recomputes the layout and overwrites
            // the manual move with the scaled bounds.
            netResize.Refresh();
            Assert.Equal(new Rectangle(20, 15, 200, 45), button.Bounds);
            form.Close();
        }

        [Fact]
        public void PerControlOptionsKeepBoundsChildrenAndFont()
        {
            NetResize netResize = new NetResize();
            Button kept = NewButton();
            Button keptFont = new Button { Bounds = new Rectangle(10, 50, 100, 30), Font = new Font(FontFamily.GenericSansSerif, 8.25f) };
            Panel panel = new Panel { Bounds = new Rectangle(100, 100, 200, 100) };
            CheckBox check = new CheckBox { Bounds = new Rectangle(10, 20, 80, 20), Font = new Font(FontFamily.GenericSansSerif, 8.25f) };
            panel.Controls.Add(check);
            netResize.SetResizeControl(kept, false);
            netResize.SetResizeFont(keptFont, false);
            netResize.SetResizeChildren(panel, false);
            Form form = NewForm(netResize, kept, keptFont, panel);
            form.Show();

            // Each opt-out stops only its own part. The kept control still gets its font scaled to
            // 12.375. The keptFont button moves from 10,50 to 20,75 but keeps 8.25. The panel
            // scales while its child keeps both its bounds and its font.
            form.ClientSize = new Size(800, 450);
            Assert.Equal(new Rectangle(10, 10, 100, 30), kept.Bounds);
            Assert.Equal(12.375f, kept.Font.Size, 3);
            Assert.Equal(new Rectangle(20, 75, 200, 45), keptFont.Bounds);
            Assert.Equal(8.25f, keptFont.Font.Size, 3);
            Assert.Equal(new Rectangle(200, 150, 400, 150), panel.Bounds);
            Assert.Equal(new Rectangle(10, 20, 80, 20), check.Bounds);
            Assert.Equal(8.25f, check.Font.Size, 3);
            form.Close();
        }

        [Fact]
        public void ATextBoxMadeMultilineScalesItsHeightAndASingleLineOneKeepsItsFontHeight()
        {
            NetResize netResize = new NetResize();
            TextBox multiline = new TextBox { Bounds = new Rectangle(10, 10, 100, 20) };
            TextBox singleLine = new TextBox { Bounds = new Rectangle(10, 50, 100, 20) };
            netResize.SetResizeTextBoxMultiline(multiline, true);
            Form form = NewForm(netResize, multiline, singleLine);
            // The multiline flag is applied only once the form is shown, not when the option is
            // set.
            Assert.False(multiline.Multiline);
            form.Show();
            Assert.True(multiline.Multiline);

            // The ratios are 2 and 3, so 10,10,100,20 becomes 20,30,200,60. The untouched
            // single-line box stays at its font-driven PreferredHeight, well under 60.
            form.ClientSize = new Size(800, 900);
            Assert.Equal(new Rectangle(20, 30, 200, 60), multiline.Bounds);
            Assert.False(singleLine.Multiline);
            Assert.Equal(singleLine.PreferredHeight, singleLine.Height);
            Assert.True(singleLine.Height < 60);
            form.Close();
        }

        [Fact]
        public void ShowFormAndSelectFormShowAndSelectPlainFormsAndMdiChildren()
        {
            Form plain = new Form();
            NetResize.ShowForm(plain);
            Assert.True(plain.Visible);
            NetResize.SelectForm(plain);

            Form parent = new Form { IsMdiContainer = true };
            parent.Show();
            Form child = new Form { MdiParent = parent };
            Form other = new Form { MdiParent = parent };
            NetResize.ShowForm(child);
            NetResize.ShowForm(other);
            Assert.True(child.Visible);
            // Showing MDI children one after another leaves the last one active, so SelectForm
            // must be what moves activation back to the first child.
            Assert.Same(other, parent.ActiveMdiChild);
            NetResize.SelectForm(child);
            Assert.Same(child, parent.ActiveMdiChild);
            parent.Close();
            plain.Close();
        }

        /// <summary>
        /// The bounds are set after Show, so they are what the form holds when Close triggers any
        /// saving. The flag decides whether a layout is stored at all.
        /// </summary>
        private static Form ShowAndClose(string name, bool bAutoSaveLayout, Rectangle bounds)
        {
            Form form = NewForm(new NetResize { AutoSaveLayout = bAutoSaveLayout }, NewButton());
            form.Name = name;
            form.Show();
            form.Bounds = bounds;
            form.Close();
            return form;
        }

        private static Form Reopen(string name, bool bRestoreSizeOnly, Button button)
        {
            Form form = NewForm(new NetResize { AutoSaveLayout = true, RestoreSizeOnly = bRestoreSizeOnly }, button);
            form.Name = name;
            form.Show();
            return form;
        }

        [Fact]
        public void AFormClosedWithAutoSaveLayoutOpensAgainAtItsSizeAndPlaceWithItsControlsScaled()
        {
            string name = "LayoutRoundTrip";
            try
            {
                ShowAndClose(name, false, new Rectangle(50, 60, 700, 500));
                // With AutoSaveLayout off, closing must not create a registry subkey named after
                // the form.
                Assert.Null(Application.UserAppDataRegistry.OpenSubKey(name));

                ShowAndClose(name, true, new Rectangle(50, 60, 700, 500));
                Button button = NewButton();
                Form form = Reopen(name, false, button);
                // The saved bounds come back in full. The controls are then scaled by the restored
                // client size against the designed 400x300.
                Assert.Equal(new Rectangle(50, 60, 700, 500), form.Bounds);
                Assert.Equal((int)Math.Round(100.0 * form.ClientSize.Width / 400), button.Width);
                Assert.Equal((int)Math.Round(30.0 * form.ClientSize.Height / 300), button.Height);
                form.Close();
            }
            finally
            {
                // Removing the subkey keeps later runs independent. Passing false means a missing
                // key is not an error.
                Application.UserAppDataRegistry.DeleteSubKeyTree(name, false);
            }
        }

        [Fact]
        public void RestoreSizeOnlyRestoresTheSizeWhereTheFormPlacesItself()
        {
            string name = "LayoutSizeOnly";
            try
            {
                ShowAndClose(name, true, new Rectangle(50, 60, 700, 500));
                Form form = Reopen(name, true, NewButton());
                // Only 700x500 is restored, and the location stays at the 0,0 that NewForm's
                // manual placement gives.
                Assert.Equal(new Rectangle(0, 0, 700, 500), form.Bounds);
                form.Close();
            }
            finally
            {
                Application.UserAppDataRegistry.DeleteSubKeyTree(name, false);
            }
        }

        [Fact]
        public void AFormGivenAfterItLoadedIsHookedAtOnce()
        {
            NetResize netResize = new NetResize();
            Button button = NewButton();
            Form form = new Form { ClientSize = new Size(400, 300) };
            form.Controls.Add(button);
            form.Show();
            // The form is already shown and loaded when it is handed over, yet the next resize
            // still scales the button.
            netResize.ParentForm = form;

            form.ClientSize = new Size(800, 450);
            Assert.Equal(new Rectangle(20, 15, 200, 45), button.Bounds);
            form.Close();
        }

        [Fact]
        public void AFormLargerThanItsScreenIsScaledToTheWorkingAreaAndUnchangedRatiosRunNoPass()
        {
            NetResize netResize = new NetResize();
            int passes = 0;
            netResize.AfterFormResize += (s, e) => passes++;
            Button button = NewButton();
            Form form = NewForm(netResize, button);
            form.Show();
            Rectangle workingArea = Screen.FromControl(form).WorkingArea;

            // The requested width is past the working area, but the button width follows
            // workingArea.Width / 400, so scaling is capped at the screen's working area.
            form.ClientSize = new Size(workingArea.Width + 100, 300);
            Assert.Equal((int)Math.Round(100.0 * workingArea.Width / 400), button.Width);
            Assert.Equal(1, passes);
            // A still wider request caps to the same ratios, so no further pass runs and the count
            // stays at one.
            form.ClientSize = new Size(workingArea.Width + 200, 300);
            Assert.Equal(1, passes);
            form.Close();
        }
    }
}
