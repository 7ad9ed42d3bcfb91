/*
 * Reads the device's Wi-Fi connection to get its IPv4 address and to work out the subnet's
 * broadcast address. The IP and the netmask come from the WifiManager system service as packed
 * ints.
 */
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using System.Net;

namespace BXMobileClientFramework
{
    public class AndroidUtil
    {
        public static IPAddress GetPublicAddress(Activity activity)
        {
            WifiManager wifiManager = (WifiManager)activity.GetSystemService(Context.WifiService);

            // The cast to uint keeps the packed address non-negative. Passing a negative long to
            // IPAddress(long) throws.
            uint intaddr = (uint)wifiManager.ConnectionInfo.IpAddress;
            IPAddress address = new IPAddress(intaddr);


            return address;
        }

        public static IPAddress GetBroadcastAddress(Activity activity)
        {
            // This limited-broadcast address is the result when no DHCP info is available.
            IPAddress result = IPAddress.Parse("255.255.255.255");
            
            WifiManager wifiManager = (WifiManager) activity.GetSystemService(Context.WifiService);
        
            int broadcast = wifiManager.ConnectionInfo.IpAddress;  // first is an int
            if (wifiManager.DhcpInfo != null)
            {

                int mask = wifiManager.DhcpInfo.Netmask;
            
                // & binds tighter than |, so this is (ip & mask) | ~mask: the network bits are
                // kept and the host bits are all set to 1.
                broadcast = broadcast & mask | ~mask;
                byte[] quads = new byte[4];
                // Byte k is taken from bits 8k to 8k+7, so the low byte of the int becomes the
                // first octet.
                for (int k = 0; k < 4; k++)
                    quads[k] = (byte)((broadcast >> k * 8) & 0xFF);
                
                result = new IPAddress(quads);

            }

            return result;
        }
    }
}
