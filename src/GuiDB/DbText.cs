/*
 * Represents one text entity: its string, anchor point, angle, alignment, and indices into drawing
 * tables shared by every instance. StaticSet installs those font, brush, format and pen tables,
 * and strPoints must be assigned separately for stroke (SHX) text. CalOutRec must run before
 * drawing. For ordinary text it picks FormatIndex from the alignment, then measures the string
 * with GDI+ and builds the rotated outline in TextRec. For SHX text it builds GPath from stroke
 * points instead. The Draw overloads either stroke GPath or call DrawString with Y negated,
 * rotating the Graphics transform when Ang is not near zero. DataSave and the BinaryReader
 * constructor share a versioned field order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CyvaZa;
using System.Drawing.Drawing2D;

namespace GuiDB
{
    /// <summary>
    /// 添加字符串类
    /// </summary>
    [Serializable]
    public class DbText : Db
    {
        /// <summary>
        /// Fonts indexed first by the TextScaleIndex argument and then by TypeIndex. This is null
        /// until StaticSet runs, so any non-SHX measuring or drawing before that fails.
        /// </summary>
        static List<Font>[] GFonts;
        /// <summary>
        /// Brushes indexed by ColorIndex in the first Draw overload; the offset overload always
        /// uses entry 0.
        /// </summary>
        static List<SolidBrush> GTextColor;
        /// <summary>
        /// String formats indexed by FormatIndex, which CalOutRec sets to a value from 0 to 8 from
        /// the alignment pair.
        /// </summary>
        static List<StringFormat> GTextFormat;
        /// <summary>
        /// Pen lists; SHX text is stroked with GPens[9][0] in the plain Draw and GPens[13][0] in
        /// the brush overload, so both inner lists must exist.
        /// </summary>
        static List<List<Pen>> GPens;
        /// <summary>
        /// Converts a string into point lists for SHX text; CalOutRec uses it whenever IfShx is
        /// true, including while loading from a stream.
        /// </summary>
        public static ShxReader.StringPoints strPoints;

        /// <summary>
        /// DataSave also writes this same placeholder when TextStr is null.
        /// </summary>
        public string TextStr = "xxxx";
        /// <summary>
        /// Second index into GFonts, after the scale index.
        /// </summary>
        public int TypeIndex = 4;
        public int ColorIndex = 0;
        /// <summary>
        /// For non-SHX text CalOutRec overwrites this from HorAlign and VerAlign, so a value set by
        /// hand lasts only until the next CalOutRec.
        /// </summary>
        public int FormatIndex = 0;
        /// <summary>
        /// In CalOutRec, 0 centres the outline horizontally on Pt and 1 extends it towards +X from
        /// Pt. Any other value takes the else branches, which extend it towards −X.
        /// </summary>
        public int HorAlign = 0;
        /// <summary>
        /// In CalOutRec, 2 puts the outline above Pt (y from 50 to the padded height) and 1 puts it
        /// below Pt (y from 0 to −height). Any other value centres it roughly on Pt.
        /// </summary>
        public int VerAlign = 2;
        public DbPt Pt = new DbPt();
        /// <summary>
        /// Degrees. Draw rotates the transform by +Ang, while CalOutRec rotates the outline corners
        /// by −Ang converted to radians.
        /// </summary>
        public double Ang = 0.0;
        /// <summary>
        /// Outline as four DbLines (Line_U, Line_D, Line_L, Line_R). It is filled by CalOutRec and
        /// persisted by DataSave, so a loaded non-SHX text keeps its saved outline without
        /// remeasuring.
        /// </summary>
        public DbRec TextRec = new DbRec();
        public bool IsEnabled=true;
        /// <summary>
        /// Set from the xlayer constructor argument.
        /// </summary>
        public int Tag = 0;
        /// <summary>
        /// Switches the whole class to stroke rendering: CalOutRec builds GPath, and Draw strokes
        /// it instead of calling DrawString.
        /// </summary>
        public bool IfShx = false;
        /// <summary>
        /// Not serialized, so it is null after binary deserialization until CalOutRec rebuilds it;
        /// the stream constructor does this itself for SHX text.
        /// </summary>
        [NonSerialized]
        public GraphicsPath GPath = null;


        /// <summary>
        /// Keeps all field defaults; EleCopy builds on it.
        /// </summary>
        public DbText() { }

        /// <summary>
        /// Does not call CalOutRec, so TextRec stays empty and GPath null until the caller runs it.
        /// ColorIndex and FormatIndex keep their defaults.
        /// </summary>
        public DbText(DbPt pt, double ang, int typeIndex, string str, int horAli = 0, int verAli = 2, bool isEnabled = true, int xlayer = 0, bool ifShx = false)
        {
            this.Pt = pt;
            this.Ang = ang;
            this.TypeIndex = typeIndex;
            this.TextStr = str;
            this.HorAlign = horAli;
            this.VerAlign = verAli;
            this.IsEnabled = isEnabled;
            this.Tag = xlayer;
            this.IfShx = ifShx;
        }


        /// <summary>
        /// Reads the layout DataSave writes, prefixed by a version tag. Tag 0 lacks the trailing
        /// IfShx flag, and tag 1 has it. For any other tag only the tag is consumed and every field
        /// keeps its default.
        /// </summary>
        public DbText(System.IO.BinaryReader binaryReader)
        {
            int IDBack = binaryReader.ReadInt32();
            if (IDBack == 0 || IDBack == 1)
            {
                TextStr = binaryReader.ReadString();
                TypeIndex = binaryReader.ReadInt32();
                ColorIndex = binaryReader.ReadInt32();
                FormatIndex = binaryReader.ReadInt32();
                HorAlign = binaryReader.ReadInt32();
                VerAlign = binaryReader.ReadInt32();
                Pt = new DbPt(binaryReader);
                Ang = binaryReader.ReadDouble();
                TextRec = new DbRec(binaryReader);
                IsEnabled = binaryReader.ReadBoolean();
                Tag = binaryReader.ReadInt32();
                if (IDBack == 1)
                {
                    IfShx = binaryReader.ReadBoolean();
                    // GPath is not in the stream, so it is rebuilt here. Passing null Graphics
                    // works only because the SHX branch of CalOutRec returns before measuring; it
                    // still needs strPoints to be set.
                    if (IfShx) CalOutRec(null, 0);
                }
            }
        }

        /// <summary>
        /// Deep copy: Pt and TextRec are copied through their own EleCopy, and GPath is cloned so
        /// the copy can be rebuilt or disposed independently.
        /// </summary>
        public DbText EleCopy()
        {
            DbText dbText = new DbText();
            dbText.TextStr = this.TextStr;
            dbText.TypeIndex = this.TypeIndex;
            dbText.ColorIndex = this.ColorIndex;
            dbText.FormatIndex = this.FormatIndex;
            dbText.HorAlign = this.HorAlign;
            dbText.VerAlign = this.VerAlign;
            dbText.Pt = this.Pt.EleCopy();
            dbText.Ang = this.Ang;
            dbText.TextRec = this.TextRec.EleCopy();
            dbText.IsEnabled = this.IsEnabled;
            dbText.Tag = this.Tag;
            dbText.IfShx = this.IfShx;
            dbText.GPath = this.GPath == null ? null : (GraphicsPath)this.GPath.Clone();
            return dbText;
        }

        /// <summary>
        /// Always writes version 1. The field order must match the stream constructor exactly, or
        /// loading misreads every later field.
        /// </summary>
        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write((int)1);

            if (TextStr != null)
            {
                binaryWriter.Write(TextStr);
            }
            else
            {
                // BinaryWriter.Write(string) throws on null, so a null string is stored as the
                // placeholder and reloads as "xxxx".
                binaryWriter.Write("xxxx");
            }
            binaryWriter.Write(TypeIndex);
            binaryWriter.Write(ColorIndex);
            binaryWriter.Write(FormatIndex);
            binaryWriter.Write(HorAlign);
            binaryWriter.Write(VerAlign);
            Pt.DataSave(binaryWriter);
            binaryWriter.Write(Ang);
            TextRec.DataSave(binaryWriter);
            binaryWriter.Write(IsEnabled);
            binaryWriter.Write(Tag);
            binaryWriter.Write(IfShx);
        }

        /// <summary>
        /// Needs a non-null graphics and StaticSet tables for non-SHX text, since it measures with
        /// GFonts[TextScaleIndex][TypeIndex]. SHX text ignores both arguments.
        /// </summary>
        public void CalOutRec(System.Drawing.Graphics graphics, int TextScaleIndex)
        {
            if (IfShx)
            {
                // A new path is built on every call; each point list from strPoints becomes one
                // open polyline.
                GPath = new GraphicsPath();
                // The 0.7 factor and −Ang are passed through unchanged. TextRec goes by ref, so
                // that call may set the outline, and the measuring code below is skipped for SHX
                // text.
                var Points = strPoints.GetDrawablePoint(this.TextStr, this.Pt, ref this.TextRec, this.HorAlign, this.VerAlign, 0.7, -this.Ang);
                foreach (var ptsArr in Points)
                {
                    var path = new GraphicsPath();
                    var ptsArrstrs = new PointF[ptsArr.Count];
                    for (int i = 0; i < ptsArr.Count; i++)
                    {
                        // Y is negated to turn the drawing's upward Y into GDI+'s downward Y, the
                        // same flip Draw applies to Pt.
                        ptsArrstrs[i] = new PointF((float)ptsArr[i].X, -(float)ptsArr[i].Y);
                    }
                    path.AddLines(ptsArrstrs);
                    // connect false keeps each stroke separate instead of joining the end of one
                    // polyline to the start of the next.
                    GPath.AddPath(path, false);
                }
                return;
            }
            // Maps the alignment pair to a format slot as 3·row + column. Rows are VerAlign 2,
            // then 1, then anything else; columns are HorAlign 1→0, 0→1, 2→2. For example,
            // VerAlign 1 with HorAlign 2 gives 5. A HorAlign outside 0 to 2 leaves FormatIndex
            // unchanged.
            if (this.VerAlign == 2)
            {
                if (this.HorAlign == 1)
                {
                    this.FormatIndex = 0;
                }
                else if (this.HorAlign == 0)
                {
                    this.FormatIndex = 1;
                }
                else if (this.HorAlign == 2)
                {
                    this.FormatIndex = 2;
                }
            }
            else if (this.VerAlign == 1)
            {
                if (this.HorAlign == 1)
                {
                    this.FormatIndex = 3;
                }
                else if (this.HorAlign == 0)
                {
                    this.FormatIndex = 4;
                }
                else if (this.HorAlign == 2)
                {
                    this.FormatIndex = 5;
                }
            }
            else
            {
                if (this.HorAlign == 1)
                {
                    this.FormatIndex = 6;
                }
                else if (this.HorAlign == 0)
                {
                    this.FormatIndex = 7;
                }
                else if (this.HorAlign == 2)
                {
                    this.FormatIndex = 8;
                }
            }
            #region 计算文本外框
            // Each branch measures the string with GenericTypographic and pads the size. It places
            // the four corners relative to Pt in upward-Y drawing coordinates, then rotates each
            // about Pt by −π·Ang/180 (Ang 90 gives −π/2).
            if (VerAlign == 2)
            {
                if (HorAlign == 0)
                {
                    // Example: a 200×40 measurement becomes 250×90. The outline then runs x from
                    // −125 to 125 and y from 50 to 90 relative to Pt, so its visible height equals
                    // the unpadded 40.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 50;
                    var pt1 = Pt.Move(-size.Width / 2, size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(size.Width / 2, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(-size.Width / 2, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, 50);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(-size.Width / 2, size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width / 2, 50);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width / 2, size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, 50);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else if (HorAlign == 1)
                {
                    // Same padding as the centred case, but x runs from 0 to the padded width.
                    // Here Line_U sits at y 50 and Line_D at the padded height, the reverse of the
                    // centred branch.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 50;
                    var pt1 = Pt.Move(0, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(size.Width, 50);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(0, size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(0, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else
                {
                    // Mirror of the branch above: x runs from 0 to −width, with the same vertical
                    // span of 50 to the padded height.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 50;
                    var pt1 = Pt.Move(0, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(-size.Width, 50);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(0, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(-size.Width, 50);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
            }
            else if (VerAlign == 1)
            {
                if (HorAlign == 0)
                {
                    // Height is not padded here, so the outline runs from y 0 down to −height.
                    // Only the width gets the extra 50.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 0;
                    var pt1 = Pt.Move(-size.Width / 2, 0);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(size.Width / 2, 0);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(-size.Width / 2, -size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(-size.Width / 2, 0);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width / 2, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width / 2, 0);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else if (HorAlign == 1)
                {
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 0;
                    // This corner is Pt itself, and rotating a point about itself would leave it
                    // unchanged, so only the far end is rotated.
                    var pt1 = Pt;
                    var pt2 = Pt.Move(size.Width, 0);
                    pt2 = GMath.PtRotate(pt1, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(0, -size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt;
                    pt2 = Pt.Move(0, -size.Height);
                    pt2 = GMath.PtRotate(pt1, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width, 0);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else
                {
                    // Mirror of the previous branch towards −X, with Pt again used unrotated as
                    // the shared corner.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 0;
                    var pt1 = Pt;
                    var pt2 = Pt.Move(-size.Width, 0);
                    pt2 = GMath.PtRotate(pt1, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, -size.Height);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt;
                    pt2 = Pt.Move(0, -size.Height);
                    pt2 = GMath.PtRotate(pt1, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(-size.Width, 0);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, -size.Height);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
            }
            else
            {
                if (HorAlign == 0)
                {
                    // Centres vertically around Pt. Example: a measured height of 40 padded to 90
                    // gives y from 50−45=5 up to 45, so the span keeps the measured height but is
                    // offset above Pt.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 50;
                    size.Height += 50;
                    var pt1 = Pt.Move(-size.Width / 2, size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(size.Width / 2, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(-size.Width / 2, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, 50 - size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(-size.Width / 2, size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width / 2, 50 - size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width / 2, size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width / 2, 50 - size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else if (HorAlign == 1)
                {
                    // Width is padded by 100 here rather than 50; the vertical span is the same
                    // 50−H/2 to H/2 as the centred case.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 100;
                    size.Height += 50;
                    var pt1 = Pt.Move(0, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(size.Width, 50 - size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);


                    pt1 = Pt.Move(0, size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(0, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(size.Width, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(size.Width, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
                else
                {
                    // Mirror of the previous branch, extending to −width with the same 100 width
                    // padding.
                    SizeF size = graphics.MeasureString(TextStr, GFonts[TextScaleIndex][TypeIndex], 0, StringFormat.GenericTypographic);
                    size.Width += 100;
                    size.Height += 50;
                    var pt1 = Pt.Move(0, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    var pt2 = Pt.Move(-size.Width, 50 - size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);

                    TextRec.Line_U = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_D = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(0, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(0, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_L = new DbLine(pt1, pt2, 9);

                    pt1 = Pt.Move(-size.Width, 50 - size.Height / 2);
                    pt1 = GMath.PtRotate(Pt, pt1, -Math.PI * Ang / 180);
                    pt2 = Pt.Move(-size.Width, size.Height / 2);
                    pt2 = GMath.PtRotate(Pt, pt2, -Math.PI * Ang / 180);
                    TextRec.Line_R = new DbLine(pt1, pt2, 9);
                }
            }
            #endregion
        }

        /// <summary>
        /// For SHX text this strokes GPath, which must already exist from CalOutRec. Otherwise it
        /// draws at (X, −Y) with the brush and format chosen by ColorIndex and FormatIndex.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics, int TextScaleIndex)
        {
            if (IfShx)
            {
                graphics.DrawPath(DbText.GPens[9][0], GPath);
                return;
            }
            // Angles under 0.01 degrees skip the rotation, which avoids copying and restoring the
            // transform.
            if (Math.Abs(Ang) < 0.01)
            {
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor[ColorIndex],
                    (float)Pt.X, (float)-Pt.Y, GTextFormat[FormatIndex]);
            }
            else
            {
                // Graphics.Transform returns a copy, so newmatrix can be rotated freely. The
                // rotation takes effect only when it is assigned back, and oldmatrix restores the
                // previous transform afterwards.
                var oldmatrix = graphics.Transform;
                var newmatrix = graphics.Transform;
                newmatrix.RotateAt((float)Ang, Pt.toPointF());
                graphics.Transform = newmatrix;
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor[ColorIndex],
                   (float)Pt.X, (float)-Pt.Y, GTextFormat[FormatIndex]);
                graphics.Transform = oldmatrix;
            }
        }

        /// <summary>
        /// Draws the text shifted by (X, Y) in drawing coordinates, always with brush 0. SHX text
        /// is not drawn at all by this overload.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics, int TextScaleIndex, float X, float Y)
        {
            if (IfShx)
            {
                return;
            }
            if (Math.Abs(Ang) < 0.01)
            {
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor[0],
                       (float)(Pt.X + X), -(float)(Pt.Y + Y), GTextFormat[FormatIndex]);
            }
            else
            {
                var oldmatrix = graphics.Transform;
                var newmatrix = graphics.Transform;
                // The pivot is the shifted anchor with Y negated, so the rotation is centred on
                // where the string is actually drawn.
                newmatrix.RotateAt((float)Ang, new PointF((float)(Pt.X + X), (float)(-Pt.Y - Y)));
                graphics.Transform = newmatrix;
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor[0],
                   (float)(Pt.X + X), -(float)(Pt.Y + Y), GTextFormat[FormatIndex]);
                graphics.Transform = oldmatrix;
            }
        }

        /// <summary>
        /// The brush parameter shadows the static GTextColor table, so the caller's brush replaces
        /// the ColorIndex lookup. SHX text uses pen list 13 instead of 9.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics, int TextScaleIndex, SolidBrush GTextColor)
        {
            if (IfShx)
            {
                graphics.DrawPath(DbText.GPens[13][0], GPath);
                return;
            }
            if (Math.Abs(Ang) < 0.01)
            {
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor,
                    (float)Pt.X, (float)-Pt.Y, GTextFormat[FormatIndex]);
            }
            else
            {
                var oldmatrix = graphics.Transform;
                var newmatrix = graphics.Transform;
                newmatrix.RotateAt((float)Ang, Pt.toPointF());
                graphics.Transform = newmatrix;
                graphics.DrawString(TextStr, GFonts[TextScaleIndex][TypeIndex], GTextColor,
                   (float)Pt.X, (float)-Pt.Y, GTextFormat[FormatIndex]);
                graphics.Transform = oldmatrix;
            }
        }

        /// <summary>
        /// Stores the caller's lists by reference and does not copy them, so later changes to those
        /// lists affect every DbText. It must run before any CalOutRec or Draw on non-SHX text.
        /// </summary>
        public static void StaticSet(List<Font>[] gFonts,
            List<SolidBrush> gTextColor, List<StringFormat> gTextFormat, List<List<Pen>> gPens)
        {
            GFonts = gFonts;
            GTextColor = gTextColor;
            GTextFormat = gTextFormat;
            GPens = gPens;
        }
    }
}
