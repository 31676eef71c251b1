/*
 * Defines simple drafting elements (line or arc, circle, polyline, rectangle and hatch) on a
 * shared abstract base. The base writes the type name, version, common data and pen index, then
 * calls the SaveMore and LoadMore hooks that a subclass overrides for its own extra fields. Each
 * Activate clears its own geometry list, rebuilds it from ConPts and then sets EleArea, so
 * Activate has to run again after control points change.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 梁线的笔号
    /// </summary>
    public static class BPenProp
    {
        /// <summary>
        /// 可见梁线
        /// </summary>
        public const int SysLine = 2;
    }

    /// <summary>
    /// 简单绘图图元（直线、圆、多段线、矩形、填充）的公共部分：笔号与存取。图形由 ConPts 生成
    /// </summary>
    [Serializable]
    public abstract class GuiDraftEle : DbElement
    {
        /// <summary>
        /// Shared by every subclass, so it is saved once here, before any hook data.
        /// </summary>
        public int penIndex = 9;        //笔号（填充为画刷号）

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);      //版本
            PubSave(binaryWriter);
            binaryWriter.Write(penIndex);
            // The hook runs last, after penIndex; LoadMore must read back exactly what SaveMore
            // wrote, or every later record in the stream shifts.
            SaveMore(binaryWriter);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                penIndex = binaryReader.ReadInt32();
                LoadMore(binaryReader);
            }
        }

        protected virtual void SaveMore(BinaryWriter binaryWriter) { }

        protected virtual void LoadMore(BinaryReader binaryReader) { }

        /// <summary>
        /// Returns new point objects, so generated lines and areas do not share instances with
        /// ConPts.
        /// </summary>
        protected List<DbPt> CopyConPts()
        {
            return ConPts.ConvertAll(pt => new DbPt(pt.X, pt.Y));
        }
    }

    /// <summary>
    /// 直线或圆弧（ConPts：起点、终点[、弧上一点]）
    /// </summary>
    [Serializable]
    public class GuiLine : GuiDraftEle
    {
        /// <summary>
        /// True needs a third control point on the arc; the two-point constructor adds only two, so
        /// a third must be added before Activate.
        /// </summary>
        public bool ifArc = false;

        public GuiLine()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiLine(DbPt pt1, DbPt pt2, int pen = 9)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            penIndex = pen;
        }

        public override void Activate()
        {
            List<DbPt> pts = CopyConPts();
            Lines.Clear();
            Lines.Add(ifArc ? new DbLine(pts[0], pts[1], pts[2], penIndex) : new DbLine(pts[0], pts[1], penIndex));
            EleArea = new DbEleArea(Lines);
        }

        /// <summary>
        /// A single boolean follows the pen index in the stream.
        /// </summary>
        protected override void SaveMore(BinaryWriter binaryWriter) { binaryWriter.Write(ifArc); }

        protected override void LoadMore(BinaryReader binaryReader) { ifArc = binaryReader.ReadBoolean(); }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = ifArc ? "圆弧" : "直线";
            str2 = null;
        }
    }

    /// <summary>
    /// 圆（ConPts[0]：圆心）
    /// </summary>
    [Serializable]
    public class GuiCircle : GuiDraftEle
    {
        public double Dia;          //直径

        public GuiCircle()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiCircle(DbPt cPt, double dia, int pen = 9)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(cPt.X, cPt.Y));
            Dia = dia;
            penIndex = pen;
        }

        public override void Activate()
        {
            DbPt cPt = CopyConPts()[0];
            Circles.Clear();
            Circles.Add(new DbCircle(cPt, Dia, penIndex));
            // The area radius is the integer part of half the diameter plus one, e.g. Dia 1001
            // gives 500 + 1 = 501, so the area is never smaller than the circle.
            EleArea = new DbEleArea(cPt, (int)(Dia / 2) + 1);
        }

        /// <summary>
        /// Only the diameter follows the pen index; the centre travels in ConPts.
        /// </summary>
        protected override void SaveMore(BinaryWriter binaryWriter) { binaryWriter.Write(Dia); }

        protected override void LoadMore(BinaryReader binaryReader) { Dia = binaryReader.ReadDouble(); }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "圆";
            str2 = null;
        }
    }

    /// <summary>
    /// 多段线（ConPts 依次为顶点，不闭合）
    /// </summary>
    [Serializable]
    public class GuiPLine : GuiDraftEle
    {
        public GuiPLine()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public override void Activate()
        {
            List<DbPt> pts = CopyConPts();
            Lines.Clear();
            // n vertices give n-1 segments; with fewer than two vertices no line is made.
            for (int i = 1; i < pts.Count; i++)
            {
                Lines.Add(new DbLine(pts[i - 1], pts[i], penIndex));
            }
            EleArea = new DbEleArea(pts);
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "多段线";
            str2 = null;
        }
    }

    /// <summary>
    /// 矩形（ConPts 依次为四个角点，闭合）
    /// </summary>
    [Serializable]
    public class GuiRec : GuiDraftEle
    {
        public GuiRec()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiRec(List<DbPt> pts, int pen = 9)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.AddRange(pts.ConvertAll(pt => new DbPt(pt.X, pt.Y)));
            penIndex = pen;
        }

        public override void Activate()
        {
            Lines.Clear();
            Lines.AddRange(SyteNix.GFunc.LinesPoly(ConPts, penIndex));
            EleArea = new DbEleArea(CopyConPts());
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "矩形";
            str2 = null;
        }
    }

    /// <summary>
    /// 填充（ConPts 依次为边界顶点，penIndex 为画刷号，hatchSc 为填充比例）
    /// </summary>
    [Serializable]
    public class GuiHatch : GuiDraftEle
    {
        /// <summary>
        /// Passed straight to DbHatch, together with the brush number held in penIndex.
        /// </summary>
        public double hatchSc = 100;

        public GuiHatch()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public override void Activate()
        {
            Hatchs.Clear();
            // CopyConPts is called twice, so the hatch and the area each get their own point list.
            Hatchs.Add(new DbHatch(CopyConPts(), penIndex, hatchSc));
            EleArea = new DbEleArea(CopyConPts());
        }

        protected override void SaveMore(BinaryWriter binaryWriter) { binaryWriter.Write(hatchSc); }

        protected override void LoadMore(BinaryReader binaryReader) { hatchSc = binaryReader.ReadDouble(); }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "填充";
            str2 = null;
        }
    }
}
