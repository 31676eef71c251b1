/*
 * Represents a raft foundation slab outlined by the ConPts polygon. Activate rebuilds the polygon
 * region, copies its first loop into Lines and recomputes the area. Each accepted change to
 * thickness, level, slope angle or bottom offset, and each move, stretch, rotate or mirror,
 * re-runs Activate and then calls GFunc.CutBasePlateAndOthers on the project database. The move
 * methods also call it with a copy taken before the change, passing false just as EleBeDel does.
 * The BackDbEle_ methods return a transformed copy and alter neither this plate nor its
 * neighbours.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

using CyvaZa;
using SyteNix;

namespace GuiDB
{
    //筏板基础（基础底板），ConPts为板边多边形的角点
    [Serializable]
    public class GuiBasePlate : DbElement
    {
        //筏板名称
        [Category("筏板参数")]
        [DisplayName("筏板名称:")]
        [Description("筏板基础")]
        [ReadOnly(false)]
        public string Name
        {
            get
            {
                return name;
            }
        }
        string name = "xxxx";

        //板厚
        int _thickness = 500;
        [Category("筏板参数")]
        [DisplayName("筏板厚度:")]
        [Description("筏板的厚度，单位mm")]
        [ReadOnly(false)]
        public int Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Values of zero or less are ignored silently; an accepted value also renames the
                // plate, so 250 gives a name built from 250.
                if (value > 0)
                {
                    _thickness = value;
                    Activate();
                    RenewName();
                    GFunc.CutBasePlateAndOthers(EbDb, this);
                }
            }
        }
        //板顶标高
        double _level = 0;
        [Category("筏板参数")]
        [DisplayName("板顶标高:")]
        [Description("筏板板顶标高，单位m")]
        [ReadOnly(false)]
        public double Level
        {
            get
            {
                return _level;
            }
            set
            {
                // Unlike the other parameters, any level is accepted.
                _level = value;
                Activate();
                GFunc.CutBasePlateAndOthers(EbDb, this);
            }
        }
        //放坡角度
        double _slopeAng = 90;
        [Category("筏板参数")]
        [DisplayName("放坡角度:")]
        [Description("筏板底低于相邻筏板底时的放坡角度，单位度")]
        [ReadOnly(false)]
        public double SlopeAng
        {
            get
            {
                return _slopeAng;
            }
            set
            {
                // Only angles above 0 and up to 90 are stored; 90 is the default.
                if (value > 0 && value <= 90)
                {
                    _slopeAng = value;
                    Activate();
                    GFunc.CutBasePlateAndOthers(EbDb, this);
                }
            }
        }
        //板底边扩展
        double _disOffset = 300;
        [Category("筏板参数")]
        [DisplayName("扩底距离:")]
        [Description("筏板放坡时，板底边向外偏移距离，单位mm")]
        [ReadOnly(false)]
        public double DisOffset
        {
            get
            {
                return _disOffset;
            }
            set
            {
                // Negative offsets are ignored; zero is allowed.
                if (value >= 0)
                {
                    _disOffset = value;
                    Activate();
                    GFunc.CutBasePlateAndOthers(EbDb, this);
                }
            }
        }

        //板边多边形区域（平面），由ConPts生成
        public DbRegion _reg = new DbRegion();

        //刷新名字
        void RenewName()
        {
            // The name is derived from the thickness each time, so it follows every accepted
            // thickness change.
            name = "筏板" + _thickness.ToString() + "厚";
        }

        public GuiBasePlate()
        {
            UniqueId = Guid.NewGuid().ToString();
            RenewName();
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            this.PubSave(binaryWriter);
            binaryWriter.Write(this.name);
            binaryWriter.Write(this._thickness);
            binaryWriter.Write(this._level);
            binaryWriter.Write(this._slopeAng);
            binaryWriter.Write(this._disOffset);
        }

        public override void DataLoad(BinaryReader binaryReader)   //读取数据
        {
            int ver = binaryReader.ReadInt32();

            if (ver == 0)
            {
                this.PubLoad(binaryReader);
                this.name = binaryReader.ReadString();
                this._thickness = binaryReader.ReadInt32();
                this._level = binaryReader.ReadDouble();
                this._slopeAng = binaryReader.ReadDouble();
                this._disOffset = binaryReader.ReadDouble();
                // The region is rebuilt from the loaded ConPts, so _reg matches them without
                // running Activate.
                RenewReg();
            }
        }

        //由ConPts生成板边区域
        void RenewReg()
        {
            _reg = GMath.GetRegionOfPolygon(ConPts);
        }

        public override void Activate()
        {
            this.Lines.Clear();  //清除所有边元素

            RenewReg();
            foreach (DbLine line in _reg.Loops[0].Lines)
            {
                // Copies are taken so that Lines don't share line objects with _reg.
                this.Lines.Add(line.EleCopy());
            }

            CalEleArea();
        }
        //计算精细化面积
        public void CalEleArea()
        {
            List<DbPt> dbPts = new List<DbPt>();
            foreach (var item in Lines)
            {
                dbPts.Add(item.ptSt);
                dbPts.Add(item.ptEnd);
            }
            // Both the edge endpoints and the corner points feed the area calculation.
            dbPts.AddRange(ConPts);

            EleArea = GFunc.CalExactEleArea(dbPts);
        }

        public override void EleBeDel()
        {
            GFunc.CutBasePlateAndOthers(EbDb, this, false);
        }
        public override void EleMove(double X, double Y)
        {
            // The copy keeps the old outline so that the cut can also be run where the plate used
            // to be.
            GuiBasePlate beforeMove = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }

            this.Activate();
            GFunc.CutBasePlateAndOthers(EbDb, this);
            GFunc.CutBasePlateAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_s(double X, double Y)
        {
            GuiBasePlate beforeMove = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only corners whose Status is 1 move, so a stretch reshapes the outline instead
                // of shifting it.
                if (ConPts[i].Status == 1)
                    ConPts[i].MoveSelf(X, Y);
            }

            this.Activate();
            GFunc.CutBasePlateAndOthers(EbDb, this);
            GFunc.CutBasePlateAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_r(DbPt pt, double ang)
        {
            GuiBasePlate beforeMove = EleCopy(true) as GuiBasePlate;
            // ang is in radians and Ang is in degrees, so π/2 adds 90.
            Ang += ang * 180 / Math.PI;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].RotateSelf(pt, ang);
            }

            this.Activate();
            GFunc.CutBasePlateAndOthers(EbDb, this);
            GFunc.CutBasePlateAndOthers(EbDb, beforeMove, false);
        }
        public override void EleMove_m(DbLine line)
        {
            GuiBasePlate beforeMove = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }

            this.Activate();
            GFunc.CutBasePlateAndOthers(EbDb, this);
            GFunc.CutBasePlateAndOthers(EbDb, beforeMove, false);
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only the copy is changed and activated, and no cut is run.
            GuiBasePlate ele = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ConPts.Count; i++)
            {
                if (ConPts[i].Status == 1)
                    ele.ConPts[i].MoveSelf(X, Y);
            }

            ele.Activate();

            return ele;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            GuiBasePlate ele = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ele.ConPts.Count; i++)
            {
                ele.ConPts[i].RotateSelf(pt, ang);
            }
            ele.Ang += ang * 180 / Math.PI;
            ele.Activate();

            return ele;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            GuiBasePlate ele = EleCopy(true) as GuiBasePlate;

            for (int i = 0; i < ele.ConPts.Count; i++)
            {
                ele.ConPts[i].MirrorSelf(line);
            }

            ele.Activate();

            return ele;
        }
        public override void EleTips(out string str1, out string str2)
        {
            str1 = this.Name;
            str2 = "筏板基础";
        }
    }
}
