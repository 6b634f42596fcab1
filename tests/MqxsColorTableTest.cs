/*
 * Checks MqxsColorTable's menu colours before and after dark mode is turned on.
 */
using System.Drawing;
using Xunit;

namespace cardvisa.Tests
{
    public class MqxsColorTableTest
    {
        [Fact]
        public void DarkModeSwitchesImageMargin()
        {
            var table = new MqxsColorTable();
            Assert.Equal(Color.White.ToArgb(), table.ImageMarginGradientBegin.ToArgb());
            // Masking with 0xffffff drops the alpha byte so only RGB is compared; the
            // selected-item colour is expected to stay the same in both modes.
            Assert.Equal(0x0071d7, table.MenuItemSelected.ToArgb() & 0xffffff);
            table.IsDarkMode = true;
            Assert.Equal(0x121212, table.ImageMarginGradientMiddle.ToArgb() & 0xffffff);
            Assert.Equal(0x121212, table.ImageMarginGradientEnd.ToArgb() & 0xffffff);
            Assert.Equal(0x0071d7, table.MenuItemSelected.ToArgb() & 0xffffff);
        }
    }
}
