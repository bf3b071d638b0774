/*
 * Fills the list with every font family installed on the machine, as read through System.Drawing's
 * InstalledFontCollection.
 */
using Command;
using System.Collections.Generic;

namespace Command
{
    /// <summary>
    /// 字体类型
    /// </summary>
    public class FontFamilySource : List<System.Drawing.FontFamily>
    {
        public FontFamilySource()
        {
            AddRange(new System.Drawing.Text.InstalledFontCollection().Families);
        }
    }
}
