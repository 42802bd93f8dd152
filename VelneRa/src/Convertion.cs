/*
 * Converts managed values into the unmanaged forms the indexer reads. Strings become ANSI
 * character buffers, and one settings table row is copied into a settings struct reached through a
 * shared static pointer, which must be set first.
 */
using System;

public unsafe class Convertion
{
    /// <summary>
    /// Nothing in this class allocates the struct, so set_indexerSettings needs it assigned
    /// beforehand.
    /// </summary>
    public static _CF_IndexerSettings* CurrentIndexerSettings;

    public static string TempPath = "";

    /// <summary>
    /// The text as a null-terminated ANSI string in unmanaged memory that the caller keeps; null
    /// gives null.
    /// </summary>
    public static sbyte* StringToChar(string text)
    {
        // The buffer comes from Marshal.StringToHGlobalAnsi, so it is released with
        // Marshal.FreeHGlobal.
        return text == null ? null : (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
    }

    /// <summary>
    /// Reads only row 0, and the column order differs from the field order: column 3 feeds
    /// BreakDecodingAtHu, column 2 feeds BreakDecodingAtDashCam, and column 8 is skipped. An empty
    /// table throws on Rows[0].
    /// </summary>
    public static void set_indexerSettings(System.Data.DataTable results)
    {
        (*CurrentIndexerSettings).ShowTrigger = Convert.ToBoolean(results.Rows[0][0]);
        (*CurrentIndexerSettings).RemoveIndexAfterDecoding = Convert.ToBoolean(results.Rows[0][1]);
        (*CurrentIndexerSettings).BreakDecodingAtHu = Convert.ToBoolean(results.Rows[0][3]);
        (*CurrentIndexerSettings).BreakDecodingAtDashCam = Convert.ToBoolean(results.Rows[0][2]);
        (*CurrentIndexerSettings).BreakDecodingAtMJPEG = Convert.ToBoolean(results.Rows[0][5]);
        (*CurrentIndexerSettings).BreakDecodingAtMP4 = Convert.ToBoolean(results.Rows[0][4]);
        (*CurrentIndexerSettings).DTC_show = Convert.ToBoolean(results.Rows[0][6]);
        (*CurrentIndexerSettings).PDU_show = Convert.ToBoolean(results.Rows[0][7]);
        (*CurrentIndexerSettings).DiagAddr_show = Convert.ToBoolean(results.Rows[0][9]);
        (*CurrentIndexerSettings).Sender_show = Convert.ToBoolean(results.Rows[0][10]);
        (*CurrentIndexerSettings).Receiver_show = Convert.ToBoolean(results.Rows[0][11]);
        (*CurrentIndexerSettings).DevCat_show = Convert.ToBoolean(results.Rows[0][12]);
        (*CurrentIndexerSettings).TargetFunc_show = Convert.ToBoolean(results.Rows[0][13]);
        (*CurrentIndexerSettings).EcuQualifier_show = Convert.ToBoolean(results.Rows[0][14]);
    }

}
