/*
 * Ten empty DevExpress forms; each constructor only sets the title to the class's own name, so
 * every one of them opens as a blank titled window.
 */
using DevExpress.XtraEditors;

namespace MJPEG.Forms
{
    // The tool windows that the ribbon opens; no line of the program gives them content yet.
    public class FormIP : XtraForm { public FormIP() { Text = "FormIP"; } }
    public class FormCameraSettings : XtraForm { public FormCameraSettings() { Text = "FormCameraSettings"; } }
    public class FormCameraUpdate : XtraForm { public FormCameraUpdate() { Text = "FormCameraUpdate"; } }
    public class FormSaveImages : XtraForm { public FormSaveImages() { Text = "FormSaveImages"; } }
    public class FormCheckSettings : XtraForm { public FormCheckSettings() { Text = "FormCheckSettings"; } }
    public class FormLiveStrem : XtraForm { public FormLiveStrem() { Text = "FormLiveStrem"; } }
    public class FormMacList : XtraForm { public FormMacList() { Text = "FormMacList"; } }
    public class FormNodes : XtraForm { public FormNodes() { Text = "FormNodes"; } }
    public class FormPing : XtraForm { public FormPing() { Text = "FormPing"; } }
    public class FormSendPcap : XtraForm { public FormSendPcap() { Text = "FormSendPcap"; } }
}
