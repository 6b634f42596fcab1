/*
 * Opens LittleGame, clicks its first control twice by calling the protected OnClick method through
 * reflection, and parses the second control's text into a score and an average.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace cardvisa.Tests
{
    public class LittleGameTest
    {
        [Fact]
        public void ClickOnTargetScores()
        {
            //dotnet test 的测试宿主从 SDK 目录启动，Application.StartupPath 指向那里：把 res/ 的图片复制过去
            string res = Path.Combine(Application.StartupPath, "res");
            Directory.CreateDirectory(res);
            foreach (string png in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "res")))
                File.Copy(png, Path.Combine(res, Path.GetFileName(png)), true);
            using (var game = new LittleGame())
            {
                // The test depends on the clicked control being Controls[0] and the score text
                // being in Controls[1].
                Control pb = game.Controls[0], lb = game.Controls[1];
                var click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                var format = new Regex("^得分：(\\d+)分/平均：(\\d+)分$");
                // Both clicks land at (50, 50), and the score after the first click is kept for
                // comparison with the second.
                click.Invoke(pb, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0) });
                int first = int.Parse(format.Match(lb.Text).Groups[1].Value);
                click.Invoke(pb, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0) });
                var second = format.Match(lb.Text);
                Assert.True(second.Success, lb.Text);
                Assert.True(int.Parse(second.Groups[1].Value) > first);
                // After two clicks, the average is the score divided by two using integer
                // division; for example, a score of 31 gives an average of 15.
                Assert.Equal(int.Parse(second.Groups[1].Value) / 2, int.Parse(second.Groups[2].Value));
            }
        }
    }
}
