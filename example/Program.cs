/*
 * Runs as a command-line tool when given arguments, and as a small menu window when given none.
 * For merge and tokens, every source database is loaded into one CDBTableHelper and written to the
 * target, which is then reopened to print its card count. For remove, a single database is loaded,
 * the helper's openedfile is pointed at it, and one card is deleted by id. Any other argument
 * shape prints usage and exits with 1.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace cardvisa
{
    //示例程序：像 cardvisa 主程序那样使用各部件
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                ShowMainForm();
                return 0;
            }
            var helper = new CDBTableHelper();
            long id = 0;
            // args[1] is the target and args.Skip(2) are the sources, so at least three arguments
            // are needed; for example, "merge out.cdb a.cdb b.cdb" loads a, then b, and writes to
            // out.cdb.
            if ((args[0] == "merge" || args[0] == "tokens") && args.Length > 2)
            {
                //合并卡片数据库，tokens 只写入TOKEN,SKILL卡
                foreach (string source in args.Skip(2))
                    helper.AddFromCDB(source);
                // The flag is true only for merge; per the tests, true writes the cards without
                // the token or skill bit, and false writes the token and skill cards.
                helper.Execute(args[1], args[0] == "merge");
                var sqc = new SqliteDataContext("Data Source=" + args[1] + ";");
                Console.WriteLine(args[1] + " 现有 " + sqc.Idrows.Count() + " 张卡");
                sqc.Dispose();
            }
            else if (args[0] == "remove" && args.Length == 3 && long.TryParse(args[2], out id))
            {
                //删除一张卡
                helper.AddFromCDB(args[1]);
                // Remove works on openedfile, so it has to name the same file that was just loaded
                // before Remove is called.
                helper.openedfile = args[1];
                // An id that fails to parse falls through to usage; an id that was not loaded
                // returns 1 here, before helper.Dispose is reached.
                if (!helper.Records.ContainsKey(id))
                {
                    Console.WriteLine(args[1] + " 中没有卡片 " + id);
                    return 1;
                }
                helper.Remove(helper.Records[id]);
                Console.WriteLine("已从 " + args[1] + " 删除卡片 " + id);
            }
            else
            {
                Console.WriteLine("用法: example.exe [merge TARGET SOURCE... | tokens TARGET SOURCE... | remove CDB ID]");
                return 1;
            }
            helper.Dispose();
            return 0;
        }

        //主窗口：菜单打开小游戏，切换深色菜单
        static void ShowMainForm()
        {
            var form = new Form { Text = "cardvisa", Size = new Size(1000, 700) };
            var table = new MqxsColorTable();
            var menu = new MenuStrip { Renderer = new ToolStripProfessionalRenderer(table) };
            var tools = new ToolStripMenuItem("工具");
            tools.DropDownItems.Add("抓住大猩猩", null, (obj, e) =>
            {
                // The using block disposes the game window once the modal dialog closes, and
                // passing form makes the main window its owner.
                using (var game = new LittleGame())
                    game.ShowDialog(form);
            });
            var dark = new ToolStripMenuItem("深色模式") { CheckOnClick = true };
            dark.CheckedChanged += (obj, e) =>
            {
                // The renderer reads the shared table when painting, so both the bar and the
                // drop-down are invalidated to repaint in the new colours.
                table.IsDarkMode = dark.Checked;
                menu.Invalidate();
                tools.DropDown.Invalidate();
            };
            tools.DropDownItems.Add(dark);
            menu.Items.Add(tools);
            form.Controls.Add(menu);
            form.MainMenuStrip = menu;
            Application.Run(form);
        }
    }
}
