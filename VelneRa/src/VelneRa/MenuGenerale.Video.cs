/*
 * Handles the ribbon's video commands: choosing a source and packet format, then starting or
 * stopping analysis in an MDI FormMainCF window, plus opening the replay, RPC, ADTF and camera
 * settings windows. The source popup sets barEditItemSourceVideo and the shared flag
 * TypeSourceVideo (true for a file, false for a live interface), and the Start handler reads both
 * to call StartAnalyse. FormAnalyse is the shared analysis window: the option check boxes and
 * timer1 push values into it, so it must be created before they act. The Start button's caption,
 * set through UpdateStartButtonVideo, decides whether a click starts analysis or calls
 * StartAction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CFisheye;
using MJPEG.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;
using System.Management;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using System.Threading;
using IXVIVAN_Ethernet_Video;

namespace VelneRa
{
    public partial class MenuGenerale : DevExpress.XtraBars.Ribbon.RibbonForm, MJPEG.Forms.IMenuGenerale 
    
    {
        /// <summary>
        /// The null checks come before the Equals("") checks, because calling Equals on a null
        /// EditValue would throw. It first makes sure a FormMainCF exists, then acts on whichever
        /// MDI child is active. When the caption is "Start" it starts analysis from a file or an
        /// interface; any other caption calls StartAction. Every exception, including bad casts or
        /// conversions of the ribbon values, is caught and shown in a message box.
        /// </summary>
        private void barButtonItemStVideo_ItemClick(object sender, ItemClickEventArgs e)
        {
            MJPEG.Forms.FormMainCF F;
            Form fc;
            
            try
            {
                if (barEditItemSourceVideo.EditValue == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Select Source", "Video Analyzer  ...");
                    return;
                }

                if (barEditItemFormatVideo.EditValue == null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Select a packet format.", "Video Analyzer ...");
                    return;
                }
                

                if (barEditItemSourceVideo.EditValue.Equals(""))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Select Source", "Video Analyzer ...");
                    return;
                }

                if (barEditItemFormatVideo.EditValue.Equals(""))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Select a packet format.", "Video Analyzer ...");
                    return;
                }
                
                
                
                
                // With no active MDI child, a new analysis window is always created, shown and
                // activated, so the ActiveMdiChild check below finds it.
                if (this.ActiveMdiChild == null)
                {
                    F = new MJPEG.Forms.FormMainCF();
                    F.MdiParent = this;
                    F.MenuParent = this;
                    F.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                    F.Show();
                    F.Activate();
                    

                    F.Text = barEditItemSourceVideo.EditValue.ToString();
                    F.FileName2 = barEditItemSourceVideo.EditValue.ToString();
                    // The (bool) cast throws if barEditItemStartImage holds null or a non-bool
                    // value; the catch below reports it.
                    F.StartOfImage = (bool)barEditItemStartImage.EditValue;
                }
                else
                {
                    bool found = false;
                    // Children are matched by full type name, and the loop only records that one
                    // exists; it keeps no reference to it, and a new window is opened only when
                    // none is found.
                    for (int i = 0; i < this.MdiChildren.Length; i++)
                    {
                        fc = MdiChildren[i];
                        if (fc.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                        {
                            found = true;
                        }
                    }
                    if (found == false)
                    {
                        F = new MJPEG.Forms.FormMainCF();
                        F.MdiParent = this;
                        F.MenuParent = this;
                        F.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                        F.Show();
                        F.Activate();
                       

                        F.Text = barEditItemSourceVideo.EditValue.ToString();
                        timer1.Start();
                        F.FileName2 = barEditItemSourceVideo.EditValue.ToString();
                        F.StartOfImage = (bool)barEditItemStartImage.EditValue;
                    }
                }
                // Only the active child is driven, so if another window type is active, the click
                // does nothing beyond the steps above.
                if (ActiveMdiChild.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                {
                    F = (MJPEG.Forms.FormMainCF)ActiveMdiChild;


                    // The caption holds the state: UpdateStartButtonVideo(true) sets "Start", and
                    // false sets "Stop".
                    if (barButtonItemStVideo.Caption == "Start")
                    {
                        string NameNetWork;

                        if (TypeSourceVideo == true)
                        {
                            // File sources never record pcap, so the check is cleared before its
                            // value is read into the call.
                            barEditItemRecordPcap.EditValue = false;

                            // The first StartAnalyse argument is the negation of TypeSourceVideo.
                            F.StartAnalyse(!TypeSourceVideo, Convert.ToBoolean(barEditItemChechVideo.EditValue), Convert.ToBoolean(barEditItemRecordMJ.EditValue), Convert.ToBoolean(barEditItemRecordPcap.EditValue), Convert.ToBoolean(barEditItemDisplayVideo.EditValue), Convert.ToBoolean(barEditItemStartImage.EditValue), Convert.ToBoolean(barEditItemKeepLast.EditValue), barEditItemSourceVideo.EditValue.ToString(), barEditItemFormatVideo.EditValue.ToString(), Convert.ToUInt16(Port_barEditItem.EditValue), Convert.ToString(EthrType_barEditItem.EditValue));
                        }
                        else
                        {
                            // For a live source the interface comes from the focused node's
                            // Description; an empty tree or no focused node starts nothing.
                            if (treeListSourceVideo.AllNodesCount > 0)
                            {
                                if (treeListSourceVideo.FocusedNode == null)
                                    return;

                                barEditItemRecordPcap.Enabled = true;
                                NameNetWork = treeListSourceVideo.FocusedNode.GetValue("Description").ToString();
                                F.StartAnalyse(!TypeSourceVideo, Convert.ToBoolean(barEditItemChechVideo.EditValue), Convert.ToBoolean(barEditItemRecordMJ.EditValue), Convert.ToBoolean(barEditItemRecordPcap.EditValue), Convert.ToBoolean(barEditItemDisplayVideo.EditValue), Convert.ToBoolean(barEditItemStartImage.EditValue), Convert.ToBoolean(barEditItemKeepLast.EditValue), NameNetWork, barEditItemFormatVideo.EditValue.ToString(), Convert.ToUInt16(Port_barEditItem.EditValue), Convert.ToString(EthrType_barEditItem.EditValue));
                            }
                        }
                    }
                    else
                    {

                        // The wait cursor is shown only while StartAction runs synchronously on
                        // the UI thread.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        F.StartAction();
                        System.Windows.Forms.Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// Removes the focused entry and its child nodes from the recent-files tree, then saves the
        /// list at once so the deletion persists; errors are only logged.
        /// </summary>
        private void toolStripMenuItem6_Click_1(object sender, EventArgs e)
        {
            try
            {
                if ((treeListFileVideo.FocusedNode != null))
                {
                    treeListFileVideo.FocusedNode.Nodes.Clear();
                    treeListFileVideo.DeleteNode(treeListFileVideo.FocusedNode);
                    SaveMostRecentFiles(null);
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                LogMessage.Log(ex.GetBaseException().Message.ToString());

            }
            catch (Exception ex)
            {

                LogMessage.Log(ex.Message.ToString());
            }
        }


        /// <summary>
        /// Fires when the source popup closes, and whatever is placed in e.Value becomes the edit
        /// value. In live mode the special "Open file" node opens a file dialog, and any other node
        /// selects that interface by Name. In file mode the focused recent-file node's Name is
        /// used.
        /// </summary>
        private void repositoryItemPopupContainerEditVideo_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {

            string File_extension;
            if (TypeSourceVideo == false)
            {
                if (treeListSourceVideo.AllNodesCount > 0 && treeListSourceVideo.FocusedNode != null)
                {
                    if (treeListSourceVideo.FocusedNode.GetValue("Name").ToString() == "Open file")
                    {
                        // FilterIndex 1 preselects the pcap filter, the first pair in the filter
                        // string.
                        openFileDialog1.Filter = "pcap files (*.pcap)|*.pcap|Head Unit Video (*.huv)|*.huv";
                        openFileDialog1.FilterIndex = 1;
                        openFileDialog1.RestoreDirectory = true;
                        openFileDialog1.FileName = "";

                        if (openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            // These lines need FormAnalyse to be created already, for example
                            // through barButtonItem42_ItemClick.
                            FormAnalyse.simpleButtonRefreshMACs.Enabled = true;
                            FormAnalyse.buttonEditPcapFileR.Enabled = false;
                            // File mode is set only once a file is chosen.
                            TypeSourceVideo = true;
                            // timer1 copies the chosen path into FormAnalyse.FileName2 on each
                            // tick.
                            timer1.Start();
                            // The stream is opened and closed at once, and only the path is kept.
                            System.IO.Stream opened = openFileDialog1.OpenFile();
                            if (opened != null)
                            {
                                opened.Close();
                                e.Value = openFileDialog1.FileName.ToString();
                                barEditItemSourceVideo.EditValue = openFileDialog1.FileName.ToString();
                                AddToMostRecentFiles(openFileDialog1.FileName, null);
                                SaveMostRecentFiles(null);
                                File_extension = barEditItemSourceVideo.EditValue.ToString();
                                // The extension is taken from the last four characters, e.g.
                                // "rec.HUV" gives ".HUV", which lowercases to ".huv" and disables
                                // the Start button.
                                File_extension = File_extension.Substring(File_extension.Length - 4);
                                if (File_extension.ToLower() == ".huv")
                                {
                                    barButtonItemStVideo.Enabled = false;
                                }
                                else
                                {
                                    barButtonItemStVideo.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            // A cancel keeps the source picked before: its interface, or its file.
                            TreeListNode picked = treeListSourceVideo.Nodes.FirstOrDefault(n => n.GetValue("Name").ToString() == Convert.ToString(e.Value));
                            // If the earlier value names an interface node, that node is refocused
                            // and the flag is false. An earlier file path that matches no node
                            // sets the flag to true. A null value sets it to false.
                            TypeSourceVideo = picked == null && e.Value != null;
                            if (picked != null)
                                treeListSourceVideo.FocusedNode = picked;
                        }
                    }
                    else
                    {
                        // Choosing an interface re-enables Start and the pcap recording option,
                        // and swaps which FormAnalyse buttons are usable.
                        barButtonItemStVideo.Enabled = true;
                        FormAnalyse.simpleButtonRefreshMACs.Enabled = false;
                        FormAnalyse.buttonEditPcapFileR.Enabled = true;
                        e.Value = treeListSourceVideo.FocusedNode.GetValue("Name").ToString();
                        barEditItemRecordPcap.Enabled = true;
                    }
                }
            }
            else
            {
                if (treeListFileVideo.AllNodesCount > 0 && treeListFileVideo.FocusedNode != null)
                {
                    e.Value = treeListFileVideo.FocusedNode.GetValue("Name").ToString();
                }
            }
        }


        /// <summary>
        /// The method is unsafe because DumpSettings is a pointer whose target's Length is read. It
        /// acts only while HeadUnitStat is set and clears it first, so a repeated close does
        /// nothing.
        /// </summary>
        private unsafe void SDL_Window_Closed()
        {

            //update button start
            if (HeadUnitStat)
            {
                this.HeadUnitStat = false;
                this.HeadUnitLive = false;
                HeadUnitView_barButtonItem.LargeImageIndex = 88;

                Cursor.Current = Cursors.WaitCursor;

                // DumpF is closed only when pcap recording is checked, the source is live and
                // DumpSettings is not empty.
                if ((bool)barEditItemRecordPcap.EditValue && TypeSourceVideo == false
                    && (DumpSettings->Length != 0))
                {
                    // The dump is closed only under the conditions in the comment above, which
                    // limits it to live captures that were set up to record.
                    IXVIVAN_Ethernet_Video.Module1.closePcapDump(this.DumpF);
                }

                // The 200 ms sleep blocks the UI thread while the wait cursor is shown.
                System.Threading.Thread.Sleep(200);

                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Same teardown as SDL_Window_Closed for playback: it clears HeadUnitPlay instead of
        /// HeadUnitLive and closes no pcap dump.
        /// </summary>
        private void HUVS_play_Closed()
        {
            //update button start
            if (HeadUnitStat)
            {
                this.HeadUnitStat = false;
                this.HeadUnitPlay = false;
                HeadUnitView_barButtonItem.LargeImageIndex = 88;

                Cursor.Current = Cursors.WaitCursor;

                System.Threading.Thread.Sleep(200);

                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// false shows "Stop" with image 58 (running), and true shows "Start" with image 60. This
        /// form is passed to each FormMainCF as MenuParent, through which these public members can
        /// be reached. U1 marshals the bool as a single byte.
        /// </summary>
        public virtual void UpdateStartButtonVideo([MarshalAs(UnmanagedType.U1)] bool Action)
        {
            int ind;
            string txt;

            if (!Action)
                txt = "Stop";
            else
                txt = "Start";

            barButtonItemStVideo.Caption = txt;

            if (!Action)
                ind = 58;
            else
                ind = 60;

            barButtonItemStVideo.LargeImageIndex = ind;
        }

        
        /// <summary>
        /// true minimizes the ribbon and false restores it.
        /// </summary>
        public virtual void UpdateWindowSatate([MarshalAs(UnmanagedType.U1)] bool Action)
        {
            Ribbon.Minimized = Action;
        }

        /// <summary>
        /// Each click creates a new window and overwrites FormAnalyse, so the option handlers and
        /// timer1 then target the newest one.
        /// </summary>
        private void barButtonItem42_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                FormAnalyse = new MJPEG.Forms.FormMainCF();
                FormAnalyse.MdiParent = this;
                FormAnalyse.MenuParent = this;
                FormAnalyse.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());

                FormAnalyse.Show();
                FormAnalyse.Activate();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message.ToString());
            }


        }



        private void barButtonItemReplay_ItemClick(object sender, ItemClickEventArgs e)
        {
            PcapInject Pcap = new PcapInject();

            Pcap.MdiParent = this;

            Pcap.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
            Pcap.Show();

            this.Refresh();
        }



        private void barButtonItemCameras_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog is modal, and the using block disposes it when it closes.
            using (Config_frame_Settings_Form form = new Config_frame_Settings_Form())
                form.ShowDialog(this);
        }

        private void barButtonItemRPC_ItemClick(object sender, ItemClickEventArgs e)
        {
            RPCform R = new RPCform();

            R.MdiParent = this;
            R.Show();

            
        }

        private void barMdiChildrenListItem1_ListItemClick(object sender, ListItemClickEventArgs e)
        {

        }

        /// <summary>
        /// While the source value is not an empty string, it is copied to FormAnalyse each tick.
        /// The (string) cast requires EditValue to be a string or null.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
               if ((string)barEditItemSourceVideo.EditValue != "")
               {

                   FormAnalyse.FileName2 =  barEditItemSourceVideo.EditValue.ToString();
               }
        }

        private void barButtonItem_ADTFplayer_ItemClick(object sender, ItemClickEventArgs e)
        {

            SendADTF_FileForm SendADTF_FileForm = new SendADTF_FileForm();

            SendADTF_FileForm.MdiParent = this;
            SendADTF_FileForm.Show();

            this.Refresh();
        }



        private void barEditItemStartImage_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Sends FormAnalyse the inverse of the current EditValue, e.g. an unchecked box (false)
        /// sets StartOfImage to true. The three handlers that follow use the same pattern.
        /// </summary>
        private void repositoryItemCheckEditStartImage_Click(object sender, EventArgs e)
        {

            if (FormAnalyse != null)
            {
                if ((bool)barEditItemStartImage.EditValue == false)
                {
                    FormAnalyse.StartOfImage = true;
                }
                else
                {
                    FormAnalyse.StartOfImage = false;
                }
            }
       
        }

        private void repositoryItemCheckRP_Click(object sender, EventArgs e)
        {
            if (FormAnalyse != null)
            {
                if ((bool)barEditItemRecordPcap.EditValue == false)
                {
                    FormAnalyse.RecordPcap = true;
                }
                else
                {
                    FormAnalyse.RecordPcap = false;
                }
            }

        }

        private void repositoryItemCheckEditRMJ_Click(object sender, EventArgs e)
        {
            if (FormAnalyse != null)
            {
                if ((bool)barEditItemRecordMJ.EditValue == false)
                {
                    FormAnalyse.RecordMJ = true;
                }
                else
                {
                    FormAnalyse.RecordMJ = false;
                }
            }


        }

        private void repositoryItemCheckEdit3_Click(object sender, EventArgs e)
        {
            if (FormAnalyse != null)
            {
                if ((bool)barEditItemChechVideo.EditValue == false)
                {
                    FormAnalyse.ChechVideo = true;
                }
                else
                {
                    FormAnalyse.ChechVideo = false;
                }
            }
        }

        private void repositoryItemCheckEditDV_Click(object sender, EventArgs e)
        {
            if (FormAnalyse != null)
            {
                if ((bool)barEditItemDisplayVideo.EditValue == false)
                {
                    FormAnalyse.DisplayVideo = true;
                }
                else
                {
                    FormAnalyse.DisplayVideo = false;
                }
            }
        }

        /// <summary>
        /// UDP formats are filtered by port, and every other format by EtherType, so only the
        /// matching field is shown.
        /// </summary>
        private void barEditItemFormatVideo_EditValueChanged(object sender, EventArgs e)
        {
            //format selection Port or ethrType
            if (barEditItemFormatVideo.EditValue.ToString() == "UDP")
            {
                Port_barEditItem.Visibility = BarItemVisibility.Always;
                EthrType_barEditItem.Visibility = BarItemVisibility.Never;

            }
            else
            {
                Port_barEditItem.Visibility = BarItemVisibility.Never;
                EthrType_barEditItem.Visibility = BarItemVisibility.Always;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The finally block makes the base disposal run even if disposing the components throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.components.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
    
}
