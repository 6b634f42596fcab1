/*
 * Tests CDBTableHelper against real SQLite files built in a new temporary folder for each test
 * instance; Dispose deletes that folder. Cdb builds a database using CreateCDBFiles and the insert
 * commands from getInsertcmd. Names reads a database back as "id:name" strings after checking that
 * Idrows and texts hold the same ids in the same order.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace cardvisa.Tests
{
    public class CDBTableHelperTest : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "cardvisa-" + Guid.NewGuid());

        public CDBTableHelperTest() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Every string property that is still null is set to an empty string, while id and name
        /// keep the given values.
        /// </summary>
        static texts Text(long id, string name)
        {
            var t = new texts { id = id, name = name };
            foreach (var p in typeof(texts).GetProperties().Where(p => p.PropertyType == typeof(string)))
                p.SetValue(t, p.GetValue(t) ?? "");
            return t;
        }

        //用 CreateCDBFiles 和 getInsertcmd 造一个卡片数据库
        string Cdb(string name, string cardname, params long[] idtypes)
        {
            string path = Path.Combine(dir, name);
            CommonHandler.CreateCDBFiles(path);
            var sqc = new SqliteDataContext("Data Source=" + path);
            // idtypes is read in pairs of id then type; an odd count makes idtypes[i + 1] index
            // past the end and throw.
            for (int i = 0; i < idtypes.Length; i += 2)
            {
                sqc.ExecuteCommand(new datas { id = (uint)idtypes[i], CardType = idtypes[i + 1], Attack = 1800 }.getInsertcmd());
                sqc.ExecuteCommand(Text(idtypes[i], cardname).getInsertcmd());
            }
            sqc.Dispose();
            return path;
        }

        static string[] Names(string path)
        {
            var sqc = new SqliteDataContext("Data Source=" + path);
            var ids = sqc.Idrows.Select(r => r.id).ToList();
            var names = sqc.Textrows.ToList().Select(t => t.id + ":" + t.name).ToArray();
            sqc.Dispose();
            Assert.Equal(ids, names.Select(n => long.Parse(n.Split(':')[0])));
            return names;
        }

        [Fact]
        public void MergeWritesLegalCardsAndTokensApart()
        {
            var h = new CDBTableHelper();
            // File a holds card 100 and token 200, whose type has the 0x4000 bit; file b adds
            // spell 300.
            h.AddFromCDB(Cdb("a.cdb", "a", 100, 0x11, 200, 0x4011));
            h.AddFromCDB(Cdb("b.cdb", "b", 300, 0x2));
            //没有文本的卡400不取,文本按id配对
            string c = Cdb("c.cdb", "c", 500, 0x11);
            var sqc = new SqliteDataContext("Data Source=" + c);
            sqc.ExecuteCommand(new datas { id = 400, CardType = 0x11 }.getInsertcmd());
            sqc.Dispose();
            h.AddFromCDB(c);
            string target = Path.Combine(dir, "target.cdb");
            // The default Execute writes only the cards without the token or skill bit, in the
            // order 100, 300, 500; token 200 and text-less card 400 are left out.
            h.Execute(target);
            Assert.Equal(new[] { "100:a", "300:b", "500:c" }, Names(target));
            string tokens = Path.Combine(dir, "tokens.cdb");
            // Passing false writes the token and skill cards instead, which here is only 200.
            h.Execute(tokens, false);
            Assert.Equal(new[] { "200:a" }, Names(tokens));
            //已有的卡保持原样
            string old = Cdb("old.cdb", "old", 100, 0x11);
            // Card 100 from file a does not overwrite the row named "old", while cards 300 and 500
            // are added.
            h.Execute(old);
            Assert.Equal(new[] { "100:old", "300:b", "500:c" }, Names(old));
            h.Dispose();
            // Dispose empties both Records and cardlist.
            Assert.Empty(h.Records);
            Assert.Empty(h.cardlist);
        }

        [Fact]
        public void NewerFileReplacesCards()
        {
            string a = Cdb("a.cdb", "a", 100, 0x11, 200, 0x4011);
            string b = Cdb("b.cdb", "b", 100, 0x11, 200, 0x4011);
            // File b is newer than file a, so loading a again after b must not bring back a's
            // cards.
            File.SetLastWriteTime(a, new DateTime(2020, 1, 1));
            File.SetLastWriteTime(b, new DateTime(2021, 1, 1));
            var h = new CDBTableHelper();
            h.AddFromCDB(a);
            h.AddFromCDB(b);
            h.AddFromCDB(a);
            Assert.Equal("b", h.Records[100].cmdt.name);
            Assert.Equal("b", h.Records[200].cmdt.name);
            Assert.Equal(new DateTime(2021, 1, 1), h.Records[200].time);
            // Each id is listed once despite three loads; legal card 100 goes to cardlist and
            // token 200 to cardlistex.
            Assert.Equal(new long[] { 100 }, h.cardlist);
            Assert.Equal(new long[] { 200 }, h.cardlistex);
        }

        [Fact]
        public void RemoveDeletesRowsAndMovesId()
        {
            var h = new CDBTableHelper();
            string path = Cdb("a.cdb", "a", 100, 0x11, 300, 0x2);
            h.AddFromCDB(path);
            h.openedfile = path;
            // Remove deletes card 100's rows from the file named by openedfile and moves its id
            // from cardlist to cardlistex.
            h.Remove(h.Records[100]);
            Assert.Equal(new[] { "300:a" }, Names(path));
            Assert.Equal(new long[] { 300 }, h.cardlist);
            Assert.Equal(new long[] { 100 }, h.cardlistex);
        }

        [Fact]
        public void InsertCommandsKeepApostrophes()
        {
            // With no id pairs passed, only the empty tables are created.
            string path = Cdb("a.cdb", "a");
            var text = Text(100, "Gorilla's Kong");
            text.desc = "It's 'wild'";
            var sqc = new SqliteDataContext("Data Source=" + path);
            sqc.ExecuteCommand(new datas { id = 100, CardType = 0x21, Attack = 1800 }.getInsertcmd());
            sqc.ExecuteCommand(text.getInsertcmd());
            var card = sqc.Datarows.Single();
            var read = sqc.Textrows.Single();
            sqc.Dispose();
            Assert.Equal(new long[] { 100, 0x21, 1800 }, new[] { card.id, card.CardType, card.Attack });
            // Apostrophes in name and desc must come back unchanged after passing through the
            // generated insert SQL.
            Assert.Equal(new[] { "Gorilla's Kong", "It's 'wild'" }, new[] { read.name, read.desc });
        }
    }
}
