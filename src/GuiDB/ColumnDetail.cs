/*
 * Holds the data of one column detail drawing element: its numbering, drawing scale, steel and
 * seismic grades, elevation range, stirrup text, cover, stirrup spacing, and a set of result
 * strings. Most property setters store the value and then call WriteTable. WriteTable gathers the
 * active 2D view's elements and, when GetCPt yields a point, relinks this detail to the column
 * tables found around that point through TableRele2. ColDSave and ColDLoad write and read one
 * fixed field order behind a leading 0 tag, and ColDCopy copies the same fields to another
 * instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using GM = CyvaZa.GMath;
using GF = SyteNix.GFunc;
using GTable = GuiDB;

namespace GuiDB
{
    [Serializable]
    public class ColumnDetail : DbElement
    {
        [Category("字符数据"), DisplayName("编号:"), Description("构件编号"), ReadOnly(false)]
        public string NumName
        {
            get { return numName; }
            set
            {
                numName = value;
                // Relinking runs only when GetCPt returns a point, so on kinds of detail other
                // than ColumnDetail_1 and ColumnDetail_3 this setter just stores the value.
                WriteTable();
            }
        }

        [Category("字符数据"), DisplayName("放大系数:"), Description("绘图放大系数"), ReadOnly(false)]
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                // Scale only reactivates this element and does not go through WriteTable, so
                // linked tables are not refreshed here.
                this.Activate();
            }
        }

        [Category("几何数据"), DisplayName("纵筋等级:"), Description("纵筋等级"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public GTable.SteelGrade StlGrade
        {
            get { return stlGrade; }
            set
            {
                stlGrade = value;
                WriteTable();
            }
        }

        [Category("几何数据"), DisplayName("箍筋等级:"), Description("箍筋等级"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public GTable.SteelGrade StiGrade
        {
            get { return stiGrade; }
            set
            {
                stiGrade = value;
                WriteTable();
            }
        }

        [Category("几何数据"), DisplayName("抗震等级:"), Description("抗震等级"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public GTable.AseisGrade AsGrade
        {
            get { return asGrade; }
            set
            {
                asGrade = value;
            }
        }

        [Category("几何数据"), DisplayName("柱大样类型:"), Description("柱大样类型"), ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ColDetailType DeType
        {
            get { return deType; }
            set
            {
                deType = value;
            }
        }

        [Category("字符数据"), DisplayName("标高区间:"), Description("标高区间"), ReadOnly(false)]
        public string LevelStr
        {
            get { return levelStr; }
            set
            {
                levelStr = value;
                WriteTable();
            }
        }

        [Category("字符数据"), DisplayName("箍筋字符:"), Description("箍筋字符"), ReadOnly(false)]
        public string StiRebartext
        {
            get { return stiRebartext; }
            set
            {
                stiRebartext = value;
                WriteTable();
            }
        }

        [Category("字符数据"), DisplayName("保护层厚度:"), Description("保护层厚度"), ReadOnly(false)]
        public int ProThick
        {
            get { return proThick; }
            set
            {
                proThick = value;
                WriteTable();
            }
        }

        [Category("字符数据"), DisplayName("柱箍筋间距:"), Description("柱箍筋间距(计算参数)"), ReadOnly(false)]
        public int StiSpace
        {
            get { return stiSpace; }
            set
            {
                stiSpace = value;
                WriteTable();
            }
        }

        /// <summary>
        /// Public backing fields: ColDLoad and ColDCopy assign these directly, which skips the
        /// setters and therefore skips WriteTable.
        /// </summary>
        public string numName = "xxxx";
        public double scale = 4;
        public GTable.SteelGrade stlGrade = GTable.SteelGrade.Num2;
        public GTable.SteelGrade stiGrade = GTable.SteelGrade.Num2;
        public GTable.AseisGrade asGrade = GTable.AseisGrade.Num3;
        public ColDetailType deType = ColDetailType.Num0;
        public string levelStr = "xxxx";
        public string stiRebartext = "8@100/200,8@100";
        public int proThick = 25;
        public int stiSpace = 100;

        /// <summary>
        /// Result strings are kept as plain text; this class only saves, loads and copies them and
        /// never computes them.
        /// </summary>
        public string AllArea = "xxxx";
        public string RebarAs = "xxxx";
        public string RebarRatio = "xxxx";

        public string CorArea = "xxxx";
        public string StiAs = "xxxx";
        public string StiRatio = "xxxx";
        public string BarSpace = "xxxx";

        public int ColTypeNum = 0;

        public void ColDSave(BinaryWriter binaryWriter)
        {
            // Leading tag that ColDLoad checks before reading; the field order below must match
            // ColDLoad exactly, with ColTypeNum and then stiSpace written last.
            binaryWriter.Write(0);

            binaryWriter.Write(numName);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)stlGrade);
            binaryWriter.Write((int)stiGrade);
            binaryWriter.Write((int)asGrade);
            binaryWriter.Write((int)deType);
            binaryWriter.Write(levelStr);
            binaryWriter.Write(stiRebartext);
            binaryWriter.Write(proThick);

            binaryWriter.Write(AllArea);
            binaryWriter.Write(RebarAs);
            binaryWriter.Write(RebarRatio);
            binaryWriter.Write(CorArea);
            binaryWriter.Write(StiAs);
            binaryWriter.Write(StiRatio);
            binaryWriter.Write(BarSpace);

            binaryWriter.Write(ColTypeNum);
            binaryWriter.Write(stiSpace);

        }

        public void ColDLoad(BinaryReader binaryReader)
        {
            int type = binaryReader.ReadInt32();
            // For any tag other than 0 nothing more is read, so every field keeps its current
            // value and the rest of this record stays unread in the stream.
            if (type == 0)
            {
                numName = binaryReader.ReadString();
                scale = binaryReader.ReadDouble();
                stlGrade = (SteelGrade)binaryReader.ReadInt32();
                stiGrade = (SteelGrade)binaryReader.ReadInt32();
                asGrade = (AseisGrade)binaryReader.ReadInt32();
                deType = (ColDetailType)binaryReader.ReadInt32();
                levelStr = binaryReader.ReadString();
                stiRebartext = binaryReader.ReadString();
                proThick = binaryReader.ReadInt32();

                AllArea = binaryReader.ReadString();
                RebarAs = binaryReader.ReadString();
                RebarRatio = binaryReader.ReadString();
                CorArea = binaryReader.ReadString();
                StiAs = binaryReader.ReadString();
                StiRatio = binaryReader.ReadString();
                BarSpace = binaryReader.ReadString();

                ColTypeNum = binaryReader.ReadInt32();
                stiSpace = binaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// Copies from this instance into ele, not the other way round; direct field assignment
        /// means ele's setters and table updates do not run.
        /// </summary>
        public void ColDCopy(ColumnDetail ele)
        {
            ele.numName = numName;
            ele.scale = scale;
            ele.stlGrade = stlGrade;
            ele.stiGrade = stiGrade;
            ele.asGrade = asGrade;
            ele.deType = deType;
            ele.levelStr = levelStr;
            ele.stiRebartext = stiRebartext;
            ele.proThick = proThick;

            ele.AllArea = AllArea;
            ele.RebarAs = RebarAs;
            ele.RebarRatio = RebarRatio;
            ele.CorArea = CorArea;
            ele.StiAs = StiAs;
            ele.StiRatio = StiRatio;
            ele.BarSpace = BarSpace;

            ele.ColTypeNum = ColTypeNum;
            ele.stiSpace = stiSpace;
        }

        /// <summary> 
        /// 柱大样与表格相关
        /// </summary>
        public void TableRele1(List<DbElement> eles, out ColumnTable tb, GuiView view)
        {
            tb = null;
            // The caller's list is appended to, not cleared, and this detail is then removed so
            // that it does not find itself.
            eles.AddRange(view.GElements);
            eles.Remove(this);

            List<ColumnTable> tbls = new List<ColumnTable>();
            List<ColumnDetail> deTals = new List<ColumnDetail>();
            // The two empty lists are filled by GF.ColColDeAndTbl with the tables and details it
            // finds in eles around the first connection point.
            GF.ColColDeAndTbl(this.ConPts[0], tbls, deTals, eles);
            // Zero or several matching tables leave tb null, so only a single unambiguous table
            // can be returned.
            if (tbls.Count == 1)
            {
                tb = tbls[0];
                foreach (var ele in deTals)
                {
                    if (ele.EleArea.IfCross(EleArea))
                    {
                        // If some other detail overlaps this one and its area point lies inside
                        // the table's outer outline, the table counts as taken. For example, with
                        // two overlapping details and one point inside, tb ends up null.
                        if (GM.IfPtInPolygon(ele.EleArea.Pt, tbls[0].PlotsOutPts))
                        {
                            tb = null;
                            break;
                        }
                    }
                }
            }
        }

        public void TableRele2(List<DbElement> eles, ColumnTable tb)
        {
            List<ColumnTable> tbls = new List<ColumnTable>();
            List<ColumnDetail> deTals = new List<ColumnDetail>();
            // Unlike TableRele1, the search point comes from GetCPt and can be a midpoint rather
            // than the first connection point.
            DbPt cpt = GetCPt();
            GF.ColColDeAndTbl(cpt, tbls, deTals, eles);
            if (tbls.Count > 0)
            {
                foreach (var table in tbls)
                {
                    // The detail is activated before each link and the table after it, so both
                    // sides are refreshed once for every table found.
                    this.Activate();
                    GF.ColDetailReleTable(this, table);
                    table.Activate();
                }
            }
            else this.Activate();
            // tb is a table this detail was linked to earlier. If the detail's area point is no
            // longer inside that table's outline, the table is cleared and reactivated. WriteTable
            // passes null, which skips this step.
            if (tb != null)
            {
                if (!GM.IfPtInPolygon(EleArea.Pt, tb.PlotsOutPts))
                {
                    GF.ColDetailClear(tb);
                    tb.Activate();
                }
            }
        }

        public void WriteTable()
        {
            List<DbElement> eles = new List<DbElement>();
            // Elements come from the global active 2D view rather than from a view passed in by
            // the caller.
            eles.AddRange(DbElement.EbDb.ActivView2D.GView.GElements);
            eles.Remove(this);
            DbPt cpt = GetCPt();
            // GetCPt returns null for kinds of detail it does not handle, and then no table work
            // is done.
            if (cpt!=null)
            {
                TableRele2(eles, null);
            }
        }

        public DbPt GetCPt()
        {
            if (this is ColumnDetail_1)
            {
                // For ColumnDetail_1 the centre is the midpoint of the line between the first two
                // connection points.
                var cp = new DbLine(ConPts[0], ConPts[1], 9).ptMid;
                return cp;
            }
            else if (this is ColumnDetail_3)
            {
                // For ColumnDetail_3 the first connection point itself serves as the centre.
                return ConPts[0];
            }
            return null;
        }

        public override void EleTips(out string str1, out string str2)
        {
            // Tip text is the fixed label for a column detail, with no second line.
            str1 = "柱大样";
            str2 = null;
        }
    }

}
