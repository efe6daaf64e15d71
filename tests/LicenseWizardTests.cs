/*
 * Checks that the licence file reports an unlicensed computer and that online and manual
 * activation are both refused. It also drives the ActivateManually form and the Translator without
 * showing any window. Open builds a new LicenseFile for each test, so no licence state carries
 * over. Field reads private control fields by reflection, so tests can type into text boxes and
 * read button state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using LicenseWizard;
using Ralsano.ClarinetService;
using Ralsano.ClarinetService.LicenseUtils;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The wizard over the licensing stand-ins. Forms need a display (xvfb-run where none is set).
    /// </summary>
    public class LicenseWizardTests
    {
        static LicenseFile Open()
        {
            return new LicenseFile(LicenseFile.ClarinetLicenseFile, LicenseFile.LicenseType.Clarinet);
        }

        static T Field<T>(object form, string name)
        {
            // A wrong field name gives a null FieldInfo and a NullReferenceException; a wrong T
            // throws InvalidCastException.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void OnlineActivationIsRefusedAndLeavesTheLicenceUnlicensed()
        {
            LicenseFile license = Open();
            Assert.False(license.ActivateOnline("123456", "secret"));
            // The licence id is parsed as a number, so non-numeric text throws instead of
            // returning false.
            Assert.Throws<FormatException>(() => license.ActivateOnline("not a number", "secret"));
            Assert.False(license.OkayToRunClarinet);
        }

        [Fact]
        public void ManualActivationShowsTheDetailsAndEnablesActivateOnlyForAWholeNumber()
        {
            LicenseFile license = Open();
            string code1, code2;
            license.GetManualActivationCodes(out code1, out code2);
            var info = new LicenseInfo { LicenseID = "123456", UserCode1 = code1, UserCode2 = code2 };
            using (var form = new ActivateManually { LicenseInfo = info, LicenseFile = license })
            {
                // The form is never shown, so its Load event never fires, and the handler is
                // invoked directly.
                typeof(ActivateManually).GetMethod("ActivateManually_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                // The text box holds the LicenseInfoFile text. The same control can also be
                // reached by name through Controls.
                Assert.Equal(new LicenseInfoFile(info).ToString(), Field<TextBox>(form, "m_tbLicenseFile").Text);
                Assert.Contains("UserCode1: " + code1, form.Controls["m_tbLicenseFile"].Text);

                TextBox code = Field<TextBox>(form, "m_tbActivateCode");
                Button activate = Field<Button>(form, "m_btnOkay");
                Assert.Equal("Activate", activate.Text);
                // Traced: "12a" has a letter, and "99999999999" is digits only but larger than
                // Int32.MaxValue (2147483647); both keep the button off. "12345" enables it, and
                // an empty box disables it again.
                code.Text = "12a";
                Assert.False(activate.Enabled);
                code.Text = "12345";
                Assert.True(activate.Enabled);
                code.Text = "99999999999";
                Assert.False(activate.Enabled);
                code.Text = "";
                Assert.False(activate.Enabled);
            }
            // Manual activation is refused as well, and the licence stays unlicensed.
            Assert.False(license.ActivateManually("12345"));
            Assert.False(license.OkayToRunClarinet);
        }

        [Fact]
        public void LicenceFileAnswersAsForAnUnlicensedComputer()
        {
            LicenseFile license = Open();
            Assert.False(license.IsDemo);
            Assert.True(license.IsExpired);
            Assert.Null(license.DaysLeft);
            Assert.False(license.IsComputerAuthorized);
            Assert.False(license.OkayToRunClarinet);
            Assert.False(license.OkayToRunClarisoft);
            Assert.Equal(0, license.NumCodersAllowed);

            // The setter has no effect, and the count stays 0.
            license.NumCodersAllowed = 99;
            Assert.Equal(0, license.NumCodersAllowed);

            string first, second, again, unused;
            // Repeated calls return the same first code, and that code is never "0".
            license.GetManualActivationCodes(out first, out second);
            license.GetManualActivationCodes(out again, out unused);
            Assert.Equal(first, again);
            Assert.NotEqual("0", first);
        }

        [Fact]
        public void TranslatorShowsTheDefaultTextOfEveryControl()
        {
            var translator = new Translator();
            // Text of the form key#text yields the part after the first '#', and later '#'
            // characters are kept. Text without '#' is returned unchanged.
            Assert.Equal("Error", translator.Translate("12500#Error"));
            Assert.Equal("a#b", translator.Translate("KEY#a#b"));
            Assert.Equal("plain", translator.Translate("plain"));

            using (var panel = new Panel { Text = "P#Panel" })
            {
                var inner = new GroupBox { Text = "G#Group" };
                inner.Controls.Add(new Label { Text = "L#Label" });
                panel.Controls.Add(inner);
                // Translating a control also walks its children, so the label nested inside the
                // group box changes too.
                translator.Translate(panel);
                Assert.Equal("Panel", panel.Text);
                Assert.Equal("Group", inner.Text);
                Assert.Equal("Label", inner.Controls[0].Text);
            }
        }
    }
}
