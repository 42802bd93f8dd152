/*
 * Both buttons run readEditors, which fills the unmanaged ConfigSetting block from the spin and
 * check editors, then pass that block to LectureXML.Set_ConfigFrame. Apply gives no file name;
 * Export gives the picked file, after ConfigFrame.xml has been copied over it.
 */
using System;
using System.IO;

namespace VelneRa
{
	public partial class Config_frame_Settings_Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButtonExport;
		private DevExpress.XtraEditors.SimpleButton simpleButtonImport;
		private DevExpress.XtraEditors.SimpleButton simpleButtonApplay;

		/// <summary>
		/// Copies the editors into ConfigSetting.
		/// </summary>
		private unsafe void readEditors()
		{
			// The block is loaded only while the pointer is null; later calls overwrite that same
			// block.
			if (ConfigSetting == null)
				ConfigSetting = LectureXML.Get_ConfigFrame();

			// Spin values are decimals, so the casts drop any fraction, and a value outside the
			// target type, such as a negative one cast to uint, throws OverflowException.
			ConfigSetting->SYNC_FRAME_CYCLES = (int)spinEditSYNC_FRAME_CYCLES.Value;
			ConfigSetting->CLK_D = (int)spinEditCLK_D.Value;
			ConfigSetting->CLK_M = (int)spinEditCLK_M.Value;
			ConfigSetting->CLK_SRC = (int)spinEditCLK_SRC.Value;

			ConfigSetting->H_BP = (uint)spinEditH_BP.Value;
			ConfigSetting->H_FP = (uint)spinEditH_FP.Value;
			ConfigSetting->H_PW = (uint)spinEditH_PW.Value;
			ConfigSetting->HEIGHT = (int)spinEditHeight.Value;
			// A checked box is stored as 1 and an unchecked one as 0.
			ConfigSetting->RST_SALSA = (byte)(checkEdit_RST_SALSA.Checked ? 1 : 0);
			ConfigSetting->RST_STAT = (byte)(checkEdit_RST_STAT.Checked ? 1 : 0);
			ConfigSetting->RST_SYS = (byte)(checkEdit_RST_SYS.Checked ? 1 : 0);

			ConfigSetting->USER0 = (uint)spinEditUSER0.Value;
			ConfigSetting->USER1 = (uint)spinEditUSER1.Value;

			ConfigSetting->V_BP = (uint)spinEditV_BP.Value;
			ConfigSetting->V_FP = (uint)spinEditV_FP.Value;
			ConfigSetting->V_PW = (uint)spinEditV_PW.Value;
			ConfigSetting->WIDTH = (int)spinEditWidth.Value;
		}

		/// <summary>
		/// Writes the editors to a file that the user names, made from ConfigFrame.xml.
		/// </summary>
		private unsafe void simpleButtonExport_Click(object sender, EventArgs e)
		{
			string FileName = OpenSeveFile();
			// An empty name, as from a cancelled dialog, writes nothing.
			if (string.IsNullOrEmpty(FileName))
				return;

			readEditors();
			File.Copy(Path.Combine(Module1.Get_settingsFile(), "ConfigFrame.xml"), FileName, true);
			LectureXML.Set_ConfigFrame(ConfigSetting, FileName);
		}

		/// <summary>
		/// Writes the editors back to ConfigFrame.xml.
		/// </summary>
		private unsafe void simpleButtonApplay_Click(object sender, EventArgs e)
		{
			readEditors();
			LectureXML.Set_ConfigFrame(ConfigSetting);
		}
	}
}
