/*
 * Saves a filled template to a temporary file and opens it again, reading the file header with the
 * form's own binder in between; checks that binder against a non-Int32 value; and round-trips a
 * list view through a page's stream methods, checking its RTF text and change tracking.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace EasyEval.Tests
{
    public class TemplateFileTests
    {
        [Fact]
        public void SavedTemplateOpensWithItsValuesUnchanged()
        {
            EasyEval form = Harness.Start();
            var pages = Harness.Pages(form);
            PageInformation information = (PageInformation)pages["PageInformation"];
            information.labelFirstName.Text = "Jane";
            information.labelLastName.Text = "Doe";
            Harness.Tick(pages["PageDiagnosis"], "checkBoxAnxiety", true);
            Harness.Tick(pages["PageIllnessAnxiety"], "checkBox50", true);
            string file = Path.GetTempFileName();
            // SerializeTemplate takes no argument and writes to the path held in the TemplateFile
            // field.
            Harness.Set(form, "TemplateFile", file);
            Harness.Call(form, "SerializeTemplate");

            // The header must pass the open's own binder, or DeserializeTemplate shows a message box.
            using (Stream stream = File.OpenRead(file))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = TemplateBinder();
                // The header is three objects read one by one in order: a marker string, then two
                // Int32 values.
                Assert.Equal("EasyEvalTemplate", formatter.Deserialize(stream));
                Assert.Equal(2, formatter.Deserialize(stream));
                Assert.Equal(3, formatter.Deserialize(stream));
            }

            Harness.Call(form, "ResetTemplateContents");
            // Blanking the first name means the name asserted later must come from the file.
            information.labelFirstName.Text = "";
            // DeserializeTemplate returns a bool that must be true before ShowCurrentTemplate
            // runs.
            Assert.True((bool)Harness.Call(form, "DeserializeTemplate", file));
            Harness.Call(form, "ShowCurrentTemplate");

            Assert.Equal("Jane", information.labelFirstName.Text);
            Assert.Equal("Doe", information.labelLastName.Text);
            Assert.True(((CheckBox)pages["PageDiagnosis"].PageControls["checkBoxAnxiety"]).Checked);
            Assert.True(((CheckBox)pages["PageIllnessAnxiety"].PageControls["checkBox50"]).Checked);
            Assert.True(((PageIllnessAnxiety)pages["PageIllnessAnxiety"]).groupBox1.Enabled);
            Assert.All(pages.Values, page => Assert.False(page.ContentsChanged));
            File.Delete(file);
        }

        [Fact]
        public void TemplateBinderRejectsEveryTypeButInt32()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            // A bool is a primitive other than Int32, so the binder must still refuse it and make
            // Deserialize throw.
            formatter.Serialize(stream, true);
            stream.Position = 0;
            formatter.Binder = TemplateBinder();
            Assert.Throws<SerializationException>(() => formatter.Deserialize(stream));
        }

        [Fact]
        public void ListViewItemsSurviveThePageDataAndEditsAreTold()
        {
            TemplatePage page = ListPage();
            ListView list = (ListView)page.PageControls["listView1"];
            list.Items.Add(new ListViewItem(new[] { "Sertraline", "50 mg" }));
            list.Items.Add(new ListViewItem(new[] { "Therapy", "weekly" }));
            MemoryStream stream = new MemoryStream();
            page.Serialize(stream);

            TemplatePage copy = ListPage();
            stream.Position = 0;
            copy.Deserialize(stream);
            ListView read = (ListView)copy.PageControls["listView1"];
            // Each cell but the last in a row ends with \tab and each row ends with \par, each
            // followed by a space.
            Assert.Equal("Sertraline\\tab 50 mg\\par Therapy\\tab weekly\\par ", ListViewContents.RenderToRTF(read));

            // With nothing edited the handler leaves ContentsChanged false; changing one
            // sub-item's text, with item counts unchanged, sets it, so the page compares cell
            // text.
            copy.OnContentChange(null, null);
            Assert.False(copy.ContentsChanged);
            read.Items[1].SubItems[1].Text = "monthly";
            copy.OnContentChange(null, null);
            Assert.True(copy.ContentsChanged);
        }

        static TemplatePage ListPage()
        {
            TemplatePage page = new TemplatePage();
            page.Controls.Add(new ListView { Name = "listView1" });
            page.InitPage();
            return page;
        }

        static SerializationBinder TemplateBinder()
        {
            // PrimitiveOnlyBinder is a private nested type of the form, so reflection builds it
            // with its parameterless constructor.
            return (SerializationBinder)Activator.CreateInstance(typeof(EasyEval).GetNestedType("PrimitiveOnlyBinder", BindingFlags.NonPublic));
        }
    }
}
