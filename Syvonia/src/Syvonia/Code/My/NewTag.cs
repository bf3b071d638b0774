/*
 * Declares three private delegate types inside the partial class, taking no argument, a sender
 * object, or a WinForms WebBrowser.
 */
using System.Windows.Forms;

namespace Syvonia.Code.My
{
    public static partial class NewTag
    {
        delegate void NewTagDelegate();

        delegate void TagButCkDelegate(object sender);

        delegate void TagEscBut(WebBrowser web);
    }
}
