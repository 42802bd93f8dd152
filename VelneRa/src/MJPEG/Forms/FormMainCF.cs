/*
 * Lays out the analysis window: a 28-pixel top bar with two buttons and a status label, over a
 * black picture box that zooms each image to fit. The public fields hold options that code outside
 * the constructor sets.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MJPEG.Forms
{
    /// <summary>The analysis window: a source, its options, and the picture of the stream.</summary>
    public partial class FormMainCF : XtraForm
    {
        public IMenuGenerale MenuParent;
        public string FileName2;
        /// <summary>The capture interface picked, as its position in the interface list.</summary>
        public int InterfaceIndex;
        public bool StartOfImage;
        public bool RecordPcap;
        public bool RecordMJ;
        public bool ChechVideo;
        public bool DisplayVideo = true;
        public SimpleButton simpleButtonRefreshMACs = new SimpleButton { Text = "Refresh MACs", Dock = DockStyle.Left, Width = 110 };
        public SimpleButton buttonEditPcapFileR = new SimpleButton { Text = "Pcap file", Dock = DockStyle.Left, Width = 110 };
        private readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
        private readonly Label labelStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

        public FormMainCF()
        {
            Text = "FormMainCF";
            ClientSize = new Size(480, 360);
            var bar = new Panel { Dock = DockStyle.Top, Height = 28 };
            // Docking starts from the last-added control, so Refresh MACs sits leftmost, Pcap file
            // comes next, and the label fills the rest.
            bar.Controls.Add(labelStatus);
            bar.Controls.Add(buttonEditPcapFileR);
            bar.Controls.Add(simpleButtonRefreshMACs);
            // Added before the bar, so the bar docks first and the picture fills only the space
            // left below it.
            Controls.Add(pictureBox);
            Controls.Add(bar);
        }
    }
}
