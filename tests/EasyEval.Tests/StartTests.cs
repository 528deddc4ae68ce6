/*
 * Starts the main form as the program does and checks its first state, then runs the steps the
 * new-template button takes after an accepted dialog and checks the claimant page and title.
 */
using System.Windows.Forms;
using Xunit;

namespace EasyEval.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartBuildsThePagesAndShowsTheHomePageWithTheLicenseCount()
        {
            EasyEval form = Harness.Start();

            var pages = Harness.Pages(form);
            // Keys are compared in the dictionary's enumeration order, so the page order matters
            // as well as the names.
            Assert.Equal(new[] { "PageInformation", "PageDiagnosis", "PageIllnessAnxiety" }, pages.Keys);
            Assert.Equal("tabPageInformation", pages["PageInformation"].Parent.Name);
            // The anxiety page is parented under the diagnosis tab rather than a tab of its own.
            Assert.Equal("tabPageDiagnosis", pages["PageIllnessAnxiety"].Parent.Name);
            TreeNode contents = Harness.Get<TreeView>(form, "treeViewContents").Nodes["Contents"];
            // Each contents node holds its page in Tag, and Assert.Same requires that very
            // instance, not an equal one.
            Assert.Same(pages["PageInformation"], contents.Nodes["Claimant information"].Tag);
            Assert.Same(pages["PageIllnessAnxiety"], contents.Nodes["Diagnosis"].Nodes["Anxiety disorder"].Tag);

            Assert.Equal("EasyEval - Home", form.Text);
            PageWelcome welcome = Harness.Get<PageWelcome>(form, "WelcomePage");
            Assert.Equal("You have no new claimant template licenses available.", welcome.labelLicenses.Text);
        }

        [Fact]
        public void NewDialogFillsTheClaimantInformationPage()
        {
            EasyEval form = Harness.Start();
            NewTemplate dialog = new NewTemplate();
            dialog.Controls["textBoxFirstName"].Text = "Jane";
            dialog.Controls["textBoxLastName"].Text = "Doe";
            ((CheckBox)dialog.Controls["checkBoxChild"]).Checked = true;

            // As toolStripButtonNew_Click does once the dialog says OK.
            Harness.Set(form, "TemplateFile", "");
            Harness.Call(form, "ResetTemplateContents");
            dialog.SaveInformation(Harness.Pages(form)["PageInformation"]);
            Harness.Call(form, "ShowCurrentTemplate");

            PageInformation page = (PageInformation)Harness.Pages(form)["PageInformation"];
            Assert.Equal("Jane", page.labelFirstName.Text);
            Assert.Equal("Doe", page.labelLastName.Text);
            Assert.True(page.checkBoxChild.Checked);
            // The title joins first and last name with a space after the dash.
            Assert.Equal("EasyEval - Jane Doe", form.Text);
        }
    }
}
