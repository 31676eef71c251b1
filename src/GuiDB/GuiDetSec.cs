/*
 * Holds a detail cross-section: a name, a type string, upper and lower break-point lists and
 * outline Lines. Its save format writes version 0 and its own UniqueId directly, with no type name
 * and no shared element data, so it reads back only through its own DataLoad. IfSame compares two
 * sections field by field and point by point in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 大样截面（节点库）：截面坐标中X为距大样基线的偏移，Y为高度
    /// ptsU为上平面各折点，ptsD为下平面各折点，Lines为截面轮廓线
    /// 保存在项目文件（GuiProject.GDetSecs）和大样GuiDetail中，不写类型名
    /// </summary>
    [Serializable]
    public class GuiDetSec : DbElement
    {
        public string Name = "xxxx";
        public string _detSecType = "xxxx";
        public List<DbPt> ptsU = new List<DbPt>();
        public List<DbPt> ptsD = new List<DbPt>();

        public GuiDetSec()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(UniqueId);
            binaryWriter.Write(Name);
            binaryWriter.Write(_detSecType);
            binaryWriter.Write(ptsU.Count);
            foreach (DbPt pt in ptsU) pt.DataSave(binaryWriter);
            binaryWriter.Write(ptsD.Count);
            foreach (DbPt pt in ptsD) pt.DataSave(binaryWriter);
            binaryWriter.Write(Lines.Count);
            foreach (DbLine line in Lines) line.DataSave(binaryWriter);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // Points and lines are appended without clearing, so DataLoad expects a fresh
            // instance; the UniqueId made by the constructor is replaced by the saved one.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                UniqueId = binaryReader.ReadString();
                Name = binaryReader.ReadString();
                _detSecType = binaryReader.ReadString();
                int num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++) ptsU.Add(new DbPt(binaryReader));
                num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++) ptsD.Add(new DbPt(binaryReader));
                num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++) Lines.Add(new DbLine(binaryReader));
            }
        }

        /// <summary>
        /// 名称、类型及截面形状都相同
        /// </summary>
        public bool IfSame(GuiDetSec sec)
        {
            // Counts are checked first so that the index loops below never run past the shorter
            // list. The same points in a different order count as different.
            if (Name != sec.Name || _detSecType != sec._detSecType || ptsU.Count != sec.ptsU.Count
                || ptsD.Count != sec.ptsD.Count || Lines.Count != sec.Lines.Count)
                return false;
            for (int i = 0; i < ptsU.Count; i++)
                if (!GMath.IfOverlap(ptsU[i], sec.ptsU[i])) return false;
            for (int i = 0; i < ptsD.Count; i++)
                if (!GMath.IfOverlap(ptsD[i], sec.ptsD[i])) return false;
            // Each line must match at its start, end and middle, so two lines with equal ends but
            // different middle points differ.
            for (int i = 0; i < Lines.Count; i++)
                if (!GMath.IfOverlap(Lines[i].ptSt, sec.Lines[i].ptSt) || !GMath.IfOverlap(Lines[i].ptEnd, sec.Lines[i].ptEnd)
                    || !GMath.IfOverlap(Lines[i].ptMid, sec.Lines[i].ptMid))
                    return false;
            return true;
        }
    }
}
