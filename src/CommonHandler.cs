/*
 * Opens or creates a SQLite file and makes sure the datas and texts tables of a ygopro card
 * database exist.
 */
using System.Data.SQLite;

namespace cardvisa
{
    public static class CommonHandler
    {
        /// <summary>
        /// 创建ygopro卡片数据库，已有的表和数据保留
        /// </summary>
        /// <param name="path">数据库文件地址</param>
        public static void CreateCDBFiles(string path)
        {
            using (var cn = new SQLiteConnection("Data Source=" + path))
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    // Both statements run as one command. Because of IF NOT EXISTS, running this
                    // on a database that already has rows changes nothing, and both tables key on
                    // id, which pairs a data row with its text row.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS datas(id integer primary key,ot integer,alias integer,setcode integer,type integer,atk integer,def integer,level integer,race integer,attribute integer,category integer);" +
                        "CREATE TABLE IF NOT EXISTS texts(id integer primary key,name text,desc text,str1 text,str2 text,str3 text,str4 text,str5 text,str6 text,str7 text,str8 text,str9 text,str10 text,str11 text,str12 text,str13 text,str14 text,str15 text,str16 text);";
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
