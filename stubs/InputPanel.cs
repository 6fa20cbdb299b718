// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the handheld's soft keyboard (SIP). The
// device has one keyboard, so every InputPanel shares it; while enabled it shows as a grey
// strip at the bottom of the screen.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        static Form keyboard;

        public bool Enabled
        {
            get { return keyboard != null && keyboard.Visible; }
            set
            {
                if (keyboard == null)
                {
                    keyboard = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = Color.Gray, TopMost = true, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Text = "SIP" };
                    keyboard.Bounds = new Rectangle(0, Screen.PrimaryScreen.Bounds.Height - 80, Screen.PrimaryScreen.Bounds.Width, 80);
                }
                keyboard.Visible = value;
            }
        }
    }
}
