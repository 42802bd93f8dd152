using System.Collections.Generic;
using System.Data;

/// <summary>This machine's capture interfaces, from libpcap's device list.</summary>
public unsafe class ClassDevice
{
    /// <summary>Each interface: its name and its description (the name again where it has none).</summary>
    public readonly List<KeyValuePair<string, string>> Devices = new List<KeyValuePair<string, string>>();

    public ClassDevice()
    {
        pcap_if* list;
        sbyte* error = stackalloc sbyte[256];
        if (Module1.pcap_findalldevs(&list, error) != 0)
        {
            LogMessage.Log("Error: no capture interface list: " + new string(error));
            return;
        }
        for (pcap_if* device = list; device != null; device = device->next)
        {
            string name = new string(device->name);
            Devices.Add(new KeyValuePair<string, string>(name, device->description != null ? new string(device->description) : name));
        }
        Module1.pcap_freealldevs(list);
    }

    /// <summary>Adds a row per interface to a table of Name, Description, Addresses and Source.</summary>
    public void Fill(DataTable table)
    {
        foreach (KeyValuePair<string, string> device in Devices)
            table.Rows.Add(device.Key, device.Value, "", device.Key);
    }

    /// <summary>The interface's name from its name or its description.</summary>
    public string NameOf(string nameOrDescription)
    {
        foreach (KeyValuePair<string, string> device in Devices)
            if (device.Key == nameOrDescription || device.Value == nameOrDescription)
                return device.Key;
        return nameOrDescription;
    }
}
