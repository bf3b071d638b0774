/*
 * Gives a user control a hover effect. On mouse enter, the ButColor brush takes the colour parsed
 * from Butcolor; on mouse leave, it takes the fixed value "00FFFFFF".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Syvonia.Ucontrol
{
    /// <summary>
    /// ButUC.xaml 的交互逻辑
    /// </summary>
    public partial class ButUC : UserControl
    {
        /// <summary>
        /// Public and read on every mouse enter, so a new value takes effect on the next hover.
        /// </summary>
        public string Butcolor="FFB4B4B4";
        public ButUC()
        {
            InitializeComponent();
        }

        private void But_MouseEnter(object sender, MouseEventArgs e)
        {
            ButColor.Color = PublicMethod.ToColor(Butcolor);
        }

        private void But_MouseLeave(object sender, MouseEventArgs e)
        {
            ButColor.Color = PublicMethod.ToColor("00FFFFFF");
        }        
    }
}
