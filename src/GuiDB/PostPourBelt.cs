/*
 * Builds a post-pour strip as a closed outline around a centerline polyline. Activate offsets each
 * centerline segment to both sides by half the width and joins neighbouring offset lines at their
 * crossings. It then closes the two sides into one ring, used for the hatch, the outline lines and
 * the area. The ring is also kept in AllPts, which DataSave writes as nested counted point lists
 * and DataLoad restores.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

using CyvaZa;
using SyteNix;

namespace GuiDB
{
    //后浇带：ConPts为后浇带中线折线的各点，沿中线两侧各偏移width/2
    //GFunc.PostBelt/PostBelt1按楼板切分后填写Lines、AllPts、Hatchs
    [Serializable]
    public class PostPourBelt : DbElement
    {
        //名称（同名的后浇带相互连接）
        string name = "后浇带";
        /// <summary>
        /// These attributes set how the property shows in a property grid; the property only wraps
        /// the name field.
        /// </summary>
        [Category("后浇带参数")]
        [DisplayName("后浇带名称:")]
        [Description("后浇带名称")]
        [ReadOnly(false)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        //宽度，单位mm
        public int width = 800;

        //各段后浇带的轮廓点（用于填充及与其他后浇带的搭接判断）
        public List<List<DbPt>> AllPts = new List<List<DbPt>>();

        public PostPourBelt()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(name);
            binaryWriter.Write(width);
            binaryWriter.Write(AllPts.Count);
            foreach (List<DbPt> pts in AllPts)
            {
                binaryWriter.Write(pts.Count);
                foreach (DbPt pt in pts)
                {
                    pt.DataSave(binaryWriter);
                }
            }
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                name = binaryReader.ReadString();
                width = binaryReader.ReadInt32();
                // Cleared before reading, so loaded outlines replace any current ones.
                AllPts.Clear();
                int n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    List<DbPt> pts = new List<DbPt>();
                    int m = binaryReader.ReadInt32();
                    for (int j = 0; j < m; j++)
                    {
                        pts.Add(new DbPt(binaryReader));
                    }
                    AllPts.Add(pts);
                }
            }
        }

        //未被楼板切分时的整条后浇带：中线两侧偏移后围成一个轮廓
        public override void Activate()
        {
            Lines.Clear();
            Hatchs.Clear();
            AllPts.Clear();
            // With fewer than two points there is no segment; geometry is cleared, but EleArea
            // keeps its previous value.
            if (ConPts.Count < 2)
            {
                return;
            }
            List<DbLine> plusLine = new List<DbLine>();
            List<DbLine> minusLine = new List<DbLine>();
            for (int i = 0; i < ConPts.Count - 1; i++)
            {
                DbLine axis = new DbLine(ConPts[i], ConPts[i + 1], 9);
                plusLine.Add(GMath.LineOffset(axis, true, width / 2));
                minusLine.Add(GMath.LineOffset(axis, false, width / 2));
            }
            List<DbPt> pts1 = new List<DbPt>();
            List<DbPt> pts2 = new List<DbPt>();
            pts1.Add(plusLine[0].ptSt);
            pts2.Add(minusLine[0].ptSt);
            // Each inner vertex is where consecutive offset lines cross; when LineCrossPt returns
            // null, the next segment's start is used instead.
            for (int i = 1; i < plusLine.Count; i++)
            {
                DbPt dp1 = GMath.LineCrossPt(plusLine[i - 1], plusLine[i]);
                DbPt dp2 = GMath.LineCrossPt(minusLine[i - 1], minusLine[i]);
                pts1.Add(dp1 ?? plusLine[i].ptSt);
                pts2.Add(dp2 ?? minusLine[i].ptSt);
            }
            pts1.Add(plusLine[plusLine.Count - 1].ptEnd);
            pts2.Add(minusLine[minusLine.Count - 1].ptEnd);
            // The minus side is reversed so the ring runs out along one side and back along the
            // other; a two-point centerline gives plus start, plus end, minus end, minus start.
            pts2.Reverse();
            pts1.AddRange(pts2);

            AllPts.Add(pts1);
            Hatchs.Add(new DbHatch(pts1, 1, 100));
            for (int i = 0; i < pts1.Count; i++)
            {
                // The modulo index closes the outline with an edge from the last ring point back
                // to the first.
                DbLine line = new DbLine(pts1[i], pts1[(i + 1) % pts1.Count], 65);
                line.GetPIndex();
                Lines.Add(line);
            }
            EleArea = GFunc.CalExactEleArea(pts1);
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = Name;
            str2 = "后浇带";
        }
    }
}
