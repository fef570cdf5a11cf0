/*
 * Adds one UserStatistics row per call. The row holds the first IPv4 address found on a
 * non-loopback network interface, and an MD5 of the machine name with the user name as salt, so no
 * plain user name is stored.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using MySql.Data.MySqlClient;

namespace CollectorPro.Code
{
    public class UserStatistics
    {
        /// <summary>
        /// 记录本次启动：本机 IPv4 地址和用户标识
        /// </summary>
        public void StartRegister()
        {
            string user = new TransformType().MD5Encoding(Environment.MachineName, Environment.UserName);
            new MySQL().Add_Delete_Revise("INSERT INTO UserStatistics (IP, `User`) VALUES (@IP, @User)",
                new MySqlParameter("@IP", GetIPv4()), new MySqlParameter("@User", user));
        }

        //本机 IPv4 地址，没有网卡地址时为回环地址
        private string GetIPv4()
        {
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            // With no such address the loopback address is stored, as 127.0.0.1.
            return (address == null ? IPAddress.Loopback : address.Address).ToString();
        }
    }
}
