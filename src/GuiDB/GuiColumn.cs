/*
 * Defines a column element that sits at one or two connection points, draws itself from its
 * section type, saves and reloads itself as a versioned binary record, and can be copied, moved,
 * rotated, mirrored or compared with another column. The constructor stores the connection points
 * and separate coordinate copies of them. Activate turns the section type's geometry into lines,
 * circles and outline points at those points and sizes the selection area, so it has to run after
 * any change to points, angle or type. DataSave, both DataLoad branches and EleCopy walk the same
 * field list, so a field added to one must go into all of them in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// A column whose drawn shape comes entirely from ColType; its own fields hold placement, floor
    /// links, offsets, two codes and the shared parameter groups.
    /// </summary>
    [Serializable]//使实例化的类可以传输
    public class GuiColumn : DbElement
    {
        /// <summary>
        /// Saved, loaded, copied and passed on by the transform methods together with botFlUId;
        /// IfRelate compares the offsets but never these GUIDs.
        /// </summary>
        public string topFlUId = "xxxx";//柱顶部所属的楼层标高的GUID
        /// <summary>
        /// Only the TopFlLevel property reads and writes this; it is not saved, loaded or copied,
        /// so it keeps its default unless a caller sets it.
        /// </summary>
        private string topFlLevel = "xxxx";//柱顶部的楼层标高，读取显示用
        public string botFlUId = "xxxx";//柱底部所属的楼层标高
        private string botFlLevel = "xxxx";//柱底部的楼层标高，读取显示用
        /// <summary>
        /// IfRelate reports code 2 when this or botOffset differs between two columns of the same
        /// section type and IfLoseLev is false.
        /// </summary>
        private int topOffset = 0;//柱顶部相对于楼层的偏移
        private int botOffset = 0;//柱底部相对于楼层的偏移量
        /// <summary>
        /// Shown through Nfc; saved, loaded and copied, but not passed to the constructor by
        /// BackDbEle_s, _r or _m, so columns built there start at 0, as do rcc and the shared
        /// parameters.
        /// </summary>
        private int nfc = 0;
        private int rcc = 0;
        /// <summary>
        /// When false, Activate draws the section a second time at ConPts[1]; IfRelate only relates
        /// two columns whose flags are equal.
        /// </summary>
        public bool ifVer = true;//构件布置方式。true为单点布置；false为两点布置。
        /// <summary>
        /// Increased by EleMove_r and BackDbEle_r, left unchanged by mirroring, and compared by
        /// IfRelate through IsAngEqual with tolerance 0.005.
        /// </summary>
        public double ZuAngle;//构件摆放布置绕基准点旋转角度
        /// <summary>
        /// Kept equal to ColType.UniqueId by the constructor and EleCopy; DataSave writes only this
        /// id, never the ColType object itself.
        /// </summary>
        public string TypeUId = "xxxx";//构件类型的唯一标识
        /// <summary>
        /// Not written by DataSave, so after DataLoad only TypeUId identifies the section.
        /// </summary>
        public GuiColumnType ColType = new GuiColumnType();
        /// <summary>
        /// The constructor builds this from X and Y only, and EleMove_r rotates ConPts but not
        /// these points, so they stay where the column was created or loaded; IfRelate matches
        /// against the other column's copy.
        /// </summary>
        public DbPt ptSt_cal = new DbPt();//构件起点.用于计算是否连接
        public DbPt ptEnd_cal = new DbPt();//构件终点.用于计算是否连接
        /// <summary>
        /// Rebuilt by Activate from the first connection point only and used there to size the
        /// selection area.
        /// </summary>
        public List<DbPt> ColumnOutPts = new List<DbPt>();//构件顶点。用于计算是否相连
        //用于计算刚度梁外伸类
        public DbPt CalPtSt = null;//新构件起点
        public DbPt CalPtEnd = null;//构件终点
        public DbLine CalRigid = null;//刚性区
        #region 共享参数
        /// <summary>
        /// Five groups, suffixes _1 to _5, holding 11, 12, 7, 8 and 10 values; IsCValueSame
        /// compares only the _4 group.
        /// </summary>
        public string shareStr1_1 = "xxxx";//共享参数
        public string shareStr2_1 = "xxxx";//共享参数
        public string shareStr3_1 = "xxxx";//共享参数
        public string shareStr4_1 = "xxxx";//共享参数
        public string shareStr5_1 = "xxxx";//共享参数
        public string shareStr6_1 = "xxxx";//共享参数
        public string shareStr7_1 = "xxxx";//共享参数
        public string shareStr8_1 = "xxxx";//共享参数
        public string shareStr9_1 = "xxxx";//共享参数
        public string shareStr10_1 = "xxxx";//共享参数
        public string shareStr11_1 = "xxxx";//共享参数

        public string shareStr1_2 = "xxxx";//共享参数
        public string shareStr2_2 = "xxxx";//共享参数
        public string shareStr3_2 = "xxxx";//共享参数
        public string shareStr4_2 = "xxxx";//共享参数
        public string shareStr5_2 = "xxxx";//共享参数
        public string shareStr6_2 = "xxxx";//共享参数
        public string shareStr7_2 = "xxxx";//共享参数
        public int shareInt1_2 = 0;//共享参数
        public int shareInt2_2 = 0;//共享参数
        public int shareInt3_2 = 0;//共享参数
        public int shareInt4_2 = 0;//共享参数
        public int shareInt5_2 = 0;//共享参数

        public string shareStr1_3 = "xxxx";//共享参数
        public string shareStr2_3 = "xxxx";//共享参数
        public string shareStr3_3 = "xxxx";//共享参数
        public string shareStr4_3 = "xxxx";//共享参数
        public string shareStr5_3 = "xxxx";//共享参数
        public string shareStr6_3 = "xxxx";//共享参数
        public int shareInt1_3 = 0;//共享参数

        public string shareStr1_4 = "xxxx";//共享参数
        public string shareStr2_4 = "xxxx";//共享参数
        public string shareStr3_4 = "xxxx";//共享参数
        public string shareStr4_4 = "xxxx";//共享参数
        public string shareStr5_4 = "xxxx";//共享参数
        public string shareStr6_4 = "xxxx";//共享参数
        public string shareStr7_4 = "xxxx";//共享参数
        public string shareStr8_4 = "xxxx";//共享参数

        public string shareStr1_5 = "xxxx";//共享参数
        public string shareStr2_5 = "xxxx";//共享参数
        public string shareStr3_5 = "xxxx";//共享参数
        public string shareStr4_5 = "xxxx";//共享参数
        public string shareStr5_5 = "xxxx";//共享参数
        public string shareStr6_5 = "xxxx";//共享参数
        public string shareStr7_5 = "xxxx";//共享参数
        public string shareStr8_5 = "xxxx";//共享参数
        public string shareStr9_5 = "xxxx";//共享参数
        public string shareStr10_5 = "xxxx";//共享参数
        #endregion
        /// <summary>
        /// These System.ComponentModel attributes set category, label, description and editability
        /// in a property grid: the two level strings are read-only there, offsets and the two codes
        /// are editable.
        /// </summary>
        [CategoryAttribute("几何数据"), DisplayNameAttribute("顶部相关标高："), DescriptionAttribute("柱顶部所属的楼层标高"), ReadOnlyAttribute(true)]
        public string TopFlLevel { get => topFlLevel; set => topFlLevel = value; }

        [CategoryAttribute("几何数据"), DisplayNameAttribute("底部相关标高："), DescriptionAttribute("柱底部所属的楼层标高"), ReadOnlyAttribute(true)]
        public string BotFlLevel { get => botFlLevel; set => botFlLevel = value; }

        [CategoryAttribute("几何数据"), DisplayNameAttribute("顶部偏移:"), DescriptionAttribute("柱顶部相对楼层的偏移(mm)"), ReadOnlyAttribute(false)]
        public int TopOffset { get => topOffset; set => topOffset = value; }

        [CategoryAttribute("几何数据"), DisplayNameAttribute("底部偏移:"), DescriptionAttribute("柱底部相对楼层的偏移(mm)"), ReadOnlyAttribute(false)]
        public int BotOffset { get => botOffset; set => botOffset = value; }
        [CategoryAttribute("几何数据"), DisplayNameAttribute("抗震等级:"), DescriptionAttribute("柱的抗震等级"), ReadOnlyAttribute(false)]
        public int Nfc { get => nfc; set => nfc = value; }

        [CategoryAttribute("几何数据"), DisplayNameAttribute("材料强度:"), DescriptionAttribute("柱的材料强度"), ReadOnlyAttribute(false)]
        public int Rcc { get => rcc; set => rcc = value; }

        /// <summary>
        /// Assigns a fresh GUID but adds no connection points, so points must be supplied before
        /// Activate or the transform methods index ConPts.
        /// </summary>
        public GuiColumn()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// pSt and pEnd enter ConPts as given, while the _cal points are new points from their X
        /// and Y; both points are stored even for single-point layout, and Activate is not called
        /// here.
        /// </summary>
        public GuiColumn(GuiColumnType colType, DbPt pSt, DbPt pEnd, double zuAngle, bool ifver, int topOff, int botOff, string tFlUId, string bFlUId)
        {
            UniqueId = Guid.NewGuid().ToString();
            ColType = colType;
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            ptSt_cal = new DbPt(pSt.X, pSt.Y);
            ptEnd_cal = new DbPt(pEnd.X, pEnd.Y);
            ZuAngle = zuAngle;
            TypeUId = colType.UniqueId;
            ifVer = ifver;

            topOffset = topOff;
            botOffset = botOff;
            topFlUId = tFlUId;
            botFlUId = bFlUId;
        }
        /// <summary>
        /// Writes format 1: tag, base fields through PubSave, placement, the two _cal points,
        /// outline points with a count prefix, floor ids, offsets, the two codes, then the shared
        /// groups; the key == 1 branch of DataLoad reads the same sequence.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(1);// 先写入一个标示，以示版本不同。

            PubSave(binaryWriter);
            
            binaryWriter.Write(ZuAngle);
            binaryWriter.Write(ifVer);
            binaryWriter.Write(TypeUId);
            ptSt_cal.DataSave(binaryWriter);
            ptEnd_cal.DataSave(binaryWriter);
            // The count prefix tells DataLoad how many points follow; an empty list writes 0 and
            // no points.
            binaryWriter.Write(ColumnOutPts.Count);
            foreach (DbPt colPt in ColumnOutPts)
            {
                colPt.DataSave(binaryWriter);
            }
            //dbcolumn
            binaryWriter.Write(topFlUId);
            binaryWriter.Write(botFlUId);
            binaryWriter.Write(topOffset);
            binaryWriter.Write(botOffset);
            binaryWriter.Write(nfc);
            binaryWriter.Write(rcc);
            //共享参数
            binaryWriter.Write(shareStr1_1);
            binaryWriter.Write(shareStr2_1);
            binaryWriter.Write(shareStr3_1);
            binaryWriter.Write(shareStr4_1);
            binaryWriter.Write(shareStr5_1);
            binaryWriter.Write(shareStr6_1);
            binaryWriter.Write(shareStr7_1);
            binaryWriter.Write(shareStr8_1);
            binaryWriter.Write(shareStr9_1);
            binaryWriter.Write(shareStr10_1);
            binaryWriter.Write(shareStr11_1);

            binaryWriter.Write(shareStr1_2);
            binaryWriter.Write(shareStr2_2);
            binaryWriter.Write(shareStr3_2);
            binaryWriter.Write(shareStr4_2);
            binaryWriter.Write(shareStr5_2);
            binaryWriter.Write(shareStr6_2);
            binaryWriter.Write(shareStr7_2);
            binaryWriter.Write(shareInt1_2);
            binaryWriter.Write(shareInt2_2);
            binaryWriter.Write(shareInt3_2);
            binaryWriter.Write(shareInt4_2);
            binaryWriter.Write(shareInt5_2);

            binaryWriter.Write(shareStr1_3);
            binaryWriter.Write(shareStr2_3);
            binaryWriter.Write(shareStr3_3);
            binaryWriter.Write(shareStr4_3);
            binaryWriter.Write(shareStr5_3);
            binaryWriter.Write(shareStr6_3);
            binaryWriter.Write(shareInt1_3);

            binaryWriter.Write(shareStr1_4);
            binaryWriter.Write(shareStr2_4);
            binaryWriter.Write(shareStr3_4);
            binaryWriter.Write(shareStr4_4);
            binaryWriter.Write(shareStr5_4);
            binaryWriter.Write(shareStr6_4);
            binaryWriter.Write(shareStr7_4);
            binaryWriter.Write(shareStr8_4);

            binaryWriter.Write(shareStr1_5);
            binaryWriter.Write(shareStr2_5);
            binaryWriter.Write(shareStr3_5);
            binaryWriter.Write(shareStr4_5);
            binaryWriter.Write(shareStr5_5);
            binaryWriter.Write(shareStr6_5);
            binaryWriter.Write(shareStr7_5);
            binaryWriter.Write(shareStr8_5);
            binaryWriter.Write(shareStr9_5);
            binaryWriter.Write(shareStr10_5);
        }
        /// <summary>
        /// Dispatches on the version tag; tags 0 and 1 differ only by the two points format 0 holds
        /// after the outline points, and any other tag reads nothing more and leaves the fields
        /// unchanged. Outline points are appended to the list as it stands.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int key = binaryReader.ReadInt32();// 读入一个标示。
            if (key == 0)
            {
                PubLoad(binaryReader);
                
                ZuAngle = binaryReader.ReadDouble();
                ifVer = binaryReader.ReadBoolean();
                TypeUId = binaryReader.ReadString();
                ptSt_cal = new DbPt(binaryReader);
                ptEnd_cal = new DbPt(binaryReader);
                int coli = binaryReader.ReadInt32();
                for (int i = 0; i < coli; i++)
                {
                    ColumnOutPts.Add(new DbPt(binaryReader));
                }
                // Only in format 0: these two points sit between the outline points and the floor
                // ids, so dropping them would shift every later read.
                CalPtSt = new DbPt(binaryReader);
                CalPtEnd = new DbPt(binaryReader);
                //dbcolumn
                topFlUId = binaryReader.ReadString();
                botFlUId = binaryReader.ReadString();
                topOffset = binaryReader.ReadInt32();
                botOffset = binaryReader.ReadInt32();
                nfc = binaryReader.ReadInt32();
                rcc = binaryReader.ReadInt32();
                //共享属性
                shareStr1_1 = binaryReader.ReadString();
                shareStr2_1 = binaryReader.ReadString();
                shareStr3_1 = binaryReader.ReadString();
                shareStr4_1 = binaryReader.ReadString();
                shareStr5_1 = binaryReader.ReadString();
                shareStr6_1 = binaryReader.ReadString();
                shareStr7_1 = binaryReader.ReadString();
                shareStr8_1 = binaryReader.ReadString();
                shareStr9_1 = binaryReader.ReadString();
                shareStr10_1 = binaryReader.ReadString();
                shareStr11_1 = binaryReader.ReadString();

                shareStr1_2 = binaryReader.ReadString();
                shareStr2_2 = binaryReader.ReadString();
                shareStr3_2 = binaryReader.ReadString();
                shareStr4_2 = binaryReader.ReadString();
                shareStr5_2 = binaryReader.ReadString();
                shareStr6_2 = binaryReader.ReadString();
                shareStr7_2 = binaryReader.ReadString();
                shareInt1_2 = binaryReader.ReadInt32();
                shareInt2_2 = binaryReader.ReadInt32();
                shareInt3_2 = binaryReader.ReadInt32();
                shareInt4_2 = binaryReader.ReadInt32();
                shareInt5_2 = binaryReader.ReadInt32();

                shareStr1_3 = binaryReader.ReadString();
                shareStr2_3 = binaryReader.ReadString();
                shareStr3_3 = binaryReader.ReadString();
                shareStr4_3 = binaryReader.ReadString();
                shareStr5_3 = binaryReader.ReadString();
                shareStr6_3 = binaryReader.ReadString();
                shareInt1_3 = binaryReader.ReadInt32();

                shareStr1_4 = binaryReader.ReadString();
                shareStr2_4 = binaryReader.ReadString();
                shareStr3_4 = binaryReader.ReadString();
                shareStr4_4 = binaryReader.ReadString();
                shareStr5_4 = binaryReader.ReadString();
                shareStr6_4 = binaryReader.ReadString();
                shareStr7_4 = binaryReader.ReadString();
                shareStr8_4 = binaryReader.ReadString();

                shareStr1_5 = binaryReader.ReadString();
                shareStr2_5 = binaryReader.ReadString();
                shareStr3_5 = binaryReader.ReadString();
                shareStr4_5 = binaryReader.ReadString();
                shareStr5_5 = binaryReader.ReadString();
                shareStr6_5 = binaryReader.ReadString();
                shareStr7_5 = binaryReader.ReadString();
                shareStr8_5 = binaryReader.ReadString();
                shareStr9_5 = binaryReader.ReadString();
                shareStr10_5 = binaryReader.ReadString();
            }
            else if(key == 1)
            {
                // Mirrors DataSave step for step; reading one field out of order would misread all
                // later fields.
                PubLoad(binaryReader);
                
                ZuAngle = binaryReader.ReadDouble();
                ifVer = binaryReader.ReadBoolean();
                TypeUId = binaryReader.ReadString();
                ptSt_cal = new DbPt(binaryReader);
                ptEnd_cal = new DbPt(binaryReader);
                int coli = binaryReader.ReadInt32();
                for (int i = 0; i < coli; i++)
                {
                    ColumnOutPts.Add(new DbPt(binaryReader));
                }
                //dbcolumn
                topFlUId = binaryReader.ReadString();
                botFlUId = binaryReader.ReadString();
                topOffset = binaryReader.ReadInt32();
                botOffset = binaryReader.ReadInt32();
                nfc = binaryReader.ReadInt32();
                rcc = binaryReader.ReadInt32();
                //共享属性
                shareStr1_1 = binaryReader.ReadString();
                shareStr2_1 = binaryReader.ReadString();
                shareStr3_1 = binaryReader.ReadString();
                shareStr4_1 = binaryReader.ReadString();
                shareStr5_1 = binaryReader.ReadString();
                shareStr6_1 = binaryReader.ReadString();
                shareStr7_1 = binaryReader.ReadString();
                shareStr8_1 = binaryReader.ReadString();
                shareStr9_1 = binaryReader.ReadString();
                shareStr10_1 = binaryReader.ReadString();
                shareStr11_1 = binaryReader.ReadString();

                shareStr1_2 = binaryReader.ReadString();
                shareStr2_2 = binaryReader.ReadString();
                shareStr3_2 = binaryReader.ReadString();
                shareStr4_2 = binaryReader.ReadString();
                shareStr5_2 = binaryReader.ReadString();
                shareStr6_2 = binaryReader.ReadString();
                shareStr7_2 = binaryReader.ReadString();
                shareInt1_2 = binaryReader.ReadInt32();
                shareInt2_2 = binaryReader.ReadInt32();
                shareInt3_2 = binaryReader.ReadInt32();
                shareInt4_2 = binaryReader.ReadInt32();
                shareInt5_2 = binaryReader.ReadInt32();

                shareStr1_3 = binaryReader.ReadString();
                shareStr2_3 = binaryReader.ReadString();
                shareStr3_3 = binaryReader.ReadString();
                shareStr4_3 = binaryReader.ReadString();
                shareStr5_3 = binaryReader.ReadString();
                shareStr6_3 = binaryReader.ReadString();
                shareInt1_3 = binaryReader.ReadInt32();

                shareStr1_4 = binaryReader.ReadString();
                shareStr2_4 = binaryReader.ReadString();
                shareStr3_4 = binaryReader.ReadString();
                shareStr4_4 = binaryReader.ReadString();
                shareStr5_4 = binaryReader.ReadString();
                shareStr6_4 = binaryReader.ReadString();
                shareStr7_4 = binaryReader.ReadString();
                shareStr8_4 = binaryReader.ReadString();

                shareStr1_5 = binaryReader.ReadString();
                shareStr2_5 = binaryReader.ReadString();
                shareStr3_5 = binaryReader.ReadString();
                shareStr4_5 = binaryReader.ReadString();
                shareStr5_5 = binaryReader.ReadString();
                shareStr6_5 = binaryReader.ReadString();
                shareStr7_5 = binaryReader.ReadString();
                shareStr8_5 = binaryReader.ReadString();
                shareStr9_5 = binaryReader.ReadString();
                shareStr10_5 = binaryReader.ReadString();
            }
        }

        // 复制到项目中
        public override DbElement EleCopy(bool changeUid = false)
        {
            GuiColumn gCol = new GuiColumn();
            PubCopy(gCol);
            
            gCol.ZuAngle = ZuAngle;
            gCol.ifVer = ifVer;

            // The first project type that passes IfSame is used, and its UniqueId replaces TypeUId
            // in the copy.
            bool bFind = false;
            foreach (var res in DbElement.GProject.GColumnTypes)
            {
                if (res.IfSame(ColType))
                {
                    gCol.TypeUId = res.UniqueId;
                    gCol.ColType = res;
                    bFind = true;
                    break;
                }
            }
            // With no equal type in the project, the copy shares this column's own type object,
            // which is appended to the project list.
            if (!bFind)
            {
                gCol.TypeUId = TypeUId;
                gCol.ColType = ColType;
                DbElement.GProject.GColumnTypes.Add(ColType);
            }

            gCol.ptSt_cal = ptSt_cal.EleCopy();
            gCol.ptEnd_cal = ptEnd_cal.EleCopy();
            for (int i = 0; i < ColumnOutPts.Count; i++)
            {
                gCol.ColumnOutPts.Add(ColumnOutPts[i].EleCopy());
            }
            //gcol
            gCol.topFlUId = topFlUId;
            gCol.botFlUId = botFlUId;
            gCol.topOffset = topOffset;
            gCol.botOffset = botOffset;
            gCol.nfc = nfc;
            gCol.rcc = rcc;
            //共享参数
            gCol.shareStr1_1 = shareStr1_1;
            gCol.shareStr2_1 = shareStr2_1;
            gCol.shareStr3_1 = shareStr3_1;
            gCol.shareStr4_1 = shareStr4_1;
            gCol.shareStr5_1 = shareStr5_1;
            gCol.shareStr6_1 = shareStr6_1;
            gCol.shareStr7_1 = shareStr7_1;
            gCol.shareStr8_1 = shareStr8_1;
            gCol.shareStr9_1 = shareStr9_1;
            gCol.shareStr10_1 = shareStr10_1;
            gCol.shareStr11_1 = shareStr11_1;

            gCol.shareStr1_2 = shareStr1_2;
            gCol.shareStr2_2= shareStr2_2;
            gCol.shareStr3_2= shareStr3_2;
            gCol.shareStr4_2= shareStr4_2;
            gCol.shareStr5_2= shareStr5_2;
            gCol.shareStr6_2= shareStr6_2;
            gCol.shareStr7_2= shareStr7_2;
            gCol.shareInt1_2= shareInt1_2;
            gCol.shareInt2_2= shareInt2_2;
            gCol.shareInt3_2= shareInt3_2;
            gCol.shareInt4_2= shareInt4_2;
            gCol.shareInt5_2= shareInt5_2;

            gCol.shareStr1_3 = shareStr1_3;
            gCol.shareStr2_3 = shareStr2_3;
            gCol.shareStr3_3 = shareStr3_3;
            gCol.shareStr4_3 = shareStr4_3;
            gCol.shareStr5_3 = shareStr5_3;
            gCol.shareStr6_3 = shareStr6_3;
            gCol.shareInt1_3 = shareInt1_3;

            gCol.shareStr1_4 = shareStr1_4;
            gCol.shareStr2_4 = shareStr2_4;
            gCol.shareStr3_4 = shareStr3_4;
            gCol.shareStr4_4 = shareStr4_4;
            gCol.shareStr5_4 = shareStr5_4;
            gCol.shareStr6_4 = shareStr6_4;
            gCol.shareStr7_4 = shareStr7_4;
            gCol.shareStr8_4 = shareStr8_4;

            gCol.shareStr1_5 = shareStr1_5;
            gCol.shareStr2_5 = shareStr2_5;
            gCol.shareStr3_5 = shareStr3_5;
            gCol.shareStr4_5 = shareStr4_5;
            gCol.shareStr5_5 = shareStr5_5;
            gCol.shareStr6_5 = shareStr6_5;
            gCol.shareStr7_5 = shareStr7_5;
            gCol.shareStr8_5 = shareStr8_5;
            gCol.shareStr9_5 = shareStr9_5;
            gCol.shareStr10_5 = shareStr10_5;

            // Only with changeUid is a new GUID set here, after PubCopy has run.
            if (changeUid)
            {
                gCol.UniqueId = System.Guid.NewGuid().ToString();
            }

            return gCol;
        }

        /// <summary>
        /// Indexes ConPts[0], and ConPts[1] when ifVer is false, without checks, so those points
        /// must exist.
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Circles.Clear();
            ColumnOutPts.Clear();

            // Circles are placed without the angle, lines and outline points with it.
            Lines = ColType.RotateAndMove(ZuAngle, ConPts[0].X, ConPts[0].Y);
            Circles = ColType.RotateAndMove(ConPts[0].X, ConPts[0].Y);
            ColumnOutPts = ColType.RotateAndMovePts(ZuAngle, ConPts[0].X, ConPts[0].Y);
            // Two-point layout adds a second copy of the lines and circles at the end point;
            // outline points and the area still come from the start point.
            if (!ifVer)
            {
                Lines.AddRange(ColType.RotateAndMove(ZuAngle, ConPts[1].X, ConPts[1].Y));
                Circles.AddRange(ColType.RotateAndMove(ConPts[1].X, ConPts[1].Y));
            }
            //判断矩形包围区域
            DbPt selCenterPt = ConPts[0];
            // Each outline point sets the radius to the larger of it and its distance from the
            // start point, plus one: distances 100 then 50 give 101, then 102. The first circle's
            // half diameter, truncated to int, then competes the same way: Dia 500 against 102
            // gives 251.
            int eleBorder = 0;
            foreach (DbPt p in ColumnOutPts)
            {
                eleBorder = (int)Math.Max(eleBorder, GMath.Distance(selCenterPt, p)) + 1;
            }
            if (Circles.Count > 0)
            {
                eleBorder = Math.Max(eleBorder, (int)Circles[0].Dia / 2) + 1;
            }
            EleArea = new DbEleArea(selCenterPt, eleBorder);
            CalSolid();
        }
        /// <summary>
        /// Rotates the connection points in place about Pt and adds ang to the angle; the _cal
        /// points stay put. Activate must follow so lines, circles and the area match the new
        /// points.
        /// </summary>
        public override void EleMove_r(DbPt Pt, double ang)
        {
            foreach (DbPt dbp in ConPts)
            {
                dbp.RotateSelf(Pt, ang);
            }
            ZuAngle += ang;//对于群组或集体构件，只需要有转动的改变就好。并且更新显示和计算数据。
            Activate();//必须
        }
        /// <summary>
        /// Only connection points whose Status is 1 are shifted by X and Y, so a two-point column
        /// can be stretched at one end; the result is a new activated column with its own GUID.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt p1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt p2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            GuiColumn gfw = new GuiColumn(ColType, p1, p2, ZuAngle, ifVer, topOffset, botOffset, topFlUId, botFlUId);
            gfw.Activate();
            return gfw;
        }
        /// <summary>
        /// Rotates both points about pt and gives the new column ZuAngle + ang, then activates it.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt p1 = ConPts[0].Rotate(pt, ang);
            DbPt p2 = ConPts[1].Rotate(pt, ang);
            GuiColumn gfw=new GuiColumn(ColType, p1, p2, ZuAngle + ang, ifVer, topOffset, botOffset, topFlUId, botFlUId);
            gfw.Activate();
            return gfw;
        }
        /// <summary>
        /// Mirrors both points across line but keeps ZuAngle unchanged for the new column.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt p1 = ConPts[0].Mirror(line);
            DbPt p2 = ConPts[1].Mirror(line);
            GuiColumn gfw = new GuiColumn(ColType, p1, p2, ZuAngle, ifVer, topOffset, botOffset, topFlUId, botFlUId);
            gfw.Activate();
            return gfw;
        }

        /// <summary>
        /// Tip text is the section type's name and its second-line text.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = ColType.Name;
            str2 = ColType.GetSecName();
        }

        //本构件拆分后是否关联
        public int IfRelate(GuiColumn col , double alowDist , bool IfLoseLev , out string changeStr)
        {
            changeStr = null;
            if ((ifVer&&col.ifVer)||(!ifVer&&!col.ifVer))
            {
                // Two ways to match: both pairs of _cal points, or this column's current ConPts
                // against col's _cal points, so a column rotated by EleMove_r can still match
                // through its unchanged _cal points.
                if ((GMath.IfOverlap(ptSt_cal, col.ptSt_cal, alowDist) && GMath.IfOverlap(ptEnd_cal, col.ptEnd_cal, alowDist)) ||
                    (GMath.IfOverlap(ConPts[0], col.ptSt_cal, alowDist) && GMath.IfOverlap(ConPts[1], col.ptEnd_cal, alowDist))
                    )
                {
                    if (ColType.IfSame(col.ColType))
                    {
                        // With IfLoseLev the offset test is skipped and only position and angle
                        // decide between 0 and 3.
                        if (IfLoseLev)
                        {
                            // A tighter test than alowDist: this column's current points against
                            // col's _cal points with tolerance 6, and the angles through
                            // IsAngEqual with 0.005.
                            if (GMath.IfOverlap(ConPts[0], col.ptSt_cal, 6) && GMath.IfOverlap(ConPts[1], col.ptEnd_cal, 6) &&
                                GMath.IsAngEqual(ZuAngle, col.ZuAngle, 0.005, true))
                            {
                                return 0;
                            }
                            else
                            {
                                changeStr = "位置变化";
                                return 3;
                            }
                        }
                        else
                        {
                            // Offsets are tested before position, so a column whose offsets and
                            // position both changed reports 2.
                            if (topOffset == col.topOffset && botOffset == col.botOffset)
                            {
                                if (GMath.IfOverlap(ConPts[0], col.ptSt_cal, 6) && GMath.IfOverlap(ConPts[1], col.ptEnd_cal, 6) &&
                                GMath.IsAngEqual(ZuAngle, col.ZuAngle, 0.005, true))
                                {
                                    return 0;
                                }
                                else
                                {
                                    changeStr = "位置变化";
                                    return 3;
                                }
                            }
                            else
                            {
                                changeStr = "标高变化";
                                return 2;
                            }
                        }
                    }
                    else
                    {
                        changeStr = "截面变化";
                        return 1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when the section types pass IfSame and all eight strings of the _4 group are equal
        /// under ordinal ==; other groups, offsets and positions are not compared.
        /// </summary>
        public bool IsCValueSame(GuiColumn gc)
        {
            if (ColType.IfSame(gc.ColType)
                && shareStr1_4 == gc.shareStr1_4
                && shareStr2_4 == gc.shareStr2_4
                && shareStr3_4 == gc.shareStr3_4
                && shareStr4_4 == gc.shareStr4_4
                && shareStr5_4 == gc.shareStr5_4
                && shareStr6_4 == gc.shareStr6_4
                && shareStr7_4 == gc.shareStr7_4
                && shareStr8_4 == gc.shareStr8_4)
                return true;
            else
                return false;
        }
    }
}
