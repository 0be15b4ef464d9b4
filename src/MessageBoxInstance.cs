/*
 * Builds a fixed dialog in code with a text label and an OK button, plus Cancel when withCancel is
 * set. The DialogResult on each button closes the form and reports which one was chosen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// A small modal message with OK, and Cancel when asked for.
    /// </summary>
    public class MessageBoxInstance : Form
    {
        public MessageBoxInstance(string text, string caption, bool withCancel)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 110);
            Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 50) });
            // When OK is alone it takes the right-hand slot at x 273; with Cancel present it moves
            // left to 192.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(withCancel ? 192 : 273, 72) };
            Controls.Add(ok);
            // Enter presses OK.
            AcceptButton = ok;
            if (withCancel)
            {
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
                Controls.Add(cancel);
                // Escape presses Cancel.
                CancelButton = cancel;
            }
        }
    }
}
