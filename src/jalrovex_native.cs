/*
 * Reads DNS server addresses from the machine's Ethernet and Wi-Fi network interfaces.
 * GetLocalDnsAddress returns the first one as text, and IsIPv6 reports whether the first one on an
 * interface that is up is an IPv6 address. Both pass any exception to syvelin.Console.WriteLine
 * and then return their default, an empty string or false.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

public class jalrovex_native {
    public static string GetLocalDnsAddress()
    {
        string dnsAdr = "";
        
        try
        {
            IPAddress iPAddress = null;
            NetworkInterface[] Adapters     = NetworkInterface.GetAllNetworkInterfaces();
            // Interfaces are visited in the order GetAllNetworkInterfaces returns them, and the
            // first Ethernet or Wi-Fi adapter with any DNS address decides the result. Operational
            // status is not checked here, so an adapter that is down can still supply the address.
            foreach(NetworkInterface Interface in Adapters)
            {
                if(Interface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || Interface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    IPAddressCollection  Addresses  = Interface.GetIPProperties().DnsAddresses;
                    foreach(IPAddress Address in  Addresses)
                    {
                        dnsAdr = Address.ToString();

                        return dnsAdr;
                    }
                }
            }
            dnsAdr = iPAddress == null ? "" : iPAddress.ToString();
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine(e);
        }

        
        return dnsAdr;
    }

    public static bool IsIPv6()
    {
        bool IsIPv6 = false;
        
        try
        {
            IPAddress iPAddress = null;
            NetworkInterface[] Adapters     = NetworkInterface.GetAllNetworkInterfaces();
            foreach(NetworkInterface Interface in Adapters)
            {
                if(Interface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || Interface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    IPAddressCollection  Addresses  = Interface.GetIPProperties().DnsAddresses;
                    // Unlike GetLocalDnsAddress, only adapters that are up count. The first DNS
                    // address of the first such adapter decides, so an IPv4 address listed first
                    // yields false even when IPv6 addresses follow it.
                    if( Interface.OperationalStatus == OperationalStatus.Up )
                    {
                        foreach(IPAddress Address in  Addresses)
                        {
                            return (Address.AddressFamily == AddressFamily.InterNetworkV6) ? true : false ;
                        }
                    }
                }
            }
            IsIPv6 = iPAddress == null ? false : true;
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine(e);
        }

        
        return IsIPv6;
    }
}
