/*
 * Gathers card rows from SQLite card databases into an in-memory set of records keyed by card id,
 * then writes chosen records into a target database. `AddFromCDB` reads each source file through
 * `SqliteDataContext`, pairing each `datas` row with its `texts` row. A newer file's version of a
 * card replaces an older one. `Add` files each id into `cardlist` or `cardlistex`, with the record
 * itself in `Records`. `Execute` later picks one of those lists, sorts it, and has `EXEMission`
 * copy the matching records into the target's `datas` and `texts` tables. `Remove` deletes a card
 * from the file named by `openedfile`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace cardvisa
{
    /// <summary>
    /// 卡片数据-ygopro版
    /// </summary>
    [Table(Name = "main.datas")]
    public class datas
    {
        /// <summary>
        /// The table and column attributes let LINQ to SQL map query results onto these properties.
        /// Some properties carry a different name from their column, for example `Availability`
        /// maps to `ot`.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true)]
        public uint id { get; set; }

        [Column(Name = "ot")]
        public long Availability { get; set; }

        [Column(Name = "alias")]
        public long alias { get; set; }

        [Column(Name = "setcode")]
        public long setcode { get; set; }

        [Column(Name = "type")]
        public long CardType { get; set; }

        [Column(Name = "atk")]
        public long Attack { get; set; }

        [Column(Name = "def")]
        public long Defense { get; set; }

        [Column(Name = "level")]
        public long level { get; set; }

        [Column(Name = "race")]
        public long Race { get; set; }

        [Column(Name = "attribute")]
        public long attribute { get; set; }

        [Column(Name = "category")]
        public long category { get; set; }

        /// <summary>
        /// 获取数据库插入数据库命令
        /// </summary>
        /// <returns>数据库插入数据库命令</returns>
        public string getInsertcmd()
        {
            // Values are concatenated in the table's column order. They go in unquoted because
            // every field is numeric. `INSERT OR REPLACE` overwrites any existing row with the
            // same id.
            return
                "INSERT OR REPLACE INTO datas VALUES (" +
                this.id + "," +
                this.Availability + "," +
                this.alias + "," +
                this.setcode + "," +
                this.CardType + "," +
                this.Attack + "," +
                this.Defense + "," +
                this.level + "," +
                this.Race + "," +
                this.attribute + "," +
                this.category + ");";
        }
    }

    /// <summary>
    /// 卡片文本-ygopro版
    /// </summary>
    [Table(Name = "main.texts")]
    public class texts
    {
        /// <summary>
        /// Here `id` is `long`, while `datas.id` is `uint`. `AddFromCDB` matches the two through
        /// the implicit widening from `uint` to `long`.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true)]
        public long id { get; set; }

        [Column(Name = "name", DbType = "text")]
        public string name { get; set; }

        [Column(Name = "desc", DbType = "text")]
        public string desc { get; set; }

        [Column(Name = "str1", DbType = "text")]
        public string Hint1 { get; set; }

        [Column(Name = "str2", DbType = "text")]
        public string Hint2 { get; set; }

        [Column(Name = "str3", DbType = "text")]
        public string Hint3 { get; set; }

        [Column(Name = "str4", DbType = "text")]
        public string Hint4 { get; set; }

        [Column(Name = "str5", DbType = "text")]
        public string Hint5 { get; set; }

        [Column(Name = "str6", DbType = "text")]
        public string Hint6 { get; set; }

        [Column(Name = "str7", DbType = "text")]
        public string Hint7 { get; set; }

        [Column(Name = "str8", DbType = "text")]
        public string Hint8 { get; set; }

        [Column(Name = "str9", DbType = "text")]
        public string Hint9 { get; set; }

        [Column(Name = "str10", DbType = "text")]
        public string Hint10 { get; set; }

        [Column(Name = "str11", DbType = "text")]
        public string Hint11 { get; set; }

        [Column(Name = "str12", DbType = "text")]
        public string Hint12 { get; set; }

        [Column(Name = "str13", DbType = "text")]
        public string Hint13 { get; set; }

        [Column(Name = "str14", DbType = "text")]
        public string Hint14 { get; set; }

        [Column(Name = "str15", DbType = "text")]
        public string Hint15 { get; set; }

        [Column(Name = "str16", DbType = "text")]
        public string Hint16 { get; set; }

        /// <summary>
        /// 获取数据库插入数据库命令
        /// </summary>
        /// <returns>数据库插入数据库命令</returns>
        public string getInsertcmd()
        {
            // Each text value is wrapped in single quotes, and every embedded quote is doubled,
            // which is how SQL escapes a quote inside a string literal. For example, `it's`
            // becomes `'it''s'`.
            return
                "INSERT OR REPLACE INTO texts VALUES (" +
                this.id + ",'" +
                this.name.Replace("'", "''") + "','" +
                this.desc.Replace("'", "''") + "','" +
                this.Hint1.Replace("'", "''") + "','" +
                this.Hint2.Replace("'", "''") + "','" +
                this.Hint3.Replace("'", "''") + "','" +
                this.Hint4.Replace("'", "''") + "','" +
                this.Hint5.Replace("'", "''") + "','" +
                this.Hint6.Replace("'", "''") + "','" +
                this.Hint7.Replace("'", "''") + "','" +
                this.Hint8.Replace("'", "''") + "','" +
                this.Hint9.Replace("'", "''") + "','" +
                this.Hint10.Replace("'", "''") + "','" +
                this.Hint11.Replace("'", "''") + "','" +
                this.Hint12.Replace("'", "''") + "','" +
                this.Hint13.Replace("'", "''") + "','" +
                this.Hint14.Replace("'", "''") + "','" +
                this.Hint15.Replace("'", "''") + "','" +
                this.Hint16.Replace("'", "''") + "');";
        }
    }

    /// <summary>
    /// Maps only the id and type columns of the same `main.datas` table, so a query can read those
    /// two fields without loading full card rows. `SqliteDataContext.Idrows` exposes it.
    /// </summary>
    [Table(Name = "main.datas")]
    public class CardIdRow
    {
        [Column(Name = "id", IsPrimaryKey = true)]
        public long id { get; set; }

        [Column(Name = "type")]
        public long CardType { get; set; }
    }

    /// <summary>
    /// 数据库
    /// </summary>
    public class CDBTableHelper
    {
        /// <summary>
        /// 清空管理器
        /// </summary>
        public void Dispose()
        {
            // Resets the helper for reuse by clearing the loaded file name, both id lists and all
            // records. It releases no database resources.
            openedfile = "";
            cardlist.Clear();
            cardlistex.Clear();
            Records.Clear();
        }

        /// <summary>
        /// A true `flag` files the id under `cardlist`, and false files it under `cardlistex`; the
        /// same `Records` dictionary serves both lists. `Dictionary.Add` throws on an id that is
        /// already present, so callers check `Records.ContainsKey` first, as `AddFromCDB` does.
        /// </summary>
        public void Add(sqldata sqd, bool flag = true)
        {
            if (flag)
            {
                cardlist.Add(sqd.code); 
            }
            else
            {
                cardlistex.Add(sqd.code);
            }
            Records.Add(sqd.code, sqd);
        }

        /// <summary>
        /// 从数据库添加ID
        /// </summary>
        public void AddFromCDB(string path)
        {
            //存储cdb列表
            FileInfo fileInfo = new FileInfo(path);
            // The full path keeps the data source independent of the current working directory.
            string cn = "Data Source=" + fileInfo.FullName + ";";
            var sqc = new SqliteDataContext(cn);
            // Both tables are read completely into memory before the loop, so each card's text
            // lookup is a dictionary hit and needs no extra query.
            List<datas> datasList = sqc.Datarows.ToList();
            var textsById = sqc.Textrows.ToDictionary(t => t.id); //文本按id配对,没有文本的卡不取
            for (int i = 0; i < datasList.Count; i++)
            {
                var card = datasList[i];
                // A card with a data row but no text row is skipped entirely and never enters
                // `Records`.
                if (!textsById.TryGetValue(card.id, out texts cardText))
                    continue;
                uint id = card.id;
                var legaltype = new CardTypeInfo(card.CardType).IsLegalType(); //检查是否为非TOKEN,SKILL卡
                if (Records.ContainsKey(id))
                {
                    // The comparison is strict, so a file with the same timestamp keeps the copy
                    // loaded first. For example, if file A is older than file B and both hold id
                    // 100, B's rows win whichever file is loaded first.
                    if (fileInfo.LastWriteTime > Records[id].time)//源文件的修改时间大于已有文件的时间可以覆盖,
                    {
                        Records[id].time = fileInfo.LastWriteTime;
                        Records[id].cmdd = card;
                        Records[id].cmdt = cardText;
                    }
                }
                else
                {
                    // The card type decides the list: `IsLegalType()` true sends the id to
                    // `cardlist`, false to `cardlistex`. The file time is stored so later loads
                    // can compare against it.
                    Add(new sqldata(id, fileInfo.LastWriteTime, cardText, card, packDIY), legaltype);
                }
            }
            sqc.Dispose();
        }

        /// <summary>
        /// Finds the property whose `Column` attribute names the given column, so `ot` resolves to
        /// `Availability`. Otherwise it falls back to a property with exactly that name, which is
        /// null when none exists.
        /// </summary>
        private static PropertyInfo GetColumnProperty(Type type, string column)
        {
            foreach (PropertyInfo property in type.GetProperties())
            {
                var attr = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute));
                if (attr != null && attr.Name == column)
                    return property;
            }
            return type.GetProperty(column);
        }

        public void EXEMission(SQLiteConnection cn, string tbn, List<string> lst, bool flag = true)
        {
            SQLiteTransaction tx = cn.BeginTransaction();
            // Selects exactly the listed columns in list order. Because of this, index `i` of each
            // new row lines up with `lst[i]` below, and `row[0]` is the id.
            string sqlStatement = "select " + lst.Aggregate("", (c, s) => c + s + ",").TrimEnd(',') + " from " + tbn;
            SQLiteDataAdapter da = new SQLiteDataAdapter(sqlStatement, cn);
            SQLiteCommandBuilder build = new SQLiteCommandBuilder(da);
            da.UpdateCommand = build.GetUpdateCommand();
            DataSet ds = new DataSet();
            //添加原始列
            da.FillSchema(ds, SchemaType.Source, "Temp");
            da.Fill(ds, "Temp");
            DataTable tb = ds.Tables["Temp"];
            // The list chosen here must match the one `Execute` sorted, so rows are added in
            // ascending id order.
            foreach (long code in flag ? cardlist : cardlistex)
            {
                var record = Records[code];
                //设定新行
                DataRow row = tb.NewRow();
                // For the `datas` table the record's `cmdd` object is read; for any other table
                // name its `cmdt` object is read. Those objects' mapped properties then supply
                // each column value.
                var cardRow = record.GetType().GetProperty(tbn == "datas" ? "cmdd" : "cmdt").GetValue(record, null);//使用反射拿到属性
                for (int i = 0; i < lst.Count; i++)
                    row[i] = GetColumnProperty(cardRow.GetType(), lst[i]).GetValue(cardRow, null);
                // An id already in the target table, or already added in this pass, is left alone,
                // so existing rows in the target file are never overwritten.
                if (!tb.Rows.Contains(row[0]))
                    tb.Rows.Add(row);
            }
            // Sends only the newly added rows to the database, with the command builder supplying
            // the insert. The commit afterwards ends the transaction begun at the top.
            da.Update(tb);
            tx.Commit();
            ds.AcceptChanges();
            da.Dispose();
            ds.Clear();
        }

        /// <summary>
        /// 数据库操作
        /// </summary>
        /// <param name="targetfile">数据库文件地址</param>
        public void Execute(string targetfile, bool flag = true)
        {
            // These column lists must follow the order and names of the `Column` attributes on
            // `datas` and `texts`, because `EXEMission` resolves each name through those
            // attributes.
            List<string> datasColumns = new List<string>() { "id", "ot", "alias", "setcode", "type", "atk", "def", "level", "race", "attribute", "category" };
            List<string> textsColumns = new List<string>() { "id", "name", "desc", "str1", "str2", "str3", "str4", "str5", "str6", "str7", "str8", "str9", "str10", "str11", "str12", "str13", "str14", "str15", "str16" };
            if (flag)
            {
                cardlist.Sort();
            }
            else
            {
                cardlistex.Sort();
            }
            //创建数据库连接
            CommonHandler.CreateCDBFiles(targetfile);
            var cn = new SQLiteConnection("Data Source=" + targetfile);
            cn.Open();
            EXEMission(cn, "datas", datasColumns, flag);
            EXEMission(cn, "texts", textsColumns, flag);
            cn.Close();
            cn.Dispose();
        }

        /// <summary>
        /// 从指令集删除一个指令
        /// </summary>
        /// <param name="sqd">指令</param>
        public void Remove(sqldata sqd)
        {
            // Besides updating the lists, this deletes the card's rows from `openedfile` right
            // away, so `openedfile` must name a database before this is called.
            cardlist.Remove(sqd.code);
            cardlistex.Add(sqd.code);
            var sqc = new SqliteDataContext("Data Source=" + openedfile + ";");
            sqc.ExecuteCommand("delete from datas where id=" + sqd.code);
            sqc.ExecuteCommand("delete from texts where id=" + sqd.code);
            sqc.Dispose();
        }

        /// <summary>
        /// Holds the path that `Remove` deletes from; it is empty until the caller sets it.
        /// </summary>
        public string openedfile = "";
        public List<long> cardlist = new List<long>();
        public List<long> cardlistex = new List<long>();
        /// <summary>
        /// Passed into every `sqldata` that `AddFromCDB` creates.
        /// </summary>
        public bool packDIY { get; set; } = true;
        /// <summary>
        /// 卡片指令集{卡片id：指令}
        /// </summary>
        public Dictionary<long, sqldata> Records = new Dictionary<long, sqldata>();
    }
}
