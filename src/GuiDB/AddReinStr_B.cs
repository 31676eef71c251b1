/*
 * Defines a reinforcement annotation element tied to one or more beams. DataSave and DataLoad
 * write and read its fields in a fixed version-0 order. Activate lays out its texts and range
 * lines around ConPts[0] and rotates them by Ang. EleBeDel removes this element's uid from each
 * related beam's record for the active view and records every beam it changes in a fresh GuiTrans.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 梁附加钢筋标注元素(BeamReleRein.AddStrEles),图形同SubReinStr_B
    /// </summary>
    [Serializable]
    public class AddReinStr_B : DbElement
    {
        /// <summary>
        /// 附加筋左侧长
        /// </summary>
        public double LeftLong = 0;
        /// <summary>
        /// 附加筋右侧长
        /// </summary>
        public double RightLong = 0;
        /// <summary>
        /// 标注高
        /// </summary>
        public double StrH = 0;
        /// <summary>
        /// 关联梁
        /// </summary>
        public ExtReleEle ReleBeam = new ExtReleEle();

        public AddReinStr_B()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The type name is written first so a loader such as ElementBlock.DataLoad can create the
        /// right class before calling DataLoad; fields follow in the same order DataLoad reads
        /// them.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(LeftLong);
            binaryWriter.Write(RightLong);
            binaryWriter.Write(StrH);
            ReleBeam.DataSave(binaryWriter);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // The type name has already been consumed by the caller; a version other than 0 leaves
            // every field at its default.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                LeftLong = binaryReader.ReadDouble();
                RightLong = binaryReader.ReadDouble();
                StrH = binaryReader.ReadDouble();
                ReleBeam = new ExtReleEle(binaryReader);
            }
        }

        /// <summary>
        /// 文字自标注高处向下排列,附加筋范围线两端带竖线及截断线
        /// </summary>
        public override void Activate()
        {
            DbPt pt0 = ConPts[0];
            Lines.Clear();
            int fullLen = 0;
            // The lambda rotates a local offset (x, y) from pt0 about pt0 by -Ang degrees,
            // converted to radians.
            Func<double, double, DbPt> rot = (x, y) => GMath.PtRotate(pt0, pt0.Move(x, y), -Math.PI * Ang / 180);
            for (int i = 0; i < Texts.Count; i++)
            {
                if (Texts[i].TextStr != "" && Texts[i].TextStr != null)
                {
                    // With ViewSc 100 and StrH 1000, text 0 sits at y = -700 and text 1 at -1100;
                    // skipped empty texts still take up their row.
                    Texts[i].Pt = rot(0, -StrH + 300 * ViewSc / 100 - i * 400 * ViewSc / 100);
                    Texts[i].Ang = Ang;
                    Texts[i].TypeIndex = 0;
                    Texts[i].HorAlign = 0;
                    Texts[i].VerAlign = 2;
                    Texts[i].CalOutRec(graphics_font, TextScaleIndex);
                    fullLen = Math.Max(fullLen, (int)GMath.Distance(pt0, Texts[i].TextRec.Line_D.ptSt));
                    fullLen = Math.Max(fullLen, (int)GMath.Distance(pt0, Texts[i].TextRec.Line_D.ptEnd));
                }
            }
            // Each row holds x1, y1, x2, y2 and a pen. Rows 1–2 are end ticks from y = -150 up to
            // StrH, row 3 is the range line at y = 0, and rows 4–5 are 100×100 diagonal break
            // marks drawn with pen 8.
            double[,] segs =
            {
                { -LeftLong, -150, -LeftLong, StrH, 6 },
                { RightLong, -150, RightLong, StrH, 6 },
                { -LeftLong, 0, RightLong, 0, 6 },
                { -LeftLong - 50, -50, -LeftLong + 50, 50, 8 },
                { RightLong + 50, 50, RightLong - 50, -50, 8 },
            };
            for (int i = 0; i < segs.GetLength(0); i++)
            {
                DbPt p1 = rot(segs[i, 0], segs[i, 1]);
                DbPt p2 = rot(segs[i, 2], segs[i, 3]);
                Lines.Add(new DbLine(p1, p2, (int)segs[i, 4]));
                fullLen = Math.Max(fullLen, (int)Math.Max(GMath.Distance(pt0, p1), GMath.Distance(pt0, p2)));
            }
            // fullLen is the farthest truncated distance from pt0 to any text corner or line end.
            EleArea = new DbEleArea(pt0, fullLen);
        }

        /// <summary>
        /// 元素被成功删除后的函数调用,同SubReinStr_B.EleBeDel
        /// </summary>
        public override void EleBeDel()
        {
            GTempTrans = new GuiTrans();
            // GTempTrans is reset even when there is no active relation, so no earlier beam
            // changes remain in it.
            if (!ReleBeam.ifActiv) return;
            foreach (DbElement el in ReleBeam.ifMultSec ? ReleBeam.ReleEles : new List<DbElement> { ReleBeam.ReleEle })
            {
                GuiBeam releEle = el as GuiBeam;
                if (releEle == null || releEle.ifBeDel) continue;
                GTempTrans.Add(releEle);
                // The beam is recorded in the transaction before its list is changed; this step
                // needs an active 2D view.
                releEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).AddStrEles.RemoveAll(r => r.ReleUid == UniqueId);
            }
        }
    }
}
