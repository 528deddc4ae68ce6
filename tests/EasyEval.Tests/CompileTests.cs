/*
 * Starts the main form through Harness, fills page controls directly, and checks either the
 * compiled RTF output or the true/false completeness result that each page's GetValues returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace EasyEval.Tests
{
    public class CompileTests
    {
        [Fact]
        public void AdultTemplateGetsTheClaimantAndTheAnxietySentences()
        {
            EasyEval form = Named("Jane", "Doe");
            var pages = Harness.Pages(form);
            // The disorder box is ticked before the criteria. The next test shows that the
            // paragraph is left out when it is not ticked.
            Harness.Tick(pages["PageDiagnosis"], "checkBoxAnxiety", true);
            foreach (string box in new[] { "checkBox52", "checkBox50", "checkBox47", "checkBox45", "checkBox44" })
            {
                Harness.Tick(pages["PageIllnessAnxiety"], box, true);
            }

            string document = Compile(form);

            Assert.Contains("Claimant: Jane Doe, adult.", document);
            Assert.Contains("The claimant presents with excessive anxiety lasting at least 6 months.", document);
            Assert.Contains("The claimant reports restlessness, irritability and sleep disturbance.", document);
            Assert.Contains("The anxiety is causing significant impairment to the claimant's functioning.", document);
            // "[[" surviving would mean a placeholder was never replaced.
            Assert.DoesNotContain("[[", document);
        }

        [Fact]
        public void AnxietyParagraphIsLeftOutWhenTheDisorderIsNotTicked()
        {
            EasyEval form = Named("Jane", "Doe");
            // A criterion is ticked while the disorder itself stays unticked.
            Harness.Tick(Harness.Pages(form)["PageIllnessAnxiety"], "checkBox50", true);

            string document = Compile(form);

            Assert.Contains("Claimant: Jane Doe, adult.", document);
            Assert.DoesNotContain("Anxiety disorder", document);
            Assert.DoesNotContain("restlessness", document);
            Assert.DoesNotContain("[[", document);
            // Leaving out the paragraph must still keep the RTF's closing brace at the end.
            Assert.EndsWith("}", document.TrimEnd());
        }

        [Fact]
        public void MissingValuesMakeTheirPageIncomplete()
        {
            var values = new Dictionary<string, string>();
            // An empty first name is enough to make the information page incomplete.
            var pages = Harness.Pages(Named("", "Doe"));
            Assert.False(pages["PageInformation"].GetValues(ref values));

            TemplatePage anxiety = pages["PageIllnessAnxiety"];
            Harness.Tick(pages["PageDiagnosis"], "checkBoxAnxiety", true);
            Harness.Tick(anxiety, "checkBox50", true);
            // With only checkBox50 ticked the page reports incomplete; adding checkBox51 below
            // turns it complete.
            Assert.False(anxiety.GetValues(ref values));

            Harness.Tick(anxiety, "checkBox51", true);
            // A fresh dictionary, so this call does not start from entries added by the earlier
            // calls.
            values = new Dictionary<string, string>();
            Assert.True(anxiety.GetValues(ref values));
        }

        /// <summary>
        /// Writes the names onto the page's labels directly, skipping the New dialog.
        /// </summary>
        static EasyEval Named(string firstName, string lastName)
        {
            EasyEval form = Harness.Start();
            PageInformation information = (PageInformation)Harness.Pages(form)["PageInformation"];
            information.labelFirstName.Text = firstName;
            information.labelLastName.Text = lastName;
            return form;
        }

        // As toolStripButtonCompile_Click does for an adult claimant, without its dialogs.
        static string Compile(EasyEval form)
        {
            var values = new Dictionary<string, string>();
            foreach (TemplatePage page in Harness.Pages(form).Values)
            {
                // Every page must report complete, or the test fails before compiling.
                Assert.True(page.GetValues(ref values));
            }
            // StringSplitOptions.None keeps empty pieces, so text and placeholder names alternate:
            // "a[[X]]b" gives "a", "X", "b", with the names at the odd indexes.
            string[] split = File.ReadAllText(Path.Combine("Templates", "template_ma.rtf")).Split(new[] { "[[", "]]" }, StringSplitOptions.None);
            string file = Path.GetTempFileName();
            Harness.Call(form, "CompileTemplateDocument", split, file, values);
            string document = File.ReadAllText(file);
            File.Delete(file);
            return document;
        }
    }
}
