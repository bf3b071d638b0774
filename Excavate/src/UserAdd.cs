/*
 * Sends install and usage reports to a web service through a SyvoniaWSDL client, using machine
 * details from a Computer helper. UserRegisterAdd starts the install report on a background thread
 * only when GetIeFirstStart returns true, and that thread calls SetIeFirstStart only after the
 * service answers "1". UserDayRegister starts a background thread for each start, upgrade or exit
 * event. An exit event ends the process with Environment.Exit after its report, or at once when
 * the process count is not exactly one. Exceptions in the threads and in ErrorLog are caught and
 * dropped.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using Microsoft.Win32;
using Interview.StatisticsWebWSDL;
using Interview;
using System.Threading;

namespace Excavate
{
    /// <summary>
    /// 发送软件安装统计
    /// </summary>
    public class UserAdd
    {
        /// <summary>
        /// The service client and the machine-info helper belong to this instance and are used from
        /// the background threads started below.
        /// </summary>
        SyvoniaWSDL UserWSDL = new SyvoniaWSDL();
        Computer com = new Computer();
        /// <summary>
        /// 发送软件安装统计
        /// </summary>
        public void UserRegisterAdd()
        {
            try
            {
                if (com.GetIeFirstStart())
                {
                    Thread thr = new Thread(new ThreadStart(Installation));
                    // A background thread does not keep the process alive, so the program can
                    // close while the report is still pending.
                    thr.IsBackground = true;
                    thr.Start();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 线程函数 防止网络异常情况 卡机
        /// </summary>
        private void Installation()
        {
            try
            {
                string uR = "0";//记录安装状态
                string address = "";//地理位置
                // The address text is turned into bytes and sent as Base64; if that conversion
                // throws, the raw text is sent instead.
                byte[] myAddress = System.Text.Encoding.Default.GetBytes(com.GetAddress());
                //将地理位置编码为Base64字符串 防止传输错误
                try
                {
                    address = Convert.ToBase64String(myAddress);
                }
                catch
                {
                    address = com.GetAddress();
                }
                //进行软件安装统计 
                RegistryKey rkBaseKeySubKey = Registry.CurrentUser.OpenSubKey("Syvonia\\Ditch", RegistryKeyPermissionCheck.Default);
                // If the key is missing, Ditch stays "1". If the key exists, its unnamed default
                // value is read; when that value is absent, GetValue returns null, ToString
                // throws, and the outer catch ends the thread with no report.
                string Ditch = "1";
                if (rkBaseKeySubKey != null)
                    using (rkBaseKeySubKey)
                        Ditch = rkBaseKeySubKey.GetValue("").ToString();
                // The machine ID sent is the CPU ID joined to the MAC address.
                uR = UserWSDL.intjAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIPAddress(), Ditch, com.GetIeVersion(), com.GetSystemVersion(), address);
                if (uR == "1")//"1" 成功
                {
                    com.SetIeFirstStart();
                }
            }
            catch (Exception)
            {
                // Any failure, including a failed service call, ends the thread silently and
                // leaves the first-start state unchanged.
                ;
            }

        }

        /// <summary>
        /// 记录使用状态
        /// </summary>
        /// <param name="rtype">Start启动，Exit退出，Upgrade升级</param>
        public void UserDayRegister(RegisterTyep rtype)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("SyvoNia");
                // Usage is reported only when exactly one SyvoNia process is running. Otherwise Exit
                // quits at once without reporting.
                if (processes.Length == 1)
                {
                    // The type goes to the thread as its argument, so a second call cannot change
                    // the type that an earlier thread reports.
                    Thread thr = new Thread(new ParameterizedThreadStart(Use));
                    thr.IsBackground = true;
                    thr.Start(rtype);
                }
                else
                {
                    if (RegisterTyep.Exit == rtype)
                    {
                        Environment.Exit(0);//退出程序
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
        }
        /// <summary>
        /// 记录使用状态 参数多种时用线程传入参数
        /// </summary>
        private void Use(object rtype)
        {
            // The event type arrives boxed as object and is unboxed here, before the try.
            RegisterTyep rt = (RegisterTyep)rtype;
            try
            {
                switch (rt)
                {
                    case RegisterTyep.Start:
                        // Every case sends the same machine ID and version, and only the third
                        // argument differs: "upgradeNum" for Start, null for Upgrade and
                        // "exitTime" for Exit.
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), "upgradeNum");
                        break;
                    case RegisterTyep.Upgrade:
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), null);
                        break;
                    case RegisterTyep.Exit:
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), "exitTime");
                        // The process ends as soon as the exit report returns, so the break below
                        // is never reached.
                        Environment.Exit(0);//退出程序
                        break;
                }
            }
            catch (Exception)
            {
                // If the exit report throws, the process still exits here, so an exit does not
                // wait on a working service.
                if (RegisterTyep.Exit == rt)
                {
                    Environment.Exit(0);//退出程序
                }
            }
        }
        /// <summary>
        /// 发送异常日志
        /// </summary>
        /// <param name="ErrorText"></param>
        public void ErrorLog(string UID, string ErrorText, string ErrorMethod, string Errormethod1)
        {
            try
            {
                // Forwards the four strings unchanged; any exception from the service call is
                // caught and dropped.
                UserWSDL.SyvoNiaError(UID, ErrorText, ErrorMethod, Errormethod1);
            }
            catch (Exception)
            {
                
                
            }
        }
    }
}
