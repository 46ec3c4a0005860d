using System;
using System.Windows.Forms;

namespace DssExtractor
{
    /// <summary>
    /// Asks where to send a file: the chosen query (QueryIndex, counted from 1; 0 when none) for
    /// this file (OK), for this and all later files (Yes), or nowhere (Cancel).
    /// </summary>
    public partial class QueryForm : Form
    {
        public int QueryIndex;

        public QueryForm()
        {
            InitializeComponent();
        }

        private void QueryForm_Load(object sender, EventArgs e)
        {
            if (this.cbQueryName.Items.Count > 0)
            {
                this.cbQueryName.SelectedIndex = 0;
            }
        }

        private void QueryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.QueryIndex = this.cbQueryName.SelectedIndex + 1;
        }
    }
}
