/*
 * Builds a plan-view note line: ConPts[0] and ConPts[1] are the line's ends, and ConPts[2] anchors
 * an optional single text placed along the line. distL holds the anchor's offset and is saved
 * after the base data. Activate draws the line, turns and places the text at ConPts[2], and widens
 * the hit area to the text box. The transform methods rebuild a new element through the
 * four-argument constructor and use the distance to recompute the anchor. EleMove_s alone edits
 * the points in place.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    //---平面图注释线---//
    [Serializable]
    public class GuiNoteLine : DbElement
    {
        /// <summary>
        /// Offset of the text anchor used when ConPts[2] is derived; it is rounded to whole units
        /// because every caller casts a distance to int.
        /// </summary>
        int distL = 0;

        /// <summary>
        /// Setting the value recomputes ConPts[2] from the current ends and then calls Activate. It
        /// needs all three ConPts to exist, so it only works on an element built with the
        /// four-argument constructor or loaded.
        /// </summary>
        [System.ComponentModel.Category("几何数据"), System.ComponentModel.DisplayName("文字定位:"), System.ComponentModel.Description("文字中心距离注释线起点的长度"), System.ComponentModel.ReadOnly(false)]
        public int DistL { get => distL; set { distL = value; ConPts[2] = CyvaZa.GMath.GetPtOnLine(new DbLine(ConPts[0], ConPts[1], 9), true, value); Activate(); } }

        public GuiNoteLine()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// ConPts order is fixed: start, end, text anchor. Passing "xxxx" or " " creates no text,
        /// and the transform methods pass "xxxx" when there is no text.
        /// </summary>
        public GuiNoteLine(string textStr, DbPt pt1, DbPt pt2,int d1)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt1);
            ConPts.Add(pt2);
            ConPts.Add(CyvaZa.GMath.GetPtOnLine(new DbLine(pt1,pt2,9),true,d1));
            distL = d1;
            if (textStr != "xxxx" && textStr != " ")
            {
                DbText dbText = new DbText();
                dbText.TextStr = textStr;
                Texts.Add(dbText);
            }
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());  //数据类型字符串
            binaryWriter.Write(0);  //版本
            PubSave(binaryWriter);  //保存基类数据
            // distL is written after the base data, and DataLoad reads it back in the same order.
            binaryWriter.Write(distL);
        }
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)  //版本
            {
                PubLoad(binaryReader);  //读取基类数据
                distL = binaryReader.ReadInt32();
            }
        }
        public override void Activate()
        {
            Lines.Clear();
            Lines.Add(new DbLine(ConPts[0], ConPts[1],14));

            if (Texts.Count > 0)
            {
                // The azimuth is in radians and the text angle is in degrees with the opposite
                // sign; an azimuth of π/2 gives -90.
                Texts[0].Ang = -CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1])*180.0/Math.PI;
                Texts[0].TypeIndex = 2;
                Texts[0].HorAlign = 0;
                Texts[0].VerAlign = 2;
                Texts[0].Pt = ConPts[2];
                // CalOutRec has to run before the TextRec sides are read below; it also takes the
                // anchor and alignment just set.
                Texts[0].CalOutRec(graphics_font, TextScaleIndex);
            }

            // The hit area combines the line with the four sides of the text box, so clicking the
            // text also selects the element.
            List<DbLine> tempLines = new List<DbLine>();
            tempLines.AddRange(Lines);
            if (Texts.Count > 0)
            {
            tempLines.Add(Texts[0].TextRec.Line_D);
            tempLines.Add(Texts[0].TextRec.Line_L);
            tempLines.Add(Texts[0].TextRec.Line_U);
            tempLines.Add(Texts[0].TextRec.Line_R);
            }
            EleArea = new DbEleArea(tempLines);
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // When the anchor is not selected, only the selected ends move, and the anchor is
            // rebuilt from them.
            if (ConPts[2].Status == 0)//如果定位文字点没有被选中
            {
                DbPt ptM = CyvaZa.GMath.GetMidPt(ConPts[0],ConPts[1]);
                // An anchor within 5 of the midpoint counts as centred. For example, with ends at
                // (0,0) and (1000,0), dragging the end by 200 in X gives a new midpoint distance
                // of 600, so the text stays centred.
                if (CyvaZa.GMath.IfOverlap(ptM,ConPts[2],5)) //如果文字定位点处于线的中间的时候，则保存
                {
                    DbPt pt1Temp = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                    DbPt pt2Temp = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                    DbPt ptTempM = CyvaZa.GMath.GetMidPt(pt1Temp, pt2Temp);
                    GuiNoteLine guiNoteLine = new GuiNoteLine(Texts.Count > 0 ? Texts[0].TextStr : "xxxx", pt1Temp, pt2Temp, (int)CyvaZa.GMath.Distance(pt1Temp, ptTempM));
                    guiNoteLine.Activate();
                    return guiNoteLine;
                }
                else  //如果文字点不在线中则不变
                {
                    DbPt pt1Temp = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                    DbPt pt2Temp = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                    // An off-centre anchor keeps its old distL offset from the start point.
                    GuiNoteLine guiNoteLine = new GuiNoteLine(Texts.Count > 0 ? Texts[0].TextStr : "xxxx", pt1Temp, pt2Temp, distL);
                    guiNoteLine.Activate();
                    return guiNoteLine;
                }
            }
            else
            {
                // When the anchor is selected, the ends stay put and only the anchor follows (X,
                // Y).
                DbPt pt1Temp = ConPts[0];
                DbPt pt2Temp = ConPts[1];
                DbPt pt3Temp = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
                GuiNoteLine guiNoteLine = new GuiNoteLine(Texts.Count > 0 ? Texts[0].TextStr : "xxxx", pt1Temp, pt2Temp, (int)CyvaZa.GMath.Distance(pt1Temp,pt3Temp));
                // The exact dragged point replaces the anchor the constructor computed, so the
                // text sits where it was dropped and not only at a point derived from the
                // distance.
                guiNoteLine.ConPts[2] = pt3Temp;
                guiNoteLine.Activate();
                return guiNoteLine;
            }
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1Temp = ConPts[0].Rotate(pt, ang);
            DbPt pt2Temp = ConPts[1].Rotate(pt, ang);
            DbPt ptTempM = ConPts[2].Rotate(pt,ang);
            // Rotation keeps distances, so the new offset equals the old start-to-anchor distance,
            // truncated to an int.
            GuiNoteLine guiNoteLine = new GuiNoteLine(Texts.Count > 0 ? Texts[0].TextStr : "xxxx", pt1Temp,pt2Temp,(int)CyvaZa.GMath.Distance(pt1Temp, ptTempM));
            guiNoteLine.Activate();
            return guiNoteLine;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1Temp = ConPts[0].Mirror(line);
            DbPt pt2Temp = ConPts[1].Mirror(line);
            DbPt ptTempM = ConPts[2].Mirror(line);
            GuiNoteLine guiNoteLine = new GuiNoteLine(Texts.Count > 0 ? Texts[0].TextStr : "xxxx", pt1Temp, pt2Temp, (int)CyvaZa.GMath.Distance(pt1Temp, ptTempM));
            guiNoteLine.Activate();
            return guiNoteLine;
        }
        public override void EleMove_s(double X,double Y)
        {
            DbPt ptM = CyvaZa.GMath.GetMidPt(ConPts[0], ConPts[1]);
            // The same centred test as in BackDbEle_s decides whether the anchor is snapped back
            // to the midpoint after the selected points move.
            if (CyvaZa.GMath.IfOverlap(ptM, ConPts[2], 5))
            {
                foreach (DbPt pt in ConPts)
                {
                    if (pt.Status == 1)
                    {
                        pt.MoveSelf(X,Y);
                    }
                }
                //当整体平移的时候，注释线的文字总是处于注释线的中间
                ConPts[2] = CyvaZa.GMath.GetMidPt(ConPts[0], ConPts[1]);
            }
            else
            {
                //当整体平移的时候，文字没有位于中间，说明注释线的文字定位后
                foreach (DbPt pt in ConPts)
                {
                    if (pt.Status == 1)
                    {
                        pt.MoveSelf(X, Y);
                    }
                }
            }
            // Activate must follow any point change so the lines, text and hit area match the
            // points.
            Activate();
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "平面注释线";
            str2 = null;
        }
    }
}
