/*
 * Edits a frame configuration record that LectureXML.Get_ConfigFrame returns as an unmanaged
 * _CF_Config_fram_SETTINGS pointer, showing each field in a DevExpress spin editor or a hidden
 * check box. On Load the record comes from the path in conffile when one is set, otherwise from
 * the parameterless overload. Import lets the user pick an XML file, keeps its path in conffile
 * and refills the editors from it. ConfigSetting and conffile are the state these steps share, and
 * the shown code reassigns both rather than writing through them. OpenSeveFile asks for a target
 * XML path and reports cancel and failure as null and as an empty string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace VelneRa
{
	/// <summary>
	/// Summary description for Config_frame_Settings_Form.
	/// </summary>
	public partial class Config_frame_Settings_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// The designer sets its FileName to "openFileDialog1", so the first Import dialog opens
        /// with that text in the name box.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// Load and Import each reassign this from Get_ConfigFrame before any editor is filled. The
        /// editors only read through it, so typing in an editor does not change the record it
        /// points to.
        /// </summary>
        public unsafe _CF_Config_fram_SETTINGS* ConfigSetting;
        /// <summary>
        /// OpenSeveFile sets its filter, filter index and RestoreDirectory each time before showing
        /// it.
        /// </summary>
        private SaveFileDialog saveFileDialog1;
        /// <summary>
        /// panelControl2 and panelControl3 are borderless 65-pixel spacers, docked right and left,
        /// that keep Export and Import apart from the Apply button in the middle.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        /// <summary>
        /// Load checks this for null to choose its source, and Import sets it from the chosen file.
        /// </summary>
        public unsafe sbyte* conffile;
        public unsafe sbyte* confFileName;
        /// <summary>
        /// panel2 is docked to the top at 175 pixels and holds the group box. panel3 fills what
        /// remains of panel1's 207 pixels, that is 207 - 175 = 32, for the button strip.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        public DevExpress.XtraEditors.SpinEdit spinEditSYNC_FRAME_CYCLES;
        private DevExpress.XtraEditors.LabelControl labelControl_YNC_FRAME_CYCLES;
        private DevExpress.XtraEditors.SpinEdit spinEditHeight;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinEditWidth;
        private DevExpress.XtraEditors.LabelControl labelControlImagew;
        /// <summary>
        /// These three boxes are hidden but still follow the RST_* fields: any nonzero value checks
        /// them.
        /// </summary>
        public DevExpress.XtraEditors.CheckEdit checkEdit_RST_SALSA;
        public DevExpress.XtraEditors.CheckEdit checkEdit_RST_STAT;
        public DevExpress.XtraEditors.CheckEdit checkEdit_RST_SYS;
        public DevExpress.XtraEditors.SpinEdit spinEditV_BP;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SpinEdit spinEditV_PW;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditV_FP;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        public DevExpress.XtraEditors.SpinEdit spinEditH_BP;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SpinEdit spinEditH_PW;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SpinEdit spinEditH_FP;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        public DevExpress.XtraEditors.SpinEdit spinEditCLK_D;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditCLK_M;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEditCLK_SRC;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        /// <summary>
        /// USER0, USER1 and the six H_/V_ timing editors top out at 4294967295, because the decimal
        /// bits {-1,0,0,0} fill only the low 32 bits. CLK_SRC, CLK_M, CLK_D and sync frame cycles
        /// stop at 65535, and width and height stop at 99999.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit spinEditUSER1;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.SpinEdit spinEditUSER0;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// conffile stays null unless a caller sets it before the form loads, and Load uses that to
		/// pick its source.
		/// </summary>
		public Config_frame_Settings_Form()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose. On the finalizer path
			// they are left alone, since they may already be collected.
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private unsafe void simpleButtonImport_Click(object sender, EventArgs e)
		{
			string FileName = null;

			// With a single selection, FileName below holds exactly one path.
			openFileDialog1.Multiselect = false;
			// Set filter options and filter index.
			openFileDialog1.Filter = "xml files (*.xml)|*.xml";
			openFileDialog1.FilterIndex = 1;

			openFileDialog1.RestoreDirectory = true;

			// On cancel nothing is read, and the editors and ConfigSetting keep their current
			// values.
			if (openFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				Cursor.Current = Cursors.WaitCursor;
				// OpenFile opens the chosen file read-only. The stream is closed at once because
				// the reader is given the path, not the stream.
				System.IO.Stream opened = openFileDialog1.OpenFile();
				if (opened != null) 
				{
					opened.Close();
					FileName = openFileDialog1.FileName.ToString();					

					// Keeping the chosen path makes the next Load read this file instead of the
					// default configuration.
					conffile = Convertion.StringToChar(FileName);
					// ConfigSetting is replaced before any editor is set, so every assignment
					// below reads the newly loaded record.
					ConfigSetting = LectureXML.Get_ConfigFrame(FileName);

					spinEditSYNC_FRAME_CYCLES.Value = ConfigSetting->SYNC_FRAME_CYCLES;
					spinEditCLK_D.Value = ConfigSetting->CLK_D;
					spinEditCLK_M.Value = ConfigSetting->CLK_M;
					spinEditCLK_SRC.Value = ConfigSetting->CLK_SRC;

					spinEditH_BP.Value = ConfigSetting->H_BP;
					spinEditH_FP.Value = ConfigSetting->H_FP;
					spinEditH_PW.Value = ConfigSetting->H_PW;
					spinEditHeight.Value = ConfigSetting->HEIGHT;
					checkEdit_RST_SALSA.Checked = (ConfigSetting->RST_SALSA != 0);
					checkEdit_RST_STAT.Checked  = (ConfigSetting->RST_STAT != 0);
					checkEdit_RST_SYS.Checked   = (ConfigSetting->RST_SYS != 0);


					spinEditUSER0.Value = ConfigSetting->USER0;
					spinEditUSER1.Value = ConfigSetting->USER1;

					spinEditV_BP.Value = ConfigSetting->V_BP;
					spinEditV_FP.Value = ConfigSetting->V_FP;
					spinEditV_PW.Value = ConfigSetting->V_PW;
					spinEditWidth.Value = ConfigSetting->WIDTH;
				}
				// The cursor is reset even when OpenFile gives no stream. A cancelled dialog never
				// sets the wait cursor.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns null when the dialog is cancelled or gives no name, and "" after an exception
		/// has been shown, so callers must treat both as no file.
		/// </summary>
		private string OpenSeveFile()
		{
			
			// The exception is kept only to be shown. Callers learn of it solely through the ""
			// return value.
			Exception ex = null;
			string FileName = null;

			// The try covers setting up and showing the dialog. Any exception there is shown in
			// full, stack trace included, instead of being rethrown.
			try
			{	
				
				saveFileDialog1.Filter = "xml files (*.xml)|*.xml";
				saveFileDialog1.FilterIndex = 1;
				saveFileDialog1.RestoreDirectory = true;
				if(saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					Cursor.Current = Cursors.WaitCursor;					
					// A blank name leaves FileName null, so OK with no name looks the same to the
					// caller as cancel.
					if (!string.IsNullOrEmpty(saveFileDialog1.FileName.ToString()))
					{
						FileName = saveFileDialog1.FileName.ToString();
						
					}
					Cursor.Current = Cursors.Default;
					return FileName;
				}
			}
			catch(Exception exc)
			{
				ex = exc;
				// ToString includes the exception type, message and stack trace, not just the
				// message.
				XtraMessageBox.Show(ex.ToString());
				return "";
			}
			return FileName;
		}

		/// <summary>
		/// Export and Apply both carry DialogResult.OK, so when the form is shown modally each
		/// click closes it with OK after its handler runs. Import has none and leaves the form
		/// open.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
			this.simpleButtonExport = new DevExpress.XtraEditors.SimpleButton();
			this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
			this.simpleButtonImport = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonApplay = new DevExpress.XtraEditors.SimpleButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
			this.spinEditUSER1 = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditUSER0 = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditV_BP = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditV_PW = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditV_FP = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditH_BP = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditH_PW = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditH_FP = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditCLK_D = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditCLK_M = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditCLK_SRC = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditSYNC_FRAME_CYCLES = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl_YNC_FRAME_CYCLES = new DevExpress.XtraEditors.LabelControl();
			this.spinEditHeight = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditWidth = new DevExpress.XtraEditors.SpinEdit();
			this.labelControlImagew = new DevExpress.XtraEditors.LabelControl();
			this.checkEdit_RST_SALSA = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_RST_STAT = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_RST_SYS = new DevExpress.XtraEditors.CheckEdit();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
			this.groupControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditUSER1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditUSER0.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_BP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_PW.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_FP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_BP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_PW.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_FP.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_D.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_M.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_SRC.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditSYNC_FRAME_CYCLES.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_SALSA.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_STAT.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_SYS.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(490, 207);
			this.panel1.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.panelControl1);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 175);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(490, 32);
			this.panel3.TabIndex = 1;
			// 
			// panelControl1
			// 
            this.panelControl1.Controls.Add(this.panelControl2);
            this.panelControl1.Controls.Add(this.simpleButtonExport);
            this.panelControl1.Controls.Add(this.panelControl3);
            this.panelControl1.Controls.Add(this.simpleButtonImport);
            this.panelControl1.Controls.Add(this.simpleButtonApplay);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(490, 32);
			this.panelControl1.TabIndex = 0;
			// 
			// panelControl2
			// 
			this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelControl2.Location = new System.Drawing.Point(308, 2);
			this.panelControl2.Name = "panelControl2";
			this.panelControl2.Size = new System.Drawing.Size(65, 28);
			this.panelControl2.TabIndex = 5;
			// 
			// simpleButtonExport
			// 
			this.simpleButtonExport.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.simpleButtonExport.Dock = System.Windows.Forms.DockStyle.Right;
			this.simpleButtonExport.Location = new System.Drawing.Point(373, 2);
			this.simpleButtonExport.Name = "simpleButtonExport";
			this.simpleButtonExport.Size = new System.Drawing.Size(115, 28);
			this.simpleButtonExport.TabIndex = 4;
			this.simpleButtonExport.Text = "Export";
			this.simpleButtonExport.Click += new System.EventHandler(this.simpleButtonExport_Click);
			// 
			// panelControl3
			// 
			this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelControl3.Location = new System.Drawing.Point(117, 2);
			this.panelControl3.Name = "panelControl3";
			this.panelControl3.Size = new System.Drawing.Size(65, 28);
			this.panelControl3.TabIndex = 3;
			// 
			// simpleButtonImport
			// 
			this.simpleButtonImport.Dock = System.Windows.Forms.DockStyle.Left;
			this.simpleButtonImport.Location = new System.Drawing.Point(2, 2);
			this.simpleButtonImport.Name = "simpleButtonImport";
			this.simpleButtonImport.Size = new System.Drawing.Size(115, 28);
			this.simpleButtonImport.TabIndex = 2;
			this.simpleButtonImport.Text = "Import";
			this.simpleButtonImport.Click += new System.EventHandler(this.simpleButtonImport_Click);
			// 
			// simpleButtonApplay
			// 
			this.simpleButtonApplay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.simpleButtonApplay.Location = new System.Drawing.Point(184, 2);
			this.simpleButtonApplay.Name = "simpleButtonApplay";
			this.simpleButtonApplay.Size = new System.Drawing.Size(122, 28);
			this.simpleButtonApplay.TabIndex = 0;
			this.simpleButtonApplay.Text = "Apply";
			this.simpleButtonApplay.Click += new System.EventHandler(this.simpleButtonApplay_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.groupControl4);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(490, 175);
			this.panel2.TabIndex = 0;
			// 
			// groupControl4
			// 
			this.groupControl4.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupControl4.AppearanceCaption.Options.UseFont = true;
			this.groupControl4.Controls.Add(this.spinEditUSER1);
			this.groupControl4.Controls.Add(this.labelControl11);
			this.groupControl4.Controls.Add(this.spinEditUSER0);
			this.groupControl4.Controls.Add(this.labelControl12);
			this.groupControl4.Controls.Add(this.spinEditV_BP);
			this.groupControl4.Controls.Add(this.labelControl8);
			this.groupControl4.Controls.Add(this.spinEditV_PW);
			this.groupControl4.Controls.Add(this.labelControl9);
			this.groupControl4.Controls.Add(this.spinEditV_FP);
			this.groupControl4.Controls.Add(this.labelControl10);
			this.groupControl4.Controls.Add(this.spinEditH_BP);
			this.groupControl4.Controls.Add(this.labelControl5);
			this.groupControl4.Controls.Add(this.spinEditH_PW);
			this.groupControl4.Controls.Add(this.labelControl6);
			this.groupControl4.Controls.Add(this.spinEditH_FP);
			this.groupControl4.Controls.Add(this.labelControl7);
			this.groupControl4.Controls.Add(this.spinEditCLK_D);
			this.groupControl4.Controls.Add(this.labelControl1);
			this.groupControl4.Controls.Add(this.spinEditCLK_M);
			this.groupControl4.Controls.Add(this.labelControl2);
			this.groupControl4.Controls.Add(this.spinEditCLK_SRC);
			this.groupControl4.Controls.Add(this.labelControl4);
			this.groupControl4.Controls.Add(this.spinEditSYNC_FRAME_CYCLES);
			this.groupControl4.Controls.Add(this.labelControl_YNC_FRAME_CYCLES);
			this.groupControl4.Controls.Add(this.spinEditHeight);
			this.groupControl4.Controls.Add(this.labelControl3);
			this.groupControl4.Controls.Add(this.spinEditWidth);
			this.groupControl4.Controls.Add(this.labelControlImagew);
			this.groupControl4.Controls.Add(this.checkEdit_RST_SALSA);
			this.groupControl4.Controls.Add(this.checkEdit_RST_STAT);
			this.groupControl4.Controls.Add(this.checkEdit_RST_SYS);
			this.groupControl4.Location = new System.Drawing.Point(0, 0);
			this.groupControl4.Name = "groupControl4";
			this.groupControl4.Size = new System.Drawing.Size(490, 173);
			this.groupControl4.TabIndex = 1;
			this.groupControl4.Text = "Configuration";
			this.groupControl4.Paint += new System.Windows.Forms.PaintEventHandler(this.groupControl4_Paint);
			// 
			// spinEditUSER1
			// 
			this.spinEditUSER1.EditValue = new decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.spinEditUSER1.Location = new System.Drawing.Point(332, 145);
			this.spinEditUSER1.Name = "spinEditUSER1";
			// 
			// spinEditUSER1.Properties
			// 
			this.spinEditUSER1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditUSER1.Properties.MaxValue = new decimal(new int[] {
																			   -1,
																			   0,
																			   0,
																			   0});
			this.spinEditUSER1.Size = new System.Drawing.Size(155, 20);
			this.spinEditUSER1.TabIndex = 31;
			// 
			// labelControl11
			// 
			this.labelControl11.Location = new System.Drawing.Point(265, 148);
			this.labelControl11.Name = "labelControl11";
			this.labelControl11.Size = new System.Drawing.Size(32, 13);
			this.labelControl11.TabIndex = 30;
			this.labelControl11.Text = "USER1";
			// 
			// spinEditUSER0
			// 
			this.spinEditUSER0.EditValue = new decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.spinEditUSER0.Location = new System.Drawing.Point(82, 145);
			this.spinEditUSER0.Name = "spinEditUSER0";
			// 
			// spinEditUSER0.Properties
			// 
			this.spinEditUSER0.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditUSER0.Properties.MaxValue = new decimal(new int[] {
																			   -1,
																			   0,
																			   0,
																			   0});
			this.spinEditUSER0.Size = new System.Drawing.Size(155, 20);
			this.spinEditUSER0.TabIndex = 29;
			// 
			// labelControl12
			// 
			this.labelControl12.Location = new System.Drawing.Point(10, 152);
			this.labelControl12.Name = "labelControl12";
			this.labelControl12.Size = new System.Drawing.Size(32, 13);
			this.labelControl12.TabIndex = 28;
			this.labelControl12.Text = "USER0";
			// 
			// spinEditV_BP
			// 
			this.spinEditV_BP.EditValue = new decimal(new int[] {
																	0,
																	0,
																	0,
																	0});
			this.spinEditV_BP.Location = new System.Drawing.Point(417, 112);
			this.spinEditV_BP.Name = "spinEditV_BP";
			// 
			// spinEditV_BP.Properties
			// 
			this.spinEditV_BP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditV_BP.Properties.MaxValue = new decimal(new int[] {
																			  -1,
																			  0,
																			  0,
																			  0});
			this.spinEditV_BP.Size = new System.Drawing.Size(70, 20);
			this.spinEditV_BP.TabIndex = 27;
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(321, 114);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(27, 13);
			this.labelControl8.TabIndex = 26;
			this.labelControl8.Text = "V_BP ";
			// 
			// spinEditV_PW
			// 
			this.spinEditV_PW.EditValue = new decimal(new int[] {
																	0,
																	0,
																	0,
																	0});
			this.spinEditV_PW.Location = new System.Drawing.Point(235, 112);
			this.spinEditV_PW.Name = "spinEditV_PW";
			// 
			// spinEditV_PW.Properties
			// 
			this.spinEditV_PW.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditV_PW.Properties.MaxValue = new decimal(new int[] {
																			  -1,
																			  0,
																			  0,
																			  0});
			this.spinEditV_PW.Size = new System.Drawing.Size(63, 20);
			this.spinEditV_PW.TabIndex = 25;
			// 
			// labelControl9
			// 
			this.labelControl9.Location = new System.Drawing.Point(163, 115);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(28, 13);
			this.labelControl9.TabIndex = 24;
			this.labelControl9.Text = "V_PW";
			// 
			// spinEditV_FP
			// 
			this.spinEditV_FP.EditValue = new decimal(new int[] {
																	0,
																	0,
																	0,
																	0});
			this.spinEditV_FP.Location = new System.Drawing.Point(82, 112);
			this.spinEditV_FP.Name = "spinEditV_FP";
			// 
			// spinEditV_FP.Properties
			// 
			this.spinEditV_FP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditV_FP.Properties.MaxValue = new decimal(new int[] {
																			  -1,
																			  0,
																			  0,
																			  0});
			this.spinEditV_FP.Size = new System.Drawing.Size(65, 20);
			this.spinEditV_FP.TabIndex = 23;
			this.spinEditV_FP.EditValueChanged += new System.EventHandler(this.spinEditV_FP_EditValueChanged);
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(9, 114);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.Size = new System.Drawing.Size(24, 13);
			this.labelControl10.TabIndex = 22;
			this.labelControl10.Text = "V_FP";
			// 
			// spinEditH_BP
			// 
			this.spinEditH_BP.EditValue = new decimal(new int[] {
																   0,
																   0,
																   0,
																   0});
			this.spinEditH_BP.Location = new System.Drawing.Point(417, 83);
			this.spinEditH_BP.Name = "spinEditH_BP";
			// 
			// spinEditH_BP.Properties
			// 
			this.spinEditH_BP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditH_BP.Properties.MaxValue = new decimal(new int[] {
																			 -1,
																			 0,
																			 0,
																			 0});
			this.spinEditH_BP.Size = new System.Drawing.Size(70, 20);
			this.spinEditH_BP.TabIndex = 21;
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(320, 85);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(28, 13);
			this.labelControl5.TabIndex = 20;
			this.labelControl5.Text = "H_BP ";
			// 
			// spinEditH_PW
			// 
			this.spinEditH_PW.EditValue = new decimal(new int[] {
																	0,
																	0,
																	0,
																	0});
			this.spinEditH_PW.Location = new System.Drawing.Point(234, 83);
			this.spinEditH_PW.Name = "spinEditH_PW";
			// 
			// spinEditH_PW.Properties
			// 
			this.spinEditH_PW.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditH_PW.Properties.MaxValue = new decimal(new int[] {
																			  -1,
																			  0,
																			  0,
																			  0});
			this.spinEditH_PW.Size = new System.Drawing.Size(63, 20);
			this.spinEditH_PW.TabIndex = 19;
			this.spinEditH_PW.EditValueChanged += new System.EventHandler(this.spinEditH_PW_EditValueChanged);
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(163, 86);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(29, 13);
			this.labelControl6.TabIndex = 18;
			this.labelControl6.Text = "H_PW";
			// 
			// spinEditH_FP
			// 
			this.spinEditH_FP.EditValue = new decimal(new int[] {
																	0,
																	0,
																	0,
																	0});
			this.spinEditH_FP.Location = new System.Drawing.Point(82, 83);
			this.spinEditH_FP.Name = "spinEditH_FP";
			// 
			// spinEditH_FP.Properties
			// 
			this.spinEditH_FP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditH_FP.Properties.MaxValue = new decimal(new int[] {
																			  -1,
																			  0,
																			  0,
																			  0});
			this.spinEditH_FP.Size = new System.Drawing.Size(64, 20);
			this.spinEditH_FP.TabIndex = 17;
			this.spinEditH_FP.EditValueChanged += new System.EventHandler(this.spinEditH_FP_EditValueChanged);
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(8, 85);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(25, 13);
			this.labelControl7.TabIndex = 16;
			this.labelControl7.Text = "H_FP";
			// 
			// spinEditCLK_D
			// 
			this.spinEditCLK_D.EditValue = new decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.spinEditCLK_D.Location = new System.Drawing.Point(417, 55);
			this.spinEditCLK_D.Name = "spinEditCLK_D";
			// 
			// spinEditCLK_D.Properties
			// 
			this.spinEditCLK_D.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditCLK_D.Properties.MaxValue = new decimal(new int[] {
																			   65535,
																			   0,
																			   0,
																			   0});
			this.spinEditCLK_D.Size = new System.Drawing.Size(70, 20);
			this.spinEditCLK_D.TabIndex = 15;
			this.spinEditCLK_D.EditValueChanged += new System.EventHandler(this.spinEditCLK_D_EditValueChanged);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(320, 57);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(31, 13);
			this.labelControl1.TabIndex = 14;
			this.labelControl1.Text = "CLK_D";
			// 
			// spinEditCLK_M
			// 
			this.spinEditCLK_M.EditValue = new decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.spinEditCLK_M.Location = new System.Drawing.Point(234, 55);
			this.spinEditCLK_M.Name = "spinEditCLK_M";
			// 
			// spinEditCLK_M.Properties
			// 
			this.spinEditCLK_M.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditCLK_M.Properties.MaxValue = new decimal(new int[] {
																			   65535,
																			   0,
																			   0,
																			   0});
			this.spinEditCLK_M.Size = new System.Drawing.Size(63, 20);
			this.spinEditCLK_M.TabIndex = 13;
			this.spinEditCLK_M.EditValueChanged += new System.EventHandler(this.spinEditCLK_M_EditValueChanged);
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(163, 58);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(32, 13);
			this.labelControl2.TabIndex = 12;
			this.labelControl2.Text = "CLK_M";
			// 
			// spinEditCLK_SRC
			// 
			this.spinEditCLK_SRC.EditValue = new decimal(new int[] {
																	   0,
																	   0,
																	   0,
																	   0});
			this.spinEditCLK_SRC.Location = new System.Drawing.Point(82, 55);
			this.spinEditCLK_SRC.Name = "spinEditCLK_SRC";
			// 
			// spinEditCLK_SRC.Properties
			// 
			this.spinEditCLK_SRC.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditCLK_SRC.Properties.MaxValue = new decimal(new int[] {
																				 65535,
																				 0,
																				 0,
																				 0});
			this.spinEditCLK_SRC.Size = new System.Drawing.Size(64, 20);
			this.spinEditCLK_SRC.TabIndex = 11;
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(8, 57);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(44, 13);
			this.labelControl4.TabIndex = 10;
			this.labelControl4.Text = "CLK_SRC";
			// 
			// spinEditSYNC_FRAME_CYCLES
			// 
			this.spinEditSYNC_FRAME_CYCLES.EditValue = new decimal(new int[] {
																				 0,
																				 0,
																				 0,
																				 0});
			this.spinEditSYNC_FRAME_CYCLES.Location = new System.Drawing.Point(417, 27);
			this.spinEditSYNC_FRAME_CYCLES.Name = "spinEditSYNC_FRAME_CYCLES";
			// 
			// spinEditSYNC_FRAME_CYCLES.Properties
			// 
			this.spinEditSYNC_FRAME_CYCLES.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditSYNC_FRAME_CYCLES.Properties.MaxValue = new decimal(new int[] {
																						   65535,
																						   0,
																						   0,
																						   0});
			this.spinEditSYNC_FRAME_CYCLES.Size = new System.Drawing.Size(70, 20);
			this.spinEditSYNC_FRAME_CYCLES.TabIndex = 9;
			// 
			// labelControl_YNC_FRAME_CYCLES
			// 
			this.labelControl_YNC_FRAME_CYCLES.Location = new System.Drawing.Point(320, 29);
			this.labelControl_YNC_FRAME_CYCLES.Name = "labelControl_YNC_FRAME_CYCLES";
			this.labelControl_YNC_FRAME_CYCLES.Size = new System.Drawing.Size(89, 13);
			this.labelControl_YNC_FRAME_CYCLES.TabIndex = 7;
			this.labelControl_YNC_FRAME_CYCLES.Text = "Sync frame cycles ";
			// 
			// spinEditHeight
			// 
			this.spinEditHeight.EditValue = new decimal(new int[] {
																	  0,
																	  0,
																	  0,
																	  0});
			this.spinEditHeight.Location = new System.Drawing.Point(234, 27);
			this.spinEditHeight.Name = "spinEditHeight";
			// 
			// spinEditHeight.Properties
			// 
			this.spinEditHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditHeight.Properties.MaxValue = new decimal(new int[] {
																				99999,
																				0,
																				0,
																				0});
			this.spinEditHeight.Size = new System.Drawing.Size(63, 20);
			this.spinEditHeight.TabIndex = 6;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(163, 30);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(63, 13);
			this.labelControl3.TabIndex = 5;
			this.labelControl3.Text = "Image height";
			// 
			// spinEditWidth
			// 
			this.spinEditWidth.EditValue = new decimal(new int[] {
																	 0,
																	 0,
																	 0,
																	 0});
			this.spinEditWidth.Location = new System.Drawing.Point(82, 27);
			this.spinEditWidth.Name = "spinEditWidth";
			// 
			// spinEditWidth.Properties
			// 
			this.spinEditWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditWidth.Properties.MaxValue = new decimal(new int[] {
																			   99999,
																			   0,
																			   0,
																			   0});
			this.spinEditWidth.Size = new System.Drawing.Size(64, 20);
			this.spinEditWidth.TabIndex = 4;
			// 
			// labelControlImagew
			// 
			this.labelControlImagew.Location = new System.Drawing.Point(8, 29);
			this.labelControlImagew.Name = "labelControlImagew";
			this.labelControlImagew.Size = new System.Drawing.Size(59, 13);
			this.labelControlImagew.TabIndex = 3;
			this.labelControlImagew.Text = "Image width";
			// 
			// checkEdit_RST_SALSA
			// 
			this.checkEdit_RST_SALSA.EditValue = true;
			this.checkEdit_RST_SALSA.Location = new System.Drawing.Point(410, 25);
			this.checkEdit_RST_SALSA.Name = "checkEdit_RST_SALSA";
			this.checkEdit_RST_SALSA.Properties.Caption = "RST_SALSA";
			this.checkEdit_RST_SALSA.Size = new System.Drawing.Size(95, 19);
			this.checkEdit_RST_SALSA.TabIndex = 2;
			this.checkEdit_RST_SALSA.Visible = false;
			// 
			// checkEdit_RST_STAT
			// 
			this.checkEdit_RST_STAT.EditValue = true;
			this.checkEdit_RST_STAT.Location = new System.Drawing.Point(215, 25);
			this.checkEdit_RST_STAT.Name = "checkEdit_RST_STAT";
			this.checkEdit_RST_STAT.Properties.Caption = "RST_STAT";
			this.checkEdit_RST_STAT.Size = new System.Drawing.Size(111, 19);
			this.checkEdit_RST_STAT.TabIndex = 1;
			this.checkEdit_RST_STAT.Visible = false;
			// 
			// checkEdit_RST_SYS
			// 
			this.checkEdit_RST_SYS.EditValue = true;
			this.checkEdit_RST_SYS.Location = new System.Drawing.Point(5, 25);
			this.checkEdit_RST_SYS.Name = "checkEdit_RST_SYS";
			this.checkEdit_RST_SYS.Properties.Caption = "RST_SYS";
			this.checkEdit_RST_SYS.Size = new System.Drawing.Size(82, 19);
			this.checkEdit_RST_SYS.TabIndex = 0;
			this.checkEdit_RST_SYS.Visible = false;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// Config_frame_Settings_Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(490, 207);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Config_frame_Settings_Form";
			this.Text = "Config frame Settings";
			this.Load += new System.EventHandler(this.Config_frame_Settings_Form_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
			this.groupControl4.ResumeLayout(false);
			this.groupControl4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditUSER1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditUSER0.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_BP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_PW.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditV_FP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_BP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_PW.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditH_FP.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_D.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_M.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditCLK_SRC.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditSYNC_FRAME_CYCLES.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_SALSA.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_STAT.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_RST_SYS.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the editors from the remembered file when conffile is set, and otherwise from the
		/// parameterless Get_ConfigFrame overload.
		/// </summary>
		private unsafe void Config_frame_Settings_Form_Load(object sender, EventArgs e)
		{
            string FileName = null;
			// A non-null conffile means Import or a caller has chosen a file, so the parameterless
			// default is skipped.
			if ( conffile != null)
			{
				// Reads the sbyte path up to its first zero byte, so the buffer must be
				// null-terminated.
				FileName = new string(conffile);
				// conffile is reassigned from the string just read, so after Load it holds what
				// StringToChar returned for that path.
				conffile = Convertion.StringToChar(FileName);
				ConfigSetting = LectureXML.Get_ConfigFrame(FileName);

				// This is the same field-to-editor mapping as in Import and in the else branch
				// below. Keep all three copies in step when a field is added or renamed.
				spinEditSYNC_FRAME_CYCLES.Value = ConfigSetting->SYNC_FRAME_CYCLES;
				spinEditCLK_D.Value = ConfigSetting->CLK_D;
				spinEditCLK_M.Value = ConfigSetting->CLK_M;
				spinEditCLK_SRC.Value = ConfigSetting->CLK_SRC;

				spinEditH_BP.Value = ConfigSetting->H_BP;
				spinEditH_FP.Value = ConfigSetting->H_FP;
				spinEditH_PW.Value = ConfigSetting->H_PW;
				spinEditHeight.Value = ConfigSetting->HEIGHT;
				checkEdit_RST_SALSA.Checked = (ConfigSetting->RST_SALSA != 0);
				checkEdit_RST_STAT.Checked  = (ConfigSetting->RST_STAT != 0);
				checkEdit_RST_SYS.Checked   = (ConfigSetting->RST_SYS != 0);


				spinEditUSER0.Value = ConfigSetting->USER0;
				spinEditUSER1.Value = ConfigSetting->USER1;

				spinEditV_BP.Value = ConfigSetting->V_BP;
				spinEditV_FP.Value = ConfigSetting->V_FP;
				spinEditV_PW.Value = ConfigSetting->V_PW;
				spinEditWidth.Value = ConfigSetting->WIDTH;
			}
			else
			{
			
				// No path is given, so Get_ConfigFrame chooses its own source. Import reads a
				// user-chosen file instead.
				ConfigSetting = LectureXML.Get_ConfigFrame();
							
				spinEditSYNC_FRAME_CYCLES.Value = ConfigSetting->SYNC_FRAME_CYCLES;
				spinEditCLK_D.Value = ConfigSetting->CLK_D;
				spinEditCLK_M.Value = ConfigSetting->CLK_M;
				spinEditCLK_SRC.Value = ConfigSetting->CLK_SRC;
				
				spinEditH_BP.Value = ConfigSetting->H_BP;
				spinEditH_FP.Value = ConfigSetting->H_FP;
				spinEditH_PW.Value = ConfigSetting->H_PW;
				spinEditHeight.Value = ConfigSetting->HEIGHT;
				checkEdit_RST_SALSA.Checked = (ConfigSetting->RST_SALSA != 0);
				checkEdit_RST_STAT.Checked  = (ConfigSetting->RST_STAT != 0);
				checkEdit_RST_SYS.Checked   = (ConfigSetting->RST_SYS != 0);
				
				
				spinEditUSER0.Value = ConfigSetting->USER0;
				spinEditUSER1.Value = ConfigSetting->USER1;
				
				spinEditV_BP.Value = ConfigSetting->V_BP;
				spinEditV_FP.Value = ConfigSetting->V_FP;
				spinEditV_PW.Value = ConfigSetting->V_PW;
				spinEditWidth.Value = ConfigSetting->WIDTH;
			}
		}
		/// <summary>
		/// These EditValueChanged handlers are wired in InitializeComponent but have empty bodies.
		/// A change in CLK_M, CLK_D, H_FP, H_PW or V_FP therefore affects nothing else on the form.
		/// </summary>
		private void spinEditCLK_M_EditValueChanged(object sender, EventArgs e)
		{
		}

		private void spinEditCLK_D_EditValueChanged(object sender, EventArgs e)
		{
		
		}

		private void spinEditH_FP_EditValueChanged(object sender, EventArgs e)
		{
		
		}
		private void spinEditH_PW_EditValueChanged(object sender, EventArgs e)
		{
		 
		}

		private void spinEditV_FP_EditValueChanged(object sender, EventArgs e)
		{
		
		}
		/// <summary>
		/// With an empty handler, the group box draws only its default appearance.
		/// </summary>
		private void groupControl4_Paint(object sender, PaintEventArgs e)
		{

		}
	}
}
