/*
 * Models a plan beam whose three construction points are start, end, and either the midpoint or an
 * arc point. Activate turns those points into an axis, two edge lines and a circular bounding
 * area. Activate reruns whenever geometry, material or end-link type changes. Changing an end
 * offset instead rewrites the elevation text of level marks inside the outline, so Activate must
 * already have filled that outline. Per-view rebar records are fetched or created on demand and
 * are used when deleting or moving the beam. DataSave writes layout 3, DataLoad reads layouts 0 to
 * 3, and EleCopy mirrors the same field list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CyvaZa;
using SyteNix;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;

namespace GuiDB
{
    /// <summary>
    /// ConPts slots mean [0] start, [1] end and [2] midpoint (straight) or arc point (curved), and
    /// every geometric method here indexes exactly these three slots.
    /// </summary>
    [Serializable]
    public class GuiBeam : DbElement
    {

        #region 构造函数

        /// <summary>
        /// 构造函数，用于将不同部分的构件组合
        /// </summary>
        public GuiBeam()
        {
            // Only a fresh GUID is assigned; EleCopy and the BackDbEle_* methods start from this
            // constructor and fill the remaining fields themselves.
            UniqueId = System.Guid.NewGuid().ToString(); ;
        }
        /// <summary>
        /// 构造函数，由不同部分组合
        /// </summary>
        /// <param name="beamType">构件类型</param>
        /// <param name="pSt">起始点</param>
        /// <param name="pEnd">结束点</param>
        /// <param name="mType">构件材料类型</param>
        /// <param name="stOff">起始端偏移</param>
        /// <param name="endOff">终止端偏移</param>
        /// <param name="joTypeSt">起始点连接方式类型</param>
        /// <param name="joTypeEnd">终止点连接方式类型</param>    
        /// <param name="fUid">构件所处的楼层标识ID</param>    
        public GuiBeam(GuiBeamType beamType, DbPt pSt, DbPt pEnd,
                  int mType, int stOff, int endOff,
                  int joTypeSt, int joTypeEnd, string fUid)
        {
            // Each beam gets its own GUID here; EleCopy later keeps or replaces an id depending on
            // its changeUid argument.
            UniqueId = System.Guid.NewGuid().ToString();

            // Points go in the fixed order start, end, midpoint; Activate, the move, rotate and
            // mirror methods and EleMove_s all rely on indices 0, 1 and 2 meaning exactly this.
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            // The midpoint is the coordinate average: start (0,0) and end (6000,0) give (3000,0),
            // and Activate recomputes it the same way for straight beams.
            ConPts.Add(new DbPt((pSt.X + pEnd.X) / 2, (pSt.Y + pEnd.Y) / 2));

            // axisLine_cal is built from new DbPt objects holding the end coordinates rather than
            // the ConPts entries themselves; IfRelate compares other beams against this line.
            axisLine_cal = new DbLine(new DbPt(pSt.X, pSt.Y), new DbPt(pEnd.X, pEnd.Y), 9);

            // Both the section object and its id are stored; TypeUId is what DataSave persists,
            // while BeamType is what Activate and EleTips read.
            BeamType = beamType;
            TypeUId = beamType.UniqueId;
            // The integer codes are cast straight to the enums with no range check, so any int is
            // accepted even if it names no enum member.
            this.beamMateria = (EleMaterial)mType;
            this.stLinkType = (EleLinkType)joTypeSt;
            this.endLinkType = (EleLinkType)joTypeEnd;
            this.stOffset = stOff;
            this.endOffset = endOff;
            // flUId ties the beam to a floor; EleBeDel finds the floor whose UniqueId equals this
            // value.
            flUId = fUid;
        }
        /// <summary>
        /// 由不同部分组合，弧梁
        /// </summary>
        /// <param name="beamType">构件类型</param>
        /// <param name="pSt">起始点</param>
        /// <param name="pEnd">结束点</param>
        /// <param name="pMid">拱中点</param>
        /// <param name="mType">构件材料类型</param>
        /// <param name="stOff">起始端偏移</param>
        /// <param name="endOff">终止端偏移</param>
        /// <param name="joTypeSt">起始点连接方式类型</param>
        /// <param name="joTypeEnd">终止点连接方式类型</param>    
        /// <param name="fUid">构件所处的楼层标识ID</param>    
        public GuiBeam(GuiBeamType beamType, DbPt pSt, DbPt pEnd, DbPt pMid,
                  int mType, int stOff, int endOff,
                  int joTypeSt, int joTypeEnd, string fUid)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            // The beam starts out as an arc; the check after the axis is built can revert it to
            // straight.
            ifArc = true;

            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            // For an arc, slot 2 holds the supplied arc point rather than a chord midpoint;
            // Activate later replaces it with GMath.GetArcMid of the three points.
            ConPts.Add(pMid);

            axisLine_cal = new DbLine(new DbPt(pSt.X, pSt.Y),
                new DbPt(pEnd.X, pEnd.Y), new DbPt(pMid.X, pMid.Y), 9);
            // When the three-point DbLine does not report itself as an arc, ifArc is cleared and
            // slot 2 becomes the chord midpoint. The beam then matches one built by the straight
            // constructor in every field.
            if (!axisLine_cal.ifArc)
            {
                ifArc = false;
                ConPts[2] = new DbPt((pSt.X + pEnd.X) / 2, (pSt.Y + pEnd.Y) / 2);
            }

            // Section, material, link types, offsets and floor id are set exactly as in the
            // straight constructor; only ifArc and ConPts[2] differ between the two.
            BeamType = beamType;
            TypeUId = beamType.UniqueId;
            this.beamMateria = (EleMaterial)mType;
            this.stLinkType = (EleLinkType)joTypeSt;
            this.endLinkType = (EleLinkType)joTypeEnd;
            this.stOffset = stOff;
            this.endOffset = endOff;
            this.flUId = fUid;
        }
        #endregion

        #region 单元属性
        /// <summary>
        /// 构件的材料类型
        /// </summary>
        [Category("几何数据"), DisplayName("材料类型:")]
        [Description("构件的材料类型")]
        [ReadOnly(false), TypeConverter(typeof(EnumTypeConverter))]
        public EleMaterial BeamMateria
        {
            get { return beamMateria; }
            // Setting the material rebuilds geometry through Activate, because the edge offset
            // depends on it: concrete uses half the section width B, and any other material uses a
            // fixed 100.
            set { beamMateria = value; Activate(); }
        }
        /// <summary>
        /// 构件起始端的连接方式
        /// </summary>
        [Category("几何数据"), DisplayName("起点连接方式:")]
        [Description("构件起始端的连接方式")]
        [ReadOnly(false), TypeConverter(typeof(EnumTypeConverter))]
        public EleLinkType StLinkType
        {
            get { return stLinkType; }
            // Like the material, a new start link type triggers a full Activate rebuild.
            set { stLinkType = value; Activate(); }
        }
        /// <summary>
        /// 构件终止端的连接方式
        /// </summary>
        [Category("几何数据"), DisplayName("终点连接方式:")]
        [Description("构件终止端的连接方式")]
        [ReadOnly(false), TypeConverter(typeof(EnumTypeConverter))]
        public EleLinkType EndLinkType
        {
            get { return endLinkType; }
            // A new end link type also triggers Activate.
            set { endLinkType = value; Activate(); }
        }
        /// <summary>
        /// 梁所属的楼层标高
        /// </summary>
        [Category("几何数据"), DisplayName("相关标高：")]
        [Description("梁所属的楼层标高")]
        [ReadOnly(true)]
        public string FlLevel
        {
            // FlLevel is read-only in the property grid and setting it has no side effect; neither
            // DataSave nor EleCopy carries it.
            get { return flLevel; }
            set { flLevel = value; }
        }
        /// <summary>
        /// 起始端相对楼层的偏移(mm)
        /// </summary>
        [Category("几何数据"), DisplayName("起点偏移:")]
        [Description("起始端相对楼层的偏移(mm)")]
        [ReadOnly(false)]
        public int StOffset
        {
            get { return stOffset; }
            // An offset change does not rebuild geometry; it only refreshes level marks through
            // BeamLevChange, which indexes beamLines and therefore needs Activate to have run
            // first.
            set { stOffset = value; 
                BeamLevChange();
            }
        }
        /// <summary>
        /// 终止端相对楼层的偏移(mm)
        /// </summary>
        [Category("几何数据"), DisplayName("终点偏移:")]
        [Description("终止端相对楼层的偏移(mm)")]
        [ReadOnly(false)]
        public int EndOffset
        {
            get { return endOffset; }
            // The new end offset feeds the linear interpolation in BeamLevChange, the same way
            // StOffset does.
            set { endOffset = value; 
                BeamLevChange();
            }
        }
        /// <summary>
        /// 梁的抗震等级
        /// </summary>
        [Category("几何数据"), DisplayName("抗震等级:")]
        [Description("梁的抗震等级")]
        [ReadOnly(false)]
        public int Nfb
        {
            get { return nfb; }
            // Nfb is a plain stored value, saved, loaded and copied with no side effect when set.
            set { nfb = value; }
        }
        /// <summary>
        /// 梁的材料强度
        /// </summary>
        [Category("几何数据"), DisplayName("材料强度:")]
        [Description("梁的材料强度")]
        [ReadOnly(false)]
        public int Rcb
        {
            get { return rcb; }
            // Rcb likewise has no side effect; it is persisted right after nfb.
            set { rcb = value; }
        }
        #endregion

        #region 构件属性
        /// <summary>
        /// 构件的材料类型
        /// </summary>
        EleMaterial beamMateria = EleMaterial.Concrete;
        /// <summary>
        /// 起始端连接方式
        /// </summary>
        EleLinkType stLinkType = EleLinkType.Rigid;
        /// <summary>
        /// 终止端连接方式
        /// </summary>
        EleLinkType endLinkType = EleLinkType.Rigid;

        /// <summary>
        /// 构件所属楼层标识
        /// </summary>
        public string flUId = "xxxx";
        /// <summary>
        /// 构件所属楼层标高
        /// </summary>
        string flLevel = "xxxx";

        /// <summary>
        /// 构件起始端偏移
        /// </summary>
        public int stOffset = 0;
        /// <summary>
        /// 构件终止端偏移
        /// </summary>
        public int endOffset = 0;

        /// <summary>
        /// 梁抗震等级
        /// </summary>
        public int nfb = 0;
        /// <summary>
        /// 梁砼强度
        /// </summary>
        public int rcb = 0;

        /// <summary>
        /// 截面类型
        /// </summary>
        public string TypeUId = "xxxx";
        /// <summary>
        /// 构件截面属性
        /// </summary>
        public GuiBeamType BeamType = new GuiBeamType();
        /// <summary>
        /// 如果生成弧梁则此变量为真
        /// </summary>
        public bool ifArc = false;
        /// <summary>
        /// 更新面积钢筋使用的
        /// </summary>
        public bool IfUpdate = false;

        /// <summary>
        /// 计算使用的轴线
        /// </summary>
        public DbLine axisLine_cal = new DbLine();
        /// <summary>
        /// 梁的轴线
        /// </summary>
        public DbLine axisLine = new DbLine();
        /// <summary>
        /// 组合梁切割轴线
        /// </summary>
        public DbLine cutLine = new DbLine();
        /// <summary>
        /// 梁的边线
        /// </summary>
        public List<DbLine> beamLines = new List<DbLine>();
        /// <summary>
        /// 部位筋的信息
        /// </summary>
        public List<BeamReleRein> BeamReleReins = new List<BeamReleRein>();

        /// <summary>
        /// 起始点连接的构件
        /// </summary>
        public ExtReleEle StLinkBeam = new ExtReleEle();
        /// <summary>
        /// 终止点连接的构件
        /// </summary>
        public ExtReleEle EndLinkBeam = new ExtReleEle();

        /// <summary>
        /// 组合梁使用的数据
        /// </summary>
        public DbLine CalAxisLine = null;
        /// <summary>
        /// 预留变量
        /// </summary>
        public string shareStr1_1 = "xxxx";
        /// <summary>
        /// These strings and shareStr1_1 form a block of twelve that is saved, loaded and copied in
        /// fixed order. Within this class only shareStr5_2 and shareStr6_2 from the second block
        /// are read, by ReinStrMove.
        /// </summary>
        public string shareStr2_1 = "xxxx";
        public string shareStr3_1 = "xxxx";
        public string shareStr4_1 = "xxxx";
        public string shareStr5_1 = "xxxx";
        public string shareStr6_1 = "xxxx";
        public string shareStr7_1 = "xxxx";
        public string shareStr8_1 = "xxxx";
        public string shareStr9_1 = "xxxx";
        public string shareStr10_1 = "xxxx";
        public string shareStr11_1 = "xxxx";
        public string shareStr12_1 = "xxxx";

        /// <summary>
        /// The second block of nine strings is serialised right after the first twelve, so changing
        /// their count or order breaks the read in every DataLoad branch.
        /// </summary>
        public string shareStr1_2 = "xxxx";
        public string shareStr2_2 = "xxxx";
        public string shareStr3_2 = "xxxx";
        public string shareStr4_2 = "xxxx";
        public string shareStr5_2 = "xxxx";
        public string shareStr6_2 = "xxxx";
        public string shareStr7_2 = "xxxx";
        public string shareStr8_2 = "xxxx";
        public string shareStr9_2 = "xxxx";

        /// <summary>
        /// These two integers close every serialised record; DataSave writes them last and each
        /// DataLoad branch reads them last.
        /// </summary>
        public int shareInt1_2 = 0;
        public int shareInt2_2 = 0;
        #endregion

        #region 继承构件特性
        /// <summary>
        /// 保存构件的数据
        /// </summary>
        /// <param name="binaryWriter">数据输出流</param>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // Version tag 3 is written first, and only the version-3 branch of DataLoad reads the
            // layout produced below, so the tag and the field order must change together.
            binaryWriter.Write(3);
            //写构件公共数据
            PubSave(binaryWriter);
            //该构件数据
            binaryWriter.Write(this.TypeUId);
            // ifArc is stored rather than re-derived, because Activate and the BackDbEle_* methods
            // pick straight or arc geometry from it.
            binaryWriter.Write(this.ifArc);
            binaryWriter.Write(this.IfUpdate);
            // The three axis lines are written in the order calculation, display, cut, and
            // DataLoad rebuilds them with DbLine(binaryReader) in that same order.
            this.axisLine_cal.DataSave(binaryWriter);
            this.axisLine.DataSave(binaryWriter);
            this.cutLine.DataSave(binaryWriter);

            //梁轮廓线
            binaryWriter.Write(this.beamLines.Count);
            // A count precedes the outline lines so the reader knows how many DbLine records
            // follow; an empty list writes just 0.
            foreach (DbLine gl in this.beamLines)
            {
                gl.DataSave(binaryWriter);
            }
            //部位筋
            binaryWriter.Write(this.BeamReleReins.Count);
            // Rebar records are count-prefixed too; each BeamReleRein writes itself and is read
            // back through the BeamReleRein(binaryReader) constructor.
            foreach (BeamReleRein br in this.BeamReleReins)
            {
                br.DataSave(binaryWriter);
            }

            //连接构件
            this.StLinkBeam.DataSave(binaryWriter);
            // The end links follow the rebar records, start before end.
            this.EndLinkBeam.DataSave(binaryWriter);

            // Enums are written as raw ints; the version-3 loader casts them back directly,
            // whereas older layouts stored them as DbEnum records.
            binaryWriter.Write((int)this.beamMateria);
            binaryWriter.Write((int)this.stLinkType);
            binaryWriter.Write((int)this.endLinkType);
            // flUId and TypeUId are written as they are, so they must not be null, because
            // BinaryWriter.Write(string) throws ArgumentNullException on null.
            binaryWriter.Write(this.flUId);
            // Offsets and the two plain integers follow in the order start offset, end offset,
            // nfb, rcb.
            binaryWriter.Write(this.stOffset);
            binaryWriter.Write(this.endOffset);
            binaryWriter.Write(this.nfb);
            binaryWriter.Write(this.rcb);

            // A null shared string is replaced by the placeholder, because
            // BinaryWriter.Write(string) rejects null. Every record therefore carries exactly
            // twelve plus nine strings and the reader stays aligned.
            if (this.shareStr1_1 != null)
            {
                binaryWriter.Write(this.shareStr1_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr2_1 != null)
            {
                binaryWriter.Write(this.shareStr2_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr3_1 != null)
            {
                binaryWriter.Write(this.shareStr3_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr4_1 != null)
            {
                binaryWriter.Write(this.shareStr4_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr5_1 != null)
            {
                binaryWriter.Write(this.shareStr5_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr6_1 != null)
            {
                binaryWriter.Write(this.shareStr6_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr7_1 != null)
            {
                binaryWriter.Write(this.shareStr7_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr8_1 != null)
            {
                binaryWriter.Write(this.shareStr8_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr9_1 != null)
            {
                binaryWriter.Write(this.shareStr9_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr10_1 != null)
            {
                binaryWriter.Write(this.shareStr10_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr11_1 != null)
            {
                binaryWriter.Write(this.shareStr11_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr12_1 != null)
            {
                binaryWriter.Write(this.shareStr12_1);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }

            // The second block of nine strings follows with the same null fallback.
            if (this.shareStr1_2 != null)
            {
                binaryWriter.Write(this.shareStr1_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr2_2 != null)
            {
                binaryWriter.Write(this.shareStr2_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr3_2 != null)
            {
                binaryWriter.Write(this.shareStr3_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr4_2 != null)
            {
                binaryWriter.Write(this.shareStr4_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr5_2 != null)
            {
                binaryWriter.Write(this.shareStr5_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr6_2 != null)
            {
                binaryWriter.Write(this.shareStr6_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr7_2 != null)
            {
                binaryWriter.Write(this.shareStr7_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr8_2 != null)
            {
                binaryWriter.Write(this.shareStr8_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            if (this.shareStr9_2 != null)
            {
                binaryWriter.Write(this.shareStr9_2);
            }
            else
            {
                binaryWriter.Write("xxxx");
            }
            // The two integers close the record; nothing follows them in layout 3.
            binaryWriter.Write(this.shareInt1_2);
            binaryWriter.Write(this.shareInt2_2);
        }
        /// <summary>
        /// 加载构件的数据
        /// </summary>
        /// <param name="binaryReader">数据输入流</param>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // The leading int selects one of four layouts. A value outside 0 to 3 matches no
            // branch, so only the tag is consumed and every field keeps its current value.
            int version = binaryReader.ReadInt32();   //载梁的版本
            // Layout 0 holds the common data, type id, two flags, three axis lines and outline
            // lines, then the two end links with no rebar records. After that come an int, three
            // DbEnum records for material and link types, and the shared values.
            if (version == 0)
            {
                // PubLoad comes first in every branch because DataSave calls PubSave first; any
                // other order would misalign everything that follows.
                PubLoad(binaryReader);   //读构件公共数据
                this.TypeUId = binaryReader.ReadString();
                this.ifArc = binaryReader.ReadBoolean();
                this.IfUpdate = binaryReader.ReadBoolean();
                this.axisLine_cal = new DbLine(binaryReader);
                this.axisLine = new DbLine(binaryReader);
                this.cutLine = new DbLine(binaryReader);

                //梁轮廓线
                int count = binaryReader.ReadInt32();
                // The count read just before decides how many DbLine records are consumed; zero
                // reads none.
                for (int i = 0; i < count; i++)
                {
                    this.beamLines.Add(new DbLine(binaryReader));
                }
                //连接构件
                this.StLinkBeam = new ExtReleEle(binaryReader);
                this.EndLinkBeam = new ExtReleEle(binaryReader);

                // An int sits in front of the three DbEnum records in layouts 0 to 2 and must be
                // read to keep the stream aligned.
                count = binaryReader.ReadInt32();
                // DbEnum reads one enum record from the stream and also receives this element; its
                // Value is cast to the field's enum type.
                DbEnum mType = new DbEnum(binaryReader, this);
                this.beamMateria = (EleMaterial)mType.Value;
                DbEnum stLkType = new DbEnum(binaryReader, this);
                this.stLinkType = (EleLinkType)stLkType.Value;
                DbEnum edLktype = new DbEnum(binaryReader, this);
                this.endLinkType = (EleLinkType)edLktype.Value;
                // Floor id, offsets and the two plain integers follow the enums in the same order
                // as in layout 3.
                this.flUId = binaryReader.ReadString();
                this.stOffset = binaryReader.ReadInt32();
                this.endOffset = binaryReader.ReadInt32();
                this.nfb = binaryReader.ReadInt32();
                this.rcb = binaryReader.ReadInt32();

                // Shared strings are read in exactly the order DataSave writes them: twelve from
                // the first block, then nine, then two ints.
                this.shareStr1_1 = binaryReader.ReadString();
                this.shareStr2_1 = binaryReader.ReadString();
                this.shareStr3_1 = binaryReader.ReadString();
                this.shareStr4_1 = binaryReader.ReadString();
                this.shareStr5_1 = binaryReader.ReadString();
                this.shareStr6_1 = binaryReader.ReadString();
                this.shareStr7_1 = binaryReader.ReadString();
                this.shareStr8_1 = binaryReader.ReadString();
                this.shareStr9_1 = binaryReader.ReadString();
                this.shareStr10_1 = binaryReader.ReadString();
                this.shareStr11_1 = binaryReader.ReadString();
                this.shareStr12_1 = binaryReader.ReadString();

                this.shareStr1_2 = binaryReader.ReadString();
                this.shareStr2_2 = binaryReader.ReadString();
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr4_2 = binaryReader.ReadString();
                this.shareStr5_2 = binaryReader.ReadString();
                this.shareStr6_2 = binaryReader.ReadString();
                this.shareStr7_2 = binaryReader.ReadString();
                this.shareStr8_2 = binaryReader.ReadString();
                this.shareStr9_2 = binaryReader.ReadString();
                this.shareInt1_2 = binaryReader.ReadInt32();
                this.shareInt2_2 = binaryReader.ReadInt32();
            }
            else if (version == 1)
            {
                // Layout 1 has five single ExtReleEle records and two count-prefixed ExtReleEle
                // lists between the outline lines and the end links. It has no BeamReleRein list,
                // and everything after the end links matches layout 0.
                PubLoad(binaryReader);   //读构件公共数据
                this.TypeUId = binaryReader.ReadString();
                this.ifArc = binaryReader.ReadBoolean();
                this.IfUpdate = binaryReader.ReadBoolean();
                this.axisLine_cal = new DbLine(binaryReader);
                this.axisLine = new DbLine(binaryReader);
                this.cutLine = new DbLine(binaryReader);

                //梁轮廓线
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.beamLines.Add(new DbLine(binaryReader));
                }

                ExtReleEle reinTop = new ExtReleEle();
                reinTop = new ExtReleEle(binaryReader);

                ExtReleEle stRein = new ExtReleEle();
                stRein = new ExtReleEle(binaryReader);

                ExtReleEle endRein = new ExtReleEle();
                endRein = new ExtReleEle(binaryReader);

                ExtReleEle reinBot = new ExtReleEle();
                reinBot = new ExtReleEle(binaryReader);

                ExtReleEle reinMid = new ExtReleEle();
                reinMid = new ExtReleEle(binaryReader);

                // Each of the two lists starts with its own count, which sets how many ExtReleEle
                // records are consumed before the next part.
                List<ExtReleEle> subStrEles = new List<ExtReleEle>();
                count = binaryReader.ReadInt32();   //载构件的列数
                for (int i = 0; i < count; i++)
                {
                    subStrEles.Add(new ExtReleEle(binaryReader));
                }
                List<ExtReleEle> addStrEles = new List<ExtReleEle>();
                count = binaryReader.ReadInt32();   //载构件的列数
                for (int i = 0; i < count; i++)
                {
                    addStrEles.Add(new ExtReleEle(binaryReader));
                }
                //连接构件
                this.StLinkBeam = new ExtReleEle(binaryReader);
                // The end links are read only after all the records above, since layout 1 stores
                // them there.
                this.EndLinkBeam = new ExtReleEle(binaryReader);

                count = binaryReader.ReadInt32();
                DbEnum mType = new DbEnum(binaryReader, this);
                this.beamMateria = (EleMaterial)mType.Value;
                DbEnum stLkType = new DbEnum(binaryReader, this);
                this.stLinkType = (EleLinkType)stLkType.Value;
                DbEnum edLktype = new DbEnum(binaryReader, this);
                this.endLinkType = (EleLinkType)edLktype.Value;
                this.flUId = binaryReader.ReadString();
                this.stOffset = binaryReader.ReadInt32();
                this.endOffset = binaryReader.ReadInt32();
                this.nfb = binaryReader.ReadInt32();
                this.rcb = binaryReader.ReadInt32();

                this.shareStr1_1 = binaryReader.ReadString();
                this.shareStr2_1 = binaryReader.ReadString();
                this.shareStr3_1 = binaryReader.ReadString();
                this.shareStr4_1 = binaryReader.ReadString();
                this.shareStr5_1 = binaryReader.ReadString();
                this.shareStr6_1 = binaryReader.ReadString();
                this.shareStr7_1 = binaryReader.ReadString();
                this.shareStr8_1 = binaryReader.ReadString();
                this.shareStr9_1 = binaryReader.ReadString();
                this.shareStr10_1 = binaryReader.ReadString();
                this.shareStr11_1 = binaryReader.ReadString();
                this.shareStr12_1 = binaryReader.ReadString();

                this.shareStr1_2 = binaryReader.ReadString();
                this.shareStr2_2 = binaryReader.ReadString();
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr4_2 = binaryReader.ReadString();
                this.shareStr5_2 = binaryReader.ReadString();
                this.shareStr6_2 = binaryReader.ReadString();
                this.shareStr7_2 = binaryReader.ReadString();
                this.shareStr8_2 = binaryReader.ReadString();
                this.shareStr9_2 = binaryReader.ReadString();
                this.shareInt1_2 = binaryReader.ReadInt32();
                this.shareInt2_2 = binaryReader.ReadInt32();
            }
            else if (version == 2)
            {
                // Layout 2 matches layout 3 for geometry, rebar records and end links. It differs
                // only in storing material and link types as an int plus three DbEnum records.
                PubLoad(binaryReader);   //读构件公共数据
                this.TypeUId = binaryReader.ReadString();
                this.ifArc = binaryReader.ReadBoolean();
                this.IfUpdate = binaryReader.ReadBoolean();
                this.axisLine_cal = new DbLine(binaryReader);
                this.axisLine = new DbLine(binaryReader);
                this.cutLine = new DbLine(binaryReader);

                //梁轮廓线
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.beamLines.Add(new DbLine(binaryReader));
                }
                //部位筋
                count = binaryReader.ReadInt32();
                // Rebar records are count-prefixed; a count of 0 adds nothing.
                for (int i = 0; i < count; i++)
                {
                    this.BeamReleReins.Add(new BeamReleRein(binaryReader));
                }

                //连接构件
                this.StLinkBeam = new ExtReleEle(binaryReader);
                this.EndLinkBeam = new ExtReleEle(binaryReader);

                count = binaryReader.ReadInt32();
                // The enum block is decoded as in layouts 0 and 1.
                DbEnum mType = new DbEnum(binaryReader, this);
                this.beamMateria = (EleMaterial)mType.Value;
                DbEnum stLkType = new DbEnum(binaryReader, this);
                this.stLinkType = (EleLinkType)stLkType.Value;
                DbEnum edLktype = new DbEnum(binaryReader, this);
                this.endLinkType = (EleLinkType)edLktype.Value;
                this.flUId = binaryReader.ReadString();
                this.stOffset = binaryReader.ReadInt32();
                this.endOffset = binaryReader.ReadInt32();
                this.nfb = binaryReader.ReadInt32();
                this.rcb = binaryReader.ReadInt32();

                this.shareStr1_1 = binaryReader.ReadString();
                this.shareStr2_1 = binaryReader.ReadString();
                this.shareStr3_1 = binaryReader.ReadString();
                this.shareStr4_1 = binaryReader.ReadString();
                this.shareStr5_1 = binaryReader.ReadString();
                this.shareStr6_1 = binaryReader.ReadString();
                this.shareStr7_1 = binaryReader.ReadString();
                this.shareStr8_1 = binaryReader.ReadString();
                this.shareStr9_1 = binaryReader.ReadString();
                this.shareStr10_1 = binaryReader.ReadString();
                this.shareStr11_1 = binaryReader.ReadString();
                this.shareStr12_1 = binaryReader.ReadString();

                this.shareStr1_2 = binaryReader.ReadString();
                this.shareStr2_2 = binaryReader.ReadString();
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr4_2 = binaryReader.ReadString();
                this.shareStr5_2 = binaryReader.ReadString();
                this.shareStr6_2 = binaryReader.ReadString();
                this.shareStr7_2 = binaryReader.ReadString();
                this.shareStr8_2 = binaryReader.ReadString();
                this.shareStr9_2 = binaryReader.ReadString();
                this.shareInt1_2 = binaryReader.ReadInt32();
                this.shareInt2_2 = binaryReader.ReadInt32();
            }
            else if (version == 3)
            {
                // Layout 3 is the one DataSave writes, read field for field in the same order.
                PubLoad(binaryReader);   //读构件公共数据
                this.TypeUId = binaryReader.ReadString();
                this.ifArc = binaryReader.ReadBoolean();
                this.IfUpdate = binaryReader.ReadBoolean();
                this.axisLine_cal = new DbLine(binaryReader);
                this.axisLine = new DbLine(binaryReader);
                this.cutLine = new DbLine(binaryReader);

                //梁轮廓线
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.beamLines.Add(new DbLine(binaryReader));
                }
                //部位筋
                count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Each loaded record is appended through BeamReleRein(binaryReader), matching
                    // the DataSave loop.
                    this.BeamReleReins.Add(new BeamReleRein(binaryReader));
                }

                //连接构件
                this.StLinkBeam = new ExtReleEle(binaryReader);
                this.EndLinkBeam = new ExtReleEle(binaryReader);

                // Enum fields are plain ints here and are cast without validation, matching the
                // (int) casts in DataSave.
                this.beamMateria = (EleMaterial)binaryReader.ReadInt32();
                this.stLinkType = (EleLinkType)binaryReader.ReadInt32();
                this.endLinkType = (EleLinkType)binaryReader.ReadInt32();

                this.flUId = binaryReader.ReadString();
                this.stOffset = binaryReader.ReadInt32();
                this.endOffset = binaryReader.ReadInt32();
                this.nfb = binaryReader.ReadInt32();
                this.rcb = binaryReader.ReadInt32();

                this.shareStr1_1 = binaryReader.ReadString();
                this.shareStr2_1 = binaryReader.ReadString();
                this.shareStr3_1 = binaryReader.ReadString();
                this.shareStr4_1 = binaryReader.ReadString();
                this.shareStr5_1 = binaryReader.ReadString();
                this.shareStr6_1 = binaryReader.ReadString();
                this.shareStr7_1 = binaryReader.ReadString();
                this.shareStr8_1 = binaryReader.ReadString();
                this.shareStr9_1 = binaryReader.ReadString();
                this.shareStr10_1 = binaryReader.ReadString();
                this.shareStr11_1 = binaryReader.ReadString();
                this.shareStr12_1 = binaryReader.ReadString();

                this.shareStr1_2 = binaryReader.ReadString();
                this.shareStr2_2 = binaryReader.ReadString();
                this.shareStr3_2 = binaryReader.ReadString();
                this.shareStr4_2 = binaryReader.ReadString();
                this.shareStr5_2 = binaryReader.ReadString();
                this.shareStr6_2 = binaryReader.ReadString();
                this.shareStr7_2 = binaryReader.ReadString();
                this.shareStr8_2 = binaryReader.ReadString();
                this.shareStr9_2 = binaryReader.ReadString();
                this.shareInt1_2 = binaryReader.ReadInt32();
                this.shareInt2_2 = binaryReader.ReadInt32();
            }
        }
        /// <summary>
        /// 构件自身的COPY。这里是相比父类增加了构件特性的COPY
        /// </summary>
        /// <param name="changeUid">改变UID</param>
        /// <returns></returns>
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The copy starts from the parameterless constructor, which gives it a new GUID, and
            // PubCopy fills the common element data before the beam fields are set.
            GuiBeam newEle = new GuiBeam();
            PubCopy(newEle);

            bool ifHasSame = false;
            // Searches the project's section list for one that IfSame reports equal to this beam's
            // section. The first match is shared by reference, so equal sections stay one object.
            foreach (GuiBeamType gl in DbElement.GProject.GBeamTypes)
            {
                if (gl.IfSame(this.BeamType))
                {
                    newEle.TypeUId = gl.UniqueId;
                    newEle.BeamType = gl;
                    ifHasSame = true;
                    break;
                }
            }
            // With no match, the copy shares this beam's own section object and id, and that
            // object is appended to the project list where later copies will find it.
            if (!ifHasSame)
            {
                newEle.TypeUId = this.TypeUId;
                newEle.BeamType = this.BeamType;
                DbElement.GProject.GBeamTypes.Add(BeamType);
            }

            // Both flags carry over, so the copy keeps the straight or arc choice and the update
            // marker.
            newEle.ifArc = this.ifArc;
            newEle.IfUpdate = this.IfUpdate;
            // Axis lines, outline lines and rebar records each pass through their own EleCopy
            // rather than being shared as references.
            newEle.axisLine_cal = this.axisLine_cal.EleCopy();
            newEle.axisLine = this.axisLine.EleCopy();
            newEle.cutLine = this.cutLine.EleCopy();

            foreach (DbLine db in beamLines)
            {
                newEle.beamLines.Add(db.EleCopy());
            }
            int count = BeamReleReins.Count;
            for (int i = 0; i < count; i++)
            {
                newEle.BeamReleReins.Add(BeamReleReins[i].EleCopy());
            }

            //连接构件
            newEle.StLinkBeam = this.StLinkBeam.EleCopy();
            newEle.EndLinkBeam = this.EndLinkBeam.EleCopy();

            // Value fields and strings are assigned directly; .NET strings cannot be changed in
            // place, so the copy and the original cannot affect each other through them.
            newEle.beamMateria = this.beamMateria;
            newEle.stLinkType = this.stLinkType;
            newEle.endLinkType = this.endLinkType;
            newEle.flUId = this.flUId;
            newEle.stOffset = this.stOffset;
            newEle.endOffset = this.endOffset;
            newEle.nfb = this.nfb;
            newEle.rcb = this.rcb;

            newEle.shareStr1_1 = this.shareStr1_1;
            newEle.shareStr2_1 = this.shareStr2_1;
            newEle.shareStr3_1 = this.shareStr3_1;
            newEle.shareStr4_1 = this.shareStr4_1;
            newEle.shareStr5_1 = this.shareStr5_1;
            newEle.shareStr6_1 = this.shareStr6_1;
            newEle.shareStr7_1 = this.shareStr7_1;
            newEle.shareStr8_1 = this.shareStr8_1;
            newEle.shareStr9_1 = this.shareStr9_1;
            newEle.shareStr10_1 = this.shareStr10_1;
            newEle.shareStr11_1 = this.shareStr11_1;
            newEle.shareStr12_1 = this.shareStr12_1;

            newEle.shareStr1_2 = this.shareStr1_2;
            newEle.shareStr2_2 = this.shareStr2_2;
            newEle.shareStr3_2 = this.shareStr3_2;
            newEle.shareStr4_2 = this.shareStr4_2;
            newEle.shareStr5_2 = this.shareStr5_2;
            newEle.shareStr6_2 = this.shareStr6_2;
            newEle.shareStr7_2 = this.shareStr7_2;
            newEle.shareStr8_2 = this.shareStr8_2;
            newEle.shareStr9_2 = this.shareStr9_2;
            newEle.shareInt1_2 = this.shareInt1_2;
            newEle.shareInt2_2 = this.shareInt2_2;

            // When changeUid is true, a fresh GUID is applied after everything else and replaces
            // whatever id the earlier steps left; otherwise that id stays.
            if (changeUid)
            {
                newEle.UniqueId = Guid.NewGuid().ToString();
            }
            return newEle;
        }
        /// <summary>
        /// 激活构件，主要是更新表面积信息和构造点信息，用于数据交流
        /// </summary>
        public override void Activate()
        {
            // Outline, circles and drawing lines are cleared first so each call rebuilds them from
            // scratch instead of adding to the previous set.
            beamLines.Clear();
            Circles.Clear();
            Lines.Clear();

            // When exactly seven construction points are held, the four after the first three are
            // removed, leaving start, end and mid; any other count is left as it is.
            if (ConPts.Count == 7)
            {
                ConPts.RemoveRange(3, 4);
            }

            // For a straight beam the midpoint is recomputed from the two ends, so moving one end
            // keeps slot 2 centred.
            if (!ifArc)
            {
                ConPts[2] = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);
                axisLine = new DbLine(ConPts[0], ConPts[1], 9);

                // Concrete beams get edge lines offset by half of B on each side. The same pair
                // goes into beamLines, read by GetOutPts and BeamLevChange, and into Lines, whose
                // pens CatchShow changes.
                if (this.beamMateria == EleMaterial.Concrete)
                {
                    //轮廓线
                    beamLines.Add(GMath.LineOffset(axisLine, true, BeamType.B / 2));
                    beamLines.Add(GMath.LineOffset(axisLine, false, BeamType.B / 2));

                    Lines.Add(GMath.LineOffset(axisLine, true, BeamType.B / 2));
                    Lines.Add(GMath.LineOffset(axisLine, false, BeamType.B / 2));
                }
                else
                {
                    // Any other material uses a fixed offset of 100 on each side, regardless of B.
                    beamLines.Add(GMath.LineOffset(axisLine, true, 100));
                    beamLines.Add(GMath.LineOffset(axisLine, false, 100));

                    Lines.Add(GMath.LineOffset(axisLine, true, 100));
                    Lines.Add(GMath.LineOffset(axisLine, false, 100));
                }

                // The area is centred on the midpoint with radius from there to the start plus
                // half of B. Ends (0,0) and (6000,0) with B = 300 give 3000 + 150 = 3150.
                EleArea = new DbEleArea(this.ConPts[2],
                     (int)GMath.Distance(ConPts[2], ConPts[0]) + BeamType.B / 2);
            }
            else
            {
                //构造点更新
                axisLine = new DbLine(ConPts[0], ConPts[1], ConPts[2], 9);
                // The arc axis is built from the current three points first, and only then is slot
                // 2 replaced by GMath.GetArcMid of those same points.
                this.ConPts[2] = GMath.GetArcMid(ConPts[0],
                    ConPts[1], ConPts[2]);

                // A copy of the arc axis offset by 1 towards the true side serves only as a
                // reference for ordering the two edge arcs.
                DbLine axLine = GMath.LineOffset(axisLine, true, 1);
                DbLine gl1 = GMath.ArcOffset(axisLine, true, BeamType.B / 2);
                DbLine gl2 = GMath.ArcOffset(axisLine, false, BeamType.B / 2);

                // The edge arc that starts nearer the reference goes first, so beamLines[0] lies
                // on the true side as in the straight case. GetOutPts then walks the two edges as
                // one closed loop.
                if (GMath.Distance(gl1.ptSt, axLine.ptSt) < GMath.Distance(gl2.ptSt, axLine.ptSt))
                {
                    this.beamLines.Add(gl1);
                    this.beamLines.Add(gl2);
                }
                else
                {
                    this.beamLines.Add(gl2);
                    this.beamLines.Add(gl1);
                }
                // Lines gets fresh ArcOffset results in true-then-false order, independent of the
                // order chosen for beamLines.
                Lines.Add(GMath.ArcOffset(axisLine, true, BeamType.B / 2));
                Lines.Add(GMath.ArcOffset(axisLine, false, BeamType.B / 2));
                // For arcs the radius uses the larger of the two distances from the arc midpoint
                // to the ends, plus half of B.
                EleArea = new DbEleArea(
                   ConPts[2],
                    Math.Max((int)GMath.Distance(ConPts[2], ConPts[0]),
                    (int)GMath.Distance(ConPts[2], ConPts[1])) + BeamType.B / 2);
            }
            // CalSolid runs last, after the construction points, axis and outline have all been
            // rebuilt.
            CalSolid();
        }
        /// <summary>
        /// 删除构件的扣减操作
        /// </summary>
        public override void EleBeDel()
        {
            // The floor is found by matching flUId against each floor's UniqueId. Only the first
            // match is processed, and if no floor matches, the cut step is skipped.
            foreach (GuiFloor fl in DbElement.EbDb.GProject.GFloors)
            {
                if (fl.UniqueId == flUId)
                {
                    // Every beam on that floor whose area crosses this beam's area is collected
                    // and handed to BeamLineCut in one call.
                    List<GuiBeam> beams = new List<GuiBeam>();
                    foreach (GuiBeam gb in fl.GBeams)
                    {
                        if (EleArea.IfCross(gb.EleArea))
                        {
                            beams.Add(gb);
                        }
                    }
                    fl.BeamLineCut(beams);
                    break;
                }
            }
            // The deleted flag stays false while the attached rebar is handled and is set true
            // only at the end.
            this.ifBeDel = false;

            // GetBeamReleRein adds an empty record for the active view if none exists. A ReleUid
            // other than the placeholder means a focus rebar is attached; it is cast to
            // FocusReinStr_B, deleted, added to GTempTrans and flagged deleted.
            if (this.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ReleUid != "xxxx")
            {
                FocusReinStr_B reinStr = (FocusReinStr_B)this.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ReleEle;
                reinStr.EleBeDel();
                DbElement.GTempTrans.Add(reinStr);
                reinStr.ifBeDel = true;
            }
            this.ifBeDel = true;
        }
        /// <summary>
        /// 梁移动后的锁定操作
        /// </summary>
        /// <param name="X">X偏移量</param>
        /// <param name="Y">Y偏移量</param>
        /// <returns></returns>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Builds a new beam holding only the moved axis and two edge lines. Only points whose
            // Status is 1 are shifted by (X, Y), so one end can move while the other stays.
            if (!ifArc)
            {
                DbPt pSt = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt pEnd = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];

                // The returned beam comes from the parameterless constructor, so it has its own
                // GUID and default section, while its edge offsets use this beam's B.
                GuiBeam beam = new GuiBeam();
                beam.axisLine = new DbLine(pSt, pEnd, 9);
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
            else
            {
                // For arcs the third point follows the same Status rule, so shifting only that
                // point reshapes the arc between fixed ends.
                DbPt pSt = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt pEnd = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                DbPt pMid = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];

                GuiBeam beam = new GuiBeam();
                beam.axisLine = new DbLine(pSt, pEnd, pMid, 9);
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
        }
        /// <summary>
        /// 梁旋转后的锁定操作
        /// </summary>
        /// <param name="pt">旋转中心点</param>
        /// <param name="ang">旋转的角度</param>
        /// <returns></returns>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Every construction point rotates about pt by ang regardless of Status, and the
            // result is built as in the move case.
            if (!ifArc)
            {
                // Start and end keep their roles after rotation, so the result's axis runs in the
                // rotated direction of this beam's axis.
                DbPt pSt = ConPts[0].Rotate(pt, ang);
                DbPt pEnd = ConPts[1].Rotate(pt, ang);

                GuiBeam beam = new GuiBeam();
                beam.axisLine = new DbLine(pSt, pEnd, 9);
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
            else
            {
                DbPt pSt = ConPts[0].Rotate(pt, ang);
                DbPt pEnd = ConPts[1].Rotate(pt, ang);
                DbPt pMid = ConPts[2].Rotate(pt, ang);

                GuiBeam beam = new GuiBeam();
                beam.axisLine = new DbLine(pSt, pEnd, pMid, 9);
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
        }
        /// <summary>
        /// 梁镜像后的锁定操作
        /// </summary>
        /// <param name="line">镜像轴线</param>
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Every construction point is reflected across line; start stays start and end stays
            // end, so the mirrored axis is not reversed.
            if (!ifArc)
            {
                DbPt pSt = ConPts[0].Mirror(line);
                DbPt pEnd = ConPts[1].Mirror(line);

                GuiBeam beam = new GuiBeam();
                // Straight results always use LineOffset by half of B; arc results below use
                // ArcOffset by the same amount.
                beam.axisLine = new DbLine(pSt, pEnd, 9);
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.LineOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
            else
            {
                DbPt pSt = ConPts[0].Mirror(line);
                DbPt pEnd = ConPts[1].Mirror(line);
                DbPt pMid = ConPts[2].Mirror(line);

                GuiBeam beam = new GuiBeam();
                beam.axisLine = new DbLine(pSt, pEnd, pMid, 9);
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, true,
                    BeamType.B / 2));
                beam.Lines.Add(GMath.ArcOffset(beam.axisLine, false,
                    BeamType.B / 2));
                return beam;
            }
        }
        /// <summary>
        /// 单元提示
        /// </summary>
        /// <param name="str1">一级提示</param>
        /// <param name="str2">二级提示</param>
        public override void EleTips(out string str1, out string str2)
        {
            // The first tip line is the section name, and the second is whatever GetSecName
            // returns for this beam's section.
            str1 = BeamType.Name;
            str2 = BeamType.GetSecName();

            foreach (GuiBeamType gb in DbElement.GProject.GBeamTypes)
            {
            }
        }
        /// <summary>
        /// 梁单元移动
        /// </summary>
        /// <param name="X">X偏移量</param>
        /// <param name="Y">Y偏移量</param>
        public override void EleMove_s(double X, double Y)
        {
            // GFunc.GetBeamAxisLine supplies the moved axis. Its start, end and mid replace slots
            // 0 to 2, and Activate then rebuilds outline and area from them.
            DbLine line = GFunc.GetBeamAxisLine(this, X, Y);
            this.ConPts[0] = line.ptSt;
            this.ConPts[1] = line.ptEnd;
            this.ConPts[2] = line.ptMid;
            this.Activate();
        }
        /// <summary>
        /// 梁COPY时的初始化操作
        /// </summary>
        public override void EleBeCopy()
        {
            // After a copy, the rebar records and both end links are replaced with new empty
            // objects, so the copy starts with no per-view rebar and no linked beams.
            BeamReleReins = new List<BeamReleRein>();
            this.StLinkBeam = new ExtReleEle();
            this.EndLinkBeam = new ExtReleEle();
        }
        #endregion

        #region 钢筋相关
        #region 梁关系属性
        /// <summary>
        /// 两端偏移的平均值
        /// </summary>
        /// <returns>梁自身标高的变化值</returns>
        public int GetBeamOffset()
        {
            // Integer average of the two end offsets, truncated toward zero: 100 and -51 give 49 /
            // 2 = 24.
            return (stOffset + endOffset) / 2;
        }
        /// <summary>
        /// 获取和该梁关联的顶冒钢筋等
        /// </summary>
        /// <param name="bl">True:起始端,False:终止端</param>
        /// <param name="viewId">视图标识ID</param>
        /// <returns></returns>
        public ExtReleEle GetTopReleEle(bool bl, string viewId)
        {
            // true selects the start record and false the end record; both go through
            // GetBeamReleRein, so asking about an unknown view adds an empty record for it.
            if (bl)
            {
                return GetBeamReleRein(viewId).StReleRein;
            }
            else
            {
                return GetBeamReleRein(viewId).EndReleRein;
            }
        }
        /// <summary>
        /// 设置顶冒钢筋
        /// </summary>
        /// <param name="bl">True:起始端;False:终止端</param>
        /// <param name="releEle">钢筋数据</param>
        /// <param name="viewId">视图标识</param>
        public void SetTopReleEle(bool bl, ExtReleEle releEle, string viewId)
        {
            if (bl)
            {
                // The view's record is fetched or created and its start or end slot replaced; the
                // record lives in BeamReleReins, so the change is saved with the beam.
                GetBeamReleRein(viewId).StReleRein = releEle;
            }
            else
            {
                GetBeamReleRein(viewId).EndReleRein = releEle;
            }
        }
        /// <summary>
        /// 设置端部连接的构件
        /// </summary>
        /// <param name="bl">True:起始端;False:终止端</param>
        /// <param name="releEle">连接构件数据</param>
        public void SetLinkBeam(bool bl, ExtReleEle releEle)
        {
            // Only the stored link is replaced; no geometry or rebar is recomputed.
            if (bl)
            {
                StLinkBeam = releEle;
            }
            else
            {
                EndLinkBeam = releEle;
            }
        }
        /// <summary>
        /// 合梁优化选择的时候控制该梁显示亮显
        /// </summary>
        /// <param name="ifon">是否亮显</param>
        public void CatchShow(bool ifon)
        {
            // Switching on sets IfUpdate and maps pen 2 to 57 and pen 5 to 58; lines with any
            // other pen are untouched.
            if (ifon)
            {
                IfUpdate = true;
                foreach (DbLine db in Lines)
                {
                    if (db.penIndex == 2)
                    {
                        db.penIndex = 57;
                    }
                    else if (db.penIndex == 5)
                    {
                        db.penIndex = 58;
                    }
                }
            }
            else
            {
                // Switching off clears IfUpdate and reverses the mapping, so on then off restores
                // the original pens provided no line already used 57 or 58.
                IfUpdate = false;
                foreach (DbLine db in Lines)
                {
                    if (db.penIndex == 57)
                    {
                        db.penIndex = 2;
                    }
                    else if (db.penIndex == 58)
                    {
                        db.penIndex = 5;
                    }
                }
            }
        }
        /// <summary>
        /// 控制梁酸钢筋的移动
        /// </summary>
        /// <param name="X">X偏移量</param>
        /// <param name="Y">Y偏移量</param>
        /// <param name="viewId">视图标识</param>
        public void ReinStrMove(double X, double Y, string viewId)
        {
            // Start and end rebar move only when the foot of their first construction point on
            // cutLine lies on cutLine within 0.01; rebar whose foot falls beyond the segment stays
            // put.
            if (GetBeamReleRein(viewId).StReleRein.ReleUid != "xxxx")
            {
                DbPt ptx = GMath.FootPt(cutLine, GetBeamReleRein(viewId).StReleRein.ReleEle.ConPts[0]);
                if (GMath.IfOn(cutLine, ptx, 0.01))
                {
                    GetBeamReleRein(viewId).StReleRein.ReleEle.EleMove(X, Y);
                }
            }
            if (GetBeamReleRein(viewId).EndReleRein.ReleUid != "xxxx")
            {
                DbPt ptx = GMath.FootPt(cutLine, GetBeamReleRein(viewId).EndReleRein.ReleEle.ConPts[0]);
                if (GMath.IfOn(cutLine, ptx, 0.01))
                {
                    GetBeamReleRein(viewId).EndReleRein.ReleEle.EleMove(X, Y);
                }
            }
            // Middle and bottom rebar move whenever they are attached, with no position test.
            if (GetBeamReleRein(viewId).MidReleRein.ReleUid != "xxxx")
            {
                GetBeamReleRein(viewId).MidReleRein.ReleEle.EleMove(X, Y);
            }
            if (GetBeamReleRein(viewId).BotReleRein.ReleUid != "xxxx")
            {
                GetBeamReleRein(viewId).BotReleRein.ReleEle.EleMove(X, Y);
            }
            // The two extra rebar lists move only while shareStr5_2 and shareStr6_2 both still
            // hold the placeholder; any other value in either leaves every entry in place.
            if (this.shareStr5_2 == "xxxx" && this.shareStr6_2 == "xxxx")
            {
                // Inside each list, entries with the placeholder id are skipped and the others
                // move by (X, Y).
                foreach (ExtReleEle ree in GetBeamReleRein(viewId).SubStrEles)
                {
                    if (ree.ReleUid != "xxxx")
                    {
                        ree.ReleEle.EleMove(X, Y);
                    }
                }
                foreach (ExtReleEle ree in GetBeamReleRein(viewId).AddStrEles)
                {
                    if (ree.ReleUid != "xxxx")
                    {
                        ree.ReleEle.EleMove(X, Y);
                    }
                }
            }
        }
        /// <summary>
        /// 两梁关系判别
        /// </summary>
        /// <param name="beam">另外一个梁</param>
        /// <param name="alowDist">容许误差</param>
        /// <param name="IfLoseLev">变化是否保留标高</param>
        /// <param name="changeStr">变化原因</param>
        /// <returns>返回 1：截面变化即不可复制;返回2：偏移量变化即可变更标高;返回3:位置变化即继续判断;返回-1：关系不大定义保留出图时通过布筋关系判断绘制哪个</returns>
        public int IfRelate(GuiBeam beam, double alowDist, bool IfLoseLev, out string changeStr)
        {
            // changeStr stays null for results 0 and -1 and is set only for 1, 2 and 3.
            changeStr = null;
            // For two straight beams, start, end and midpoint must all lie within alowDist, in the
            // same or the reversed direction. Either this beam's calculation axis or its display
            // axis may be the one compared against the other's calculation axis.
            if (!ifArc && !beam.ifArc)
            {
                if (GMath.IfOverlap(this.axisLine_cal.ptSt, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptEnd, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptMid, beam.axisLine_cal.ptMid, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine_cal.ptSt, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptEnd, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptMid, beam.axisLine_cal.ptMid, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, alowDist)
                    )
                {
                    // For matching positions the section is checked first, so a different section
                    // returns 1 before offsets or exact position are looked at.
                    if (BeamType.IfSame(beam.BeamType))
                    {
                        // With IfLoseLev set, offsets are ignored and only the tolerance of 6
                        // decides: within it the result is 0, otherwise 3.
                        if (IfLoseLev)
                        {
                            if (GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptSt, 6)//误差先设为6mm
                            && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, 6)
                            ||
                            GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptSt, 6)
                            && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, 6)
                            )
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
                            // Without IfLoseLev, a differing offset at either end returns 2.
                            // Matching offsets go on to the same tolerance-6 test, so 0 means same
                            // section, same offsets and display axis within 6 of the other's
                            // calculation axis.
                            if (stOffset == beam.stOffset && endOffset == beam.endOffset)
                            {
                                if (GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptSt, 6)//误差先设为6mm
                            && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, 6)
                            ||
                            GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptSt, 6)
                            && GMath.IfOverlap(this.axisLine.ptMid, beam.axisLine_cal.ptMid, 6)
                            )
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
                    // Straight beams whose points do not line up within alowDist return -1.
                    return -1;
                }
            }
            else if (ifArc && beam.ifArc)
            {
                // For two arcs only the ends are compared here, in either direction; the middle is
                // tested separately with IfOnArc, because arcs through the same ends can differ in
                // bulge.
                if (GMath.IfOverlap(this.axisLine_cal.ptSt, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptEnd, beam.axisLine_cal.ptEnd, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine_cal.ptSt, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine_cal.ptEnd, beam.axisLine_cal.ptSt, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptSt, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptEnd, alowDist)
                    ||
                    GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptEnd, alowDist)
                    && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptSt, alowDist)
                    )
                {
                    // The other beam's calculation midpoint must lie on this beam's calculation or
                    // display arc within alowDist; otherwise the result is -1.
                    if (GMath.IfOnArc(axisLine_cal, beam.axisLine_cal.ptMid, alowDist) ||
                        GMath.IfOnArc(axisLine, beam.axisLine_cal.ptMid, alowDist)
                        )
                    {
                        if (BeamType.IfSame(beam.BeamType))
                        {
                            // For arcs, IfLoseLev and equal offsets are merged into one condition;
                            // otherwise the result order of 1 section, 2 offsets, 3 position and 0
                            // same matches the straight case.
                            if (IfLoseLev || (stOffset == beam.stOffset && endOffset == beam.endOffset))
                            {
                                if (GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptSt, 6)//误差先设为6mm
                                && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptEnd, 6) ||
                                GMath.IfOverlap(this.axisLine.ptSt, beam.axisLine_cal.ptEnd, 6)
                                && GMath.IfOverlap(this.axisLine.ptEnd, beam.axisLine_cal.ptSt, 6)
                                )
                                {
                                    // Once the ends pass the tolerance of 6, the other midpoint
                                    // must also lie on the display arc within 6 before 0 is
                                    // returned.
                                    if (GMath.IfOnArc(axisLine, beam.axisLine_cal.ptMid, 6))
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
                else
                {
                    return -1;
                }
            }
            else
            {
                // A straight beam compared with an arc, in either order, always returns -1.
                return -1;
            }
        }
        /// <summary>
        /// 梁标高交改变
        /// </summary>
        public void BeamLevChange()
        {
            // Nothing happens without an active 2D view. Otherwise each non-deleted level mark
            // whose first point falls in EleArea, and then inside the four-point outline, gets a
            // new elevation.
            if (EbDb.ActivView2D != null)
            {
                List<DbPt> pts = GetOutPts();
                foreach (DbElement db in EbDb.ActivView2D.GView.GElements)
                {
                    if (db is GuiLevelMark && !db.ifBeDel)
                    {

                        // The area test is a quick filter; the polygon test against the outline
                        // from GetOutPts then decides.
                        if (this.EleArea.IfIn(db.ConPts[0]))
                        {
                            if (GMath.IfPtInPolygon(db.ConPts[0], pts))
                            {
                                GuiLevelMark gm = db as GuiLevelMark;
                                // With equal offsets the beam is flat, so the mark shows view
                                // level plus offset divided by 1000 to three decimals: level 3000
                                // and offset -50 give "2.950".
                                if (stOffset == endOffset)
                                {
                                    gm.theLev = ((EbDb.ActivView2D.GView.GLevel + stOffset) / 1000.0).ToString("f3");
                                }
                                else
                                {
                                    // For sloped beams a straight axis is rebuilt from the
                                    // midpoints of the two edge lines' ends, and the foot of the
                                    // mark's point on it gives the distance from the start.
                                    DbPt ptSt = GMath.GetMidPt(this.beamLines[0].ptSt, this.beamLines[1].ptSt);
                                    DbPt ptEnd = GMath.GetMidPt(this.beamLines[0].ptEnd, this.beamLines[1].ptEnd);
                                    DbLine axisLine = new DbLine(ptSt, ptEnd, 9);
                                    DbPt ptFoot = GMath.FootPt(axisLine, db.ConPts[0]);
                                    double dist = GMath.Distance(ptSt, ptFoot);
                                    double LevChange = EndOffset - StOffset;
                                    // The offset is interpolated linearly along that axis: start
                                    // 0, end -300, length 6000 and a mark 2000 from the start give
                                    // -300 × 2000 / 6000 = -100, so level 3000 shows "2.900".
                                    double LevChangeNow = LevChange * dist / axisLine.GetLong();
                                    gm.theLev = ((EbDb.ActivView2D.GView.GLevel + StOffset + LevChangeNow) / 1000.0).ToString("f3");
                                }
                                // The mark is re-activated so it rebuilds itself with the new
                                // text.
                                gm.Activate();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取梁的外边线
        /// </summary>
        /// <returns></returns>
        public List<DbPt> GetOutPts()
        {
            // This needs at least two outline lines, which Activate always supplies. The order
            // start0, end0, end1, start1 runs along one edge and back along the other, so the
            // polygon does not cross itself.
            List<DbPt> pts = new List<DbPt>();
            pts.Add(beamLines[0].ptSt);
            pts.Add(beamLines[0].ptEnd);
            pts.Add(beamLines[1].ptEnd);
            pts.Add(beamLines[1].ptSt);
            return pts;
        }
        /// <summary>
        /// 获取该视图下钢筋
        /// </summary>
        /// <param name="viewId">视图标识</param>
        /// <returns></returns>
        public BeamReleRein GetBeamReleRein(string viewId)
        {
            // A linear search by view id returns the first matching record.
            foreach (BeamReleRein br in BeamReleReins)
            {
                if (br.ViewId == viewId)
                {
                    return br;
                }
            }
            // An unknown view id gets a new record appended and returned, so the method never
            // returns null. Merely reading rebar for a new view therefore grows BeamReleReins and
            // changes what DataSave writes.
            BeamReleReins.Add(new BeamReleRein(viewId));
            return BeamReleReins.Last<BeamReleRein>();
        }
        #endregion
        #endregion
    }

}
