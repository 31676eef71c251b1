/*
 * Models an elevation marker built from two control points. ConPts[0] is the tip, and the side of
 * ConPts[1] relative to the tip decides whether the symbol opens right or left. Activate draws the
 * triangle outline and one text line, showing the replacement text levStr when set and the
 * computed theLev otherwise. EleMove moves both points, works out the floor level of the active
 * view, and then looks for a slab and then a beam under the tip to fill theLev and markType.
 * levStr uses "xxxx" to mean no replacement, and DataSave and DataLoad keep the same field order
 * under version 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using SyteNix;
using ShxReader;

namespace GuiDB
{
    [Serializable]
    /// <summary>
    /// 标高标注类
    /// </summary>
    public class GuiLevelMark : DbElement
    {
        /// <summary>
        /// Read-only in the property grid; EleMove sets it to the slab, beam or unrecognised label.
        /// </summary>
        [Category("几何数据"), DisplayName("标记类别:"), Description("描述标高标注的实体的类别"), ReadOnly(true)]
        public string MarkType
        {
            get
            {
                return markType;
            }

            set
            {
                markType = value;
            }
        }

        /// <summary>
        /// The getter shows "xxxx" as an empty string, and the setter stores an empty string back
        /// as "xxxx" before rebuilding.
        /// </summary>
        [Category("几何数据"), DisplayName("文字替代:"), Description("用文字替代实际的标高数值"), ReadOnly(false)]
        public string LevStr
        {
            get
            {
                if (levStr == "xxxx")
                    return "";
                else
                    return this.levStr;
            }

            set
            {
                if (value == "")
                    levStr = "xxxx";
                else
                    levStr = value;

                Activate();
            }
        }

        /// <summary>
        /// The computed label: either an absolute level in metres with three decimals, an
        /// "H"-relative form, or "-----" when nothing lies under the tip.
        /// </summary>
        public string theLev = "xxxx";

        string markType = "未识别";
        string levStr = "xxxx";

        public GuiLevelMark()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// textStr becomes theLev. Activate is not called, so geometry and text stay empty until
        /// the caller runs it.
        /// </summary>
        public GuiLevelMark(string textStr,
                        DbPt pt1,
                        DbPt pt2,
                        double ang = 0)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt1);
            ConPts.Add(pt2);

            Ang = ang;
            this.theLev = textStr;


        }

        /// <summary>
        /// The type name, version 0 and PubSave data come first, then theLev, markType and levStr
        /// in the order DataLoad reads them.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);
            this.PubSave(binaryWriter);
             
           
            binaryWriter.Write(theLev);
            binaryWriter.Write(markType);
            binaryWriter.Write(levStr);
        }

        /// <summary>
        /// Reading starts at the version number. Any version other than 0 leaves the fields
        /// unchanged.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();

            if (ver == 0)
            {
                this.PubLoad(binaryReader);

                theLev = binaryReader.ReadString();
                markType = binaryReader.ReadString();
                levStr = binaryReader.ReadString();
            }
        }

        /// <summary>
        /// Lines and texts are both rebuilt from scratch. EleArea is a fixed radius of 1400 around
        /// the tip, so both control points must exist.
        /// </summary>
        public override void Activate()
        {
            this.Lines.Clear();
            this.Texts.Clear();

            EleArea = new DbEleArea(ConPts[0], 1400);

            // A second point left of the tip flips every x offset below, mirroring the symbol.
            int towards = 1;
            if (ConPts[1].X < ConPts[0].X)
                towards = -1;

            // The horizontal line runs from x -300 to 1400 at height 300 when towards is 1, and is
            // then rotated by +Ang degrees about the tip.
            DbPt pt1 = EleArea.Pt.Move(-300 * towards, 300);
            pt1 = CyvaZa.GMath.PtRotate(EleArea.Pt, pt1, (Math.PI * Ang) / 180);

            DbPt pt2 = EleArea.Pt.Move(1400 * towards, 300);
            pt2 = CyvaZa.GMath.PtRotate(EleArea.Pt, pt2, (Math.PI * Ang) / 180);


            Lines.Add(new DbLine(pt1, pt2, 18)); // 横
            pt1 = EleArea.Pt.Move(-300 * towards, 300);
            pt1 = CyvaZa.GMath.PtRotate(EleArea.Pt, pt1, (Math.PI * Ang) / 180);
            pt2 = EleArea.Pt.Move(0, 0);
            // Two slanted lines from (∓300, 300) down to the tip form the triangle.
            Lines.Add(new DbLine(pt1, pt2, 18)); // 斜

            pt1 = EleArea.Pt.Move(300 * towards, 300);
            pt1 = CyvaZa.GMath.PtRotate(EleArea.Pt, pt1, (Math.PI * Ang) / 180);
            pt2 = EleArea.Pt.Move(0, 0);
            Lines.Add(new DbLine(pt1, pt2, 18)); // 斜

            string textStr = null;
            bool ifAlter = false;
            // ifAlter is passed into DbText so the replacement text can be told apart from the
            // computed level.
            if (levStr != "" && levStr != "xxxx") //有替代
            {
                textStr = levStr;
                ifAlter = true;
            }
            else
            {
                textStr = theLev;
            }

            // The text sits at x 850 and height 300, over the horizontal line, and is given the
            // angle minus Ang.
            DbPt pt = EleArea.Pt.Move(850 * towards, 300);
            pt = CyvaZa.GMath.PtRotate(EleArea.Pt, pt, (Math.PI * Ang) / 180);
            DbText text1 = new DbText(pt, -Ang, 2, textStr, 0, 2, ifAlter, 0, false);
            text1.CalOutRec(graphics_font, this.TextScaleIndex);
            Texts.Add(text1);
        }

        /// <summary>
        /// The copy moves both points when the tip is grabbed, and only the second point otherwise.
        /// It passes the shown text, which may be the replacement string, as its level text, and
        /// levStr itself is not carried over.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = null;
            DbPt pt2 = null;
            if (ConPts[0].Status == 1)
            {
                pt1 = ConPts[0].Move(X, Y);
                pt2 = ConPts[1].Move(X, Y);
            }
            else if (ConPts[1].Status == 1)
            {
                pt1 = ConPts[0];
                pt2 = ConPts[1].Move(X, Y);
            }

            GuiLevelMark gLev = new GuiLevelMark(Texts[0].TextStr, pt1, pt2, Ang);
            gLev.Activate();
            return gLev;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);

            // Rotation adds the angle in degrees, so π/2 on Ang 0 gives 90.
            GuiLevelMark gLev = new GuiLevelMark(Texts[0].TextStr, pt1, pt2, Ang + ang * 180 / Math.PI);
            gLev.Activate();
            return gLev;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);

            GuiLevelMark gLev = new GuiLevelMark(Texts[0].TextStr, pt1, pt2, Ang);
            gLev.Activate();
            return gLev;
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "标高符号"; str2 = null;
        }

        /// <summary>
        /// Moving resolves a base level first. ifCalGlev 0 means GLevCalcu holds an absolute level.
        /// ifCalGlev 1 means only offsets relative to "H" can be shown, because the standard floor
        /// maps to no natural floor or to more than one.
        /// </summary>
        public override void EleMove(double X, double Y)
        {
            foreach (var pt in this.ConPts)
            {
                pt.MoveSelf(X, Y);
            }

            int ifCalGlev = 0;
            int GLevCalcu = 0;
            if (EbDb.ActivView2D.GView.VSort == ViewSort.StanView)//如果是标准层视图
            {
                List<int> sameStoreyNatus = EbDb.GProject.naturalFlManage.GetSameStanList(EbDb.ActivView2D.GView.VNum);
                if (sameStoreyNatus.Count == 0 || sameStoreyNatus.Count > 1) //数量不为1则无法解析
                {
                    ifCalGlev = 1;
                }
                else
                {
                    ifCalGlev = 0;
                    // GNatuViews is indexed with the natural floor number minus one, so the
                    // numbers start at 1.
                    GLevCalcu = EbDb.GProject.GNatuViews[sameStoreyNatus[0] - 1].GLevel;
                }
            }
            else if (EbDb.ActivView2D.GView.VSort == ViewSort.NatuView) //如果是自然层视图
            {
                List<int> sameStoreyNatus = EbDb.GProject.naturalFlManage.GetSameStanList(EbDb.GProject.naturalFlManage.GetStanNum(EbDb.ActivView2D.GView.VNum));
                if (sameStoreyNatus.Count == 0 || sameStoreyNatus.Count > 1) //数量不为1则无法解析
                {
                    ifCalGlev = 1;
                }
                else
                {
                    ifCalGlev = 0;
                    GLevCalcu = EbDb.ActivView2D.GView.GLevel;
                }
            }
            else //非标准层、自然层
            {
                // Other view kinds need a positive standard floor number; otherwise the relative
                // form is used.
                int stanNum = EbDb.GProject.naturalFlManage.GetViewStanNum(EbDb.ActivView2D.GView, EbDb.GProject);
                if (stanNum > 0)
                {
                    List<int> sameStoreyNatus = EbDb.GProject.naturalFlManage.GetSameStanList(stanNum);
                    if (sameStoreyNatus.Count == 0 || sameStoreyNatus.Count > 1) //数量不为1则无法解析
                    {
                        ifCalGlev = 1;
                    }
                    else
                    {
                        ifCalGlev = 0;
                        GLevCalcu = EbDb.GProject.GNatuViews[sameStoreyNatus[0] - 1].GLevel;
                    }
                }
                else
                {
                    ifCalGlev = 1;
                }
            }



            // Slabs are checked before beams. Deleted slabs and holes are skipped, and the cheap
            // area test runs before the polygon test.
            foreach (var plate in EbDb.ActivView2D.GView.GFloor.GPlates)
            {
                if (!plate.ifBeDel && !plate.IfHole)
                {
                    if (plate.EleArea.IfIn(ConPts[0]))
                    {
                        if (CyvaZa.GMath.IfPtInPolygon(ConPts[0], plate.ConPts))
                        {
                            if (ifCalGlev == 0)
                            {
                                // GLevCalcu 3000 and Offset -50 give 2950 / 1000, shown as
                                // "2.950".
                                theLev = ((GLevCalcu + plate.Offset) / 1000.0).ToString("f3");
                                markType = "结构板";
                                Activate();
                                return;
                            }
                            else if (ifCalGlev == 1)
                            {
                                // Offset 0 gives "H", 100 gives "H+0.100", and -50 gives
                                // "H-0.050", because the minus sign comes from the number format.
                                if (plate.Offset == 0)
                                {
                                    theLev = "H";
                                }
                                else if (plate.Offset > 0)
                                {
                                    theLev = "H+" + (plate.Offset / 1000.0).ToString("f3");
                                }
                                else
                                {
                                    theLev = "H" + (plate.Offset / 1000.0).ToString("f3");
                                }

                                markType = "结构板";
                                Activate();
                                return;
                            }
                        }
                    }
                }
            }

            foreach (var beam in EbDb.ActivView2D.GView.GFloor.GBeams)
            {
                if (!beam.ifBeDel)
                {
                    if (beam.EleArea.IfIn(ConPts[0]))
                    {
                        // The beam outline is the two edge lines ordered start0, end0, end1,
                        // start1, so the four points form a closed quadrilateral.
                        List<DbPt> pts = new List<DbPt>();
                        pts.Add(beam.beamLines[0].ptSt);
                        pts.Add(beam.beamLines[0].ptEnd);
                        pts.Add(beam.beamLines[1].ptEnd);
                        pts.Add(beam.beamLines[1].ptSt);

                        if (CyvaZa.GMath.IfPtInPolygon(ConPts[0], pts))
                        {
                            double offsetLev = 0;
                            if (beam.StOffset == beam.EndOffset)
                            {
                                theLev = ((GLevCalcu + beam.StOffset) / 1000.0).ToString("f3");
                            }
                            else
                            {
                                // On a sloped beam, the offset is interpolated along the centre
                                // line. StOffset 0, EndOffset 600, length 6000 and a foot point
                                // 2000 from the start give 200, and with GLevCalcu 3000 the label
                                // is "3.200".
                                DbPt st = CyvaZa.GMath.GetMidPt(beam.beamLines[0].ptSt, beam.beamLines[1].ptSt);
                                DbPt end = CyvaZa.GMath.GetMidPt(beam.beamLines[0].ptEnd, beam.beamLines[1].ptEnd);
                                DbLine line = new DbLine(st, end, 9);
                                DbPt footPt = CyvaZa.GMath.FootPt(line, ConPts[0]);
                                double disT = CyvaZa.GMath.Distance(st, footPt);

                                double stEndDis = beam.EndOffset - beam.StOffset;
                                offsetLev = stEndDis * disT / line.GetLong();
                                theLev = ((GLevCalcu + beam.StOffset + offsetLev) / 1000.0).ToString("f3");
                            }

                            if (ifCalGlev == 1)
                            {
                                // The relative form uses the interpolated offset, treating values
                                // within 0.001 of zero as "H".
                                if (CyvaZa.GMath.IsEqual(beam.StOffset + offsetLev, 0, 0.001))
                                {
                                    theLev = "H";
                                }
                                else if (beam.StOffset + offsetLev > 0)
                                {
                                    theLev = "H+" + ((beam.StOffset + offsetLev) / 1000.0).ToString("f3");
                                }
                                else
                                {
                                    theLev = "H" + ((beam.StOffset + offsetLev) / 1000.0).ToString("f3");
                                }
                            }

                            markType = "结构梁";
                            Activate();
                            return;
                        }

                    }
                }
            }

            // With neither a slab nor a beam under the tip, the label falls back to "-----" and
            // the unrecognised type.
            theLev = "-----";
            markType = "未识别";
            Activate();
        }

        /// <summary>
        /// Dragging the tip runs the full EleMove, so the level is worked out again. Dragging the
        /// second point only changes the direction the symbol opens.
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            if (ConPts[0].Status == 1)
            {
                this.EleMove(X, Y);
            }
            else if (ConPts[1].Status == 1)
            {
                ConPts[1].MoveSelf(X, Y);
                Activate();
            }
        }

        /// <summary>
        /// The edited text goes through the LevStr setter and so redraws the marker. An empty edit
        /// clears the replacement and restores the computed level.
        /// </summary>
        public override void EleTextBeEdit()
        {
            LevStr = Texts[0].TextStr;
        }
    }
}
