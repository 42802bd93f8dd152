using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using VelneRa;
using Xunit;

/// <summary>
/// The SDL collection is defined at the end of DecoderTests with parallelization turned off.
/// </summary>
[Collection("SDL")]
public class CameraTests
{
    public CameraTests() { Ui.ResetSettings(); }

    /// <summary>Fills the camera fields and picks a call in the popup, as a user does.</summary>
    static void Prepare(MenuGenerale menu, string camera, string port, string call)
    {
        var popup = Ui.Field<PopupContainerControl>(menu, "popupContainerControl5");
        var calls = Ui.Field<TreeList>(menu, "treeList6");
        Ui.Run(() =>
        {
            Ui.Field<BarEditItem>(menu, "barEditItem7").EditValue = camera;
            Ui.Field<BarEditItem>(menu, "barEditItem8").EditValue = port;
            popup.OwnerEdit.ShowPopup();
            // First throws if no node's RPC value equals call, so every call name used here must
            // be in treeList6, even one the camera does not know, such as Contrast.
            calls.FocusedNode = calls.Nodes.First(n => (string)n.GetValue("RPC") == call);
            Ui.Call(calls, "OnDoubleClick", System.EventArgs.Empty);
        });
    }

    static System.Collections.Generic.List<string> Configure(MenuGenerale menu) =>
        Ui.WithDialogs(Ui.Field<BarItem>(menu, "barButtonItem32").PerformClick);

    [Fact]
    public void ACallPickedFromTheListIsSentToTheCameraWhichAnswersIt()
    {
        var camera = new CameraStandIn.Camera(0, new[] { "Brightness", "Reboot" });
        camera.Start();
        var menu = VelneRaTests.Open();
        try
        {
            Prepare(menu, "127.0.0.1", camera.Port.ToString(), "Brightness");
            Assert.Equal("Brightness", Ui.Field<BarEditItem>(menu, "barEditItem10").EditValue);
            Assert.Equal("0x10", Ui.Field<BarEditItem>(menu, "barEditItem10").Tag);
            Assert.True(Ui.Run(() => Ui.Field<GroupControl>(menu, "groupControl1").Enabled));
            Assert.Empty(Configure(menu));
            Assert.Equal(0, ObjCameraConfigure.State);
            // The camera recorded exactly one line of three tab-separated fields: the call's name
            // twice, then its tag.
            Assert.Equal("Brightness\tBrightness\t0x10", camera.Received.Single());
            Assert.Equal("Start", Ui.Field<BarItem>(menu, "barButtonItem32").Caption);

            Prepare(menu, "127.0.0.1", camera.Port.ToString(), "Reboot");
            Assert.False(Ui.Run(() => Ui.Field<GroupControl>(menu, "groupControl1").Enabled));
        }
        finally
        {
            VelneRaTests.Close(menu);
            camera.Stop();
        }
    }

    [Fact]
    public void AnUnknownCallNoCameraAndAPortThatIsNoNumberShowTheirErrors()
    {
        var camera = new CameraStandIn.Camera(0, new[] { "Brightness" });
        camera.Start();
        int port = camera.Port;
        var menu = VelneRaTests.Open();
        try
        {
            Prepare(menu, "127.0.0.1", port.ToString(), "Contrast");
            Assert.Contains("unknown call Contrast", Assert.Single(Configure(menu)));
            Assert.Equal(1, ObjCameraConfigure.State);

            camera.Stop();
            Assert.Single(Configure(menu));
            Assert.Equal(-1, ObjCameraConfigure.State);

            Prepare(menu, "127.0.0.1", "port", "Contrast");
            Assert.Single(Configure(menu));
            Assert.Equal("Start", Ui.Field<BarItem>(menu, "barButtonItem32").Caption);
        }
        finally { VelneRaTests.Close(menu); }
    }
}
