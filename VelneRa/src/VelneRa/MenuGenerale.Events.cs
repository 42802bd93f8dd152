/*
 * Event handlers for the main MDI ribbon window. When the window closes, it closes the packet
 * dump, stops and disposes the capture object, and disposes every child window. When it loads, it
 * copies the chosen interface and the analysis flags from FormAnalyse into the ribbon editors. A
 * most-recent-files list is kept in two tree lists: AddToMostRecentFiles fills both,
 * InitMostRecentFiles reads them from a text file, and SaveMostRecentFiles writes them back. The
 * remaining handlers build tooltips, pick source files, return values from popup editors, arrange
 * child windows and apply skins.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using LicenseProject;
using IXVIVAN_Ethernet_Video;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars;
using DevExpress.LookAndFeel;
using System.Threading;
using System.Diagnostics;
using MJPEG;
using AVB1722_Decoder;
using System.Data;
using System.Linq;
using System.ComponentModel;

namespace VelneRa
{
  public partial class MenuGenerale : DevExpress.XtraBars.Ribbon.RibbonForm, MJPEG.Forms.IMenuGenerale
  {
   

    /// <summary>
    /// The steps run in order: close the dump, stop the capture object, clear startICAM2, wait half
    /// a second, then dispose. Any exception is logged, and e.Cancel is never set, so a failure
    /// here never keeps the window open.
    /// </summary>
    private void MenuGenerale_FormClosing(object sender, FormClosingEventArgs e)
    {
      int FormCount;
      Form[] ChildArray = null;
      try
      {
        unsafe
        {
          // Close INject Log
          if (DumpF != null) { Module1.pcap_dump_close(DumpF); }
          // The capture object is stopped before startICAM2 is cleared and before Dispose, so it
          // is never disposed while still running.
          if (_ICAM2!=null) _ICAM2.stopICAM2();
          startICAM2 = false;
          // Blocks the UI thread for 500 ms, which gives the stopped capture object time to settle
          // before it is disposed.
          Thread.Sleep(500);
          if (_ICAM2!=null) _ICAM2.Dispose();
          // MdiChildren returns an array, so disposing a child inside the loop does not change the
          // array being walked.
          ChildArray = this.MdiChildren;
          for (FormCount = 0; FormCount < ChildArray.Length; FormCount += 1)
          {
            Form child = ChildArray[FormCount];
            if (child != null) child.Dispose();
          }
          GC.Collect();
        }
      }
      catch (Win32Exception ex)
      {
        // A Win32Exception is logged with its base exception's message, and any other exception
        // with its own message.
        LogMessage.Log(ex.GetBaseException().Message.ToString());
      }
      catch (Exception ex)
      {
        LogMessage.Log(ex.Message.ToString());
      }
    }



    private void barButtonItemXML_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }


    /// <summary>
    /// LoadMDIForm runs first. The ribbon is synced only when dataTableDevice has more than two
    /// rows. The node and the row are both indexed by InterfaceIndex + 1: with InterfaceIndex 0,
    /// node 1 is focused and column 3 of row 1 becomes the source text.
    /// </summary>
    private void MenuGenerale_Load(object sender, EventArgs e)
    {
      LoadMDIForm();

      if (dataTableDevice.Rows.Count > 2)
      {
        // The popup is shown and hidden again at once, so it ends up hidden before its tree list's
        // node is focused.
        popupContainerControlVideo.Show(); popupContainerControlVideo.Hide();

        if (treeListSourceVideo != null && treeListSourceVideo.AllNodesCount > 0)
        {
          treeListSourceVideo.SetFocusedNode(treeListSourceVideo.Nodes[FormAnalyse.InterfaceIndex + 1]);
        }
        barEditItemSourceVideo.EditValue = dataTableDevice.Rows[FormAnalyse.InterfaceIndex + 1][3].ToString();
        // False marks a device source. barSubOpen sets it to true once a pcap file is chosen.
        TypeSourceVideo = false;
        // These editors mirror the FormAnalyse flags, so the ribbon opens in the state FormAnalyse
        // already holds.
        barEditItemStartImage.EditValue = FormAnalyse.StartOfImage;
        barEditItemRecordPcap.EditValue = FormAnalyse.RecordPcap;
        barEditItemRecordMJ.EditValue = FormAnalyse.RecordMJ;
        barEditItemChechVideo.EditValue = FormAnalyse.ChechVideo;
        barEditItemDisplayVideo.EditValue = FormAnalyse.DisplayVideo;

      }
    
    }


    //Provides either the value of the string passed in if its is not empty or null.
    //Otherwise, it returns the value passed in for it's replacement.
    private string Isnull(string v, string value)
    {
      // Only null and "" fall back: Isnull(null, "x") and Isnull("", "x") both return "x", while
      // Isnull(" ", "x") returns " ".
      if (string.IsNullOrEmpty(v))
      {
        return value;
      }
      else
      {
        return v;
      }
    }

    private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    /// <summary>
    /// Close raises MenuGenerale_FormClosing, which does the shutdown work.
    /// </summary>
    private void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      this.Close();
    }

    private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    private void Start_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    private void barButtonOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }
    public void saveas()
    {

    }

    private void barButtonItem4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    private void treeListInterface_DoubleClick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// EndEdit commits the pending trackbar value to the current row of bindingSourceDevice
    /// straight away, rather than waiting for the row to change.
    /// </summary>
    private void trackBarControl1_ValueChanged_1(object sender, EventArgs e)
    {
      bindingSourceDevice.EndEdit();
    }

    /// <summary>
    /// Commits this trackbar's value to bindingSourceDevice in the same way as the first trackbar.
    /// </summary>
    private void trackBarControl2_ValueChanged_1(object sender, EventArgs e)
    {
      bindingSourceDevice.EndEdit();
    }

    /// <summary>
    /// Same commit to bindingSourceDevice as the other device trackbars.
    /// </summary>
    private void trackBarControl3_ValueChanged(object sender, EventArgs e)
    {
      bindingSourceDevice.EndEdit();
    }

    private void treeListfile_Click(object sender, EventArgs e)
    {
    }

    private void treeListInterface_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The path is a plain string join, so mrfFileName must begin with its own separator. If the
    /// file is missing, neither tree changes. Each line is cut at commas and only the first field
    /// is added: "a.pcap,x" adds "a.pcap". An empty line adds an empty name. The list parameter is
    /// only passed on.
    /// </summary>
    private void InitMostRecentFiles(BarListItem list)
    {

      string line;
      StreamReader sr = null;
      string inifilepath = Application.StartupPath + mrfFileName;
      if (File.Exists(inifilepath))
      {
        sr = File.OpenText(inifilepath);
        // Both trees are loaded between Begin and EndUnboundLoad, so the redraw happens once and
        // not after every added line.
        treeListFileInj.BeginUnboundLoad();
        treeListFileVideo.BeginUnboundLoad();
        line = sr.ReadLine();

        while (line != null)
        {
          char[] delimiter = new char[] { ',' };
          string[] items = line.Split(delimiter);

          AddToMostRecentFiles(items[0],  list);
          line = sr.ReadLine();
        }

        treeListFileInj.EndUnboundLoad(); treeListFileVideo.EndUnboundLoad();
        // AddToMostRecentFiles appends at the end, so the last node is the most recently added
        // file, and it is the one focused.
        if (treeListFileInj.Nodes.Count > 0) treeListFileInj.FocusedNode = treeListFileInj.Nodes.LastNode;
        if (treeListFileVideo.Nodes.Count > 0) treeListFileVideo.FocusedNode = treeListFileVideo.Nodes.LastNode;

        sr.Close();

      }
    }
    /// <summary>
    /// Writes the recent file names, one a line, in the order that InitMostRecentFiles reads back.
    /// </summary>
    private void SaveMostRecentFiles(BarListItem list)
    {
      try
      {
        List<string> names = new List<string>();
        // Only the video tree's column 1 is saved. Each name is added to both trees, so on load
        // the inject list is rebuilt from these same names.
        foreach (TreeListNode node in treeListFileVideo.Nodes) names.Add(node.GetValue(1).ToString());
        // WriteAllLines overwrites the whole file. A failure is logged and leaves the file as it
        // was before the call.
        File.WriteAllLines(Application.StartupPath + mrfFileName, names);
      }
      catch (Exception ex)
      {
        LogMessage.Log(ex.Message.ToString());
      }
    }

    /// <summary>
    /// Adds the same name to both the inject and video recent lists. An existing entry with that
    /// name is removed first so a name appears once, and when a list is full its first node, the
    /// oldest, is dropped. Errors are logged and swallowed, so a failed add leaves the lists partly updated.
    /// </summary>
    private void AddToMostRecentFiles(string name,  BarListItem list)
    {

      TreeListNode node1;
      TreeListNode node;
      int newID;
      int newIDVideo;
      TreeListNode node_;
      node = null; node1 = null;
      try
      {
        // The new node's value in column 3 starts as the node count taken before any removal, and
        // is raised further below.
        newID = treeListFileInj.Nodes.Count;
        newIDVideo = treeListFileVideo.Nodes.Count;
        //check if exist
        for (int i = 0; i < treeListFileInj.AllNodesCount; i++)
        {
          node = treeListFileInj.Nodes[i];

          if (node.GetValue(1).ToString() == name)
          {
            treeListFileInj.Nodes.Remove(node);
            break;
          }
        }
        for (int i = 0; i < treeListFileVideo.AllNodesCount; i++)
        {
          node_ = treeListFileVideo.Nodes[i];

          if (node_.GetValue(1).ToString() == name)
          {
            treeListFileVideo.Nodes.Remove(node_);
            break;
          }
        }

        // The cap is applied before the append. With MaxRecentFiles 5 and 5 nodes, the first
        // (oldest) node is dropped, leaving 4, and the append brings the count back to 5.
        if (treeListFileInj.Nodes.Count >= MaxRecentFiles) { treeListFileInj.Nodes.Remove(treeListFileInj.Nodes.FirstNode); }
        if (treeListFileVideo.Nodes.Count >= MaxRecentFiles) { treeListFileVideo.Nodes.Remove(treeListFileVideo.Nodes.FirstNode); }

        // Takes the larger of the first node's Id + 1 and the earlier count. With 4 nodes counted
        // and a first node of Id 7, the value is max(8, 4) = 8.
        if (treeListFileInj.Nodes.Count > 0) newID = Math.Max(treeListFileInj.Nodes.FirstNode.Id + 1, newID);
        if (treeListFileVideo.Nodes.Count > 0) newIDVideo = Math.Max(treeListFileVideo.Nodes.FirstNode.Id + 1, newIDVideo);
        // Parent -1 appends the node as a root. Columns 0 and 1 hold the name, column 2 holds
        // true, and column 3 holds the computed value. Column 1 is what the duplicate check and
        // SaveMostRecentFiles read.
        node = treeListFileInj.AppendNode(name, -1, 3, 3, 51);
        node.SetValue(0, name);
        node.SetValue(1, name);
        node.SetValue(2, true);
        node.SetValue(3, newID);
        // The same node is appended to the video tree, so both lists keep the same names in the
        // same order.
        node1 = treeListFileVideo.AppendNode(name, -1, 3, 3, 51);
        node1.SetValue(0, name);
        node1.SetValue(1, name);
        node1.SetValue(2, true);
        node1.SetValue(3, newIDVideo);

      }
      catch (Exception ex)
      {
        LogMessage.Log(ex.Message.ToString());
      }
    }

    private void barButtonItemTxt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    private void barButtonItemHTML_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void barButtonItemXLS_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void barButtonItemPDF_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void barButtonItemPCAP_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void treeListfile_DoubleClick(object sender, EventArgs e)
    {
    }

    private void toolStripMenuIAdd_Click(object sender, EventArgs e)
    {
    }

    private void toolStripMenuIDelete_Click(object sender, EventArgs e)
    {
    }

    private void toolStripMenuIEdit_Click(object sender, EventArgs e)
    {
    }

    private void toolStripMenuItem1_Click(object sender, EventArgs e)
    {
    }

    private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The active child is disposed rather than closed. With no child active, the handler does
      // nothing.
      if (this.ActiveMdiChild != null)
      {
        this.ActiveMdiChild.Dispose();
      }
    }

    private void NewCaptureDoc()
    {
    }

    private void deleteFileToolStripMenuItem_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Handles tooltips for two trees. Over a cell, it lists "Caption : value" for each column that
    /// is hidden from the grid (VisibleIndex &lt; 0) but offered in the customization form. Other
    /// controls and other hit areas leave e.Info unset.
    /// </summary>
    private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      bool IsCustomization = true;
      try
      {
        // Adapter
        if (e.SelectedControl == treeListInjAdapters)
        {
          // Get the view at the tooltip's current position.
          TreeList tree = (TreeList)e.SelectedControl;

          // Retrieve information about the element the pointer is over.
          TreeListHitInfo hitInfo = treeListInjAdapters.CalcHitInfo(e.ControlMousePosition);

          // Only cells get a tooltip. Headers, empty space and other hit types fall through with
          // no info.
          if (hitInfo.HitInfoType == HitInfoType.Cell)
          {
            {
              // Specify the information displayed within a tooltip:
              // When we hover over the cell
              object cellInfo = new TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);


              // cellText starts as null. If no column matches, null text is passed to
              // ToolTipControlInfo. Otherwise, concatenating onto null gives a plain string.
              string cellText = null;

              // Each matching column adds one line. With hidden columns "MAC" and "IP", the text
              // is "MAC : … \nIP : … \n".
              foreach (TreeListColumn col in tree.Columns)
              {
                if (col.VisibleIndex < 0 && col.OptionsColumn.ShowInCustomizationForm == IsCustomization)
                {
                  cellText = cellText + String.Format("{0} : {1} \n", col.Caption, hitInfo.Node.GetValue(col));
                }
              }
              e.Info = new ToolTipControlInfo(cellInfo, cellText);
            }
          }

        }

        // Source Video
        if (e.SelectedControl == treeListSourceVideo)
        {
          // Get the view at the tooltip's current position.
          TreeList tree = (TreeList)e.SelectedControl;

          // Retrieve information about the element the pointer is over.
          TreeListHitInfo hitInfo = treeListSourceVideo.CalcHitInfo(e.ControlMousePosition);

          if (hitInfo.HitInfoType == HitInfoType.Cell)
          {
            {
              // Specify the information displayed within a tooltip:
              // When we hover over the cell
              object cellInfo = new TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);


              string cellText = null;

              foreach (TreeListColumn col in tree.Columns)
              {
                if (col.VisibleIndex < 0 && col.OptionsColumn.ShowInCustomizationForm == IsCustomization)
                {
                  cellText = cellText + String.Format("{0} : {1} \n", col.Caption, hitInfo.Node.GetValue(col));
                  // In the source video tree, the first hidden column with empty text replaces all
                  // the lines so far with a fixed message and ends the loop. A null cell value
                  // makes ToString throw instead, and the exception is only logged.
                  if (hitInfo.Node.GetValue(col).ToString() == "") { cellText = "A previously captured file/Most recent sessions."; break; }
                }
              }
              e.Info = new ToolTipControlInfo(cellInfo, cellText);
            }
          }

        }


      }
      catch (Win32Exception err)
      {
        LogMessage.Log(err.GetBaseException().Message.ToString());
      }
      catch (Exception ex)
      {
        LogMessage.Log(ex.Message.ToString());
      }
    }

    private void ribbonPageGroup2_CaptionButtonClick(object sender, DevExpress.XtraBars.Ribbon.RibbonPageGroupEventArgs e)
    {

    }

    private void ribbonPageGroupSource_CaptionButtonClick(object sender, DevExpress.XtraBars.Ribbon.RibbonPageGroupEventArgs e)
    {

    }

    private void Export_Progress(object sender, ProgressEventArgs e)
    {
    }

    /// <summary>
    /// Before the dialog opens, MAC refresh is turned off and the pcap button is turned on. If the
    /// dialog is cancelled, they stay that way.
    /// </summary>
    private void barSubOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // If pcap file
      FormAnalyse.simpleButtonRefreshMACs.Enabled = false;
      FormAnalyse.buttonEditPcapFileR.Enabled = true;
      applicationMenu1.HidePopup();
      openFileDialog1.Filter = "pcap files (*.pcap)|*.pcap";
      openFileDialog1.FilterIndex = 1;
      openFileDialog1.RestoreDirectory = true;
      // Clearing FileName stops the previous choice from being preselected. RestoreDirectory puts
      // the working directory back after the dialog closes.
      openFileDialog1.FileName = "";

      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        // OpenFile opens a stream that is only tested here and closed at once.
        Stream opened = openFileDialog1.OpenFile();
        // OpenFile opens the chosen file for reading. If it cannot be opened, the call throws
        // before any source state is changed.
        if (opened != null)
        {
          opened.Close();
          // File mode, MAC refresh enabled and the pcap button disabled only once a file was
          // actually chosen; cancelling keeps the source and its mode.
          TypeSourceVideo = true;
          FormAnalyse.simpleButtonRefreshMACs.Enabled = true;
          FormAnalyse.buttonEditPcapFileR.Enabled = false;
          barEditItemSourceVideo.EditValue = openFileDialog1.FileName.ToString();
          // The add must come before the save, because SaveMostRecentFiles reads the video tree
          // that AddToMostRecentFiles has just updated.
          AddToMostRecentFiles(openFileDialog1.FileName, null);
          SaveMostRecentFiles(null);
          timer1.Start();
        }
      }
    }
   

    private void repositoryItemPopupContainerEdit2_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
    }

    private void treeListFiltre_DoubleClick(object sender, EventArgs e)
    {
    }

    private void ClosePopup2()
    {
    }

    private void ClosePopup1()
    {
    }

    private void repositoryItemPopupContainerEdit1_QueryResultValue_1(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
    }

    private void repositoryItemCheckEdit2_CheckStateChanged(object sender, EventArgs e)
    {

    }
    public void referechTriggerList()
    {
    }
    private void repositoryItemPopupContainerTrigger_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
    }

    private void treeList3_DoubleClick(object sender, EventArgs e)
    {
    }





    private void treeListInterface_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
    }

    /// <summary>
    /// The source video tree and the inject file tree get no tooltip from this controller while
    /// they hold nodes. Any other control, or either of those trees when empty, gets the
    /// right-click hint.
    /// </summary>
    private void toolTipController2_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {

      ToolTipControlInfo info = null;
      string msg = null;

      // Get the view at the tooltip's current position.
      if (e.SelectedControl == treeListSourceVideo && treeListSourceVideo.AllNodesCount > 0)
      {
      }
      else if (e.SelectedControl == treeListFileInj && treeListFileInj.AllNodesCount > 0)
      {
      }
      else
      {
        info = null;
        Object o = e.SelectedControl;
        msg = "\nRight click to add files.\n";
        // Specify the information displayed within a tooltip
        info = new ToolTipControlInfo(o, msg);
        e.Info = info;
      }


    }

    /// <summary>
    /// Each window command is enabled only while an MDI child is active. Callers must run this
    /// again whenever the active child changes.
    /// </summary>
    private void MajButtons()
    {
      _Close.Enabled = this.ActiveMdiChild != null;
      barMdiChildrenListItem1.Enabled = this.ActiveMdiChild != null;
      barButtonItemSVertical.Enabled = this.ActiveMdiChild != null;
      barButtonItemHorizental.Enabled = this.ActiveMdiChild != null;
      barButtonItemCascade.Enabled = this.ActiveMdiChild != null;
      barButtonItem16.Enabled = this.ActiveMdiChild != null;
    }




    private void barButtonItem2_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    private void barButtonItem3_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }


    private void toolStripMenuItem6_Click(object sender, EventArgs e)
    {

    }

    private void barButtonItem8_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    private void barButtonItem9_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }


    private void OpenExportedFile(string fileName)
    {
      // The file opens only after the user answers Yes. No is silent.
      if (XtraMessageBox.Show("Do you want to open this file?", "Export To...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        try
        {
          // FileName is the exported document itself, with the Open verb, so the shell launches
          // whichever application is registered for that file type.
          Process process = new Process();
          process.StartInfo.FileName = fileName;
          process.StartInfo.Verb = "Open";
          process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
          process.Start();
        }
        catch (Exception err)
        {
          // Any failure to start is shown to the user, with the exception's message as the text
          // and the fixed sentence as the caption.
          XtraMessageBox.Show(err.Message.ToString(),
            "Cannot find an application on your system suitable for openning the file with exported data.");
        }
      }
    }
    private void WebSite_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Starts a fixed web address through the shell, so it opens in the default browser.
      System.Diagnostics.Process.Start("http://www.vendor-site.example/");
    }

    private void About_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      FormAbout about = new FormAbout();
      about.ShowDialog();
    }

    private void barButtonItemSVertical_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Each layout command only rearranges the MDI children that are already open.
      LayoutMdi(MdiLayout.TileVertical);
    }

    private void barButtonItemHorizental_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      LayoutMdi(MdiLayout.TileHorizontal);
    }

    private void barButtonItemCascade_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      LayoutMdi(MdiLayout.Cascade);
    }

    private void barButtonItem6_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The help file is named without a folder, so it must be found from the process's working
      // directory.
      Help.ShowHelp(this, "Video Analyzer.chm");
    }

    private void barButtonItem7_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // Does the same as the cascade command.
      LayoutMdi(MdiLayout.Cascade);
    }

    private void barButtonPcapInject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

   


   


    private void trackBarControl5_ValueChanged(object sender, EventArgs e)
    {
      // Commits the trackbar value to bindingSourceInjDevice at once, just as the device trackbars
      // commit to bindingSourceDevice.
      bindingSourceInjDevice.EndEdit();
    }

    private void trackBarControl4_ValueChanged(object sender, EventArgs e)
    {
      bindingSourceInjDevice.EndEdit();

    }

    private void treeListSourceInj_Click(object sender, EventArgs e)
    {

    }

    private void treeListInjAdapters_Click(object sender, EventArgs e)
    {
    }

    private void barButtonItem10_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      // The new child takes the skin name saved by LectureXML, so it matches the skin last picked
      // in the gallery.
      CultterSplitterForm myform = new CultterSplitterForm();
      myform.MdiParent = this;
      myform.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
      myform.Show();
      this.Refresh();
    }

    private void treeListFileInj_DoubleClick(object sender, EventArgs e)
    {
      // Closing the popup through its owning editor ends the edit, so the editor's result-value
      // handler sets the edit value. With no owner, nothing happens.
      if (popupContainerControl7.OwnerEdit != null)
      {
        popupContainerControl7.OwnerEdit.ClosePopup();
      }
    }

    private void repositoryItemPopupContainerEdit4_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
      // An empty adapter tree leaves e.Value unchanged, so the editor keeps the value it had.
      if (treeListInjAdapters.AllNodesCount <= 0) { return; }
      e.Value = treeListInjAdapters.FocusedNode.GetValue("Name").ToString();

    }

    private void repositoryItemPopupContainerEdit5_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
    {
      // TypeSourceInjection is set by treeListSourceInj_Click_1. False reads the device tree, true
      // reads the inject file tree, and either tree returns early when empty.
      if (TypeSourceInjection == false)
      {
       if (treeListSourceInj.AllNodesCount <= 0) { return; }
       e.Value = treeListSourceInj.FocusedNode.GetValue("Name").ToString();
      }
      else
      {
        if (treeListFileInj.AllNodesCount <= 0) { return; }
        e.Value = treeListFileInj.FocusedNode.GetValue("Name").ToString();
      }

    }

    private void toolStripMenuDeleteInj_Click(object sender, EventArgs e)
    {
      try
      {
        // The node's children are cleared, then the node is deleted. Only the inject tree changes;
        // the saved list is still written from the video tree.
        if (treeListFileInj.FocusedNode != null)
        {
          treeListFileInj.FocusedNode.Nodes.Clear();
          treeListFileInj.DeleteNode(treeListFileInj.FocusedNode);
        }
      }

      catch (Win32Exception err)
      {
        LogMessage.Log(err.GetBaseException().Message.ToString());
      }
      catch (Exception ex)
      {
        LogMessage.Log(ex.Message.ToString());
      }
    }

    private void treeListSourceInj_Click_1(object sender, EventArgs e)
    {
      // One handler serves both trees. A click in treeListSourceInj selects device mode, and any
      // other TreeList sender selects file mode. A sender that is not a TreeList makes the cast
      // throw.
      if((TreeList)sender == treeListSourceInj) TypeSourceInjection = false;
      else TypeSourceInjection = true;

    }
    private void InitTabbedMDI()
    {
      // With the toggle button down, the tabbed manager takes this form as parent and shows the
      // children as tabs. Null returns them to ordinary MDI windows.
      xtraTabbedMdiManager1.MdiParent = barButtonItem16.Down ? this : null;
    }

    private void barButtonItem16_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      InitTabbedMDI();
    }

    private void barButtonItem24_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

   
    private void barButtonItem11_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
     
    }

    private void barButtonItemPaths_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
     
    }

    private void barButtonItem15_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    
    }
    private void rgbiSkins_Gallery_ItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
    {
      // The caption is saved first, so forms opened later, such as the one from barButtonItem10,
      // read the new skin.
      LectureXML.Set_SkinName(e.Item.Caption);

      Form aForm ;
      Form[] ChildArray = this.MdiChildren;
      // Only children whose full type name exactly matches one of the listed MJPEG form names are
      // restyled. Any other child, for example CultterSplitterForm, keeps its current skin.
      for (int FormCount = 0; FormCount < ChildArray.Length; FormCount += 1)
      {
        aForm = ChildArray[FormCount];
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormMainCF")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);

        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormCameraSettings")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);

        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormCameraUpdate")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormCheckSettings")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormIP")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormLiveStrem")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormMacList")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormNodes")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormPing")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormSaveImages")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
        if (aForm.GetType().ToString() == "MJPEG.Forms.FormSendPcap")
        {
          ((DevExpress.XtraEditors.XtraForm)aForm).LookAndFeel.SetSkinStyle(e.Item.Caption);
        }
      }

    }

  }




}
