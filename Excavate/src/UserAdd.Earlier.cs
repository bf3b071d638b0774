/*
 * Reports installation and usage to a web service through the SyvoniaWSDL field. The machine key
 * is built from the CPU ID and MAC address supplied by the Computer field. UserRegisterAdd sends a
 * one-time installation record on a background thread when com.GetIeFirstStart is true, and marks
 * it done only when the service replies "1". UserDayRegister sends daily, startup and exit reports
 * on a background thread, and the exit report ends the process. ErrorLog forwards an error report
 * and lets failures reach the caller.
 */
using System;
using System.Text;
using Interview.StatisticsWebWSDL;
using System.Threading;
using Interview;
namespace Excavate
{
    public class UserAdd
    {
        SyvoniaWSDL UserWSDL = new SyvoniaWSDL();
        Computer com = new Computer();
        public void UserRegisterAdd()
        {
            try
            {
                if (com.GetIeFirstStart())
                {
                    Thread thread = new Thread(new ThreadStart(Installation));
                    // IsBackground lets the process end without waiting for the report to finish.
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void Installation()
        {
            try
            {
                string text = "0";
                string add = "";
                // The address text is turned into bytes with Encoding.Default and sent as Base64;
                // if the conversion throws, the plain address is sent instead.
                Byte[] bb = System.Text.Encoding.Default.GetBytes(com.GetAddress());
                try
                {
                    add = Convert.ToBase64String(bb); 
                }
                catch
                {
                    add = com.GetAddress();
                }
                // The machine key is GetCpuID followed directly by GetMacAddress, with no
                // separator.
                text = UserWSDL.intjAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIPAddress(),"1", com.GetIeVersion(), com.GetSystemVersion(), add);
                // Only a reply of "1" marks first start as done; any other reply, or an exception,
                // leaves it unmarked.
                if (text == "1")
                    com.SetIeFirstStart();
            }
            catch (Exception)
            {
                // Dropped: rethrown on this background thread it would end the browser.
            }
        }
        public void UserDayRegister(RegisterTyep rtype)
        {
            try
            {
                System.Diagnostics.Process[] plist = System.Diagnostics.Process.GetProcessesByName("SyvoNia");
                // Usage is reported only when this is the single SyvoNia process. With other
                // instances running, an exit request ends this process without reporting.
                if (plist.Length == 1) {
                    Thread thread = new Thread(new ParameterizedThreadStart(Use));
                    thread.IsBackground = true;
                    // The RegisterTyep value is passed boxed through ParameterizedThreadStart and
                    // cast back in Use.
                    thread.Start(rtype);
                }
                else if (RegisterTyep.退出 == rtype) {
                    System.Environment.Exit(0);
                }
            }
            catch (Exception)
            {
            }
        }
        private void Use(object rtype)
        {
            // The cast sits outside the try, so an argument that is not a RegisterTyep throws on
            // the background thread.
            RegisterTyep rt = (RegisterTyep)rtype;
            try
            {
                // Daily reports tag the call with "upgradeNum", startup sends null and exit sends
                // "exitTime"; 功能 sends nothing.
                switch (rt)
                {
                    case RegisterTyep.每天:
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), "upgradeNum");
                        break;
                    case RegisterTyep.启动:
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), null);
                        break;
                    case RegisterTyep.功能:
                        break;
                    case RegisterTyep.退出:
                        UserWSDL.BrowseAdd(com.GetCpuID() + com.GetMacAddress(), com.GetIeVersion(), "exitTime");
                        // The exit runs on this background thread once the report returns. The
                        // catch below also exits when the report throws, so 退出 always ends the
                        // process.
                        System.Environment.Exit(0);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                if (RegisterTyep.退出 == rt)
                    System.Environment.Exit(0);
            }
        }

        public void ErrorLog(string UID, string ErrorText, string ErrorMethod, string Errormethod1)
        {
            try
            {
                // Any exception from the service call reaches the caller.
                string result = UserWSDL.SyvoNiaError(UID, ErrorText, ErrorMethod, Errormethod1);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
