/*
 * Supplies menu colours through overridable properties of `ProfessionalColorTable`. The highlight
 * colour for a selected item stays the same in both modes, while the image margin becomes one
 * solid colour: near-black in dark mode, white otherwise.
 */
using System.Windows.Forms;
using System.Drawing;

namespace cardvisa
{
    //菜单栏颜色改变
    public class MqxsColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// The property is read on every colour request, so switching it changes the colours the
        /// next time they are requested.
        /// </summary>
        public bool IsDarkMode { get; set; } = false;
        Color bgc = ColorTranslator.FromHtml("#121212");

        public MqxsColorTable() { }

        public MqxsColorTable(bool isDarkMode)
        {
            IsDarkMode = isDarkMode;
        }

        public override Color MenuItemSelected
        {
            get { return ColorTranslator.FromHtml("#0071d7"); }
        }

        public override Color ImageMarginGradientBegin
        {
            // Begin, middle and end all return the same colour, so the margin shows no gradient.
            get { return IsDarkMode ? bgc : Color.White; }
        }

        public override Color ImageMarginGradientMiddle
        {
            get { return IsDarkMode ? bgc : Color.White; }
        }
        public override Color ImageMarginGradientEnd
        {
            get { return IsDarkMode ? bgc : Color.White; }
        }
    }
}
