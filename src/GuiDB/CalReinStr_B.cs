/*
 * Places up to four lines of text around one insertion point for a beam calculation span. The
 * constructor turns each string into a DbText with pen 37, and Activate positions them in a
 * stacked, rotated column and sets the bounding circle. Ang is in degrees, and the texts are laid
 * out relative to ConPts[0] and turned by it. Copies are rebuilt from the text strings and a
 * transformed point, then activated.
 */
using CyvaZa;
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 计算书中计算跨对象
    /// </summary>
    [Serializable()]
    public class CalReinStr_B : DbElement
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CalReinStr_B()//构造函数
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="textStr">计算跨所要添加的文字信息</param>
        /// <param name="pt">添加位置</param>
        /// <param name="ang">旋转角度</param>
        /// <param name="viewSc">视图比例</param>
        public CalReinStr_B(List<string> textStr, DbPt pt, double ang, int viewSc)
        {
            // Strings are kept in order. Activate reads indexes 0 through 2 without a count check,
            // so at least three strings are expected and a fourth is optional. Empty or null
            // entries still occupy their slot.
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);
            Ang = ang;
            foreach (string str in textStr)
            {
                DbText text = new DbText();
                text.TextStr = str;
                text.TextRec.penIndex = 37;
                Texts.Add(text);
            }
        }
        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="binaryWriter">二进制写入对象</param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // No class-specific fields follow PubSave; DataLoad reads back the version written
            // here.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
        }
        /// <summary>
        /// 数据读取
        /// </summary>
        /// <param name="binaryReader">二进制读取对象</param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Reading starts at the version number; any value other than 0 loads nothing.
            int versionNum = binaryReader.ReadInt32();
            if (versionNum == 0)
            {
                PubLoad(binaryReader);
            }
        }
        /// <summary>
        /// 对象唯一性处理
        /// </summary>
        public override void Activate()
        {
            // Before rotation, text 0 sits 250 above ConPts[0], text 1 on it, text 2 250 below and
            // text 3 500 below. Each position is rotated about ConPts[0] by -Ang in radians, so
            // Ang 30 rotates by -π/6.
            DbPt cenPt = ConPts[0];
            int r = 0;
            // Empty or null strings are skipped, so those texts receive no position or style.
            if (Texts[0].TextStr != "" && Texts[0].TextStr != null)
            {
                DbPt tempPt = cenPt.Move(0, 250);
                tempPt = GMath.PtRotate(cenPt, tempPt, -Math.PI * Ang / 180.0);
                Texts[0].Pt = tempPt;
                Texts[0].Ang = Ang;
                Texts[0].TypeIndex = 6;
                Texts[0].HorAlign = 0;
                Texts[0].VerAlign = 2;
                Texts[0].ColorIndex = 2;
                Texts[0].IsEnabled = false;
                // The outline is computed after position and style are set. The ends of its upper
                // edge feed the bound radius.
                Texts[0].CalOutRec(graphics_font, TextScaleIndex);
                r = Math.Max(r, (int)(GMath.Distance(cenPt, Texts[0].TextRec.Line_U.ptSt)));
                r = Math.Max(r, (int)(GMath.Distance(cenPt, Texts[0].TextRec.Line_U.ptEnd)));

            }
            if (Texts[1].TextStr != "" && Texts[1].TextStr != null)
            {
                DbPt tempPt = cenPt;
                // Rotating a point about itself leaves it unchanged, so text 1 sits exactly on
                // ConPts[0] and adds nothing to the radius.
                tempPt = GMath.PtRotate(cenPt, tempPt, -Math.PI * Ang / 180.0);
                Texts[1].Pt = tempPt;
                Texts[1].Ang = Ang;
                Texts[1].TypeIndex = 6;
                Texts[1].HorAlign = 0;
                Texts[1].VerAlign = 2;
                Texts[1].ColorIndex = 2;
                Texts[1].IsEnabled = false;
                Texts[1].CalOutRec(graphics_font, TextScaleIndex);
            }
            if (Texts[2].TextStr != "" && Texts[2].TextStr != null)
            {
                DbPt tempPt = cenPt.Move(0, -250);
                tempPt = GMath.PtRotate(cenPt, tempPt, -Math.PI * Ang / 180.0);
                Texts[2].Pt = tempPt;
                Texts[2].Ang = Ang;
                Texts[2].TypeIndex = 6;
                Texts[2].HorAlign = 0;
                Texts[2].VerAlign = 2;
                Texts[2].ColorIndex = 2;
                Texts[2].IsEnabled = false;
                Texts[2].CalOutRec(graphics_font, TextScaleIndex);
                // The bottom-edge ends of text 2, and of text 3 below, extend the radius so r
                // reaches from the top of text 0 to the bottom of the lowest text. If every string
                // is empty, r stays 0.
                r = Math.Max(r, Math.Max((int)(GMath.Distance(cenPt, Texts[2].TextRec.Line_D.ptSt)), (int)(GMath.Distance(cenPt, Texts[2].TextRec.Line_D.ptEnd))));
            }
            if (Texts.Count > 3)
            {
                if (Texts[3].TextStr != "" && Texts[3].TextStr != null)
                {
                    DbPt tempPt = cenPt.Move(0, -500);
                    tempPt = GMath.PtRotate(cenPt, tempPt, -Math.PI * Ang / 180.0);
                    Texts[3].Pt = tempPt;
                    Texts[3].Ang = Ang;
                    Texts[3].TypeIndex = 6;
                    Texts[3].HorAlign = 0;
                    Texts[3].VerAlign = 2;
                    Texts[3].ColorIndex = 2;
                    Texts[3].IsEnabled = false;
                    Texts[3].CalOutRec(graphics_font, TextScaleIndex);
                    r = Math.Max(r, (int)(GMath.Distance(cenPt, Texts[3].TextRec.Line_D.ptSt)));
                    r = Math.Max(r, (int)(GMath.Distance(cenPt, Texts[3].TextRec.Line_D.ptEnd)));
                }
            }
            EleArea = new DbEleArea(cenPt, r);


        }
        /// <summary>
        /// 复制（平移）
        /// </summary>
        /// <param name="X">平移X</param>
        /// <param name="Y">平移Y</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The point moves only if its Status is 1. The copy keeps Ang and is rebuilt from the
            // strings alone, with Activate redoing the styling.
            DbPt tempPt = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            List<string> textStr = new List<string>();
            foreach (DbText dbText in base.Texts)
            {
                textStr.Add(dbText.TextStr);
            }
            CalReinStr_B returnOb = new CalReinStr_B(textStr, tempPt, Ang, ViewSc);
            returnOb.Activate();
            return returnOb;
        }
        /// <summary>
        /// 复制（旋转)
        /// </summary>
        /// <param name="pt">旋转点</param>
        /// <param name="ang">旋转角度</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt tempPt = ConPts[0].Rotate(pt, ang);
            List<string> textStr = new List<string>();
            foreach (DbText dbText in base.Texts)
            {
                textStr.Add(dbText.TextStr);
            }
            // Subtracts the rotation in degrees, consistent with Activate turning by -Ang; Ang 30
            // rotated by π/6 gives 0.
            CalReinStr_B returnOb = new CalReinStr_B(textStr, tempPt, Ang - ang * 180 / Math.PI, ViewSc);
            returnOb.Activate();
            return returnOb;
        }
        /// <summary>
        /// 复制（镜像）
        /// </summary>
        /// <param name="line">镜像线</param>
        /// <returns>DbElement对象</returns>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt tempPt = ConPts[0].Mirror(line);
            List<string> textStr = new List<string>();
            foreach (DbText dbText in base.Texts)
            {
                textStr.Add(dbText.TextStr);
            }
            // Only the insertion point is reflected and Ang is unchanged, so the text stack is not
            // flipped.
            CalReinStr_B returnOb = new CalReinStr_B(textStr, tempPt, Ang, ViewSc);
            returnOb.Activate();
            return returnOb;
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        /// <param name="str1">信息1</param>
        /// <param name="str2">信息2</param>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "梁计算书字符";
            str2 = null;
        }
    }
}
