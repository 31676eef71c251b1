/*
 * DbLoop holds an ordered list of DbLine elements that form one loop, and can deep-copy itself and
 * round-trip through a binary stream. DataSave writes the layout that the BinaryReader constructor
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShxReader;
using SharpDX;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
namespace GuiDB
{
    /// <summary>
    /// 循环
    /// </summary>
    [Serializable]
    public class DbLoop : Db
    {
        /// <summary>
        /// 元素信息
        /// </summary>
        public List<DbLine> Lines = new List<DbLine>();
        /// <summary>
        /// 1.构造函数
        /// </summary>
        public DbLoop()
        {
        }
        //1.构造函数
        public DbLoop(List<DbLine> lines)
        {
            Lines.AddRange(lines);
        }
        /// <summary>
        /// 1.构造函数
        /// </summary>
        /// <param name="binaryReader"></param>
        public DbLoop(BinaryReader binaryReader)
        {
            // The leading int is a format flag. Only 0 is understood; any other value leaves Lines
            // empty and reads nothing further.
            int flag = binaryReader.ReadInt32();
            if (flag == 0)
            {
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Each DbLine constructor consumes its own bytes, so the loop count has to
                    // match exactly what DataSave wrote.
                    Lines.Add(new DbLine(binaryReader));
                }
            }
        }

        /// <summary>
        /// 20.当前对象的Copy
        /// </summary>
        /// <returns></returns>
        public DbLoop EleCopy()
        {
            DbLoop loopRes = new DbLoop();
            foreach (DbLine line in Lines)
            {
                // Each line is copied through DbLine.EleCopy, so the new loop's list does not
                // share its DbLine objects with this one.
                loopRes.Lines.Add(line.EleCopy());
            }

            return loopRes;
        }
        /// <summary>
        /// 21.DbLoop存储
        /// </summary>
        /// <param name="binaryWriter"></param>
        public void DataSave(BinaryWriter binaryWriter)
        {
            //版本
            binaryWriter.Write(0);
            // This has to mirror the reader: flag 0, then the count, then each line's own data.
            binaryWriter.Write(Lines.Count);
            foreach (DbLine line in Lines)
            {
                line.DataSave(binaryWriter);
            }
        }
    }
}
