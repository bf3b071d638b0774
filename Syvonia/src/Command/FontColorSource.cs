/*
 * Fills the list with the names of the WPF Brushes class's public properties, its predefined
 * colour names, which GatherMaterial turns back into brushes through BrushConverter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Command;

namespace Command
{
    /// <summary>
    /// 字体颜色
    /// </summary>
    public class FontColorSource : List<string>
    {
        public FontColorSource()
        {
            List<string> colorName = new List<string>();

            Type colorsType = typeof(Brushes);
            var propertys = colorsType.GetProperties();
            foreach (var property in propertys)
            {
                colorName.Add(property.Name);
            }
            AddRange(colorName);
        }
    }
}
