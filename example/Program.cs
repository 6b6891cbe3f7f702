/*
 * Builds a small window with a toolstrip, labelled text box, button, bordered panel with a nested
 * check box, and a data grid. It hands them all to a NetResize instance by assigning the form as
 * its ParentForm, then runs the window on the message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brarevia.NetResize.Example
{
    /// <summary>
    /// A form that hosts NetResize: resize its window and its controls, fonts, toolstrip and grid
    /// follow; close it and it opens again with the same layout.
    /// </summary>
    public class ExampleForm : Form
    {
        /// <summary>
        /// One NetResize per form; it is configured in the constructor and does its work through
        /// the form it is given.
        /// </summary>
        private readonly NetResize m_NetResize = new NetResize();

        public ExampleForm()
        {
            Name = "ExampleForm";
            Text = "NetResize example";
            ClientSize = new Size(400, 300);

            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.Add(new ToolStripButton("New"));
            // The bold font is derived from the form's own Font, so it starts at the same size as
            // the toolstrip's other items.
            toolStrip.Items.Add(new ToolStripLabel("Bold label") { Font = new Font(Font, FontStyle.Bold) });

            Label label = new Label { Text = "Name:", Bounds = new Rectangle(10, 35, 60, 20) };
            TextBox textBox = new TextBox { Bounds = new Rectangle(75, 35, 200, 20) };
            Button button = new Button { Text = "OK", Bounds = new Rectangle(290, 35, 100, 25) };

            Panel panel = new Panel { Bounds = new Rectangle(10, 70, 380, 40), BorderStyle = BorderStyle.FixedSingle };
            panel.Controls.Add(new CheckBox { Text = "Inside a panel", Bounds = new Rectangle(5, 8, 200, 22) });

            DataGridView grid = new DataGridView { Bounds = new Rectangle(10, 120, 380, 170) };
            grid.Columns.Add("Item", "Item");
            grid.Columns.Add("Amount", "Amount");
            grid.Rows.Add("Apples", "3");

            Controls.AddRange(new Control[] { toolStrip, label, textBox, button, panel, grid });

            // The tests show a text box flagged this way becomes Multiline once the form is shown,
            // so its height scales with the window.
            m_NetResize.SetResizeTextBoxMultiline(textBox, true);
            m_NetResize.AutoSaveLayout = true;
            // ParentForm is assigned last, after every control is added and every per-control
            // option is set, the same order the tests' NewForm helper uses.
            m_NetResize.ParentForm = this;
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
