/*
 * Represents a bar between two control points, drawn as two lines offset by 43 from the axis with
 * pen 39, and Activate also sets Ang to the axis azimuth. Only the shared element data is saved,
 * loaded and copied; the drawn lines come from Activate. The move, rotate and mirror methods
 * transform both points, build a new bar from them and activate it.
 */
using System;
using System.IO;
using CyvaZa;
using GuiDB;

namespace GuiDB
{
    /// <summary>
    /// 板加强筋
    /// </summary>
    [Serializable]
    public class SlabReinBar : DbElement
    {
        public SlabReinBar()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        public SlabReinBar(DbPt pt1, DbPt pt2)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write((Int32)0);
            PubSave(binaryWriter);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            Int32 tmpVersion = binaryReader.ReadInt32();
            if (tmpVersion == 0)
            {
                PubLoad(binaryReader);
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            SlabReinBar node = new SlabReinBar();
            PubCopy(node);
            if (changeUid)
            {
                node.UniqueId = Guid.NewGuid().ToString();
            }
            return node;
        }

        public override void Activate()
        {
            // Only Lines is cleared, because this element adds no Texts.
            Lines.Clear();

            Ang = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            DbLine tmpAxisLine = new DbLine(ConPts[0], ConPts[1]);

            // The axis is offset by 43 once with each flag value, which gives the two outline
            // lines.
            DbLine tmpLine1 = CyvaZa.GMath.LineOffset(tmpAxisLine, true, 43);
            DbLine tmpLine2 = CyvaZa.GMath.LineOffset(tmpAxisLine, false, 43);
            tmpLine1.penIndex = 39;
            tmpLine2.penIndex = 39;
            Lines.Add(tmpLine1);
            Lines.Add(tmpLine2);

            // The area is a circle on the axis midpoint, with half the bar's length as its radius.
            EleArea = new DbEleArea(tmpAxisLine.ptMid, (int)(tmpAxisLine.GetLong() / 2));
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Each end moves only when its own Status is 1, so one end can be dragged while the
            // other stays put.
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];

            SlabReinBar gpl = new SlabReinBar(pt1, pt2);
            gpl.Activate();
            return gpl;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Both ends rotate about pt by ang.
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);

            SlabReinBar gpl = new SlabReinBar(pt1, pt2);
            gpl.Activate();
            return gpl;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);

            SlabReinBar gpl = new SlabReinBar(pt1, pt2);
            gpl.Activate();
            return gpl;
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "板加强筋";
            str2 = null;
        }
    }
}
