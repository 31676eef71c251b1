/*
 * Models a rectangular sump pit as a drawing element whose outline is rebuilt from one centre
 * control point, a length, a width and a rotation angle in degrees. Each validated property setter
 * stores the new value, rebuilds the outline and area through Activate, and passes the pit to
 * GFunc.CutBasePitAndOthers. The move, rotate and mirror overrides take a pre-change copy,
 * transform the control points and Ang, rebuild, and then call CutBasePitAndOthers for the new pit
 * and, with false, for the old copy. The BackDbEle overrides apply the same transforms to a copy
 * and leave the pit unchanged. DataSave and DataLoad write and read the fields in a fixed order
 * under version 0.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

using CyvaZa;
using SyteNix;

namespace GuiDB
{
    //集水坑
    [Serializable]
    public class GuiBasePit : DbElement
    {
        //坑名称
        [Category("集水坑参数")]
        [DisplayName("集水坑名称:")]
        [Description("集水坑")]
        [ReadOnly(false)]
        public string Name
        {
            get
            {
                return name;
            }
        }
        /// <summary>
        /// Stays "xxxx" under the parameterless constructor until RenewName runs or DataLoad reads
        /// a saved name, because the Name property has no setter.
        /// </summary>
        string name = "xxxx";

        //坑长度
        int _s1 = 1200;
        [Category("集水坑参数")]
        [DisplayName("坑的长度:")]
        [Description("集水坑的长度，单位mm")]
        [ReadOnly(false)]
        public int S1
        {
            get
            {
                return _s1;
            }
            set
            {
                // A zero or negative length is ignored silently, so neither the outline nor the
                // name is rebuilt.
                if (value > 0)
                {
                    _s1 = value;
                    // Activate runs before CutBasePitAndOthers, so Lines and EleArea already
                    // reflect the new length when the pit is passed on.
                    Activate();
                    RenewName();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //坑宽度
        int _b1 = 1200;
        [Category("集水坑参数")]
        [DisplayName("坑的宽度:")]
        [Description("集水坑的长度，单位mm")]
        [ReadOnly(false)]
        public int B1
        {
            get
            {
                return _b1;
            }
            set
            {
                // The same positive-only rule as S1 applies, and the width also feeds the
                // generated name.
                if (value > 0)
                {
                    _b1 = value;
                    Activate();
                    RenewName();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //坑板厚
        int _h1 = 300;
        [Category("集水坑参数")]
        [DisplayName("坑底板厚:")]
        [Description("集水坑底板的厚度，单位mm")]
        [ReadOnly(false)]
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
                    // The plate thickness is not used by Activate's outline, but it is part of the
                    // generated name, so RenewName must run.
                    RenewName();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //坑标高
        double _level = 0;
        [Category("集水坑参数")]
        [DisplayName("坑底标高:")]
        [Description("集水坑坑底板面标高，单位m")]
        [ReadOnly(false)]
        public double Level
        {
            get
            {
                return _level;
            }
            set
            {

                // Any value is accepted, including negative levels, and RenewName is skipped
                // because the name ignores the level.
                _level = value;

                Activate();
                SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
            }
        }
        //放坡角度
        double _slopeAng = 90;
        [Category("集水坑参数")]
        [DisplayName("放坡角度:")]
        [Description("集水坑放坡角度参数，单位度")]
        [ReadOnly(false)]
        public double SlopeAng
        {
            get
            {
                return _slopeAng;
            }
            set
            {
                // Angles outside the range (0, 90] are ignored, so the default of 90 is the upper
                // bound.
                if (value > 0 && value <= 90)
                {
                    _slopeAng = value;
                    Activate();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //底板边扩展_左
        double _disOffsetL = 300;
        [Category("集水坑参数")]
        [DisplayName("扩底_左:")]
        [Description("集水坑放坡时，坑底板底左边向外偏移距离，单位mm")]
        [ReadOnly(false)]
        public double DisOffsetL
        {
            get
            {
                return _disOffsetL;
            }
            set
            {
                // Zero is allowed, but a negative offset is dropped without any effect.
                if (value >= 0)
                {
                    _disOffsetL = value;
                    Activate();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //底板边扩展_上
        double _disOffsetU = 300;
        [Category("集水坑参数")]
        [DisplayName("扩底_上:")]
        [Description("集水坑放坡时，坑底板底上边向外偏移距离，单位mm")]
        [ReadOnly(false)]
        public double DisOffsetU
        {
            get
            {
                return _disOffsetU;
            }
            set
            {
                if (value >= 0)
                {
                    _disOffsetU = value;
                    Activate();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //底板边扩展_右
        double _disOffsetR = 300;
        [Category("集水坑参数")]
        [DisplayName("扩底_右:")]
        [Description("集水坑放坡时，坑底板底右边向外偏移距离，单位mm")]
        [ReadOnly(false)]
        public double DisOffsetR
        {
            get
            {
                return _disOffsetR;
            }
            set
            {
                if (value >= 0)
                {
                    _disOffsetR = value;
                    Activate();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //底板边扩展_下
        double _disOffsetD = 300;
        [Category("集水坑参数")]
        [DisplayName("扩底_下:")]
        [Description("集水坑放坡时，坑底板底下边向外偏移距离，单位mm")]
        [ReadOnly(false)]
        public double DisOffsetD
        {
            get
            {
                return _disOffsetD;
            }
            set
            {
                if (value >= 0)
                {
                    _disOffsetD = value;
                    Activate();
                    SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
                }
            }
        }
        //是否带有折断线
        bool _ifBreakOn = true;
        [Category("集水坑参数")]
        [DisplayName("显示折断:")]
        [Description("是否显示洞口折断线")]
        [ReadOnly(false)]
        public bool IfBreakOn
        {
            get
            {
                return _ifBreakOn;
            }
            set
            {
                // A boolean needs no validation, so every assignment triggers a rebuild and the
                // cut.
                _ifBreakOn = value;
                Activate();
                SyteNix.GFunc.CutBasePitAndOthers(EbDb, this);
            }
        }

        //刷新名字
        void RenewName()
        {
            // For example, h1 = 300, s1 = 1200 and b1 = 1200 give "集水坑300厚_1200x1200".
            name = "集水坑" + _h1.ToString() + "厚_" + _s1.ToString() + "x" + _b1.ToString();
        }

        /// <summary>
        /// Adds no control point here, yet Activate reads ConPts[0], so a point must be present
        /// before any setter or Activate runs.
        /// </summary>
        public GuiBasePit()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiBasePit(DbPt pt, int s1, int b1, int h1, double level, double slopeAng, double disOffset, double angRotate)
        {

            UniqueId = Guid.NewGuid().ToString();
            _s1 = s1;
            _b1 = b1;
            _h1 = h1;
            _level = level;
            _slopeAng = slopeAng;
            // One offset value is applied to all four sides, and the separate properties can later
            // make them differ.
            _disOffsetL = disOffset;
            _disOffsetU = disOffset;
            _disOffsetR = disOffset;
            _disOffsetD = disOffset;

            // Ang is kept in degrees and is converted to radians only when points are rotated.
            Ang = angRotate;

            RenewName();
            // This centre point is the single ConPts entry that Activate and every transform use.
            ConPts.Add(new DbPt(pt.X,pt.Y));
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Header: type name, then a version number of 0 that DataLoad checks before reading
            // the rest.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            this.PubSave(binaryWriter);
            // The field order here must match DataLoad exactly, since the stream carries no field
            // tags.
            binaryWriter.Write(this.name);
            binaryWriter.Write(this._s1);
            binaryWriter.Write(this._b1);
            binaryWriter.Write(this._h1);
            binaryWriter.Write(this._level);
            binaryWriter.Write(this._slopeAng);
            binaryWriter.Write(this._disOffsetL);
            binaryWriter.Write(this._disOffsetU);
            binaryWriter.Write(this._disOffsetR);
            binaryWriter.Write(this._disOffsetD);
            binaryWriter.Write(this._ifBreakOn);
        }

        public override void DataLoad(BinaryReader binaryReader)   //读取数据
        {
            // The type-name string is not read here, so the reader must already be positioned at
            // the version number.
            int ver = binaryReader.ReadInt32();

            // Any other version reads nothing further, and the fields keep their current values.
            if (ver == 0)
            {
                this.PubLoad(binaryReader);
                this.name = binaryReader.ReadString();
                this._s1 = binaryReader.ReadInt32();
                this._b1 = binaryReader.ReadInt32();
                this._h1 = binaryReader.ReadInt32();
                this._level = binaryReader.ReadDouble();
                this._slopeAng = binaryReader.ReadDouble();
                this._disOffsetL = binaryReader.ReadDouble();
                this._disOffsetU = binaryReader.ReadDouble();
                this._disOffsetR = binaryReader.ReadDouble();
                this._disOffsetD = binaryReader.ReadDouble();
                this._ifBreakOn=binaryReader.ReadBoolean();
            }
        }
        public override void Activate()
        {
            // Clearing first stops repeated calls from stacking duplicate edges.
            this.Lines.Clear();  //清除所有边元素

            //定义四个角点,注意这里用的是中点
            List<DbPt> ptCors = new List<DbPt>();
            // This uses integer division: S1 = 1200 gives x offsets of ±600, and an odd 1201 also
            // gives ±600 because the result truncates toward zero.
            ptCors.Add(this.ConPts[0].Move(-_s1 / 2, -_b1 / 2));
            ptCors.Add(this.ConPts[0].Move(-_s1 / 2, +_b1 / 2));
            ptCors.Add(this.ConPts[0].Move(_s1 / 2, +_b1 / 2));
            ptCors.Add(this.ConPts[0].Move(_s1 / 2, -_b1 / 2));

            //pline
            if (Ang != 0)
            {
                for (int i = 0; i < ptCors.Count; i++)
                {
                    // Each corner is rotated about the centre, with Ang converted from degrees,
                    // for example 90 to π/2.
                    ptCors[i].RotateSelf(this.ConPts[0], Ang / 180 * Math.PI);
                }
            }

            // This adds edges 0–1, 1–2 and 2–3, and the next line closes 3–0, giving four edges.
            for (int i = 0; i < ptCors.Count - 1; i++)
            {
                this.Lines.Add(new DbLine(ptCors[i].EleCopy(), ptCors[i + 1].EleCopy(), 9));
            }
            this.Lines.Add(new DbLine(ptCors[ptCors.Count - 1].EleCopy(), ptCors[0].EleCopy(), 9));

            // The area depends on the freshly built Lines, so it must run last.
            CalEleArea();
        }
        //计算精细化面积
        public void CalEleArea()
        {
            // Every edge contributes both of its endpoints, so each corner appears twice in the
            // list.
            List<DbPt> dbPts = new List<DbPt>();
            foreach (var item in Lines)
            {
                dbPts.Add(item.ptSt);
                dbPts.Add(item.ptEnd);
            }

            // The points from GetBasePitInPts are added to the outline corners before the area is
            // computed.
            List<DbPt> pt2 = GFunc.GetBasePitInPts(this);
            dbPts.AddRange(pt2);

            EleArea = SyteNix.GFunc.CalExactEleArea(dbPts);
        }

        public override void EleBeDel()
        {
            // The pit is passed with false, the same flag the move methods use for the pre-move
            // copy.
            GFunc.CutBasePitAndOthers(EbDb, this,false);
        }
        public override void EleMove(double X, double Y)
        {
            // The copy is taken before any point moves, so it holds the old position for the
            // second cut call.
            GuiBasePit beforeMove = EleCopy(true) as GuiBasePit;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }

            this.Activate();
            GFunc.CutBasePitAndOthers(EbDb, this);
            // CutBasePitAndOthers is called with true for the new state and false for the old one.
            GFunc.CutBasePitAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_s(double X, double Y)
        {
            GuiBasePit beforeMove = EleCopy(true) as GuiBasePit;

            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only control points flagged with Status 1 move, so a pit whose centre is not
                // flagged stays in place but is still rebuilt.
                if (ConPts[i].Status == 1)
                    ConPts[i].MoveSelf(X, Y);
            }

            this.Activate();
            GFunc.CutBasePitAndOthers(EbDb, this);
            GFunc.CutBasePitAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_r(DbPt pt, double ang)
        {
            GuiBasePit beforeMove = EleCopy(true) as GuiBasePit;
            // The rotation arrives in radians and Ang accumulates in degrees, so π/2 adds 90.
            Ang += ang * 180 / Math.PI;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].RotateSelf(pt, ang);
            }

            this.Activate();
            GFunc.CutBasePitAndOthers(EbDb, this);
            GFunc.CutBasePitAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_m(DbLine line)
        {
            GuiBasePit beforeMove = EleCopy(true) as GuiBasePit;

            // tl is a 1000-unit vertical reference line through the centre, rotated by the current
            // Ang, and it stands for the pit's present orientation.
            DbLine tl = GMath.LineRotate(ConPts[0],new DbLine( ConPts[0], new DbPt(ConPts[0].X, ConPts[0].Y + 1000), 9), Ang * Math.PI / 180);

            // The angle between the mirror line and the reference line is doubled and added to
            // Ang, so the outline's orientation follows the reflected centre.
            Ang += 2 * GMath.GetLineRotateAng(line, tl) * 180 / Math.PI;


            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }

            this.Activate();
            GFunc.CutBasePitAndOthers(EbDb, this);
            GFunc.CutBasePitAndOthers(EbDb, beforeMove, false);
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The copy receives the transform and is returned, while this pit, its cuts and its
            // geometry stay untouched.
            GuiBasePit ele = EleCopy(true) as GuiBasePit;

            // Only ConPts[0] moves here, whatever its Status is, unlike EleMove_s.
            ele.ConPts[0].MoveSelf(X, Y);

            ele.Activate();

            return ele;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            GuiBasePit ele = EleCopy(true) as GuiBasePit;

            ele.ConPts[0].RotateSelf(pt, ang);
            ele.Ang += ang * 180 / Math.PI;
            ele.Activate();

            return ele;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            GuiBasePit ele = EleCopy(true) as GuiBasePit;

            ele.ConPts[0].MirrorSelf(line);

            // The reference line is built from this pit's own centre and Ang, which the copy's
            // mirroring does not change, matching EleMove_m's pre-mirror reference.
            DbLine tl = GMath.LineRotate(ConPts[0], new DbLine(ConPts[0], new DbPt(ConPts[0].X, ConPts[0].Y + 1000), 9), Ang * Math.PI / 180);

            ele.Ang += 2 * GMath.GetLineRotateAng(line, tl) * 180 / Math.PI;

            ele.Activate();

            return ele;
        }
        public override void EleTips(out string str1, out string str2)
        {
            // The first string is the generated name, and the second is the fixed type label.
            str1 = this.Name;
            str2 = "集水坑";
        }
    }
}
