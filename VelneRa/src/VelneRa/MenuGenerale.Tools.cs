/*
 * Ribbon event handlers for the MDI main window: picking a skin or ribbon style, opening the tool
 * forms as MDI children, configuring a camera through a popup tree, and starting the video
 * analysis on a FormMainCF child. LectureXML holds the shared state. The skin and style choices
 * are saved through it, and each newly opened child reads the saved skin back with Get_SkinName
 * before it is shown. TypeSourceVideo is set by treeListFileVideo_Click and read later by
 * treeListFileVideo_DoubleClick and restart, where it chooses between the file source and the
 * network source. Most handlers wrap their work in try/catch and show only the exception message
 * in an XtraMessageBox.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using MJPEG.Forms;
using Management = System.Management;

namespace VelneRa
{
    public partial class MenuGenerale : RibbonForm, MJPEG.Forms.IMenuGenerale
    {
        #region methodes XtraForm.cs

        /// <summary>
        /// Applies the clicked skin to every open MDI child whose runtime type matches one of the
        /// listed form names; children of any other type keep their skin. The skin is applied using
        /// the item's Caption, but the value saved for later forms is the item's Tag.
        /// </summary>
        private void OnPaintStyleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            System.Windows.Forms.Form f = null;
            System.Windows.Forms.Form[] C = this.MdiChildren;
            for (int i = 0; i < C.Length; i++)
            {
                f = C[i]; 

                // Type.ToString returns the namespace-qualified name, so each string must include
                // "MJPEG.Forms." and must match exactly; a class derived from one of these forms
                // has a different name and is skipped.
                if (f.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                {
                    MJPEG.Forms.FormMainCF f1 = (MJPEG.Forms.FormMainCF)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormCameraSettings")
                {
                    MJPEG.Forms.FormCameraSettings f1 = (MJPEG.Forms.FormCameraSettings)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormCameraUpdate")
                {
                    MJPEG.Forms.FormCameraUpdate f1 = (MJPEG.Forms.FormCameraUpdate)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormCheckSettings")
                {
                    MJPEG.Forms.FormCheckSettings f1 = (MJPEG.Forms.FormCheckSettings)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormIP")
                {
                    MJPEG.Forms.FormIP f1 = (MJPEG.Forms.FormIP)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormLiveStrem")
                {
                    MJPEG.Forms.FormLiveStrem f1 = (MJPEG.Forms.FormLiveStrem)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);

                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormMacList")
                {
                    MJPEG.Forms.FormMacList f1 = (MJPEG.Forms.FormMacList)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormNodes")
                {
                    MJPEG.Forms.FormNodes f1 = (MJPEG.Forms.FormNodes)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormPing")
                {
                    MJPEG.Forms.FormPing f1 = (MJPEG.Forms.FormPing)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormSaveImages")
                {
                    MJPEG.Forms.FormSaveImages f1 = (MJPEG.Forms.FormSaveImages)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }
                if (f.GetType().ToString() == "MJPEG.Forms.FormSendPcap")
                {
                    MJPEG.Forms.FormSendPcap f1 = (MJPEG.Forms.FormSendPcap)f;
                    f1.LookAndFeel.SetSkinStyle(e.Item.Caption);
                }

            }
            // Runs once, after the loop. The saved Tag is what Get_SkinName returns when the other
            // handlers open new children.
            LectureXML.Set_SkinName(e.Item.Tag.ToString());
        }
        /// <summary>
        /// Setting BarLocalizer.Active replaces the localizer for all bar controls in the process,
        /// not just this ribbon. InitSkinGallery fills rgbiSkins with the available skins.
        /// </summary>
        private void InitSkinGallery()
        {
            DevExpress.XtraBars.Localization.BarLocalizer.Active = new MyBarLocalizer();
            DevExpress.XtraBars.Helpers.SkinHelper.InitSkinGallery(rgbiSkins);
            // Each item's value is a RibbonControlStyle member; biStyle_EditValueChanged casts
            // EditValue straight back to that enum. An image index of -1 means the item has no
            // image.
            riicStyle.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Office 2007",DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2007, -1));
            riicStyle.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Office 2010", DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010, -1));
            riicStyle.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Mac Office", DevExpress.XtraBars.Ribbon.RibbonControlStyle.MacOffice, -1));
        }
        private void barButtonItem28_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }
        private void barButtonItem29_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        #endregion
        #region Methodes ADD IP
        /// <summary>
        /// Sends a camera configuration only when barEditItem7, barEditItem8 and barEditItem10 all
        /// hold non-empty values; otherwise the click does nothing and shows no message.
        /// </summary>
        private void barButtonItem32_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.Utils.WaitDialogForm form = null; 
            try
            {
                if ((barEditItem7.EditValue == null) ||
                   (barEditItem8.EditValue == null) ||
                   (barEditItem10.EditValue == null) ||
                   (string.IsNullOrEmpty(barEditItem8.EditValue.ToString())) ||
                   (string.IsNullOrEmpty(barEditItem7.EditValue.ToString())) ||
                   (string.IsNullOrEmpty(barEditItem10.EditValue.ToString()))) 
                   {
                   }
                   else
                   {
                            
                       // Caption "Stop" and image 57 mark the button as busy. The Add call below
                       // runs synchronously on the UI thread, so every path resets it to "Start"
                       // and image 59 before the handler returns.
                       barButtonItem32.Caption = "Stop";
                    barButtonItem32.ImageIndex = 57;
                       form = new DevExpress.Utils.WaitDialogForm("Please wait...", "Video Analyzer"); 
                       form.SetCaption("Configure Camera");

                       // barEditItem8 must hold an integer, or Convert.ToInt32 throws a
                       // FormatException that ends in the message box. The last argument is the
                       // hidden RPCValue that repositoryItemPopupContainerEdit7_QueryResultValue
                       // stores in barEditItem10.Tag. Convert.ToString turns a null Tag into an
                       // empty string.
                       ObjCameraConfigure.Add(barEditItem7.EditValue.ToString(), Convert.ToInt32(barEditItem8.EditValue), barEditItem10.EditValue.ToString(), popupContainerControl5.OwnerEdit.EditValue.ToString(),Convert.ToString(barEditItem10.Tag));          
                       // State 0 counts as success. Any other value closes the wait dialog and
                       // shows the text from GetError.
                       if (ObjCameraConfigure.State == 0)
                       {
                           barButtonItem32.Caption = "Start";
                        barButtonItem32.ImageIndex = 59;
                        form.Close();
                       }
                       else
                       {
                           form.Caption = "Error";
                            barButtonItem32.Caption = "Start";
                        barButtonItem32.ImageIndex = 59;
                        form.Close();
                        DevExpress.XtraEditors.XtraMessageBox.Show(ObjCameraConfigure.GetError());
                       }
                   }
            }
            catch(Exception ex)
            {
                form.Caption = "Error";
                 barButtonItem32.Caption = "Start";
                        barButtonItem32.ImageIndex = 59;
                form.Close();
            DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message.ToString()); 
            }
        }

        private void barButtonItem30_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if ((barEditItem7.EditValue != null))
                {
                    string brand = barEditItem7.EditValue.ToString();
                    if (!(string.IsNullOrEmpty(brand)))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Double-clicking a row closes the camera popup, but only when the tree has nodes. Closing
        /// the popup is what makes the owner editor ask for its result value.
        /// </summary>
        private void treeList6_DoubleClick(object sender, EventArgs e)
        {
            
                try
                {
                    if (treeList6.AllNodesCount > 0)
                    {
                        ClosePopup5();
                    }
            }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message.ToString());
                }
        }
        /// <summary>
        /// Enables or disables the configuration controls based on the focused row's "Service"
        /// cell. For example, "ICam" or "Actions" disables groupControl1 and shows only Panel1,
        /// while "CameraDev" shows both panels with textEdit1 disabled. A null Service cell makes
        /// ToString throw, which lands in the message box.
        /// </summary>
        private void treeList6_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            try
            {
                if (treeList6.AllNodesCount > 0)
                {
                    string service = treeList6.FocusedNode.GetValue("Service").ToString();
                    if ((service == "ICam") || (service == "Actions"))
                    {
                        groupControl1.Enabled = false;
                        splitContainerControl7.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
                    }
                    else
                    {
                        groupControl1.Enabled = true;
                        splitContainerControl7.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
                        // spinEdit7 is enabled on both branches; the Service value only decides
                        // whether textEdit1 is enabled.
                        if (service == "CameraDev")
                        {
                            spinEdit7.Enabled = true;
                            textEdit1.Enabled = false;
                        }
                        else
                        {
                            spinEdit7.Enabled = true;
                            textEdit1.Enabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }


        #region Methodes ADD Camera Disposotif

        /// <summary>
        /// Supplies the popup editor's value when the popup closes. The visible text comes from the
        /// focused row's "RPC" column, and the companion "RPCValue" goes into barEditItem10.Tag for
        /// barButtonItem32_ItemClick. With an empty tree, e.Value is left unchanged and the Tag is
        /// reset to an empty string.
        /// </summary>
        private void repositoryItemPopupContainerEdit7_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            try
            {
                if (treeList6.AllNodesCount > 0)
                {
                    e.Value = treeList6.FocusedNode.GetValue("RPC").ToString();
                    barEditItem10.Tag = treeList6.FocusedNode.GetValue("RPCValue").ToString();
                }
                else
                {
                    barEditItem10.Tag =  "";
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// OwnerEdit is null when no editor currently owns popupContainerControl5, so the check
        /// avoids calling ClosePopup on nothing.
        /// </summary>
        private void ClosePopup5()
        {
            if (popupContainerControl5.OwnerEdit != null)
            {
                popupContainerControl5.OwnerEdit.ClosePopup();
            }
        }



        #endregion
        /// <summary>
        /// Each click creates a new FormIP; there is no lookup for one already open, so several can
        /// coexist. The saved skin is applied before Show so the form first paints with that skin.
        /// </summary>
        private void barButtonItem33_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MJPEG.Forms.FormIP FormIP = null;
            try
            {
                 FormIP = new MJPEG.Forms.FormIP();
                FormIP.MdiParent = this;
                FormIP.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormIP.Show();

                // WindowState is set after Show, so the new child opens in the normal state
                // whatever state the other MDI children are in.
                FormIP.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens a new FormCameraSettings child with the saved skin, following the same steps as
        /// barButtonItem33_ItemClick, then repaints the main window.
        /// </summary>
        private void barButtonItem34_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MJPEG.Forms.FormCameraSettings FormCameraSettings = null;
            try
            {
                FormCameraSettings = new MJPEG.Forms.FormCameraSettings();
                FormCameraSettings.MdiParent = this;
                FormCameraSettings.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormCameraSettings.Show();

                FormCameraSettings.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens a new FormCameraUpdate child with the saved skin. It then also reapplies that skin
        /// to any FormMainCF children that are already open.
        /// </summary>
        private void barButtonItem35_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MJPEG.Forms.FormCameraUpdate FormCameraUpdate = null;
            try
            {
                FormCameraUpdate = new MJPEG.Forms.FormCameraUpdate();
                FormCameraUpdate.MdiParent = this;
                FormCameraUpdate.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormCameraUpdate.Show();

                FormCameraUpdate.WindowState = System.Windows.Forms.FormWindowState.Normal;
                // Reapplies the saved skin to any open FormMainCF.
                System.Windows.Forms.Form f = null;
                // The new FormCameraUpdate is already in MdiChildren at this point, but only
                // children named MJPEG.Forms.FormMainCF are re-skinned.
                System.Windows.Forms.Form[] C = this.MdiChildren;
                for (int i = 0; i < C.Length; i++)
                {
                    f = C[i];
                    if (f.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                    {
                        MJPEG.Forms.FormMainCF f1 = (MJPEG.Forms.FormMainCF)f;
                        f1.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                    }
                }
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens a new FormSaveImages child with the saved skin and repaints the main window.
        /// </summary>
        private void barButtonItem36_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MJPEG.Forms.FormSaveImages FormSaveImages = null;
            try
            {
                FormSaveImages = new MJPEG.Forms.FormSaveImages();
                FormSaveImages.MdiParent = this;
                FormSaveImages.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormSaveImages.Show();

                FormSaveImages.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns early unless both barEditItem7 and barEditItem8 hold non-empty values.
        /// </summary>
        private void barButtonItem37_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {

                if ((barEditItem7.EditValue == null) ||
                     (barEditItem8.EditValue == null) ||
                     (string.IsNullOrEmpty(barEditItem8.EditValue.ToString())) ||
                     (string.IsNullOrEmpty(barEditItem7.EditValue.ToString())))
                {
                    return;
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        private void barButtonItem38_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {

                if ((barEditItem7.EditValue == null) ||
                     (barEditItem8.EditValue == null) ||
                     (string.IsNullOrEmpty(barEditItem8.EditValue.ToString())) ||
                     (string.IsNullOrEmpty(barEditItem7.EditValue.ToString())))
                {
                    return;
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens a new FormNetworkInformation child with the saved skin and repaints the main
        /// window.
        /// </summary>
        private void barButtonItem39_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            FormNetworkInformation FormNetworkInformation = null;
            try
            {
                FormNetworkInformation = new FormNetworkInformation();
                FormNetworkInformation.MdiParent = this;
                FormNetworkInformation.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormNetworkInformation.Show();

                FormNetworkInformation.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }


        /// <summary>
        /// Opens a new FormPing child with the saved skin; each click adds another instance.
        /// </summary>
        private void barButtonItem40_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FormPing FormPing = null;
            try
            {
                FormPing = new FormPing();
                FormPing.MdiParent = this;
                FormPing.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormPing.Show();

                FormPing.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens a new FormNodes child with the saved skin; each click adds another instance.
        /// </summary>
        private void barButtonItem41_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FormNodes FormNodes = null;
            try
            {
                FormNodes = new FormNodes();
                FormNodes.MdiParent = this;
                FormNodes.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
                FormNodes.Show();

                FormNodes.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Refresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }


        /// <summary>
        /// Double-clicking the application button closes the main window only in the Office2007
        /// ribbon style; in the other styles the double-click is ignored.
        /// </summary>
        private void ribbonControl1_ApplicationButtonDoubleClick(object sender, EventArgs e)
        {
            if (this.ribbonControl1.RibbonStyle == DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2007)
            {
                this.Close();
            }
        }


        /// <summary>
        /// The cast requires EditValue to be a RibbonControlStyle. The enum member name, for
        /// example "Office2010", is what gets saved through Set_StyleName.
        /// </summary>
        private void biStyle_EditValueChanged(object sender, EventArgs e)
        {
            ribbonControl1.RibbonStyle = (DevExpress.XtraBars.Ribbon.RibbonControlStyle)biStyle.EditValue;
            LectureXML.Set_StyleName(biStyle.EditValue.ToString());
            // MacOffice and Office2010 clear the application icon. Any other style reloads the
            // bitmap stored in this form's resources under the key
            // "ribbonControl1.ApplicationIcon".
            if ((ribbonControl1.RibbonStyle == DevExpress.XtraBars.Ribbon.RibbonControlStyle.MacOffice) ||
                (ribbonControl1.RibbonStyle == DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010))
                {
                    ribbonControl1.ApplicationIcon = null;
                }
                else
                {
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuGenerale));
                    ribbonControl1.ApplicationIcon =  (Bitmap)resources.GetObject("ribbonControl1.ApplicationIcon");
                }
        }
       
        /// <summary>
        /// Validates the source and format selections, makes sure a FormMainCF child exists, and
        /// then acts on the active child. A "Start" caption calls StartAnalyse with the current
        /// ribbon options; any other caption calls StartAction. If a FormMainCF exists but another
        /// child is active, the type check further down fails and nothing is started.
        /// </summary>
        private void restart()
        {
            MJPEG.Forms.FormMainCF FormMainCF = null;
            try
            {   
                // The null checks must come before the empty-text checks, because calling ToString
                // on a null EditValue would throw.
                if (barEditItemSourceVideo.EditValue == null)
                {
                    XtraMessageBox.Show("Select Source", "Video Analyzer ...");
                    return;
                }
                if (barEditItemFormatVideo.EditValue == null)
                {
                    XtraMessageBox.Show("Select a packet format.", "Video Analyzer ...");
                    return;
                }
                // The values are compared as text, so any empty value is caught.
                if (barEditItemSourceVideo.EditValue.ToString() == "")
                {
                    XtraMessageBox.Show("Select Source", "Video Analyzer ...");
                    return;
                }
                if (barEditItemFormatVideo.EditValue.ToString() == "")
				{
                    XtraMessageBox.Show("Select a packet format.", "Video Analyzer ...");
                    return;
                }
                
                    
                    // With no active child, a FormMainCF is created directly. Otherwise the
                    // children are scanned, and one is created only if no FormMainCF exists yet.
                    // In both cases Activate makes the new form the ActiveMdiChild that the check
                    // below reads.
                    if (this.ActiveMdiChild == null)
                    {
                    
                        FormMainCF = new MJPEG.Forms.FormMainCF();
                        FormMainCF.MdiParent = this;
                        FormMainCF.MenuParent = this;
                        FormMainCF.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());                   
                        FormMainCF.Show();
                        FormMainCF.Activate();
                        FormMainCF.Text = barEditItemSourceVideo.EditValue.ToString();
                    }
                   else
					{
                        Boolean found = false;
						System.Windows.Forms.Form f = null;

						System.Windows.Forms.Form[] C = this.MdiChildren;
                        // The loop does not stop at the first match; only whether a match exists
                        // matters, so duplicates make no difference.
                        for (int i = 0; i < C.Length; i++)
                        {
                            f = C[i];

                            if (f.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                            {
                                found = true;
                            }
                        }
						if (found == false)
						{
							FormMainCF = new MJPEG.Forms.FormMainCF();
							FormMainCF.MdiParent = this;
							FormMainCF.MenuParent = this;
							FormMainCF.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
							FormMainCF.Show();
							FormMainCF.Activate();
							FormMainCF.Text = barEditItemSourceVideo.EditValue.ToString();
						}
                    }
                
                // Reads ActiveMdiChild, not the form found by the loop above. The cast below is
                // only reached after this type check.
                if (this.ActiveMdiChild.GetType().ToString() == "MJPEG.Forms.FormMainCF")
                {
                            FormMainCF = (MJPEG.Forms.FormMainCF)this.ActiveMdiChild;               
                           
                    if (barButtonItemStVideo.Caption == "Start")
                    {
                        // TypeSourceVideo is true when the last tree clicked was not
                        // treeListSourceVideo; see treeListFileVideo_Click.
                        if (TypeSourceVideo == true)
                        {
                            // Pcap recording is turned off for this source before the options are
                            // read, so StartAnalyse always receives false for it here.
                            barEditItemRecordPcap.EditValue = false;

                            // Convert.ToUInt16 accepts ports from 0 to 65535; any other value
                            // throws OverflowException, which ends in the message box.
                            FormMainCF.StartAnalyse(TypeSourceVideo != true,
                                Convert.ToBoolean(barEditItemChechVideo.EditValue),
                                Convert.ToBoolean(barEditItemRecordMJ.EditValue),
                                Convert.ToBoolean(barEditItemRecordPcap.EditValue),
                                Convert.ToBoolean(barEditItemDisplayVideo.EditValue),
                                Convert.ToBoolean(barEditItemStartImage.EditValue),
                                Convert.ToBoolean(barEditItemKeepLast.EditValue),
                                Convert.ToString(barEditItemSourceVideo.EditValue), barEditItemFormatVideo.EditValue.ToString(),
                                Convert.ToUInt16(Port_barEditItem.EditValue),
                                Convert.ToString(EthrType_barEditItem.EditValue));
                        }
                        else
                        {
                            // With an empty tree or no focused node, nothing starts and no message
                            // is shown.
                            if (treeListSourceVideo.AllNodesCount > 0)
                            {
                                if (treeListSourceVideo.FocusedNode == null)
                                {
                                    return;
                                }

                                barEditItemRecordPcap.Enabled = true;

                                // The focused row's "Description" cell is passed in the position
                                // that the other branch fills with the source editor's text.
                                string NameNetWork = treeListSourceVideo.FocusedNode.GetValue("Description").ToString();


                                // Here TypeSourceVideo is false, so the first argument is true; in
                                // the branch above the same expression gives false.
                                FormMainCF.StartAnalyse(TypeSourceVideo != true,
                                    Convert.ToBoolean(barEditItemChechVideo.EditValue),
                                    Convert.ToBoolean(barEditItemRecordMJ.EditValue),
                                    Convert.ToBoolean(barEditItemRecordPcap.EditValue),
                                    Convert.ToBoolean(barEditItemDisplayVideo.EditValue),
                                    Convert.ToBoolean(barEditItemStartImage.EditValue),
                                    Convert.ToBoolean(barEditItemKeepLast.EditValue),
                                    NameNetWork, barEditItemFormatVideo.EditValue.ToString(), Convert.ToUInt16(Port_barEditItem.EditValue),
                                    Convert.ToString(EthrType_barEditItem.EditValue));
                            }
                        }

                    }
                    else
                    {
                        FormMainCF.StartAction();
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
            return;
        }

        /// <summary>
        /// Closes the video popup, sets the pcap option for the chosen source, and starts timer1.
        /// WinForms raises Click before DoubleClick, so TypeSourceVideo already reflects the tree
        /// that was double-clicked.
        /// </summary>
        private void treeListFileVideo_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                if (popupContainerControlVideo.OwnerEdit != null)
                {
                    popupContainerControlVideo.OwnerEdit.ClosePopup();
                }

                // For a file source (TypeSourceVideo true), pcap recording is unchecked and
                // locked. For a network source it is only re-enabled, and its checked state is
                // left as it was.
                if (TypeSourceVideo == true)
                {
                    barEditItemRecordPcap.EditValue = false;
                    barEditItemRecordPcap.Enabled = false;
                } else
                {
                    barEditItemRecordPcap.Enabled = true;
                }
                    timer1.Start();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// treeListSourceVideo marks a network source (false); any other TreeList wired to this
        /// handler marks a file source (true). The value is read later by restart and
        /// treeListFileVideo_DoubleClick.
        /// </summary>
        private void treeListFileVideo_Click(object sender, System.EventArgs e)
        {

            if ((TreeList)sender == treeListSourceVideo)
            {
                TypeSourceVideo = false;
            }
            else
            {
                TypeSourceVideo = true;
            }
        }


        #endregion
    }
}
