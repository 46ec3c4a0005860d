/*
 * Tests licence handling: startup without a valid Reg.dat, the licence form opened from the menu,
 * and the form's own checks called directly. The harness closes the startup dialogs, and Answer
 * takes over only the licence form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DssExtractor;
using Xunit;
using static AppHarness;

public class LicenceTests
{
    [Fact]
    public void UnlicensedProgramOpensLicenceFormFromMenuFilledForThisComputer()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            MainForm form = app.Start();
            // Without Reg.dat startup shows three dialogs; the undecryptable file further down
            // adds one more.
            PumpUntil(() => app.Dialogs.Count == 3);
            Assert.False(form.IsLicensed);

            string[] shown = null;
            // Returning true for the licence form on every tick keeps the harness from closing it.
            // Its fields are read once tbAppName is filled, and then the form is closed. The
            // assertion right after the click relies on the click returning only after that close.
            app.Answer = open =>
            {
                if (!(open is LicenseInfoRequest licence))
                    return false;
                if (Get<TextBox>(licence, "tbAppName").Text != "")
                {
                    shown = new[] { Get<TextBox>(licence, "tbAppName").Text, Get<TextBox>(licence, "tbComputerName").Text, Get<TextBox>(licence, "tbStartDate").Text };
                    licence.Close();
                }
                return true;
            };
            Get<ToolStripMenuItem>(form, "tsmiLicense").PerformClick();
            // The start date is today's date in MM/dd/yyyy form.
            Assert.Equal(new[] { "DssExtractor Pro", Environment.MachineName, DateTime.Now.ToString("MM/dd/yyyy") }, shown);
            Assert.False(form.IsLicensed);
        }
    }

    [Fact]
    public void RegFileThatDoesNotDecryptLeavesProgramUnlicensed()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            File.WriteAllLines(AppPath("Reg.dat"), new[] { "not a licence", "line two" });
            MainForm form = app.Start();
            PumpUntil(() => app.Dialogs.Count == 4);
            Assert.False(form.IsLicensed);
            Assert.Contains("Exception encountered decrypting license file at AppName", SystemLog);
        }
    }

    [Fact]
    public void LicenceChecksRefuseForeignNumberPastDateAndIncompleteRequest()
    {
        // The harness is created without Start so that it still closes the form's dialogs and
        // cleans up afterwards.
        using (AppHarness app = new AppHarness())
        using (LicenseInfoRequest licence = new LicenseInfoRequest())
        {
            Assert.False(licence.CheckLicenseNumber("NOT-AN-ADAPTER"));
            Assert.False(licence.CheckExpireDate("01/01/2000"));

            licence.Show();
            // Lets the shown form process its load messages before the button is clicked.
            Pump(200);
            Button request = Get<Button>(licence, "btnRequestLicense");
            request.PerformClick();
            Assert.Contains(app.Dialogs, text => text.EndsWith("Company Name can not be blank"));
            Get<TextBox>(licence, "tbCompanyName1").Text = "Court Reporters";
            Get<TextBox>(licence, "tbAddress1").Text = "1 Main St";
            Get<TextBox>(licence, "tbCity").Text = "Springfield";
            Get<ComboBox>(licence, "cmbState").Text = "IL";
            // Three digits where five are needed; by now the company, address, city and state are
            // filled, so the zip check is the one that fails.
            Get<TextBox>(licence, "tbZip").Text = "627";
            request.PerformClick();
            Assert.Contains(app.Dialogs, text => text.EndsWith("Zip Code requires 5 numbers"));
            // Neither refusal sends a request, and the button stays enabled for another try.
            Assert.DoesNotContain("License Request Sent", SystemLog);
            Assert.True(request.Enabled);
        }
    }
}
