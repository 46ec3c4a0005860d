namespace DssExtractor
{
    partial class QueryForm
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
            this.laQueryName = new System.Windows.Forms.Label();
            this.cbQueryName = new System.Windows.Forms.ComboBox();
            this.btnThisFile = new System.Windows.Forms.Button();
            this.btnAllFiles = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // laQueryName
            // 
            this.laQueryName.AutoSize = true;
            this.laQueryName.Location = new System.Drawing.Point(12, 15);
            this.laQueryName.Name = "laQueryName";
            this.laQueryName.Text = "Send to query:";
            // 
            // cbQueryName
            // 
            this.cbQueryName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQueryName.Location = new System.Drawing.Point(110, 12);
            this.cbQueryName.Name = "cbQueryName";
            this.cbQueryName.Size = new System.Drawing.Size(220, 21);
            // 
            // btnThisFile
            // 
            this.btnThisFile.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnThisFile.Location = new System.Drawing.Point(12, 50);
            this.btnThisFile.Name = "btnThisFile";
            this.btnThisFile.Size = new System.Drawing.Size(100, 25);
            this.btnThisFile.Text = "This File";
            // 
            // btnAllFiles
            // 
            this.btnAllFiles.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnAllFiles.Location = new System.Drawing.Point(121, 50);
            this.btnAllFiles.Name = "btnAllFiles";
            this.btnAllFiles.Size = new System.Drawing.Size(100, 25);
            this.btnAllFiles.Text = "All Files";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(230, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 25);
            this.btnCancel.Text = "Cancel";
            // 
            // QueryForm
            // 
            this.AcceptButton = this.btnThisFile;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 88);
            this.Controls.Add(this.laQueryName);
            this.Controls.Add(this.cbQueryName);
            this.Controls.Add(this.btnThisFile);
            this.Controls.Add(this.btnAllFiles);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QueryForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueryForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label laQueryName;
        public System.Windows.Forms.ComboBox cbQueryName;
        private System.Windows.Forms.Button btnThisFile;
        private System.Windows.Forms.Button btnAllFiles;
        private System.Windows.Forms.Button btnCancel;
    }
}
