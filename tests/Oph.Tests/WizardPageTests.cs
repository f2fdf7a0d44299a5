using System;
using System.Windows.Forms;
using MapiAdminTest;
using WELVILIA;
using WELVILIA.Helper;
using WELVILIA.Pages;
using Xunit;

namespace Oph.Tests
{
    public class WizardPageTests : WizardTestBase
    {
        [Fact]
        public void ProfileNamePageRefusesEmptyAndTooLongNamesAndGoesOnWithAGoodOne()
        {
            // With the profile already present, the wizard opens on the overwrite question, and NO
            // leads to the name page.
            CreateTestProfile();
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Click("NO");
                    Assert.IsType<EnterProfileNamePage>(wizard.Page);
                    TextBox name = wizard.Control<TextBox>("textBoxProfileName");
                    Label note = wizard.Control<Label>("labelNote");
                    string template = Resource.GetString("TEMPLATE_PROFILENAME_NOTE");
                    // The name box is prefilled from BusinessLogic.ProfileName, which the base
                    // constructor set.
                    Assert.Equal(TestProfile, name.Text);

                    // Whitespace alone counts as empty. The note then ends in a bare "." with no
                    // quoted name.
                    name.Text = "   ";
                    Assert.Equal(Resource.GetString("IDS_PROFILENAME_ENTER"), wizard.Error("textBoxProfileName"));
                    Assert.Equal(template + ".", note.Text);
                    wizard.Click("PROCEED");
                    Assert.IsType<EnterProfileNamePage>(wizard.Page);

                    // A 64-character name is refused and PROCEED stays on the page.
                    name.Text = new string('x', 64);
                    Assert.Equal(Resource.GetString("IDS_PROFILENAME_TOOLONG"), wizard.Error("textBoxProfileName"));
                    wizard.Click("PROCEED");
                    Assert.IsType<EnterProfileNamePage>(wizard.Page);

                    // This name has 39 characters and is accepted. The note shows only its first
                    // 32 characters followed by "...".
                    name.Text = "Profile with a name of forty characters";
                    Assert.Equal("", wizard.Error("textBoxProfileName"));
                    Assert.Equal(template + ", “Profile with a name of forty cha...”.", note.Text);

                    // The check box writes BusinessLogic.EnableCachedMode at once, before any
                    // PROCEED.
                    wizard.Control<CheckBox>("checkBoxCachedExchangeMode").Checked = false;
                    Assert.False(BusinessLogic.EnableCachedMode);
                    wizard.Control<CheckBox>("checkBoxCachedExchangeMode").Checked = true;
                    Assert.True(BusinessLogic.EnableCachedMode);

                    name.Text = "Another Profile";
                    wizard.Click("PROCEED");
                    Assert.Equal("Another Profile", BusinessLogic.ProfileName);
                    Assert.IsType<EnterCredentialsPage>(wizard.Page);
                }
            });
        }

        [Fact]
        public void CredentialsPageRefusesABadAddressOrPasswordBeforeAnyServerCall()
        {
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    TextBox email = wizard.Control<TextBox>("textBoxEmail");
                    TextBox password = wizard.Control<TextBox>("textBoxPassword");
                    // This sentinel must survive all three NEXT clicks, showing that none of them
                    // reached the code that sets BusinessLogic.Error.
                    BusinessLogic.Error = "untouched";

                    email.Text = "jdoe.example.com";
                    password.Text = "secret";
                    wizard.Click("NEXT");
                    // An address without "@" is refused when NEXT is clicked.
                    Assert.StartsWith("It appears as if the e-mail address you entered is", wizard.Error("textBoxEmail"));

                    email.Text = "jdoe@example.com";
                    // Correcting the address clears its error straight away, with no further
                    // click.
                    Assert.Equal("", wizard.Error("textBoxEmail"));
                    password.Text = "";
                    wizard.Click("NEXT");
                    Assert.Equal("Please enter your password.", wizard.Error("textBoxPassword"));

                    // The limit is 127 characters, so 128 is the shortest length that is refused.
                    password.Text = new string('p', 128);
                    wizard.Click("NEXT");
                    Assert.Equal("Password too long. Maximum 127 characters.", wizard.Error("textBoxPassword"));
                    // The last valid password is kept.
                    Assert.Equal("secret", BusinessLogic.Password);

                    Assert.True(email.Visible);
                    Assert.IsType<EnterCredentialsPage>(wizard.Page);
                    Assert.Equal("untouched", BusinessLogic.Error);
                }
            });
        }

        [Fact]
        public void SuccessPageOpensOutlookWithTheProfileAndClosesWithoutAsking()
        {
            // Only starts logged after this length are searched, so launches from earlier tests
            // cannot satisfy the check.
            long logLength = OutlookStandIn.LogLength();
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Container.ShowPage(typeof(SuccessPage));
                    wizard.Click("OPENOL");
                    // No dialog handler is passed, so the window is expected to close without any
                    // prompt.
                    Assert.False(wizard.IsOpen);
                }
            });
            // The profile switch and the profile name arrive as two separate arguments.
            Assert.Contains("started with: [/profile] [" + TestProfile + "]", OutlookStandIn.StartsAfter(logLength, "/profile"));
        }

        [Fact]
        public void TooltipLinksShowTheirHelpWithDetailsOnlyWhereAKbLinkIsSet()
        {
            // One slot for each tooltip opened; a third dialog would overrun the array.
            string[] shown = new string[2];
            int count = 0;
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    LinkLabel email = wizard.Control<LinkLabel>("linkLabelEmail");
                    Ui.Raise(email, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(email.Links[0]));
                    Ui.Raise(wizard.Control<LinkLabel>("linkLabelRememberPassword"), "OnClick", EventArgs.Empty);
                }
            }, delegate(Form dialog)
            {
                TooltipForm tooltip = (TooltipForm)dialog;
                // The description must be at least 20 characters long, or Substring throws.
                shown[count++] = tooltip.TooltipTitle + "|" + tooltip.TooltipDescription.Substring(0, 20) + "|" +
                    tooltip.Controls.Find("linkLabelDetail", false)[0].Visible;
                // A click on the text closes it.
                Ui.Raise(tooltip.Controls.Find("labelDescription", false)[0], "OnClick", EventArgs.Empty);
            });
            // Only the address tooltip shows the detail link.
            Assert.Equal("Main/Primary Email Address|Your main/primary em|True", shown[0]);
            Assert.Equal("Remember Password|Remember Password fu|False", shown[1]);
        }

        [Fact]
        public void ClosingMidWizardAsksAndNoKeepsTheWindowOpen()
        {
            // The first close is answered No and the second Yes.
            string[] answers = { "No", "Yes" };
            int asked = 0;
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    wizard.Form.Close();
                    Assert.True(wizard.IsOpen);
                    wizard.Form.Close();
                    Assert.False(wizard.IsOpen);
                }
            }, delegate(Form dialog)
            {
                Ui.Click(dialog, answers[asked++]);
            });
            // Exactly one prompt per close attempt.
            Assert.Equal(2, asked);
        }
    }
}
