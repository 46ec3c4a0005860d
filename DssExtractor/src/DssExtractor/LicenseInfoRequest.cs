/*
 * Collects registration details, posts a license request to a registration server through a hidden
 * web browser control, and turns the reply into an encrypted registration file kept in the startup
 * folder. When the form is shown, an existing registration file is decrypted line by line into the
 * form. It counts as valid only if every line decrypts, one of the machine's current Ethernet or
 * wireless MAC addresses appears in the stored license number, and the expiry date is not past. A
 * request runs asynchronously: the button handler posts the data and starts the timer,
 * DocumentCompleted sets a flag and parses the reply, and the timer polls that flag to report
 * receipt or give up. WriteRegFile and ReadLicenseFile depend on one shared line order, and each
 * step logs to a size-capped text log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Threading;
using System.Text.RegularExpressions;
using Crypto;

namespace DssExtractor
{
    public partial class LicenseInfoRequest : Form
    {
        /// <summary>
        /// Set by DocumentCompleted once the server reply has loaded, and polled by reqTimer_Tick
        /// to end the waiting loop.
        /// </summary>
        bool wbComplete;
        /// <summary>
        /// Counts timer ticks spent waiting for a reply. Odd and even values alternate the status
        /// text, and reaching 90 ends the wait.
        /// </summary>
        int waitCtr;
        /// <summary>
        /// Encrypted registration file in the application's startup folder, written by WriteRegFile
        /// and read back by ReadLicenseFile.
        /// </summary>
        string RegFile = System.Windows.Forms.Application.StartupPath + @"\Reg.dat";
        /// <summary>
        /// Plain text log in the startup folder. WriteSystemLog rolls it over into SystemOld.log
        /// once it grows past 500000 bytes.
        /// </summary>
        string SystemLog = System.Windows.Forms.Application.StartupPath + @"\System.log";
        /// <summary>
        /// Screen position set by the caller before the form is shown. Load moves the form there,
        /// and each MessageForm is placed 20 pixels right of and 100 pixels below it.
        /// </summary>
        public int xLocation;
        public int yLocation;
        /// <summary>
        /// Result read by the caller. It is set true after the registration file is written or the
        /// stored file validates, and set false when the stored file fails validation.
        /// </summary>
        public bool IsLicensed;
        bool closing;
        /// <summary>
        /// Trial expiry computed inside ParseRegistration's try block and used after that block
        /// when the registration file is written.
        /// </summary>
        DateTime x;

        /// <summary>
        /// Writer reused by every WriteSystemLog call. Each call opens it, writes one line and
        /// closes it again.
        /// </summary>
        private StreamWriter SW;

        string theEmailPattern = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))\z";

        /// <summary>
        /// Only builds the controls. Field values are filled later, in Load and Shown.
        /// </summary>
        public LicenseInfoRequest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes every character except ASCII letters, digits, spaces and - ( ) &amp; * . , _ as
        /// the user types or pastes, which also keeps pipes out of the request string. If the
        /// assignment raises TextChanged again, the nested call finds nothing left to remove.
        /// </summary>
        private void tbCompanyName1_TextChanged(object sender, EventArgs e)
        {
            // Assigning Text moves the caret to the start, so its position is saved here and
            // restored after the filtered text is put back.
            int cursor = tbCompanyName1.SelectionStart;
            tbCompanyName1.Text = System.Text.RegularExpressions.Regex.Replace(tbCompanyName1.Text, @"[^A-Za-z0-9\-()&*.,_ ]", "");
            tbCompanyName1.SelectionStart = cursor;
        }

        /// <summary>
        /// Applies the same character filter as the first company name box, keeping the caret where
        /// it was.
        /// </summary>
        private void tbCompanyName2_TextChanged(object sender, EventArgs e)
        {
            int cursor = tbCompanyName2.SelectionStart;
            tbCompanyName2.Text = System.Text.RegularExpressions.Regex.Replace(tbCompanyName2.Text, @"[^A-Za-z0-9\-()&*.,_ ]", "");
            tbCompanyName2.SelectionStart = cursor;
        }

        /// <summary>
        /// Applies the same character filter to the contact name, which goes into the request
        /// string and the registration file.
        /// </summary>
        private void tbContactName_TextChanged(object sender, EventArgs e)
        {
            int cursor = tbContactName.SelectionStart;
            tbContactName.Text = System.Text.RegularExpressions.Regex.Replace(tbContactName.Text, @"[^A-Za-z0-9\-()&*.,_ ]", "");
            tbContactName.SelectionStart = cursor;
        }

        private void tbContactEmail_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires every 1000 ms, the interval set in the designer, while a request is pending. Once
        /// the reply flag is set, it stops itself and reports receipt. Otherwise it blinks a
        /// waiting message, and after 90 ticks, about 90 seconds, it gives up and re-enables the
        /// request button so the user can try again.
        /// </summary>
        private void reqTimer_Tick(object sender, EventArgs e)
        {
            if (wbComplete)
            {
                reqTimer.Enabled = false;
                tbLicenseInfo.Text = "Registration responce received from Server";
                WriteSystemLog("Registration responce received from Server");
            }
            else
            {
                waitCtr++;
                // Odd counts blank the status box and even counts show the message, so the text
                // flashes on and off once a second. Example: tick 1 is blank, tick 2 shows the
                // message, tick 3 is blank again.
                if (IsOdd(waitCtr))
                {
                    tbLicenseInfo.Text = "";
                }
                else
                {
                    tbLicenseInfo.Text = "Waiting for registration server";
                }
                // At 90 ticks the wait is abandoned, and the button disabled by the request
                // handler is enabled again here.
                if (waitCtr == 90)
                {
                    reqTimer.Enabled = false;
                    btnRequestLicense.Enabled = true;
                    tbLicenseInfo.Text = "Timeout waiting for registration server";
                    WriteSystemLog("Timeout waiting for registration server");
                }
            }
        }

        /// <summary>
        /// Also correct for negative values: -3 % 2 is -1, which is not zero, so -3 counts as odd.
        /// </summary>
        private static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Runs before the form appears. It places the form at the caller's coordinates, which the
        /// designer's manual start position requires. It also locks the boxes that only the program
        /// fills and binds the state list.
        /// </summary>
        private void LicenseInfoRequest_Load(object sender, EventArgs e)
        {
            this.Location = new Point(this.xLocation, this.yLocation);
            reqTimer.Enabled = false;
            // These five boxes show values from the program or the registration file, so the user
            // cannot edit them.
            tbAppName.Enabled = false;
            tbComputerName.Enabled = false;
            tbStartDate.Enabled = false;
            tbExpireDate.Enabled = false;
            tbLicenseNumber.Enabled = false;
            // Key is the two-letter code and Value is the full name. Each code can appear only
            // once, because Dictionary.Add throws on a duplicate key.
            Dictionary<string, string> source = new Dictionary<string, string>();
            source.Add("AL", "Alabama");
            source.Add("AK", "Alaska");
            source.Add("AZ", "Arizona");
            source.Add("AR", "Arkansas");
            source.Add("CA", "California");
            source.Add("CO", "Colorado");
            source.Add("CT", "Connecticut");
            source.Add("DE", "Delaware");
            source.Add("DC", "District of Columbia");
            source.Add("FL", "Florida");
            source.Add("GA", "Georgia");
            source.Add("HI", "Hawaii");
            source.Add("ID", "Idaho");
            source.Add("IL", "Illinois");
            source.Add("IN", "Indiana");
            source.Add("IA", "Iowa");
            source.Add("KS", "Kansas");
            source.Add("KY", "Kentucky");
            source.Add("LA", "Louisiana");
            source.Add("ME", "Maine");
            source.Add("MD", "Maryland");
            source.Add("MA", "Massachusetts");
            source.Add("MI", "Michigan");
            source.Add("MN", "Minnesota");
            source.Add("MS", "Mississippi");
            source.Add("MO", "Missouri");
            source.Add("MT", "Montana");
            source.Add("NE", "Nebraska");
            source.Add("NV", "Nevada");
            source.Add("NH", "New Hampshire");
            source.Add("NJ", "New Jersey");
            source.Add("NM", "New Mexico");
            source.Add("NY", "New York");
            source.Add("NC", "North Carolina");
            source.Add("ND", "North Dakota");
            source.Add("OH", "Ohio");
            source.Add("OK", "Oklahoma");
            source.Add("OR", "Oregon");
            source.Add("PA", "Pennsylvania");
            source.Add("RI", "Rhode Island");
            source.Add("SC", "South Carolina");
            source.Add("SD", "South Dakota");
            source.Add("TN", "Tennessee");
            source.Add("TX", "Texas");
            source.Add("UT", "Utah");
            source.Add("VT", "Vermont");
            source.Add("VA", "Virginia");
            source.Add("WA", "Washington");
            source.Add("WV", "West Virginia");
            source.Add("WI", "Wisconsin");
            source.Add("WY", "Wyoming");
            if (source != null)
            {
                // BindingSource lets the combo box list the dictionary's key/value pairs.
                // DisplayMember "Key" shows the two-letter code, and that code is what
                // cmbState.Text returns when the request is built and the file is written.
                this.cmbState.DataSource = new BindingSource(source, null);
                this.cmbState.DisplayMember = "Key";
                this.cmbState.ValueMember = "Value";
            }
            // Leaves the box showing no text at first, so the blank-state check in the request
            // handler applies until the user picks a state.
            cmbState.Text = "";
        }

        /// <summary>
        /// Runs after the form is visible, so any dialog raised while the file is read appears over
        /// it. An existing file is loaded into the fields. When there is no file, or reading or
        /// validating it fails, the app name, machine name and today's date are filled in as the
        /// basis for a new request, replacing any partly decrypted values.
        /// </summary>
        private void LicenseInfoRequest_Shown(object sender, EventArgs e)
        {
            if (File.Exists(RegFile))
            {
                if (!ReadLicenseFile())
                {
                    tbAppName.Text = "DssExtractor Pro";
                    tbComputerName.Text = Environment.MachineName;
                    tbStartDate.Text = DateTime.Now.ToString("MM/dd/yyyy");
                }
            }
            else
            {
                tbAppName.Text = "DssExtractor Pro";
                tbComputerName.Text = Environment.MachineName;
                tbStartDate.Text = DateTime.Now.ToString("MM/dd/yyyy");
            }
        }

        /// <summary>
        /// Raised when the reply page for the posted request has loaded. The flag is set first so
        /// the polling timer reports receipt, then the active element's HTML goes to
        /// ParseRegistration.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The document has finished loading so retrieve the returned document
            wbComplete = true;
            ParseRegistration(webBrowser.Document.ActiveElement.InnerHtml);
        }

        /// <summary>
        /// Recognises two kinds of reply by their marker text. A reply containing "FOREVER" is
        /// registered with a fixed expiry of 12/31/2099. A reply containing "License:Trial" carries
        /// a number of seconds counted from 1 January 2001, which becomes the expiry date. When a
        /// multi license code was entered, the package text after the marker, up to the third pipe,
        /// is also extracted for the confirmation message. A reply with neither marker writes
        /// nothing and shows nothing.
        /// </summary>
        private void ParseRegistration(string webString)
        {
            bool dateException = false;
            int ind = 0;
            string temp = "";
            string tmpDate = "";
            char tempChar;
            byte pipeCt = 0;
            if (webString.Contains("FOREVER"))
            {
                if (tbMultiLicenseCode.Text != "")
                {
                    ind = webString.IndexOf("FOREVER");
                    // A marker at position 0 is rejected along with a missing one, so an accepted
                    // reply must have some text before the marker.
                    if (ind < 1)
                    {
                        WriteSystemLog("License string not valid!");
                        MessageBox.Show("License string not valid!");
                        return;
                    }
                    else
                    {
                        temp = "";
                        pipeCt = 0;
                        // Starts just past the seven characters of "FOREVER". Pipes are counted
                        // and skipped, and other characters are collected until one appears after
                        // the third pipe. Example: "FOREVER|A1|B2|C3" gives temp "A1B2", because
                        // the C after the third pipe stops the loop.
                        for (int i = ind + 7; i < webString.Length; i++)
                        {
                            tempChar = webString[i];
                            if(tempChar.ToString() == "|")
                            {
                                pipeCt++;
                                continue;
                            }
                            if (pipeCt > 2)
                            {
                                break;
                            }
                            else
                            {
                                temp += webString[i].ToString();
                            }
                        }
                    }
                }
                // Without a multi license code, temp is still empty here, so the confirmation
                // shows only the expiry date.
                WriteRegFile("12/31/2099", temp);
            }
            else if (webString.Contains("License:Trial"))
            {
                if (tbMultiLicenseCode.Text != "")
                {
                    ind = webString.IndexOf("License:Trial");
                    // Uses the same position rule as the FOREVER branch: the marker must be
                    // present and not at the very start.
                    if (ind < 1)
                    {
                        WriteSystemLog("License string not valid!");
                        MessageBox.Show("License string not valid!");
                        return;
                    }
                    else
                    {
                        temp = "";
                        tmpDate = "";
                        pipeCt = 0;
                        bool isAfterPipe = false;
                        // Starts just past the 13 characters of "License:Trial". Characters before
                        // the first pipe form the date text and those after it form the package
                        // text, again stopping at the first character after the third pipe.
                        // Example: "License:Trial86400|P1|P2|X" gives tmpDate "86400" and temp
                        // "P1P2".
                        for (int i = ind + 13; i < webString.Length; i++)
                        {
                            tempChar = webString[i];
                            if (tempChar.ToString() == "|")
                            {
                                isAfterPipe = true;
                                pipeCt++;
                                continue;
                            }
                            if (pipeCt > 2)
                            {
                                break;
                            }
                            else
                            {
                                if(!isAfterPipe)
                                tmpDate += webString[i].ToString();
                                if (isAfterPipe)
                                    temp += webString[i].ToString();
                            }
                        }
                        // Both extracted parts are logged so the values taken from the reply can
                        // be checked afterwards.
                        WriteSystemLog("Trial Multi tmp is " + temp);
                        WriteSystemLog("Trial Multi tmpDate is " + tmpDate);
                    }
                }
                else
                {
                    ind = webString.IndexOf("License:Trial");
                    if (ind < 1)
                    {
                        WriteSystemLog("License string not valid!");
                        MessageBox.Show("License string not valid!");
                        return;
                    }
                    else
                    {
                        temp = "";
                        tmpDate = "";
                        // Without a multi license code, the date text runs from just after the
                        // marker up to the first space or colon, or to the end of the reply.
                        // Example: "License:Trial86400 ok" yields "86400".
                        for (int i = ind + 13; i < webString.Length; i++)
                        {
                            tempChar = webString[i];
                            if (tempChar.ToString() == " " || tempChar.ToString() == ":")
                            {
                                break;
                            }
                            else
                            {
                                tmpDate += webString[i].ToString();
                            }
                        }
                    }
                }
                string tmpD = Regex.Replace(tmpDate, @"[^.0-9]", "");
                try
                {
                    // Example: adding 86400 seconds to 1 January 2001 gives 2 January 2001. The
                    // time of day is dropped when the date is formatted.
                    x = new DateTime(2001, 1, 1).AddSeconds(Convert.ToDouble(tmpD));
                    // Round-trips the date through its MM/dd/yyyy text and a parse in the current
                    // culture. If that parse fails, the user is told and no file is written.
                    if (!DateTime.TryParse(x.Date.ToString("MM/dd/yyyy"), out DateTime tmpExpireDate))
                    {
                        MessageBox.Show("License expire date is not a valid date");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // The flag keeps the file write below from running after a failed conversion,
                    // and the user sees the dialog instead.
                    dateException = true;
                    WriteSystemLog("Date Time exception parsing returned web request was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "DssExtractorPro encountered an exception parsing the returned WEB request!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                }
                if (!dateException)
                {
                    // x holds the value computed in the try block, formatted the same way
                    // ReadLicenseFile expects the expiry line.
                    WriteRegFile(x.ToString("MM/dd/yyyy"), temp);
                }
            }
        }

        /// <summary>
        /// Writes the registration file, then confirms to the user and locks the form. The stored
        /// license number is the list of every Ethernet and wireless MAC address on the machine,
        /// which CheckLicenseNumber later searches for the current adapters. Each value is
        /// encrypted on its own and written as one line. ReadLicenseFile reads the lines back by
        /// position, so both methods must keep the same order.
        /// </summary>
        public void WriteRegFile(String ExpireDate, String packageInfo)
        {
            // Get the MAC Address
            string MAC = GetAllMACAddresses();
            // With no Ethernet or wireless adapter found, no file is written, and the form stays
            // editable with IsLicensed unchanged.
            if (MAC == string.Empty)
            {
                WriteSystemLog("Error getting MAC Address registration file was not written!");
                MessageBox.Show("Error getting MAC Address registration file was not written!");
                return;
            }
            // FileMode.Create replaces any existing registration file, and FileShare.None keeps
            // other handles out while it is written.
            try
            {
                // Create an instance of StreamWriter to write text to a file.
                // The using statement also closes the StreamWriter.
                using (FileStream fs = new FileStream(RegFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // Add some text to the file.
                    sw.WriteLine(EncDec.Encrypt(this.tbAppName.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    // After the app name, the lines run: computer name, start date, expiry, MAC
                    // list, both company names, both addresses, city, state, zip, contact name,
                    // phone, email and multi license code. ReadLicenseFile relies on this order.
                    sw.WriteLine(EncDec.Encrypt(this.tbComputerName.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbStartDate.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(ExpireDate, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(MAC, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbCompanyName1.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbCompanyName2.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbAddress1.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbAddress2.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbCity.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.cmbState.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbZip.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbContactName.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbContactPhone.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbContactEmail.Text, "REG_FILE_KEY_PLACEHOLDER"));
                    sw.WriteLine(EncDec.Encrypt(this.tbMultiLicenseCode.Text, "REG_FILE_KEY_PLACEHOLDER"));

                    // The confirmation adds the package text extracted from the reply on a second
                    // line. That line is empty when no multi license code was used.
                    MessageForm msgForm = new MessageForm();
                    msgForm.msgText = "DssExtractor Pro license will expire on " + ExpireDate + "." + Environment.NewLine + packageInfo;
                    msgForm.Text = "DssExtractor Pro License Information";
                    msgForm.xLocation = this.xLocation + 20;
                    msgForm.yLocation = this.yLocation + 100;
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    this.WriteSystemLog("DssExtractor Pro has been licensed until " + ExpireDate);
                    // After the write, the form shows the same state as a validated file: license
                    // number and expiry filled in, registration fields locked, and IsLicensed set.
                    this.tbLicenseNumber.Text = MAC;
                    this.tbExpireDate.Text = ExpireDate;
                    this.tbMultiLicenseCode.Enabled = false;
                    this.tbCompanyName1.Enabled = false;
                    this.tbCompanyName2.Enabled = false;
                    this.tbAddress1.Enabled = false;
                    this.tbAddress2.Enabled = false;
                    this.tbCity.Enabled = false;
                    this.cmbState.Enabled = false;
                    this.tbZip.Enabled = false;
                    this.tbContactName.Enabled = false;
                    this.tbContactPhone.Enabled = false;
                    this.tbContactEmail.Enabled = false;
                    this.tbLicenseInfo.Text = "DssExtractor Pro has been licensed until " + ExpireDate;
                    IsLicensed = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure opening or writing the file ends up here. The fields stay editable
                // and IsLicensed keeps its previous value.
                MessageForm msgForm = new MessageForm()
                {
                    msgText = "DssExtractorPro encountered an exception writing license registration file!",
                    Text = "DssExtractorPro License Information",
                    xLocation = this.xLocation + 20,
                    yLocation = this.yLocation + 100
                };
                msgForm.ShowDialog();
                msgForm.Dispose();
                WriteSystemLog("DssExtractorPro encountered the following exception writing license registration file " + ex.Message);
            }
        }

        /// <summary>
        /// Validates the input, then posts one pipe-delimited request. Without a multi license code
        /// every address and contact field is required. With one, only the first company name is
        /// checked. The button is disabled before sending and re-enabled only on a MAC lookup
        /// failure or a timeout, so only one request is pending at a time.
        /// </summary>
        private void btnRequestLicense_Click(object sender, EventArgs e)
        {
            if (tbMultiLicenseCode.Text == "")
            {
                if (this.tbCompanyName1.Text == "")
                {
                    MessageBox.Show("Company Name can not be blank");
                    return;
                }
                if (this.tbAddress1.Text == "")
                {
                    MessageBox.Show("Address1 can not be blank");
                    return;
                }
                if (this.tbCity.Text == "")
                {
                    MessageBox.Show("City can not be blank");
                    return;
                }
                if (this.cmbState.Text == "")
                {
                    MessageBox.Show("State can not be blank");
                    return;
                }
                // The zip filter admits only digits and the box's MaxLength is 5, so this check
                // accepts exactly five digits.
                if (this.tbZip.Text.Length != 5)
                {
                    MessageBox.Show("Zip Code requires 5 numbers");
                    return;
                }
                if (this.tbContactName.Text == "")
                {
                    MessageBox.Show("Contact Name can not be blank");
                    return;
                }
                // Counts characters, not digits. The phone filter also allows - ( ) . and spaces,
                // so "123-456-78" passes with ten characters.
                if (this.tbContactPhone.Text.Length < 10)
                {
                    MessageBox.Show("Contact Phone requires 10 numbers");
                    return;
                }
                // Email addresses that fail theEmailPattern stop the request here, before the
                // button is disabled.
                if (!Regex.IsMatch(this.tbContactEmail.Text, theEmailPattern))
                {
                    MessageBox.Show("Please enter a valid email address");
                    return;
                }
            }
            else
            {
                if(this.tbCompanyName1.Text == "")
                {
                    MessageBox.Show("Company Name can not be blank");
                    return;
                }
            }
            btnRequestLicense.Enabled = false;
            // Get the MAC Address
            string MAC = GetFirstUpMACAddress();
            if (MAC == string.Empty)
            {
                WriteSystemLog("Error getting MAC Address registration request was canceled!");
                MessageBox.Show("Error getting MAC Address registration request was canceled!");
                btnRequestLicense.Enabled = true;
                return;
            }
            
            String compName = Environment.MachineName;
            
            // Fields sit at fixed pipe-separated positions, with address, city, state and zip
            // packed into one comma-separated field. The character filters keep pipes out of the
            // company name, contact name and phone.
            String request = "DssExtractor|RequestPedalTrialUpdated|1002|127.0.0.1:3333|" 
                + MAC + "|" + this.tbContactName.Text + "|" + compName + "|" 
                + this.tbCompanyName1.Text + "|" + tbMultiLicenseCode.Text + "|" 
                + this.tbAddress1.Text + "," + tbCity.Text + "," + cmbState.Text + "," + tbZip.Text 
                + "|" + this.tbContactPhone.Text + "|" + tbContactEmail.Text + "|LicenseRequest|0|0|0|0";

            // ASCII encoding turns any character outside 0 to 127 into '?', for example in an
            // accented address.
            byte[] postBytes = Encoding.ASCII.GetBytes(request);
            // The timer starts before navigation, so the waiting indicator runs from the moment
            // the request goes out.
            reqTimer.Enabled = true;
            // Navigate with post data sends an HTTP POST. The call returns at once, and the reply
            // arrives later through DocumentCompleted.
            webBrowser.Navigate("https://registration.example:443/cgi-bin/VSFM-ConR.exe?q=Test","", postBytes, "");
            WriteSystemLog("License Request Sent");

        }

        /// <summary>
        /// Stops polling and any pending navigation before closing, so no later tick or reply
        /// updates the form while it closes.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            closing = true;
            reqTimer.Enabled = false;
            webBrowser.Stop();
            this.Close();
        }

        /// <summary>
        /// Decrypts the registration file into the form and validates it. Lines are read in the
        /// order WriteRegFile wrote them. The first decryption or date check to fail logs the
        /// error, shows a dialog and returns false. After all fields are read, the MAC and expiry
        /// checks decide the result. It also returns true when the file does not exist, and
        /// IsLicensed is not changed in that case.
        /// </summary>
        internal bool ReadLicenseFile()
        {
            bool blnReturn = false;
            String licNum = "";
            String expireDate = "";
            if (System.IO.File.Exists(RegFile))
            {
                String dec = "";
                // FileShare.ReadWrite lets the file be opened even while another handle has it
                // open for writing.
                FileStream fs = new FileStream(RegFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader sr = new StreamReader(fs);
                // A line beyond the end of the file comes back as null and goes to Decrypt
                // unchanged. Any exception that causes is caught with the rest.
                dec = sr.ReadLine();
                try
                {
                    this.tbAppName.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at AppName was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at AppName!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbComputerName.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at ComputerName was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at ComputerName!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    dec = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                    // The start date must match MM/dd/yyyy exactly in the invariant culture, so a
                    // month or day without its leading zero fails.
                    if (!DateTime.TryParseExact(dec,
                                  "MM/dd/yyyy",
                                  CultureInfo.InvariantCulture,
                                  DateTimeStyles.None,
                                  out DateTime date1))
                    {
                        WriteSystemLog("StartDate is invalid!");
                        MessageForm msgForm = new MessageForm()
                        {
                            msgText = "StartDate is invalid!",
                            Text = "DssExtractorPro License Information",
                            xLocation = this.xLocation + 20,
                            yLocation = this.yLocation + 100
                        };
                        msgForm.ShowDialog();
                        msgForm.Dispose();
                        return blnReturn;
                    }
                    // The start date box is filled only after the decrypted text has parsed.
                    this.tbStartDate.Text = dec;
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at StartDate was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at StartDate!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    // The expiry text is kept in a local for CheckExpireDate. It is shown in the
                    // form only if the whole file validates.
                    expireDate = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                    if (!DateTime.TryParseExact(expireDate,
                                  "MM/dd/yyyy",
                                  CultureInfo.InvariantCulture,
                                  DateTimeStyles.None,
                                  out DateTime date1))
                    {
                        WriteSystemLog("ExpireDate is invalid!");
                        MessageForm msgForm = new MessageForm()
                        {
                            msgText = "ExpireDate is invalid!",
                            Text = "DssExtractorPro License Information",
                            xLocation = this.xLocation + 20,
                            yLocation = this.yLocation + 100
                        };
                        msgForm.ShowDialog();
                        msgForm.Dispose();
                        return blnReturn;
                    }
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at ExpireDate was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at ExpireDate!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                // The MAC list line is checked before it is decrypted. An empty or absent line,
                // the literal text "/n", or a length not divisible by four is replaced by fixed
                // text, so the remaining lines are still read and the license check at the end
                // decides. Example: a 22-character line is replaced, since 22 % 4 is 2.
                licNum = sr.ReadLine();
                if (licNum == "" || licNum == null || licNum == "/n" || licNum.Length % 4 != 0)
                {
                    WriteSystemLog("License number is blank, null, or invalid length");
                    licNum = "Invalid License Number";
                }
                else
                {
                    try
                    {
                        licNum = EncDec.Decrypt(licNum, "REG_FILE_KEY_PLACEHOLDER");
                    }
                    catch (Exception ex)
                    {
                        WriteSystemLog("Exception encountered decrypting license file at LicenseNumber was - " + ex.Message);
                        MessageForm msgForm = new MessageForm()
                        {
                            msgText = "Exception encountered decrypting license file at LicenseNumber!",
                            Text = "DssExtractorPro License Information",
                            xLocation = this.xLocation + 20,
                            yLocation = this.yLocation + 100
                        };
                        msgForm.ShowDialog();
                        msgForm.Dispose();
                        return blnReturn;
                    }
                }
                // The remaining lines each fill one field in WriteRegFile's order. The multi
                // license code line written last is not read here.
                dec = sr.ReadLine();
                try
                {
                    this.tbCompanyName1.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at CompanyName1 was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at CompanyName1!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbCompanyName2.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at CompanyName2 was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at CompanyName2!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbAddress1.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at Address1 was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at Address1!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbAddress2.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at Address2 was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at Address2!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbCity.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at City was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at City!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.cmbState.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at State was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at State!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbZip.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at Zip was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at Zip!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbContactName.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at ContactName was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at ContactName!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbContactPhone.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at ContactPhone was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at ContactPhone!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                dec = sr.ReadLine();
                try
                {
                    this.tbContactEmail.Text = EncDec.Decrypt(dec, "REG_FILE_KEY_PLACEHOLDER");
                }
                catch (Exception ex)
                {
                    WriteSystemLog("Exception encountered decrypting license file at EmailAddress was - " + ex.Message);
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "Exception encountered decrypting license file at EmailAddress!",
                        Text = "DssExtractorPro License Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    return blnReturn;
                }
                // The reader and stream are closed here, once every field has been read.
                sr.Close();
                fs.Close();
                
                // Both checks must pass. CheckLicenseNumber runs first, and && skips the expiry
                // check when it fails.
                if (CheckLicenseNumber(licNum) && this.CheckExpireDate(expireDate))
                {
                    // Shows the values and locks every registration field and the request button,
                    // so the form cannot send a new request while this license is valid.
                    this.tbLicenseNumber.Text = licNum;
                    this.tbExpireDate.Text = expireDate;
                    this.tbMultiLicenseCode.Enabled = false;
                    this.tbCompanyName1.Enabled = false;
                    this.tbCompanyName2.Enabled = false;
                    this.tbAddress1.Enabled = false;
                    this.tbAddress2.Enabled = false;
                    this.tbCity.Enabled = false;
                    this.cmbState.Enabled = false;
                    this.tbZip.Enabled = false;
                    this.tbContactName.Enabled = false;
                    this.tbContactPhone.Enabled = false;
                    this.tbContactEmail.Enabled = false;
                    this.tbLicenseInfo.Text = "DssExtractor Pro License Is Valid";
                    this.btnRequestLicense.Enabled = false;
                    IsLicensed = true;
                }
                else
                {
                    // On failure the fields stay editable with the decrypted values, so the user
                    // can correct them and request again. Shown then fills in the default app
                    // name, machine name and start date, because false is returned.
                    MessageForm msgForm = new MessageForm()
                    {
                        msgText = "DssExtractor Pro license is Invalid!",
                        Text = "DssExtractor Pro Invalid Information",
                        xLocation = this.xLocation + 20,
                        yLocation = this.yLocation + 100
                    };
                    msgForm.ShowDialog();
                    msgForm.Dispose();
                    IsLicensed = false;
                    return blnReturn;
                }

            }
            // Also reached when the file does not exist, since the whole read sits inside the
            // existence check.
            return true;
        }

        /// <summary>
        /// Passes when any Ethernet or wireless adapter present now has a MAC address that appears
        /// anywhere in the stored text; adapter status is not checked. PhysicalAddress.ToString
        /// gives uppercase hex without separators. Example: a stored list "001122334455
        /// 66778899AABB" passes if either adapter is installed. An exception while enumerating is
        /// logged and shown, and counts as a failure.
        /// </summary>
        public bool CheckLicenseNumber(String LicenseNumber)
        {
            bool licNumOK = false;
            try
            {
                String m_strMac = "";
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                       adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        m_strMac = adapter.GetPhysicalAddress().ToString();
                        if (LicenseNumber.Contains(m_strMac))
                        {
                            licNumOK = true;
                            break;
                        }
                    }
                }
            }

            catch (Exception m_Exp)
            {
                WriteSystemLog("Exception encountered checking license was - " + m_Exp.Message);
                MessageBox.Show("Exception encountered checking license was - " + m_Exp.Message);
            }
            if (licNumOK)
            {
                return true;
            }
            else
            {
                WriteSystemLog("Matching license number not found");
                return false;
            }
        }

        /// <summary>
        /// Parses both sides in the current culture. Today is cut to midnight by formatting it as a
        /// short date and parsing it back, so a license whose expiry is today still passes at any
        /// hour. An unparsable expiry throws out of this method. ReadLicenseFile has already
        /// checked the exact format before calling.
        /// </summary>
        public bool CheckExpireDate(string expireDate)
        {
            bool dateOK = false;
            DateTime today = DateTime.Now;
            if (DateTime.Parse(expireDate) >= DateTime.Parse(today.ToString("d")))
            {
                dateOK = true;
            }
            if (dateOK)
            {
                return true;
            }
            else
            {
                WriteSystemLog("Invalid license expiration date found - " + expireDate);
                return false;
            }
        }

        /// <summary>
        /// Appends one timestamped line per call and opens the file each time, so no handle stays
        /// open between calls. When the log passes 500000 bytes, it is copied over any older
        /// SystemOld.log, deleted, and started again with the current line, so at most one old log
        /// is kept.
        /// </summary>
        public void WriteSystemLog(string Info)
        {
            if (File.Exists(SystemLog))
            {
                FileInfo tmpFi = new FileInfo(SystemLog);
                if (tmpFi.Length > 500000)
                {
                    File.Copy(SystemLog, Application.StartupPath + @"\SystemOld.log", true);  // Give the backup file a different name
                    File.Delete(SystemLog);  //Erase the old file.
                    SW = File.CreateText(SystemLog);
                    SW.WriteLine(DateTime.Now + "  " + Info);  //Write the first line to the new file
                    SW.Close();
                }
                else
                {
                    SW = File.AppendText(SystemLog);
                    SW.WriteLine(DateTime.Now + "  " + Info);  // Write to the end of the current log file
                    SW.Close();
                }
            }
            else
            {
                SW = File.CreateText(SystemLog);
                SW.WriteLine(DateTime.Now + "  " + Info);  // Write to the current log file
                SW.Close();
            }
        }

        // Get the MAC Addresses from one adapter that is up
        private string GetFirstUpMACAddress()
        {
            // Stays empty when no Ethernet or wireless adapter is up or enumeration throws, and
            // the request handler treats empty as failure.
            String m_strMac = string.Empty;

            try
            {
                // Adapters are taken in the order GetAllNetworkInterfaces returns them, and the
                // first one that is up wins.
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                       adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        if(adapter.OperationalStatus == OperationalStatus.Up)
                        {
                            m_strMac = adapter.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                }
            }

            catch (Exception m_Exp)
            {
                WriteSystemLog("Exception encountered getting MAC Address for Reg app was - " + m_Exp.Message);
                MessageBox.Show("Exception encountered getting MAC Addresses for Reg app was - " + m_Exp.Message);
            }

            return m_strMac;
        }

        // Get the MAC Addresses from all Ethernet and wireless adapters
        private string GetAllMACAddresses()
        {
            // Builds a space-separated list of Ethernet and wireless adapters whether or not they
            // are up. An address already contained in the list is skipped, so adapters A, B, A
            // give "A B". An exception partway through returns the list built so far.
            String m_strMac = string.Empty;
            string tmpMac = "";

            try
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                       adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        tmpMac = adapter.GetPhysicalAddress().ToString();
                        if (m_strMac == "")
                        {
                            m_strMac += tmpMac;
                        }
                        else if (!m_strMac.Contains(tmpMac))
                        {
                            m_strMac = m_strMac + " " + tmpMac;
                        }
                    }
                }
            }

            catch (Exception m_Exp)
            {
                WriteSystemLog("Exception encountered getting MAC Addresses was - " + m_Exp.Message);
                MessageBox.Show("Exception encountered getting MAC Addresses was - " + m_Exp.Message);
            }

            return m_strMac;
        }


        /// <summary>
        /// Allows only digits, - ( ) . and spaces. The box's MaxLength of 14 limits the total, and
        /// the request check needs at least 10 characters.
        /// </summary>
        private void tbContactPhone_TextChanged(object sender, EventArgs e)
        {
            int cursor = tbContactPhone.SelectionStart;
            tbContactPhone.Text = System.Text.RegularExpressions.Regex.Replace(tbContactPhone.Text, @"[^0-9\-(). ]", "");
            tbContactPhone.SelectionStart = cursor;
        }

        /// <summary>
        /// Digits only. Together with the box's MaxLength of 5 and the request's length check, a
        /// zip must be exactly five digits.
        /// </summary>
        private void tbZip_TextChanged(object sender, EventArgs e)
        {
            int cursor = tbZip.SelectionStart;
            tbZip.Text = System.Text.RegularExpressions.Regex.Replace(tbZip.Text, @"[^0-9]", "");
            tbZip.SelectionStart = cursor;
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }
    }
}
