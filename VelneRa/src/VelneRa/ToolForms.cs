using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace VelneRa
{
    // The tool windows that the ribbon opens; no line of the program gives them content yet.
    public class FormNetworkInformation : XtraForm { public FormNetworkInformation() { Text = "FormNetworkInformation"; } }
    public class CultterSplitterForm : XtraForm { public CultterSplitterForm() { Text = "CultterSplitterForm"; } }
    public class PcapInject : XtraForm { public PcapInject() { Text = "PcapInject"; } }
    public class RPCform : XtraForm { public RPCform() { Text = "RPCform"; } }
    public class SendADTF_FileForm : XtraForm { public SendADTF_FileForm() { Text = "SendADTF_FileForm"; } }

    /// <summary>The program's name and version.</summary>
    public class FormAbout : XtraForm
    {
        public FormAbout()
        {
            Text = "About";
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // DialogResult OK closes the dialog when it is shown modally, so the button needs no
            // click handler.
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = "Video Analyzer\nVersion " + typeof(FormAbout).Assembly.GetName().Version,
            });
            // The button is added after the fill label because docking lays out the last added
            // control first, so the button takes the bottom edge and the label fills the rest.
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }

    /// <summary>The bar's strings as the stand-in gives them.</summary>
    public class MyBarLocalizer : DevExpress.XtraBars.Localization.BarLocalizer
    {
    }
}
