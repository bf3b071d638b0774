/*
 * Gathers facts about this machine and program for the statistics reports: a first-start flag kept
 * in the current user's registry, a CPU identifier, a MAC and an IPv4 address, the program and OS
 * versions, and the region name. The MAC and IP lookups both draw on the same filtered adapter
 * list from Interfaces.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Win32;

namespace Interview
{
    /// <summary>
    /// 本机信息
    /// </summary>
    public class Computer
    {
        #region 首次启动
        /// <summary>
        /// 是否首次启动（HKCU\Syvonia 下 FirstStart 未记录时为首次）
        /// </summary>
        public bool GetIeFirstStart()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Syvonia"))
            {
                // Only the presence of FirstStart counts, and its timestamp text is not read here;
                // a missing key and a missing value both mean first start.
                return key == null || key.GetValue("FirstStart") == null;
            }
        }

        /// <summary>
        /// 记录已首次启动
        /// </summary>
        public void SetIeFirstStart()
        {
            // CreateSubKey opens the key if it already exists, so a repeat call only overwrites
            // the timestamp.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Syvonia"))
            {
                key.SetValue("FirstStart", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
        #endregion

        #region 硬件
        /// <summary>
        /// CPU标识，系统不提供时用计算机名
        /// </summary>
        public string GetCpuID()
        {
            string cpu = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            // An unset or empty variable falls back to the machine name.
            return string.IsNullOrEmpty(cpu) ? Environment.MachineName : cpu;
        }

        /// <summary>
        /// 第一块在用网卡的MAC地址
        /// </summary>
        public string GetMacAddress()
        {
            NetworkInterface nic = Interfaces().FirstOrDefault();
            // PhysicalAddress.ToString gives the bytes as hex digits with no separators; with no
            // adapter left by the filter the result is an empty string.
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// 本机IPv4地址
        /// </summary>
        public string GetIPAddress()
        {
            IPAddress ip = Interfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (ip ?? IPAddress.Loopback).ToString();
        }

        /// <summary>
        /// Keeps adapters that are up, are not loopback and have a non-empty hardware address, so
        /// adapters that report no MAC are dropped.
        /// </summary>
        private static NetworkInterface[] Interfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0)
                .ToArray();
        }
        #endregion

        #region 软件
        /// <summary>
        /// 当前程序版本
        /// </summary>
        public string GetIeVersion()
        {
            // GetEntryAssembly can be null when code runs from an unmanaged host, so the executing
            // assembly's version is used instead.
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return program.GetName().Version.ToString();
        }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        public string GetSystemVersion()
        {
            return Environment.OSVersion.ToString();
        }

        /// <summary>
        /// 系统所设地区名
        /// </summary>
        public string GetAddress()
        {
            // The region comes from the user's regional settings, and its display name is
            // returned.
            return RegionInfo.CurrentRegion.DisplayName;
        }
        #endregion
    }
}
