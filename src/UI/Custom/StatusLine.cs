/*
 * Builds one status row: a message label and a status label whose color (green for true, red for
 * false) follows a stored flag that GetStatus returns.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenleNo.Utility;

namespace ZenleNo.UI.Custom
{
    public partial class StatusLine : UserControl
    {
        private bool status;

        public StatusLine(string msg, string statusText, bool status)
        {
            InitializeComponent();
            this.lbl_message.Text = msg;
            this.lbl_status.Text = statusText;
            SetColor(status);
        }

        public bool GetStatus()
        {
            return this.status;
        }

        public void SetStatus(bool status)
        {
            this.lbl_status.Text = status ? Stringz.Ok : Stringz.NotOk;
            SetColor(status);
        }

        private void SetColor(bool status)
        {
            // SetColor is the only code that writes the flag, so the stored value and the color
            // cannot disagree.
            this.status = status;
            this.lbl_status.ForeColor = status ? Color.Green : Color.Red;
        }
    }
}
