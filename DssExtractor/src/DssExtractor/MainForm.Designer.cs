namespace DssExtractor
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgbar = new System.Windows.Forms.ToolStripProgressBar();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiManualDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.RetryTimer = new System.Windows.Forms.Timer(this.components);
            this.httpClient = new SocketTools.HttpClient.HttpClient();
            this.smtpClient = new SocketTools.SmtpClient.SmtpClient();
            this.mailMessage = new SocketTools.MailMessage.MailMessage();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLabel1,
            this.tsProgbar});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tsLabel1
            // 
            this.tsLabel1.Name = "tsLabel1";
            this.tsLabel1.Size = new System.Drawing.Size(180, 17);
            this.tsLabel1.Text = "Running";
            // 
            // tsProgbar
            // 
            this.tsProgbar.Name = "tsProgbar";
            this.tsProgbar.Size = new System.Drawing.Size(150, 16);
            this.tsProgbar.Visible = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiQuery,
            this.tsmiManualDownload,
            this.tsmiLicense});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiQuery
            // 
            this.tsmiQuery.Name = "tsmiQuery";
            this.tsmiQuery.Text = "Query";
            this.tsmiQuery.Click += new System.EventHandler(this.tsmiQuery_Click);
            // 
            // tsmiManualDownload
            // 
            this.tsmiManualDownload.Name = "tsmiManualDownload";
            this.tsmiManualDownload.Text = "Manual Download";
            this.tsmiManualDownload.Click += new System.EventHandler(this.tsmiManualDownload_Click);
            // 
            // tsmiLicense
            // 
            this.tsmiLicense.Name = "tsmiLicense";
            this.tsmiLicense.Text = "License";
            this.tsmiLicense.Click += new System.EventHandler(this.tsmiLicense_Click);
            // 
            // RetryTimer
            // 
            this.RetryTimer.Tick += new System.EventHandler(this.RetryTimer_Tick);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(420, 120);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "DssExtractorPro";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsLabel1;
        private System.Windows.Forms.ToolStripProgressBar tsProgbar;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiQuery;
        private System.Windows.Forms.ToolStripMenuItem tsmiManualDownload;
        private System.Windows.Forms.ToolStripMenuItem tsmiLicense;
        private System.Windows.Forms.Timer RetryTimer;
        private SocketTools.HttpClient.HttpClient httpClient;
        private SocketTools.SmtpClient.SmtpClient smtpClient;
        private SocketTools.MailMessage.MailMessage mailMessage;
    }
}
