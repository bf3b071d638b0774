// Stand-in for ShellUIHelperClass of the Windows shell's COM library SHDocVw, which a build here
// cannot reference. ShowBrowserUI("OrganizeFavorites") opens the user's Favorites folder in the
// shell, where the favourites are organised; the shell's own dialog is not rebuilt.
using System;
using System.Diagnostics;

namespace SHDocVw
{
    public class ShellUIHelperClass
    {
        public void ShowBrowserUI(string bstrName, ref object pvarIn)
        {
            if (bstrName != "OrganizeFavorites")
                throw new NotSupportedException(bstrName);
            Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
        }
    }
}
