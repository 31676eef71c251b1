/*
 * Builds an aligned linear dimension from three control points: the two measured points and a
 * point the dimension line passes through. Activate rebuilds all geometry from ConPts and the
 * settings fields. That geometry is a dimension line parallel to the measured pair, extension
 * lines, two slanted ticks and a text showing either the scaled distance or a replacement string.
 * EleTextBeEdit feeds an edited text back into textStr and reruns Activate, while DataSave and
 * DataLoad use one shared field order.
 */
using CyvaZa;
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    //这个类用来绘制线性（对齐）尺寸标注：ConPts[0]、ConPts[1] 为被标注的两点，ConPts[2] 为尺寸线经过的点

    [Serializable]
    public class GuiDim : DbElement
    {
        /// <summary>
        /// "xxxx" serves as the marker for no replacement text; any other value is shown instead of
        /// the measured number.
        /// </summary>
        private string textStr = "xxxx";                                    //文字替代标注
        public DoublePre douPre = DoublePre.Num0;                            //标注数值精确到小数点后几位数
        public double SeizeDim = 65d;                                        //尺寸线两端斜短线的长度
        public double StretchDim = 100d;                                     //尺寸界线超出尺寸线的长度
        public double OffsetDim = 100d;                                      //尺寸界线在尺寸线内侧的长度（不超过标注点到尺寸线的距离）
        public bool IfReplace = false;                                       //是否用文字替代
        public double Scale = 1.0;                                           //比例系数：标注数值 = 两点距离 × Scale

        public GuiDim()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Copies the coordinates into new points; the text and precision keep their defaults.
        /// </summary>
        public GuiDim(DbPt pt1, DbPt pt2, DbPt ptDim, double seizeDim, double stretchDim, double offsetDim, double sc, bool ifReplace)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(ptDim.X, ptDim.Y));
            SeizeDim = seizeDim;
            StretchDim = stretchDim;
            OffsetDim = offsetDim;
            Scale = sc;
            IfReplace = ifReplace;
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name comes first so a loader can pick the class; DataLoad starts at the
            // version because that name has already been read by GuiDwgLink.LoadElements.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);     //版本
            PubSave(binaryWriter);
            binaryWriter.Write(textStr);
            binaryWriter.Write((int)douPre);
            binaryWriter.Write(SeizeDim);
            binaryWriter.Write(StretchDim);
            binaryWriter.Write(OffsetDim);
            binaryWriter.Write(IfReplace);
            binaryWriter.Write(Scale);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                textStr = binaryReader.ReadString();
                douPre = (DoublePre)binaryReader.ReadInt32();
                SeizeDim = binaryReader.ReadDouble();
                StretchDim = binaryReader.ReadDouble();
                OffsetDim = binaryReader.ReadDouble();
                IfReplace = binaryReader.ReadBoolean();
                Scale = binaryReader.ReadDouble();
            }
        }

        /// <summary>
        /// 图形激活：尺寸线、两条尺寸界线、两端斜短线、标注文字
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Texts.Clear();
            double azimuth = GMath.LineAzimuth(ConPts[0], ConPts[1]);                      //被标注两点连线的方位角
            // Projects the vector from ConPts[0] to ConPts[2] onto the normal (-sin, cos) of the
            // measured line. For ConPts (0,0), (1000,0), (500,300) with an azimuth of 0 this gives
            // 0·500 + 1·300 = 300.
            double offset = (ConPts[2].X - ConPts[0].X) * -Math.Sin(azimuth) + (ConPts[2].Y - ConPts[0].Y) * Math.Cos(azimuth);   //尺寸线偏离两点连线的距离（左侧为正）
            DbLine dimLine = GMath.LineOffset(new DbLine(ConPts[0], ConPts[1], 9), true, offset);
            dimLine.penIndex = 16;
            Lines.Add(dimLine);

            double tileAngl = azimuth + Math.PI * 3 / 4;                                   //斜短线：尺寸界线方向转45度
            // Each tick is centred on a dimension line end and spans SeizeDim in total, half to
            // each side; with the default 65 each half is 32.5.
            double dX = Math.Cos(tileAngl) * SeizeDim / 2;
            double dY = Math.Sin(tileAngl) * SeizeDim / 2;
            DbPt[] ptsDim = { dimLine.ptSt, dimLine.ptEnd };
            for (int i = 0; i < 2; i++)
            {
                // When the dimension line lies on the measured points (offset within 0.01), no
                // extension lines are drawn, since the segment from point to dimension line would
                // be empty.
                if (Math.Abs(offset) > 0.01)
                {
                    DbLine divLine = new DbLine(ConPts[i], ptsDim[i], 9);
                    // Math.Min caps the OffsetDim length at the distance from the measured point
                    // to the dimension line.
                    Lines.Add(new DbLine(GMath.GetPtOnLine(divLine, false, Math.Min(divLine.GetLong(), OffsetDim)), GMath.GetPtOutLine(divLine, false, StretchDim), 16));
                }
                Lines.Add(new DbLine(ptsDim[i].Move(dX, dY), ptsDim[i].Move(-dX, -dY), 8));
            }

            double textAzimuth = -azimuth * 180 / Math.PI;                                  //文字保持从左到右、从下到上可读
            // For azimuths in (90°, 270°] the angle is turned by 180 to avoid upside-down text; an
            // azimuth of 180° gives -180 + 180 = 0.
            if (azimuth > Math.PI / 2 && azimuth <= Math.PI * 3 / 2)
            {
                textAzimuth += 180;
            }
            // Distance times Scale, formatted with "f" plus the integer value of douPre as the
            // decimal count, so 1234.56 at scale 1 with a value of 1 reads "1234.6".
            string string1 = (GMath.Distance(ConPts[0], ConPts[1]) * Scale).ToString("f" + ((int)douPre).ToString());
            bool isTag0 = false;
            if (textStr != "xxxx")
            {
                string1 = textStr;
                isTag0 = true;
            }
            DbText textDim = new DbText(dimLine.GetMid(), textAzimuth, 2, string1, 0, 2, isTag0, 0, false);
            textDim.CalOutRec(DbElement.graphics_font, TextScaleIndex);
            Texts.Add(textDim);

            List<DbLine> areaLines = new List<DbLine>(Lines) { textDim.TextRec.Line_U, textDim.TextRec.Line_D };
            EleArea = new DbEleArea(areaLines);
        }

        /// <summary>
        /// 文字编辑完成后：非空文字替代标注数值，空文字恢复数值
        /// </summary>
        public override void EleTextBeEdit()
        {
            foreach (DbText dt in Texts)
            {
                if (dt.Tag == 0)
                {
                    textStr = dt.TextStr != "" ? dt.TextStr : "xxxx";
                }
            }
            Activate();
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "线性标注";
            str2 = null;
        }
    }
}
