/*
 * Builds a break-line symbol from two control points: Activate turns ConPts[0] and ConPts[1] into
 * five connected segments that run past both ends and zigzag at the midpoint, then derives the hit
 * area from them. The BackDbEle_s, _r and _m methods never change this element; each builds a new
 * one from transformed points and calls Activate on it. DataSave and DataLoad must stay in step:
 * type name, version 0, then the base data.
 */
using System;
using System.IO;

namespace GuiDB
{
    //---折断线---//
    [Serializable]
    public class GuiBreakLine : DbElement
    {

        public GuiBreakLine()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        public GuiBreakLine(DbPt pt1,DbPt pt2)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt1);
            ConPts.Add(pt2);
        }

        /// <summary>
        /// Writes the type name, version 0 and the base data, in that order; this class adds no
        /// fields of its own.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());  //数据类型字符串
            binaryWriter.Write(0);  //版本
            PubSave(binaryWriter);  //保存基类数据
        }
        public override void DataLoad(BinaryReader binaryReader)
        {
            // The caller must already have read the type name, so the stream starts at the
            // version; any other version reads nothing and leaves the element empty.
            int version = binaryReader.ReadInt32();
            if (version == 0)  //版本
            {
                PubLoad(binaryReader);  //读取基类数据
            }
        }
        public override void Activate()
        {
            Lines.Clear();
            // Ang is stored on the element and is also the rotation used below, so every point is
            // built in a local frame along the line and then turned about the midpoint.
            double leng = CyvaZa.GMath.Distance(ConPts[0], ConPts[1]);
            Ang = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            //----------计算点位坐标-------//
            DbPt ptM = new DbPt((ConPts[0].X + ConPts[1].X)/2.0,(ConPts[0].Y + ConPts[1].Y)/2.0);
            // Local x-vertices are -L/2-250, -150, (-60,235), (60,-235), 150 and L/2+250; for L =
            // 1000 the line spans -750 to 750 with the zigzag in the middle 300. The outer x is
            // always beyond ±150, so the end segments never flip.
            DbPt p1 = ptM.Move(-leng/2 - 250,0);
            p1 = CyvaZa.GMath.PtRotate(ptM,p1,Ang);
            DbPt p2 = ptM.Move(-150,0);
            p2 = CyvaZa.GMath.PtRotate(ptM, p2, Ang);
            Lines.Add(new DbLine(p1,p2,17));
            p1 = ptM.Move(-150, 0);
            p1 = CyvaZa.GMath.PtRotate(ptM, p1, Ang);
            p2 = ptM.Move(-60, 235);
            p2 = CyvaZa.GMath.PtRotate(ptM, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 17));
            p1 = ptM.Move(-60, 235);
            p1 = CyvaZa.GMath.PtRotate(ptM, p1, Ang);
            p2 = ptM.Move(60, -235);
            p2 = CyvaZa.GMath.PtRotate(ptM, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 17));
            p1 = ptM.Move(60, -235);
            p1 = CyvaZa.GMath.PtRotate(ptM, p1, Ang);
            p2 = ptM.Move(150, 0);
            p2 = CyvaZa.GMath.PtRotate(ptM, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 17));
            p1 = ptM.Move(150, 0);
            p1 = CyvaZa.GMath.PtRotate(ptM, p1, Ang);
            p2 = ptM.Move(leng/2 + 250, 0);
            p2 = CyvaZa.GMath.PtRotate(ptM, p2, Ang);
            Lines.Add(new DbLine(p1, p2, 17));
            EleArea = new DbEleArea(Lines);
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only points with Status 1 are shifted by (X, Y), so dragging one end stretches the
            // symbol while moving both ends translates it.
            DbPt pt1Temp = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2Temp = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            GuiBreakLine guiBreakLine = new GuiBreakLine(pt1Temp, pt2Temp);
            guiBreakLine.Activate();
            return guiBreakLine;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Rotation and mirroring apply to both points, and Activate recomputes Ang from the
            // new pair.
            DbPt pt1Temp = ConPts[0].Rotate(pt, ang);
            DbPt pt2Temp = ConPts[1].Rotate(pt, ang);
            GuiBreakLine guiBreakLine = new GuiBreakLine(pt1Temp, pt2Temp);
            guiBreakLine.Activate();
            return guiBreakLine;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1Temp = ConPts[0].Mirror(line);
            DbPt pt2Temp = ConPts[1].Mirror(line);
            GuiBreakLine guiBreakLine = new GuiBreakLine(pt1Temp, pt2Temp);
            guiBreakLine.Activate();
            return guiBreakLine;
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "折断线";
            str2 = null;
        }
    }
}
