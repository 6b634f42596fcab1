/*
 * Holds one loaded card: its id, the modified time of the file it came from, its data row and its
 * text row.
 */
using System;

namespace cardvisa
{
    /// <summary>
    /// 卡片指令-记录一张卡的数据与来源
    /// </summary>
    public class sqldata
    {
        /// <summary>
        /// code is passed in as uint but stored in a long property, so only the setter can assign
        /// ids outside the uint range.
        /// </summary>
        public sqldata(uint code, DateTime time, texts cmdt, datas cmdd, bool packDIY)
        {
            this.code = code;
            this.time = time;
            this.cmdt = cmdt;
            this.cmdd = cmdd;
            this.packDIY = packDIY;
        }

        /// <summary>
        /// 卡片id
        /// </summary>
        public long code { get; set; }

        /// <summary>
        /// 来源文件的修改时间
        /// </summary>
        public DateTime time { get; set; }

        /// <summary>
        /// 卡片数据
        /// </summary>
        public datas cmdd { get; set; }

        /// <summary>
        /// 卡片文本
        /// </summary>
        public texts cmdt { get; set; }

        public bool packDIY { get; set; }
    }
}
