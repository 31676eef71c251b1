/*
 * Maps natural floors to standard floors and answers height and level queries by finding records
 * in naturalFlInfos by floor number. Lookups return -1 or 0 when the floor is missing. DataSave
 * and DataLoad write and read each record field by field in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 自然层管理：每个自然层对应一个标准层，多个自然层可以共用一个标准层
    /// 自然层号从1开始，与GuiProject.GNatuViews的顺序一致
    /// </summary>
    [Serializable]
    public class NaturalFlManage
    {
        public List<NaturalFlInfo> naturalFlInfos = new List<NaturalFlInfo>();

        /// <summary>
        /// Linear search returning the first match, so with duplicate FlNum values later records
        /// are never found.
        /// </summary>
        NaturalFlInfo GetInfo(int flNum)
        {
            foreach (NaturalFlInfo info in naturalFlInfos)
            {
                if (info.FlNum == flNum) return info;
            }
            return null;
        }

        /// <summary>
        /// 自然层的楼层标高（层顶）：层底标高+层高，无此层返回-1
        /// </summary>
        public int GetNaturalLev(int flNum)
        {
            NaturalFlInfo info = GetInfo(flNum);
            // The top level is bottom plus height, e.g. FlBotLev 3000 and FlHeight 3300 give 6300.
            return info == null ? -1 : info.FlBotLev + info.FlHeight;
        }

        /// <summary>
        /// 自然层的层高，无此层返回-1
        /// </summary>
        public int GetNaturalHeight(int flNum)
        {
            NaturalFlInfo info = GetInfo(flNum);
            return info == null ? -1 : info.FlHeight;
        }

        /// <summary>
        /// 与某标准层对应的所有自然层号
        /// </summary>
        public List<int> GetSameStanList(int stNum)
        {
            List<int> flNums = new List<int>();
            foreach (NaturalFlInfo info in naturalFlInfos)
            {
                if (info.StNum == stNum) flNums.Add(info.FlNum);
            }
            return flNums;
        }

        /// <summary>
        /// 自然层对应的标准层号，无此层返回0
        /// </summary>
        public int GetStanNum(int flNum)
        {
            NaturalFlInfo info = GetInfo(flNum);
            return info == null ? 0 : info.StNum;
        }

        /// <summary>
        /// 普通视图所在楼层对应的标准层号（与之同楼层的标准层视图的编号），找不到返回0
        /// </summary>
        public int GetViewStanNum(GuiView view, GuiProject project)
        {
            // Does not use naturalFlInfos; returns the VNum of the first standard view in
            // project.GStanViews with the same FloorUid.
            foreach (GuiView stanView in project.GStanViews)
            {
                if (stanView.FloorUid == view.FloorUid) return stanView.VNum;
            }
            return 0;
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(naturalFlInfos.Count);
            foreach (NaturalFlInfo info in naturalFlInfos)
            {
                binaryWriter.Write(info.FlNum);
                binaryWriter.Write(info.StNum);
                binaryWriter.Write(info.viewName);
                binaryWriter.Write(info.FlHeight);
                binaryWriter.Write(info.FlBotLev);
            }
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                int num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    // C# evaluates arguments left to right, so the two ints and the string are
                    // read in the FlNum, StNum, viewName order that DataSave wrote.
                    NaturalFlInfo info = new NaturalFlInfo(binaryReader.ReadInt32(), binaryReader.ReadInt32(), binaryReader.ReadString());
                    info.FlHeight = binaryReader.ReadInt32();
                    info.FlBotLev = binaryReader.ReadInt32();
                    // Records are appended without clearing the list first.
                    naturalFlInfos.Add(info);
                }
            }
        }
    }
}
