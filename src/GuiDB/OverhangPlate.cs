/*
 * Draws a detail of an overhanging slab joined to a beam, scaled by Sc. The constructor lays out
 * seventeen control points from member sizes. Activate draws from them the outline, a break line,
 * two dimensions, notes, inner lines and rows of filled dots. Activate depends on the
 * constructor's point order and on the first three entries of Lines, so both orders must be kept.
 * Copies transform the point list, carry Sc over and re-activate, and DataSave stores Sc after the
 * common data.
 */
using CyvaZa;
using System;
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// 挑板梁大样图
    /// </summary>
    [Serializable()]
    public class OverhangPlate : DbElement
    {
        /// <summary>
        /// 比例
        /// </summary>
        public double Sc = 4;
        /// <summary>
        /// 构造函数
        /// </summary>
        public OverhangPlate()//构造函数
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pt">插入点</param>
        /// <param name="overhangB">挑板宽</param>
        /// <param name="overhangL">挑板长</param>
        /// <param name="plateB">板宽</param>
        /// <param name="plateL">板长</param>
        /// <param name="beamB">梁宽</param>
        /// <param name="beamH">梁高</param>
        /// <param name="sc">比例</param>
        public OverhangPlate(DbPt pt, int overhangB = 100, int overhangL = 600, int plateB = 100, int plateL = 350,
            int beamB = 200, int beamH = 500, double sc = 4)//构造函数
        {
            UniqueId = Guid.NewGuid().ToString();
            Sc = sc;
            // Every offset is a size times sc. With pt at the origin, points 0-7 trace the
            // outline: the overhang runs from x 0 to overhangL·sc with thickness overhangB·sc
            // above y 0, and the plate extends left of the beam. The beam drops to
            // -(beamH-overhangB)·sc, so its full depth from the slab top is beamH·sc; the defaults
            // put its bottom at -400·sc.
            ConPts.Add(pt);//0
            ConPts.Add(pt.Move(overhangL * sc, 0));//1
            ConPts.Add(pt.Move(overhangL * sc, overhangB * sc));//2
            ConPts.Add(pt.Move(-beamB * sc - plateL * sc, overhangB * sc));//3
            ConPts.Add(pt.Move(-beamB * sc - plateL * sc, 0));//4
            ConPts.Add(pt.Move(-beamB * sc, 0));//5
            ConPts.Add(pt.Move(-beamB * sc, -(beamH - overhangB) * sc));//6
            ConPts.Add(pt.Move(0, -(beamH - overhangB) * sc));//7
            // Points 8 onward anchor dimensions and notes rather than the outline. overhangB/2,
            // overhangL/2 and beamB/2 are integer divisions, so a beamB of 205 gives 102 before
            // scaling.
            ConPts.Add(pt.Move((overhangL + 150) * sc, (overhangB / 2) * sc));//8
            ConPts.Add(pt.Move((overhangL / 2) * sc, -150 * sc));//9
            ConPts.Add(pt.Move((-beamB - 130) * sc, -150 * sc));//10
            ConPts.Add(pt.Move((-beamB + 30) * sc, -150 * sc));//11
            ConPts.Add(pt.Move((-beamB / 2) * sc, (overhangB - 15) * sc));//12
            ConPts.Add(pt.Move((-beamB / 2) * sc, (overhangB + 80) * sc));//13
            ConPts.Add(pt.Move((-beamB / 2 - 470) * sc, (overhangB + 80) * sc));//14
            ConPts.Add(pt.Move((overhangL + 15) * sc, (overhangB + 80) * sc));//15
            ConPts.Add(pt.Move((overhangL + 150) * sc, (overhangB + 80) * sc));//16
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pts">点集</param>
        public OverhangPlate(List<DbPt> pts)//构造函数
        {
            // Each point is copied so the new element holds its own DbPt objects. Sc keeps its
            // default 4 unless set afterwards, as the copy methods do.
            UniqueId = Guid.NewGuid().ToString();
            foreach (DbPt pt in pts)
            {
                ConPts.Add(new DbPt(pt.X, pt.Y));
            }
        }
        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="binaryWriter">二进制写入对象</param>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // Sc is written after the common data, and DataLoad reads it back from the same
            // position.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(Sc);
        }
        /// <summary>
        /// 数据读取
        /// </summary>
        /// <param name="binaryReader">二进制读取对象</param>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // Any version other than 0 reads nothing, leaving Sc at its current value.
            int versionNum = binaryReader.ReadInt32();
            if (versionNum == 0)
            {
                PubLoad(binaryReader);
                Sc = binaryReader.ReadDouble();
            }
        }
        /// <summary>
        /// 对象唯一性处理
        /// </summary>
        public override void Activate()
        {
            // Everything is rebuilt from ConPts, so previous lines, texts and circles are cleared
            // first.
            Lines.Clear();
            Texts.Clear();
            Circles.Clear();
            // These three adds must stay first, because later code reads Lines[0] (overhang
            // bottom, 0 to 1), Lines[1] (free end, 1 to 2) and Lines[2] (top edge, 2 to 3) by
            // index.
            Lines.Add(new DbLine(ConPts[0], ConPts[1], 25));
            Lines.Add(new DbLine(ConPts[1], ConPts[2], 25));
            Lines.Add(new DbLine(ConPts[2], ConPts[3], 25));
            GuiBreakLine breakLine = new GuiBreakLine(ConPts[3], ConPts[4]);
            breakLine.Activate();
            Lines.AddRange(breakLine.Lines);
            Lines.Add(new DbLine(ConPts[4], ConPts[5], 25));
            Lines.Add(new DbLine(ConPts[5], ConPts[6], 25));
            Lines.Add(new DbLine(ConPts[6], ConPts[7], 25));
            Lines.Add(new DbLine(ConPts[7], ConPts[0], 25));
            // The dimensions pass 1/Sc, the inverse of the constructor's factor, for the thickness
            // (1 to 2) and the length (0 to 1).
            GuiDim guiDim = new GuiDim(ConPts[1], ConPts[2], ConPts[8], 150, 100, 100, 1 / Sc, false);
            guiDim.Activate();
            Lines.AddRange(guiDim.Lines);
            Texts.AddRange(guiDim.Texts);
            guiDim = new GuiDim(ConPts[0], ConPts[1], ConPts[9], 150, 100, 100, 1 / Sc, false);
            guiDim.Activate();
            Lines.AddRange(guiDim.Lines);
            Texts.AddRange(guiDim.Texts);
            GuiNoteLine notelin = new GuiNoteLine("梁", ConPts[10], ConPts[11], 320);
            notelin.Activate();
            Lines.AddRange(notelin.Lines);
            Texts.AddRange(notelin.Texts);
            Lines.Add(new DbLine(ConPts[12], ConPts[13], 25));
            notelin = new GuiNoteLine("楼板钢筋伸出", ConPts[14], ConPts[13], 940);
            notelin.Activate();
            Lines.AddRange(notelin.Lines);
            Texts.AddRange(notelin.Texts);

            DbLine tempLine;
            tempLine = GMath.LineOffset(Lines[2], true, 15 * Sc);
            Lines.Add(new DbLine(tempLine.ptEnd, GMath.GetPtOnLine(tempLine, true, 15 * Sc), 26));
            tempLine = GMath.LineOffset(Lines[1], true, 15 * Sc);
            Lines.Add(new DbLine(GMath.GetPtOnLine(tempLine, true, 15 * Sc),
                GMath.GetPtOnLine(tempLine, false, 15 * Sc), 26));

            // The dot count comes from the overhang length: len/Sc equals overhangL, which is
            // divided by 200 and rounded up only when the fraction exceeds 0.05. So 600 gives 3,
            // 650 gives 3.25 and so 4, and 10 or less gives 0, which draws no dots and labels
            // "0_8".
            double len = GMath.Distance(ConPts[0], ConPts[1]);
            int num = (int)(len / 200 / Sc);
            if (len / 200 / Sc - num > 0.05)
            {
                num += 1;
            }
            DbLine line1 = GMath.LineOffset(Lines[2], true, 30 * Sc);
            DbLine line2 = GMath.LineOffset(Lines[1], true, 30 * Sc);
            double space = len / num;

            for (int i = 0; i < num; i++)
            {
                DbLine tempLine1 = GMath.LineOffset(line2, true, (space * i));
                Circles.Add(new DbCircle(GMath.LineCrossPt(line1, tempLine1), 25 * Sc, 27, true));
            }
            // Draws a leader from 30·Sc inside corner 2 to ConPts[15], then the note giving the
            // dot count.
            Lines.Add(new DbLine(ConPts[2].Move(-30 * Sc, -30 * Sc), ConPts[15], 25));
            notelin = new GuiNoteLine(num.ToString() + "_8", ConPts[15], ConPts[16], 270);
            notelin.Activate();
            Lines.AddRange(notelin.Lines);
            Texts.AddRange(notelin.Texts);
            if (GMath.Distance(Lines[2], ConPts[0]) > 140 * Sc)
            {
                tempLine = GMath.LineOffset(Lines[0], true, 15 * Sc);
                DbPt startPt = GMath.GetPtOutLine(tempLine, true, 150 * Sc);
                DbPt endPt = GMath.GetPtOnLine(tempLine, false, 30 * Sc);
                tempLine = new DbLine(startPt, endPt, 26);
                Lines.Add(tempLine);
                tempLine = GMath.LineOffset(tempLine, true, 30 * Sc);
                for (int i = 0; i < num; i++)
                {
                    DbLine tempLine1 = GMath.LineOffset(line2, true, (space * i));
                    Circles.Add(new DbCircle(GMath.LineCrossPt(tempLine, tempLine1), 25 * Sc, 27, true));
                }
            }
            // Bounds are centred on ConPts[0], with radius to the farthest control point, note
            // anchors included.
            DbPt itemArea = new DbPt(ConPts[0].X, ConPts[0].Y);
            int r = 0;
            foreach (DbPt pt in ConPts)
            {
                r = Math.Max(r, (int)GMath.Distance(itemArea, pt));
            }
            EleArea = new DbEleArea(itemArea, r);

        }
        /// <summary>
        /// 复制（平移）
        /// </summary>
        /// <param name="X">平移X</param>
        /// <param name="Y">平移Y</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_s(double X, double Y)//对象进行复制,平移操作
        {
            List<DbPt> movePts = new List<DbPt>();
            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only points with Status 1 move, so a partial selection distorts the detail
                // instead of shifting it whole.
                movePts.Add(ConPts[i].Status == 1 ? ConPts[i].Move(X, Y) : ConPts[i]);
            }
            OverhangPlate returnP = new OverhangPlate(movePts);
            returnP.Sc = Sc;
            returnP.Activate();
            return returnP;
        }
        /// <summary>
        /// 复制（旋转)
        /// </summary>
        /// <param name="pt">旋转点</param>
        /// <param name="ang">旋转角度</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            List<DbPt> movePts = new List<DbPt>();
            for (int i = 0; i < ConPts.Count; i++)
            {
                // Rotation applies to every point regardless of Status, and the new element
                // receives this Sc before Activate.
                movePts.Add(ConPts[i].Rotate(pt, ang));
            }
            OverhangPlate returnP = new OverhangPlate(movePts);
            returnP.Sc = Sc;
            returnP.Activate();
            return returnP;
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        /// <param name="str1">信息1</param>
        /// <param name="str2">信息2</param>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "挑板大样";
            str2 = null;
        }
    }
}
