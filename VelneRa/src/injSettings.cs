/*
 * Builds lookup tables with a UInt16 Code column and a string Name column, one for EtherType
 * values and one for IP protocol numbers. Each call returns a fresh table that starts with a Code
 * 0 "NONE" row, followed by the entries in a fixed order.
 */
using System;
using System.Data;



public class injSettings
{
    public static DataTable GetEtherType()
    {
        DataTable dt = null;

        dt = new DataTable();
        dt.Columns.Add("Code", typeof(UInt16));
        dt.Columns.Add("Name", typeof(String));

        // The int values in these arrays are converted to the UInt16 column type when the row is
        // added.
        object[] objAddRow = { 0, "NONE" };
        dt.Rows.Add(objAddRow);

        #region Ethernet Protocol

        object[] objIP = { 0x0800, "IP" };
        dt.Rows.Add(objIP);

        object[] ieeeV2 = { 0x88B5, "IEEE 1722" };
        dt.Rows.Add(ieeeV2);

        object[] objARP = { 0x0806, "ARP" };
        dt.Rows.Add(objARP);

        object[] objPppoed = { 0x8863, "Pppoed" };
        dt.Rows.Add(objPppoed);

        object[] objPppoe = { 0x8864, "Pppoe" };
        dt.Rows.Add(objPppoe);

        object[] objIPv6 = { 0x86dd, "IPv6" };
        dt.Rows.Add(objIPv6);

        object[] objVLAN = { 0x8100, "VLAN" };
        dt.Rows.Add(objVLAN);

        object[] objIPx = { 0x8137, "IPx" };
        dt.Rows.Add(objIPx);

        object[] objISMP = { 0x81FD, "ISMP" };
        dt.Rows.Add(objISMP);

        // MPLS appears twice with different codes, so Name is not unique, while Code is.
        object[] objMPLS1 = { 0x8847, "MPLS" };
        dt.Rows.Add(objMPLS1);

        object[] objMPLS2 = { 0x8848, "MPLS" };
        dt.Rows.Add(objMPLS2);

        #endregion

        return dt;
    }


    public static DataTable GetIPProtocol()
    {
        DataTable dt = null;

        dt = new DataTable();
        dt.Columns.Add("Code", typeof(UInt16));
        dt.Columns.Add("Name", typeof(String));

        // As with EtherType, a Code 0 "NONE" row comes first.
        object[] objAddRow = { 0, "NONE" };
        dt.Rows.Add(objAddRow);

        #region IP Protocol

        object[] objICMP = { 1, "ICMP" };
        dt.Rows.Add(objICMP);

        object[] objIGMP = { 2, "IGMP" };
        dt.Rows.Add(objIGMP);

        object[] objIP = { 4, "IP" };
        dt.Rows.Add(objIP);

        object[] objTCP = { 6, "TCP" };
        dt.Rows.Add(objTCP);

        object[] objUDP = { 17, "UDP" };
        dt.Rows.Add(objUDP);

        object[] objIPv6 = { 41, "IPv6" };
        dt.Rows.Add(objIPv6);

        object[] objGRE = { 47, "GRE" };
        dt.Rows.Add(objGRE);

        object[] objEIGRP = { 88, "EIGRP" };
        dt.Rows.Add(objEIGRP);

        object[] objOSPF = { 89, "OSPF" };
        dt.Rows.Add(objOSPF);

        object[] objPIM = { 103, "PIM" };
        dt.Rows.Add(objPIM);

        object[] objVRRP = { 112, "VRRP" };
        dt.Rows.Add(objVRRP);

        #endregion

        return dt;
    }

}
