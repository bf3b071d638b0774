/*
 * Offers font sizes as doubles: Range(10, 62) yields 10 to 71, and keeping the multiples of four
 * leaves 12, 16, … 68.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Command
{
    /// <summary>
    /// Font Size Source
    /// </summary>
    public class FontSizeSource : List<double>
    {
        public FontSizeSource()
        {
            AddRange(Enumerable.Range(10, 62).Where(p => p % 4 == 0).Select(p => (double)p));
        }
    }
}
