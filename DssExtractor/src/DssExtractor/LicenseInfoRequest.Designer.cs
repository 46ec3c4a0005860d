namespace DssExtractor
{
    partial class LicenseInfoRequest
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbCompanyName2 = new System.Windows.Forms.TextBox();
            this.btnRequestLicense = new System.Windows.Forms.Button();
            this.tbLicenseNumber = new System.Windows.Forms.TextBox();
            this.tbAddress1 = new System.Windows.Forms.TextBox();
            this.tbAddress2 = new System.Windows.Forms.TextBox();
            this.tbExpireDate = new System.Windows.Forms.TextBox();
            this.tbCity = new System.Windows.Forms.TextBox();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.tbContactEmail = new System.Windows.Forms.TextBox();
            this.tbCompanyName1 = new System.Windows.Forms.TextBox();
            this.tbContactName = new System.Windows.Forms.TextBox();
            this.tbComputerName = new System.Windows.Forms.TextBox();
            this.tbZip = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbContactPhone = new System.Windows.Forms.TextBox();
            this.tbAppName = new System.Windows.Forms.TextBox();
            this.tbMultiLicenseCode = new System.Windows.Forms.TextBox();
            this.reqTimer = new System.Windows.Forms.Timer(this.components);
            this.laCompanyName2 = new System.Windows.Forms.Label();
            this.laLicenseNumber = new System.Windows.Forms.Label();
            this.laExpireDate = new System.Windows.Forms.Label();
            this.laContactEmail = new System.Windows.Forms.Label();
            this.laAddress1 = new System.Windows.Forms.Label();
            this.laContactPhone = new System.Windows.Forms.Label();
            this.laAddress2 = new System.Windows.Forms.Label();
            this.laCompanyName1 = new System.Windows.Forms.Label();
            this.laCity = new System.Windows.Forms.Label();
            this.laState = new System.Windows.Forms.Label();
            this.laContactName = new System.Windows.Forms.Label();
            this.laZip = new System.Windows.Forms.Label();
            this.laComputerName = new System.Windows.Forms.Label();
            this.laAppName = new System.Windows.Forms.Label();
            this.tbStartDate = new System.Windows.Forms.TextBox();
            this.laStartDate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.laMultiLicenseCode = new System.Windows.Forms.Label();
            this.tbLicenseInfo = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbCompanyName2
            // 
            this.tbCompanyName2.Location = new System.Drawing.Point(112, 178);
            this.tbCompanyName2.MaxLength = 50;
            this.tbCompanyName2.Name = "tbCompanyName2";
            this.tbCompanyName2.Size = new System.Drawing.Size(216, 20);
            this.tbCompanyName2.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbCompanyName2, "Enter Additional Company Name Information.  Example: Judge Doe");
            this.tbCompanyName2.TextChanged += new System.EventHandler(this.tbCompanyName2_TextChanged);
            // 
            // btnRequestLicense
            // 
            this.btnRequestLicense.Location = new System.Drawing.Point(53, 411);
            this.btnRequestLicense.Name = "btnRequestLicense";
            this.btnRequestLicense.Size = new System.Drawing.Size(97, 23);
            this.btnRequestLicense.TabIndex = 17;
            this.btnRequestLicense.Text = "Request License";
            this.toolTip1.SetToolTip(this.btnRequestLicense, "Request License - Dial (555) 010-0199 Before Requesting License");
            this.btnRequestLicense.UseVisualStyleBackColor = true;
            this.btnRequestLicense.Click += new System.EventHandler(this.btnRequestLicense_Click);
            // 
            // tbLicenseNumber
            // 
            this.tbLicenseNumber.Location = new System.Drawing.Point(112, 103);
            this.tbLicenseNumber.MaxLength = 25;
            this.tbLicenseNumber.Name = "tbLicenseNumber";
            this.tbLicenseNumber.Size = new System.Drawing.Size(86, 20);
            this.tbLicenseNumber.TabIndex = 5;
            this.toolTip1.SetToolTip(this.tbLicenseNumber, "License Number For Named PC");
            // 
            // tbAddress1
            // 
            this.tbAddress1.Location = new System.Drawing.Point(112, 203);
            this.tbAddress1.MaxLength = 50;
            this.tbAddress1.Name = "tbAddress1";
            this.tbAddress1.Size = new System.Drawing.Size(216, 20);
            this.tbAddress1.TabIndex = 9;
            this.toolTip1.SetToolTip(this.tbAddress1, "Enter Street Address");
            // 
            // tbAddress2
            // 
            this.tbAddress2.Location = new System.Drawing.Point(112, 228);
            this.tbAddress2.Name = "tbAddress2";
            this.tbAddress2.Size = new System.Drawing.Size(216, 20);
            this.tbAddress2.TabIndex = 10;
            this.toolTip1.SetToolTip(this.tbAddress2, "Enter Additional Address Information");
            // 
            // tbExpireDate
            // 
            this.tbExpireDate.Location = new System.Drawing.Point(112, 78);
            this.tbExpireDate.MaxLength = 10;
            this.tbExpireDate.Name = "tbExpireDate";
            this.tbExpireDate.Size = new System.Drawing.Size(121, 20);
            this.tbExpireDate.TabIndex = 4;
            this.toolTip1.SetToolTip(this.tbExpireDate, "License Expiration Date");
            // 
            // tbCity
            // 
            this.tbCity.Location = new System.Drawing.Point(112, 253);
            this.tbCity.Name = "tbCity";
            this.tbCity.Size = new System.Drawing.Size(121, 20);
            this.tbCity.TabIndex = 11;
            this.toolTip1.SetToolTip(this.tbCity, "Enter City");
            // 
            // cmbState
            // 
            this.cmbState.FormattingEnabled = true;
            this.cmbState.Location = new System.Drawing.Point(112, 278);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(37, 21);
            this.cmbState.TabIndex = 12;
            this.toolTip1.SetToolTip(this.cmbState, "Select State");
            // 
            // tbContactEmail
            // 
            this.tbContactEmail.Location = new System.Drawing.Point(112, 379);
            this.tbContactEmail.MaxLength = 255;
            this.tbContactEmail.Name = "tbContactEmail";
            this.tbContactEmail.Size = new System.Drawing.Size(216, 20);
            this.tbContactEmail.TabIndex = 16;
            this.toolTip1.SetToolTip(this.tbContactEmail, "Enter Contact Name Email Address");
            this.tbContactEmail.TextChanged += new System.EventHandler(this.tbContactEmail_TextChanged);
            // 
            // tbCompanyName1
            // 
            this.tbCompanyName1.Location = new System.Drawing.Point(112, 153);
            this.tbCompanyName1.MaxLength = 50;
            this.tbCompanyName1.Name = "tbCompanyName1";
            this.tbCompanyName1.Size = new System.Drawing.Size(216, 20);
            this.tbCompanyName1.TabIndex = 7;
            this.toolTip1.SetToolTip(this.tbCompanyName1, "Enter Company Name Information.  Example: Riverside Municipal Office");
            this.tbCompanyName1.TextChanged += new System.EventHandler(this.tbCompanyName1_TextChanged);
            // 
            // tbContactName
            // 
            this.tbContactName.Location = new System.Drawing.Point(112, 329);
            this.tbContactName.MaxLength = 50;
            this.tbContactName.Name = "tbContactName";
            this.tbContactName.Size = new System.Drawing.Size(216, 20);
            this.tbContactName.TabIndex = 14;
            this.toolTip1.SetToolTip(this.tbContactName, "Enter Contact Name");
            this.tbContactName.TextChanged += new System.EventHandler(this.tbContactName_TextChanged);
            // 
            // tbComputerName
            // 
            this.tbComputerName.Location = new System.Drawing.Point(112, 28);
            this.tbComputerName.MaxLength = 25;
            this.tbComputerName.Name = "tbComputerName";
            this.tbComputerName.Size = new System.Drawing.Size(121, 20);
            this.tbComputerName.TabIndex = 2;
            this.toolTip1.SetToolTip(this.tbComputerName, "Licensed PCs Name");
            // 
            // tbZip
            // 
            this.tbZip.Location = new System.Drawing.Point(113, 304);
            this.tbZip.MaxLength = 5;
            this.tbZip.Name = "tbZip";
            this.tbZip.Size = new System.Drawing.Size(39, 20);
            this.tbZip.TabIndex = 13;
            this.toolTip1.SetToolTip(this.tbZip, "Enter Company Name 5 Digit Zip Code");
            this.tbZip.TextChanged += new System.EventHandler(this.tbZip_TextChanged);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(191, 411);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(97, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.toolTip1.SetToolTip(this.btnClose, "Close License Info/Request Form");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbContactPhone
            // 
            this.tbContactPhone.Location = new System.Drawing.Point(112, 354);
            this.tbContactPhone.MaxLength = 14;
            this.tbContactPhone.Name = "tbContactPhone";
            this.tbContactPhone.Size = new System.Drawing.Size(85, 20);
            this.tbContactPhone.TabIndex = 15;
            this.toolTip1.SetToolTip(this.tbContactPhone, "Enter Contact Name Phone Number");
            this.tbContactPhone.TextChanged += new System.EventHandler(this.tbContactPhone_TextChanged);
            // 
            // tbAppName
            // 
            this.tbAppName.Location = new System.Drawing.Point(112, 3);
            this.tbAppName.MaxLength = 25;
            this.tbAppName.Name = "tbAppName";
            this.tbAppName.Size = new System.Drawing.Size(121, 20);
            this.tbAppName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbAppName, "Application Name");
            // 
            // tbMultiLicenseCode
            // 
            this.tbMultiLicenseCode.Location = new System.Drawing.Point(112, 128);
            this.tbMultiLicenseCode.Name = "tbMultiLicenseCode";
            this.tbMultiLicenseCode.Size = new System.Drawing.Size(121, 20);
            this.tbMultiLicenseCode.TabIndex = 6;
            this.toolTip1.SetToolTip(this.tbMultiLicenseCode, "Enter multi license bundle code if purchased");
            // 
            // reqTimer
            // 
            this.reqTimer.Interval = 1000;
            this.reqTimer.Tick += new System.EventHandler(this.reqTimer_Tick);
            // 
            // laCompanyName2
            // 
            this.laCompanyName2.AutoSize = true;
            this.laCompanyName2.Location = new System.Drawing.Point(12, 181);
            this.laCompanyName2.Name = "laCompanyName2";
            this.laCompanyName2.Size = new System.Drawing.Size(88, 13);
            this.laCompanyName2.TabIndex = 28;
            this.laCompanyName2.Text = "Company Name2";
            // 
            // laLicenseNumber
            // 
            this.laLicenseNumber.AutoSize = true;
            this.laLicenseNumber.Location = new System.Drawing.Point(16, 106);
            this.laLicenseNumber.Name = "laLicenseNumber";
            this.laLicenseNumber.Size = new System.Drawing.Size(84, 13);
            this.laLicenseNumber.TabIndex = 26;
            this.laLicenseNumber.Text = "License Number";
            // 
            // laExpireDate
            // 
            this.laExpireDate.AutoSize = true;
            this.laExpireDate.Location = new System.Drawing.Point(38, 81);
            this.laExpireDate.Name = "laExpireDate";
            this.laExpireDate.Size = new System.Drawing.Size(62, 13);
            this.laExpireDate.TabIndex = 24;
            this.laExpireDate.Text = "Expire Date";
            // 
            // laContactEmail
            // 
            this.laContactEmail.AutoSize = true;
            this.laContactEmail.Location = new System.Drawing.Point(28, 381);
            this.laContactEmail.Name = "laContactEmail";
            this.laContactEmail.Size = new System.Drawing.Size(72, 13);
            this.laContactEmail.TabIndex = 22;
            this.laContactEmail.Text = "Contact Email";
            // 
            // laAddress1
            // 
            this.laAddress1.AutoSize = true;
            this.laAddress1.Location = new System.Drawing.Point(49, 206);
            this.laAddress1.Name = "laAddress1";
            this.laAddress1.Size = new System.Drawing.Size(51, 13);
            this.laAddress1.TabIndex = 36;
            this.laAddress1.Text = "Address1";
            // 
            // laContactPhone
            // 
            this.laContactPhone.AutoSize = true;
            this.laContactPhone.Location = new System.Drawing.Point(22, 356);
            this.laContactPhone.Name = "laContactPhone";
            this.laContactPhone.Size = new System.Drawing.Size(78, 13);
            this.laContactPhone.TabIndex = 19;
            this.laContactPhone.Text = "Contact Phone";
            // 
            // laAddress2
            // 
            this.laAddress2.AutoSize = true;
            this.laAddress2.Location = new System.Drawing.Point(49, 231);
            this.laAddress2.Name = "laAddress2";
            this.laAddress2.Size = new System.Drawing.Size(51, 13);
            this.laAddress2.TabIndex = 37;
            this.laAddress2.Text = "Address2";
            // 
            // laCompanyName1
            // 
            this.laCompanyName1.AutoSize = true;
            this.laCompanyName1.Location = new System.Drawing.Point(12, 156);
            this.laCompanyName1.Name = "laCompanyName1";
            this.laCompanyName1.Size = new System.Drawing.Size(88, 13);
            this.laCompanyName1.TabIndex = 18;
            this.laCompanyName1.Text = "Company Name1";
            // 
            // laCity
            // 
            this.laCity.AutoSize = true;
            this.laCity.Location = new System.Drawing.Point(76, 256);
            this.laCity.Name = "laCity";
            this.laCity.Size = new System.Drawing.Size(24, 13);
            this.laCity.TabIndex = 38;
            this.laCity.Text = "City";
            // 
            // laState
            // 
            this.laState.AutoSize = true;
            this.laState.Location = new System.Drawing.Point(68, 281);
            this.laState.Name = "laState";
            this.laState.Size = new System.Drawing.Size(32, 13);
            this.laState.TabIndex = 39;
            this.laState.Text = "State";
            // 
            // laContactName
            // 
            this.laContactName.AutoSize = true;
            this.laContactName.Location = new System.Drawing.Point(25, 331);
            this.laContactName.Name = "laContactName";
            this.laContactName.Size = new System.Drawing.Size(75, 13);
            this.laContactName.TabIndex = 14;
            this.laContactName.Text = "Contact Name";
            // 
            // laZip
            // 
            this.laZip.AutoSize = true;
            this.laZip.Location = new System.Drawing.Point(78, 306);
            this.laZip.Name = "laZip";
            this.laZip.Size = new System.Drawing.Size(22, 13);
            this.laZip.TabIndex = 40;
            this.laZip.Text = "Zip";
            // 
            // laComputerName
            // 
            this.laComputerName.AutoSize = true;
            this.laComputerName.Location = new System.Drawing.Point(17, 31);
            this.laComputerName.Name = "laComputerName";
            this.laComputerName.Size = new System.Drawing.Size(83, 13);
            this.laComputerName.TabIndex = 12;
            this.laComputerName.Text = "Computer Name";
            // 
            // laAppName
            // 
            this.laAppName.AutoSize = true;
            this.laAppName.Location = new System.Drawing.Point(43, 6);
            this.laAppName.Name = "laAppName";
            this.laAppName.Size = new System.Drawing.Size(57, 13);
            this.laAppName.TabIndex = 11;
            this.laAppName.Text = "App Name";
            // 
            // tbStartDate
            // 
            this.tbStartDate.Location = new System.Drawing.Point(112, 53);
            this.tbStartDate.Name = "tbStartDate";
            this.tbStartDate.Size = new System.Drawing.Size(121, 20);
            this.tbStartDate.TabIndex = 3;
            // 
            // laStartDate
            // 
            this.laStartDate.AutoSize = true;
            this.laStartDate.Location = new System.Drawing.Point(45, 56);
            this.laStartDate.Name = "laStartDate";
            this.laStartDate.Size = new System.Drawing.Size(55, 13);
            this.laStartDate.TabIndex = 43;
            this.laStartDate.Text = "Start Date";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.webBrowser);
            this.panel1.Controls.Add(this.laMultiLicenseCode);
            this.panel1.Controls.Add(this.tbMultiLicenseCode);
            this.panel1.Controls.Add(this.tbLicenseInfo);
            this.panel1.Controls.Add(this.tbAppName);
            this.panel1.Controls.Add(this.tbContactPhone);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.tbZip);
            this.panel1.Controls.Add(this.tbComputerName);
            this.panel1.Controls.Add(this.laStartDate);
            this.panel1.Controls.Add(this.tbContactName);
            this.panel1.Controls.Add(this.tbStartDate);
            this.panel1.Controls.Add(this.laAppName);
            this.panel1.Controls.Add(this.laComputerName);
            this.panel1.Controls.Add(this.laZip);
            this.panel1.Controls.Add(this.laContactName);
            this.panel1.Controls.Add(this.laState);
            this.panel1.Controls.Add(this.tbCompanyName1);
            this.panel1.Controls.Add(this.laCity);
            this.panel1.Controls.Add(this.laCompanyName1);
            this.panel1.Controls.Add(this.laAddress2);
            this.panel1.Controls.Add(this.laContactPhone);
            this.panel1.Controls.Add(this.laAddress1);
            this.panel1.Controls.Add(this.tbContactEmail);
            this.panel1.Controls.Add(this.cmbState);
            this.panel1.Controls.Add(this.laContactEmail);
            this.panel1.Controls.Add(this.tbCity);
            this.panel1.Controls.Add(this.tbExpireDate);
            this.panel1.Controls.Add(this.tbAddress2);
            this.panel1.Controls.Add(this.laExpireDate);
            this.panel1.Controls.Add(this.tbAddress1);
            this.panel1.Controls.Add(this.tbLicenseNumber);
            this.panel1.Controls.Add(this.btnRequestLicense);
            this.panel1.Controls.Add(this.laLicenseNumber);
            this.panel1.Controls.Add(this.laCompanyName2);
            this.panel1.Controls.Add(this.tbCompanyName2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(341, 470);
            this.panel1.TabIndex = 46;
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new System.Drawing.Point(248, 31);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(83, 72);
            this.webBrowser.TabIndex = 49;
            this.webBrowser.Visible = false;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // laMultiLicenseCode
            // 
            this.laMultiLicenseCode.AutoSize = true;
            this.laMultiLicenseCode.Location = new System.Drawing.Point(3, 131);
            this.laMultiLicenseCode.Name = "laMultiLicenseCode";
            this.laMultiLicenseCode.Size = new System.Drawing.Size(97, 13);
            this.laMultiLicenseCode.TabIndex = 48;
            this.laMultiLicenseCode.Text = "Multi License Code";
            // 
            // tbLicenseInfo
            // 
            this.tbLicenseInfo.BackColor = System.Drawing.SystemColors.Control;
            this.tbLicenseInfo.Location = new System.Drawing.Point(0, 448);
            this.tbLicenseInfo.Name = "tbLicenseInfo";
            this.tbLicenseInfo.Size = new System.Drawing.Size(341, 20);
            this.tbLicenseInfo.TabIndex = 46;
            this.tbLicenseInfo.TabStop = false;
            // 
            // LicenseInfoRequest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(341, 470);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseInfoRequest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DssExtractor Pro License Info/Request Form";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LicenseInfoRequest_Load);
            this.Shown += new System.EventHandler(this.LicenseInfoRequest_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer reqTimer;
        private System.Windows.Forms.TextBox tbCompanyName2;
        private System.Windows.Forms.Label laCompanyName2;
        private System.Windows.Forms.Label laLicenseNumber;
        private System.Windows.Forms.Button btnRequestLicense;
        private System.Windows.Forms.TextBox tbLicenseNumber;
        private System.Windows.Forms.TextBox tbAddress1;
        private System.Windows.Forms.Label laExpireDate;
        private System.Windows.Forms.TextBox tbAddress2;
        private System.Windows.Forms.TextBox tbExpireDate;
        private System.Windows.Forms.TextBox tbCity;
        private System.Windows.Forms.Label laContactEmail;
        private System.Windows.Forms.ComboBox cmbState;
        private System.Windows.Forms.TextBox tbContactEmail;
        private System.Windows.Forms.Label laAddress1;
        private System.Windows.Forms.Label laContactPhone;
        private System.Windows.Forms.Label laAddress2;
        private System.Windows.Forms.Label laCompanyName1;
        private System.Windows.Forms.Label laCity;
        private System.Windows.Forms.TextBox tbCompanyName1;
        private System.Windows.Forms.Label laState;
        private System.Windows.Forms.Label laContactName;
        private System.Windows.Forms.Label laZip;
        private System.Windows.Forms.Label laComputerName;
        private System.Windows.Forms.Label laAppName;
        private System.Windows.Forms.TextBox tbStartDate;
        private System.Windows.Forms.TextBox tbContactName;
        private System.Windows.Forms.Label laStartDate;
        private System.Windows.Forms.TextBox tbComputerName;
        private System.Windows.Forms.TextBox tbZip;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox tbContactPhone;
        private System.Windows.Forms.TextBox tbAppName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbLicenseInfo;
        private System.Windows.Forms.Label laMultiLicenseCode;
        private System.Windows.Forms.TextBox tbMultiLicenseCode;
        private System.Windows.Forms.WebBrowser webBrowser;
    }
}
