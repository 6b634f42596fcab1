/*
 * A small click-target game form: a picture jumps to a random spot after each click, and each
 * click scores by how close it lands to the picture's centre and how soon it follows the previous
 * click. Quick successive clicks build a combo, and past 10 combos a second picture and a rotating
 * message appear. The click handler updates `score`, `shoot` and `combo`, then calls `GamePlay` to
 * move the target and refresh the labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace cardvisa
{
    //小游戏
    public class LittleGame : Form
    {
        PictureBox pb = new PictureBox();
        PictureBox foxpb = new PictureBox();
        Label lb = new Label();
        Label lb2 = new Label();
        /// <summary>
        /// The score starts at 100, so the average shown by `GamePlay` includes this starting
        /// amount.
        /// </summary>
        int score = 100;
        int shoot = 0;
        int combo = 0;
        /// <summary>
        /// The minimum value makes the first click's gap huge, so that click always resets the
        /// combo and takes the full 60-point time penalty.
        /// </summary>
        DateTime LastClickTime = DateTime.MinValue;

        public LittleGame()
        {
            Text = "抓住大猩猩";
            Size = new Size(800, 500);
            StartPosition = FormStartPosition.CenterParent;
            lb.Size = new Size(600, 25);
            lb.Location = new Point(0, Height - 60);
            lb.Font = new Font("宋体", 12);
            lb.Text = "得分：" + score + "分";
            pb.Size = new Size(100, 100);
            pb.SizeMode = PictureBoxSizeMode.Zoom;
            pb.BackColor = Color.Transparent;
            pb.Image = Image.FromFile(Application.StartupPath + "/res/3通过.png");
            pb.Click += (obj, e) =>
            {
                // Time since the previous click is counted in 50 ms steps. Passing 20 steps (1 s)
                // breaks the combo, and the time penalty equals the step count, capped at 60
                // beyond 30 steps.
                TimeSpan span = new TimeSpan(DateTime.Now.Ticks - LastClickTime.Ticks);
                LastClickTime = DateTime.Now;
                int timepass = (int)Math.Floor(span.TotalMilliseconds / 50);
                MouseEventArgs me = e as MouseEventArgs;
                // Coordinates are relative to the 100×100 picture, so (50, 50) is its centre.
                // Example: a click at (60, 70), 400 ms after the last one, gives offsets 2 and 4
                // and 8 steps, so it scores 100 − 4 − 16 − 8 = 72 before any combo bonus.
                int offsetX = Math.Abs(me.X - 50) / 5;
                int offsetY = Math.Abs(me.Y - 50) / 5;
                combo = timepass > 20 ? 0 : combo + 1;
                // Each combo threshold passed (10, 30, 60, 100) adds 10 points, up to +40. A
                // negative total adds nothing, so the score never drops.
                int addscore = 100 - offsetX * offsetX - offsetY * offsetY - (timepass > 30 ? 60 : timepass) + (combo > 10 ? 10 : 0) + (combo > 30 ? 10 : 0) + (combo > 60 ? 10 : 0) + (combo > 100 ? 10 : 0);
                score += addscore > 0 ? addscore : 0;
                shoot++;
                GamePlay();
            };
            lb2.Size = new Size(600, 25);
            lb2.Location = new Point(Width - 200, Height - 170);
            lb2.Font = new Font("宋体", 14);
            lb2.Text = "好厉害！要加油哦！";
            lb2.Visible = false;
            foxpb.Size = new Size(100, 100);
            foxpb.SizeMode = PictureBoxSizeMode.Zoom;
            foxpb.BackColor = Color.Transparent;
            foxpb.Image = Image.FromFile(Application.StartupPath + "/res/hakunewakuwaku.png");
            foxpb.Location = new Point(Width - 120, Height - 150);
            foxpb.Visible = false;
            Controls.Add(pb);
            Controls.Add(lb);
            Controls.Add(lb2);
            Controls.Add(foxpb);
        }

        public void GamePlay()
        {
            Random rd = new Random();
            // The target moves on a 10-pixel grid, with x from 0 to 690 and y from 0 to 370.
            pb.Location = new Point(rd.Next(0, 70) * 10, rd.Next(0, 38) * 10);
            // Integer division truncates the average. The combo count is shown only above 10
            // combos, the same threshold that reveals the extra picture and message.
            lb.Text = "得分：" + score + "分/平均：" + score / shoot + "分" + (combo > 10 ? "连击：" + combo + "combos" : "");
            if (combo > 10)
            {
                foxpb.Visible = true;
                lb2.Visible = true;
                List<string> strList = new List<string>
                {
                    "好厉害！要加油哦！",
                    "得分越来越高了呢。",
                    "还能坚持的住吗？",
                    "白音还在看着哦？",
                    "目标是多少连击呢？",
                    "现在是" + combo + "连击",
                    "不断磨砺自己吧！",
                    "要好好瞄准哦？",
                    "反应太慢会断连的。",
                    "重要的可是气势哦！",
                    "不足的部分用勇气！",
                    "我也是加把劲骑士！",
                    "只要不停下鼠标……",
                    "化作闪耀的道路吧！",
                    "还不能停下来哦？",
                    "不，不要，不要停……",
                    "不会出现的哦？"
                };
                lb2.Text = strList[rd.Next(0, 15)];
            }
            else
            {
                foxpb.Visible = false;
                lb2.Visible = false;
            }
        }
    }
}
