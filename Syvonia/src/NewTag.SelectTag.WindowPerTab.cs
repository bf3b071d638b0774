/*
 * Handles a click on a tag button by switching to the web window mapped to the button's Uid. It
 * detaches TagClickElapsedEventHandler from t, skips the switch when that Uid is already current,
 * restores a minimized window at the main form's size, then activates it, logging any exception.
 */
using System;




using System.Web;



using System.Windows;



using System.Windows.Controls;




using System.Windows.Automation;

using System.Windows.Automation.Peers;

using System.Windows.Automation.Provider;







using System.Timers;

using System.Data.SqlServerCe;



using Control = System.Windows.Forms.Control;

using Excavate;

using Syvonia;

using Syvonia.Model;






public static partial class NewTag

{

    /// <summary>

    /// Tag所有ButtonComm单击事件处理程序

    /// </summary>

    /// <param name="sender">导致触发事件的对象</param>

    private static void TagButCk(dynamic sender)

    {

        try

        {

            t.Elapsed -= new ElapsedEventHandler(TagClickElapsedEventHandler);

            t.Enabled = false;

            // Uid is compared as a string with _TheCurrent, so clicking the current tag only stops
            // t.
            if (sender.Uid != _TheCurrent.ToString())

            {

                _ietool.Owner = MTAGMAP[sender.Uid].WebWindow;

                if (MTAGMAP[sender.Uid].WebWindow.WindowState == WindowState.Minimized)

                {

                    // The minimized window takes web_wform's actual size before being restored.
                    MTAGMAP[sender.Uid].WebWindow.Width = _syvonia.web_wform.ActualWidth;

                    MTAGMAP[sender.Uid].WebWindow.Height = _syvonia.web_wform.ActualHeight;

                    MTAGMAP[sender.Uid].WebWindow.WindowState = WindowState.Normal;

                }

                MTAGMAP[sender.Uid].WebWindow.Activate();

            }

        }

        catch (System.Exception ex)

        {

            // The first argument joins CPU id and MAC address; the message is Base64-encoded.
            PublicMethod.u.ErrorLog(PublicMethod.com.GetCpuID() + PublicMethod.com.GetMacAddress(), PublicMethod.EncodeBase64(ex.Message.ToString()), ex.TargetSite.ToString(), "TagButCk");

        }

    }

}
