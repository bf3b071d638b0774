/*
 * Declares three private delegate signatures in the static NewTagWeb class: a parameterless
 * callback, one taking a WinForms WebBrowser, and one taking a sender object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Interview;
using Syvonia.Class;
using Syvonia.Model;
using System.Web;
using System.Windows.Threading;
using System.Windows.Interop;
using Syvonia.Lib;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlServerCe;
using Syvonia.ViewModel;
using Syvonia.Config;
using Syvonia.View.Card;
using Excavate;
using Microsoft.SqlServer.Server;
using Syvonia.View;
using Syvonia.View.Other.PlanCenter;
using System.Data.SqlTypes;

public static partial class NewTagWeb
{
    private delegate void NewTagWebDelegate();

    /// <summary>
    /// Fully qualified because both WPF and WinForms namespaces are imported, and a bare WebBrowser
    /// would be ambiguous between them.
    /// </summary>
    private delegate void TagEscBut(System.Windows.Forms.WebBrowser web);

    /// <summary>
    /// The sender is typed as plain object, so a matching method may receive any caller.
    /// </summary>
    private delegate void TagButCkDelegate(object sender);
    
}
