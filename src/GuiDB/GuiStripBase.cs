/*
 * Models a strip footing drawn between two control points, a start and an end, with a width and
 * height in mm, a top level and a slope angle. Activate offsets the centre line by half the width
 * to each side, stores the resulting closed rectangle in Lines, and then recomputes EleArea
 * through CalEleArea. Accepted property edits and every move, rotation or mirror end in
 * GFunc.CutStripBaseAndOthers. Transforms first take an EleCopy so the old state can be passed
 * with false after the new one is passed with true. The BackDbEle methods build changed, redrawn
 * copies for previews and leave this element untouched.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    //条形独基类
    [Serializable]
    public class GuiStripBase : DbElement
    {
        #region 声明变量属性

        /// <summary>
        /// Placeholder name until a constructor, RenewName or DataLoad sets it to the
        /// width-by-height form.
        /// </summary>
        private string name = "xxxx";

        /// <summary>
        /// 条基名称
        /// </summary>
        [Category("条基参数"),
        DisplayName("条基名称:"),
        Description("条形基础"),
        ReadOnly(false)]
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Full width across the centre line. Activate offsets by half of it as a double, so 1500
        /// gives 750 on each side and 1501 gives 750.5.
        /// </summary>
        private int _b1 = 1500;

        /// <summary>
        /// 条形基础宽度，单位mm
        /// </summary>
        [Category("条基参数"),
        DisplayName("条基宽度:"),
        Description("条基宽度，单位mm"),
        ReadOnly(false)]
        public int B1
        {
            get
            {
                return _b1;
            }
            set
            {
                if (value > 0)
                {
                    _b1 = value;
                    Activate();
                    RenewName();
                    GFunc.CutStripBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Height appears only in the name and the saved data; Activate does not use it.
        /// </summary>
        private int _h1 = 300;

        /// <summary>
        /// 条形基础高度，单位mm
        /// </summary>
        [Category("条基参数"),
        DisplayName("条基高度:"),
        Description("条基高度，单位mm"),
        ReadOnly(false)]
        public int H1
        {
            get
            {
                return _h1;
            }
            set
            {
                if (value > 0)
                {
                    _h1 = value;
                    Activate();
                    RenewName();
                    GFunc.CutStripBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Top level; any value is accepted, and the name does not change because of it.
        /// </summary>
        private double _level = 0;

        /// <summary>
        /// 条形基础基顶标高，单位mm
        /// </summary>
        [Category("条基参数"),
        DisplayName("基顶标高:"),
        Description("基顶标高，单位m"),
        ReadOnly(false)]
        public double Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                Activate();
                GFunc.CutStripBaseAndOthers(EbDb, this, true);
            }
        }

        /// <summary>
        /// Slope in degrees; the setter keeps values above 0 and at most 90, and drops the rest
        /// without redrawing.
        /// </summary>
        private double _slopeAng = 90;

        /// <summary>
        /// 条形基础基放坡角度参数
        /// </summary>
        [Category("条基参数"),
        DisplayName("放坡角度:"),
        Description("条基放坡角度参数，单位度"),
        ReadOnly(false)]
        public double SlopeAng
        {
            get
            {
                return _slopeAng;
            }
            set
            {
                if (value > 0 && value <= 90)
                {
                    _slopeAng = value;
                    Activate();
                    GFunc.CutStripBaseAndOthers(EbDb, this, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Example: B1=1500 and H1=300 give 条形独基_1500x300.
        /// </summary>
        void RenewName()
        {
            name = "条形独基_" + _b1.ToString() + "x" + _h1.ToString();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiStripBase()
        {
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码
        }

        /// <summary>
        /// （基底插入）构造函数
        /// </summary>
        /// <param name="ptSt"></param>
        /// <param name="ptEnd"></param>
        /// <param name="b1"></param>
        /// <param name="h1"></param>
        /// <param name="level"></param>
        /// <param name="slopeAng"></param>
        public GuiStripBase(DbPt ptSt, DbPt ptEnd, int b1, int h1, double level, double slopeAng)
        {
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码 

            // Values are stored without the setters' positive checks, Ang is not set, and no
            // geometry is built until Activate runs.
            _b1 = b1;
            _h1 = h1;
            _level = level;
            _slopeAng = slopeAng;
            name = "条形独基_" + _b1.ToString() + "x" + _h1.ToString();

            // Start then end are added as fresh points. Activate reads both ConPts[0] and
            // ConPts[1], so both must exist before it runs; the parameterless constructor adds
            // neither.
            ConPts.Add(new DbPt(ptSt.X, ptSt.Y));
            ConPts.Add(new DbPt(ptEnd.X, ptEnd.Y));
        }

        /// <summary>
        /// 将对象写入文件
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // DataLoad does not consume this type name. After PubSave the field order is name,
            // _b1, _h1, _level, _slopeAng, and DataLoad must read them in that same order.
            binaryWriter.Write(this.GetType().ToString());

            binaryWriter.Write(0);//先写一个版本号，用于以后数据格式的升级

            PubSave(binaryWriter); //先写存这些对象下面都有用到的一些通用属性

            binaryWriter.Write(name);
            binaryWriter.Write(_b1);
            binaryWriter.Write(_h1);
            binaryWriter.Write(_level);
            binaryWriter.Write(_slopeAng);
        }

        /// <summary>
        /// 从文件中读取对象
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int FileOrder = binaryReader.ReadInt32();

            // Versions other than 0 read nothing more and keep the current fields; loading never
            // calls Activate.
            if (FileOrder == 0)//0号结构
            {
                PubLoad(binaryReader);

                name = binaryReader.ReadString();
                _b1 = binaryReader.ReadInt32();
                _h1 = binaryReader.ReadInt32();
                _level = binaryReader.ReadDouble();
                _slopeAng = binaryReader.ReadDouble();
            }
        }

        /// <summary>
        /// 根据参数重构图形
        /// </summary>
        public override void Activate()
        {
            Lines.Clear(); //清除Lines列表

            List<DbPt> result = new List<DbPt>();
            // Ang is not applied here: the outline follows the control points directly, so
            // rotation and mirroring turn the shape only by moving both ConPts.
            DbLine line = new DbLine(ConPts[0], ConPts[1], 9);//条形基础的中轴线

            // The two offsets of half the width, one with true and one with false, form the
            // strip's long edges on either side of the centre line.
            DbLine line1 = GMath.LineOffset(line, true, _b1 / 2d);//偏移一条线出来
            DbLine line2 = GMath.LineOffset(line, false, _b1 / 2d);//偏移一条线出来

            // Taking line1 from start to end and then line2 from end to start walks around the
            // rectangle instead of crossing it.
            result.Add(line1.ptSt);
            result.Add(line1.ptEnd);
            result.Add(line2.ptEnd);
            result.Add(line2.ptSt);

            //生成一阶轮廓线
            for (int i = 0; i < result.Count - 1; i++)
            {
                Lines.Add(new DbLine(result[i].EleCopy(), result[i + 1].EleCopy(), 9));
            }

            // Closing edge back to the first point, for four edges in all.
            Lines.Add(new DbLine(result[result.Count - 1].EleCopy(), result[0].EleCopy(), 9));

            CalEleArea(); //绘制图形后，计算独基精确面积
        }

        /// <summary>
        /// 计算独基实际所占的面积
        /// </summary>
        public void CalEleArea()
        {
            // Each corner enters twice, as the end of one edge and the start of the next.
            List<DbPt> result = new List<DbPt>();

            foreach (DbLine line in Lines)
            {
                result.Add(line.ptSt);
                result.Add(line.ptEnd);
            }

            //如果是条形基础，那么还要加入条形基础隔桩线围成的多边形点
            result.AddRange(GFunc.GetStripBaseInPts(this));

            EleArea = GFunc.CalExactEleArea(result);
        }

        /// <summary>
        /// 当对象被删除时的调用函数
        /// </summary>
        public override void EleBeDel()
        {
            GFunc.CutStripBaseAndOthers(EbDb, this, false);//如果此条基被删除，则将计算出包含此条基的其他条基信息全部重新生成
        }

        /// <summary>
        /// 当对象被移动时的调用函数
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove(double X, double Y)
        {
            GuiStripBase back = this.EleCopy(true) as GuiStripBase;  //复制对象

            // The copy above keeps the old endpoints; here both endpoints move by the same offset.
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }
            Activate();

            GFunc.CutStripBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutStripBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的条基信息
        }

        /// <summary>
        /// 当对象被部分移动时的调用函数
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            GuiStripBase back = this.EleCopy(true) as GuiStripBase;  //复制对象

            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only selected endpoints (Status 1) move, so dragging one end stretches or turns
                // the strip while the other end stays fixed.
                if (ConPts[i].Status == 1)
                {
                    ConPts[i].MoveSelf(X, Y);
                }
            }
            Activate();

            GFunc.CutStripBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutStripBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的条基信息
        }

        /// <summary>
        /// 当对象被旋转时的调用函数
        /// </summary>
        /// <param name="pt">旋转轴线点坐标</param>
        /// <param name="ang">旋转角度(弧度制)</param>
        public override void EleMove_r(DbPt pt, double ang)
        {
            GuiStripBase back = this.EleCopy(true) as GuiStripBase;  //复制对象

            // Ang only records the accumulated turn in degrees; the drawn shape comes from the
            // rotated control points.
            Ang += ang * 180 / Math.PI;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].RotateSelf(pt, ang);
            }
            Activate();

            GFunc.CutStripBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutStripBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的条基信息
        }

        /// <summary>
        /// 当对象被镜像时的调用函数
        /// </summary>
        /// <param name="line"></param>
        public override void EleMove_m(DbLine line)
        {
            GuiStripBase back = this.EleCopy(true) as GuiStripBase;  //复制对象

            // zeroLine is built from the unmirrored start point and the current Ang, before the
            // points are mirrored below.
            DbLine zeroLine = GMath.LineRotate(ConPts[0], new DbLine(ConPts[0], new DbPt(ConPts[0].X, ConPts[0].Y + 1000), 9), Ang * Math.PI / 180);//计算此时先旋转角度
            Ang += 2 * GMath.GetLineRotateAng(line, zeroLine) * 180 / Math.PI;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }

            Activate();

            GFunc.CutStripBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutStripBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的条基信息
        }

        /// <summary>
        /// 返回一个对象移动后的临时镜像对象（用于动态预选）
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            GuiStripBase dbLine = this.EleCopy(true) as GuiStripBase;

            // Uses the same Status rule as EleMove_s, checked on this element's points but applied
            // to the copy's point at the same index.
            for (int i = 0; i < ConPts.Count; i++)
            {
                if (ConPts[i].Status == 1)
                {
                    dbLine.ConPts[i].MoveSelf(X, Y);
                }
            }

            dbLine.Activate();

            return dbLine;//返回镜像体
        }

        /// <summary>
        /// 返回一个对象旋转后的临时镜像对象（用于动态预选）
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            GuiStripBase dbLine = this.EleCopy(true) as GuiStripBase;

            // Both endpoints of the copy are rotated, which is what turns the previewed outline.
            for (int i = 0; i < ConPts.Count; i++)
            {
                dbLine.ConPts[i].RotateSelf(pt, ang);
            }
            dbLine.Ang += ang * 180 / Math.PI;
            dbLine.Activate();

            return dbLine;//返回镜像体
        }

        /// <summary>
        /// 返回一个对象镜像后的临时镜像对象（用于动态预选）
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            GuiStripBase dbLine = this.EleCopy(true) as GuiStripBase;

            for (int i = 0; i < ConPts.Count; i++)
            {
                dbLine.ConPts[i].MirrorSelf(line);
            }

            // The reference line uses this element's unmirrored start point and Ang, matching
            // EleMove_m.
            DbLine zeroLine = GMath.LineRotate(ConPts[0], new DbLine(ConPts[0], new DbPt(ConPts[0].X, ConPts[0].Y + 1000), 9), Ang * Math.PI / 180);//计算此时先旋转角度
            dbLine.Ang += 2 * GMath.GetLineRotateAng(line, zeroLine) * 180 / Math.PI;

            dbLine.Activate();

            return dbLine;//返回镜像体
        }

        /// <summary>
        /// 将类型和类型说明返回
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        public override void EleTips(out string str1, out string str2)
        {
            // str1 is the generated name and str2 a fixed label for the element type.
            str1 = Name;
            str2 = "条形基础";
        }
    }
}
