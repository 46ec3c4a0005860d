using System;
using System.Drawing;
using System.Windows.Forms;

namespace DssExtractor
{
    /// <summary>
    /// A message window with an OK button, placed at xLocation, yLocation; with closeAfter above 0
    /// it closes itself after that many milliseconds.
    /// </summary>
    public partial class MessageForm : Form
    {
        public string msgText = "";
        public int xLocation;
        public int yLocation;
        public int closeAfter;

        public MessageForm()
        {
            InitializeComponent();
        }

        private void MessageForm_Load(object sender, EventArgs e)
        {
            this.Location = new Point(this.xLocation, this.yLocation);
            this.lblMessage.Text = this.msgText;
            if (this.closeAfter > 0)
            {
                this.closeTimer.Interval = this.closeAfter;
                this.closeTimer.Enabled = true;
            }
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            this.closeTimer.Enabled = false;
            this.Close();
        }
    }
}
