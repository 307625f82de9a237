/*
 * Drives the face-payment settings dialog against a temporary XML config file set in
 * XmlFile.FileName. It checks that what the dialog loads, saves on confirm and loads again agrees
 * with the file and with the FacePayGvar globals. Each test writes its own config before it
 * constructs the form, because the constructor alone already fills FacePayGvar from the file.
 */
using System.IO;
using System.Windows.Forms;
using FaceRecognition;
using FaceRecognition.Common;
using FaceRecognition.Model;
using Xunit;

namespace Enterprise.Tests.FaceRecognition
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters here because
    /// XmlFile.FileName and FacePayGvar are static.
    /// </summary>
    [Collection("WinForms")]
    public class FrmFaceSettingExTests
    {
        private static T Find<T>(Form f, string name) where T : Control
        {
            // Searches nested containers too; indexing [0] throws IndexOutOfRangeException when no
            // control has that name.
            return (T)f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void SavedProviderAndModeReadBackInTheNextDialog()
        {
            XmlFile.FileName = Path.GetTempFileName();
            File.WriteAllText(XmlFile.FileName, "<config><faceType>WxFacePay</faceType><FACETYPE>WxFacePay</FACETYPE><writelog>false</writelog></config>");
            using (FrmFaceSettingEx frm = new FrmFaceSettingEx())
            {
                // Showing the form is needed for Visible to report true at all.
                frm.Show();
                Assert.True(Find<RadioButton>(frm, "rb_WxFace").Checked);
                Assert.False(Find<ComboBox>(frm, "cboxType").Visible);
                Find<RadioButton>(frm, "rb_AliFace").Checked = true;
                Find<ComboBox>(frm, "cboxType").SelectedIndex = 1;
                Find<Button>(frm, "btn_Confirm").PerformClick();
            }
            using (FrmFaceSettingEx frm = new FrmFaceSettingEx())
            {
                frm.Show();
                Assert.True(Find<RadioButton>(frm, "rb_AliFace").Checked);
                Assert.True(Find<ComboBox>(frm, "cboxType").Visible);
                Assert.Equal(1, Find<ComboBox>(frm, "cboxType").SelectedIndex);
                Assert.False(FacePayGvar.Writelog);
                frm.Close();
            }
        }

        [Fact]
        public void UnreadableOrMissingValuesFallBack()
        {
            XmlFile.FileName = Path.GetTempFileName();
            File.WriteAllText(XmlFile.FileName, "<config><faceType>Camera</faceType></config>");
            using (FrmFaceSettingEx frm = new FrmFaceSettingEx())
            {
                Assert.Equal(FacePayType.NONE, FacePayGvar.FaceType);
                Assert.Equal(MachineType.Common, FacePayGvar.MachineType);
            }
        }
    }
}
