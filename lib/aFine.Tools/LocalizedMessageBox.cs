/*
 * Builds a fresh Windows Forms dialog on each call, with a label above a right-anchored pair of
 * buttons, all auto-sized, and shows it modally. The pressed button is mapped back to the label it
 * was given. While the dialog is open the static flag fromLocalizedMessage reads true. The finally
 * block clears it again even if ShowDialog throws.
 */
using System.Windows.Forms;

namespace MinoTia.aFine.Utils
{
    /// <summary>
    /// A modal question box whose two buttons carry the labels it is given.
    /// </summary>
    public static class LocalizedMessageBox
    {
        /// <summary>
        /// True while the box shows.
        /// </summary>
        public static bool fromLocalizedMessage;

        /// <returns>the label of the button pressed</returns>
        public static string Show(string caption, string message, string yesLabel, string noLabel)
        {
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block disposes it once the answer is known.
            using (Form box = new Form())
            {
                Label label = new Label();
                label.Text = message;
                label.AutoSize = true;
                Button yes = new Button();
                yes.Text = yesLabel;
                yes.DialogResult = DialogResult.Yes;
                Button no = new Button();
                no.Text = noLabel;
                no.DialogResult = DialogResult.No;

                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.AutoSize = true;
                buttons.Anchor = AnchorStyles.Right;
                buttons.Controls.AddRange(new Control[] { yes, no });
                FlowLayoutPanel layout = new FlowLayoutPanel();
                layout.FlowDirection = FlowDirection.TopDown;
                layout.AutoSize = true;
                layout.Padding = new Padding(12);
                layout.Controls.AddRange(new Control[] { label, buttons });

                box.Text = caption;
                // Without a control box there is no title-bar close button, so the two buttons,
                // whose DialogResult closes the form, are the normal way out.
                box.ControlBox = false;
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.StartPosition = FormStartPosition.CenterParent;
                box.AutoSize = true;
                box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                box.Controls.Add(layout);

                fromLocalizedMessage = true;
                try
                {
                    // Any result other than Yes, including Cancel from closing the window some
                    // other way such as Alt+F4, returns noLabel.
                    return box.ShowDialog() == DialogResult.Yes ? yesLabel : noLabel;
                }
                finally
                {
                    fromLocalizedMessage = false;
                }
            }
        }
    }
}
