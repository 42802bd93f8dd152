using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The program's module: where its settings files are, and the libpcap call that closes a capture
/// dump (Debian's libpcap, by its C name).
/// </summary>
public static unsafe class Module1
{
    /// <summary>The folder of Config.xml, ConfigFrame.xml and netpdl_config.xml: Settings beside the program.</summary>
    public static string Get_settingsFile()
    {
        return Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), "Settings");
    }

    const string PCAP = "libpcap.so.0.8";
    [DllImport(PCAP)] public static extern void pcap_dump_close(PcapFileDumper* _Dumper);
    [DllImport(PCAP)] public static extern PcapFileDumper* pcap_dump_open(void* _Handle, string _File);
    [DllImport(PCAP)] public static extern void pcap_dump(PcapFileDumper* _Dumper, void* _Header, byte* _Data);
    [DllImport(PCAP)] public static extern int pcap_dump_flush(PcapFileDumper* _Dumper);
    [DllImport(PCAP)] public static extern void* pcap_open_offline(string _File, sbyte* _ErrBuf);
    [DllImport(PCAP)] public static extern void* pcap_open_live(string _Device, int _SnapLen, int _Promisc, int _TimeoutMs, sbyte* _ErrBuf);
    [DllImport(PCAP)] public static extern int pcap_setnonblock(void* _Handle, int _NonBlock, sbyte* _ErrBuf);
    /// <summary>1 with a packet, 0 with none yet, -2 at the end of a file, -1 on an error.</summary>
    [DllImport(PCAP)] public static extern int pcap_next_ex(void* _Handle, void** _Header, byte** _Data);
    [DllImport(PCAP)] public static extern void pcap_close(void* _Handle);
    [DllImport(PCAP)] public static extern int pcap_findalldevs(pcap_if** _Devices, sbyte* _ErrBuf);
    [DllImport(PCAP)] public static extern void pcap_freealldevs(pcap_if* _Devices);
}

/// <summary>libpcap's pcap_if_t, one capture interface of a list.</summary>
public unsafe struct pcap_if
{
    public pcap_if* next;
    public sbyte* name;
    public sbyte* description;
    public void* addresses;
    public uint flags;
}

/// <summary>The program's log: one stamped line per message in the user's application-data folder.</summary>
public static class LogMessage
{
    public static string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelneRa_Log.txt");

    public static void Log(string _Message)
    {
        try
        {
            File.AppendAllText(LogFile, "[ " + DateTime.Now + " ] " + _Message + Environment.NewLine);
        }
        catch (Exception)
        {
        }
    }
}

/// <summary>libpcap's pcap_dumper_t.</summary>
public struct PcapFileDumper { }

/// <summary>Settings block of the PCAP player.</summary>
public struct _CF_PcapPlayer_SETTINGS { }

/// <summary>What a capture dump writes: Length is zero while no dump is set.</summary>
public struct _CF_PcapDump_SETTINGS
{
    public int Length;
}

/// <summary>The Config frame values that LectureXML reads from and writes to ConfigFrame.xml.</summary>
public struct _CF_Config_fram_SETTINGS
{
    public int SYNC_FRAME_CYCLES;
    public byte RST_SYS;
    public byte RST_STAT;
    public byte RST_SALSA;
    public int WIDTH;
    public int HEIGHT;
    public int CLK_SRC;
    public int CLK_M;
    public int CLK_D;
    public uint H_FP;
    public uint H_PW;
    public uint H_BP;
    public uint V_FP;
    public uint V_PW;
    public uint V_BP;
    public uint USER0;
    public uint USER1;
}

/// <summary>The indexer's display and decoding switches.</summary>
public struct _CF_IndexerSettings
{
    public bool ShowTrigger;
    public bool RemoveIndexAfterDecoding;
    public bool BreakDecodingAtHu;
    public bool BreakDecodingAtDashCam;
    public bool BreakDecodingAtMJPEG;
    public bool BreakDecodingAtMP4;
    public bool DTC_show;
    public bool PDU_show;
    public bool DiagAddr_show;
    public bool Sender_show;
    public bool Receiver_show;
    public bool DevCat_show;
    public bool TargetFunc_show;
    public bool EcuQualifier_show;
}

namespace IXVIVAN_Ethernet_Video
{
    public static unsafe class Module1
    {
        /// <summary>Closes the capture dump, which flushes it to its file.</summary>
        public static void closePcapDump(PcapFileDumper* _Dumper)
        {
            if (_Dumper != null)
                global::Module1.pcap_dump_close(_Dumper);
        }
    }
}
