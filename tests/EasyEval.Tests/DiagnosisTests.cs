/*
 * Checks that ticking the anxiety box on the diagnosis page enables the criteria group on the
 * anxiety page, and that unticking it disables that group again.
 */
using Xunit;

namespace EasyEval.Tests
{
    public class DiagnosisTests
    {
        [Fact]
        public void AnxietyDisorderBoxTurnsTheCriteriaOnAndOff()
        {
            var pages = Harness.Pages(Harness.Start());
            PageIllnessAnxiety anxiety = (PageIllnessAnxiety)pages["PageIllnessAnxiety"];

            Harness.Tick(pages["PageDiagnosis"], "checkBoxAnxiety", true);
            Assert.True(anxiety.groupBox1.Enabled);

            Harness.Tick(pages["PageDiagnosis"], "checkBoxAnxiety", false);
            Assert.False(anxiety.groupBox1.Enabled);
        }
    }
}
