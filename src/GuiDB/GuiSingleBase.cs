/*
 * Models a one-, two- or three-step isolated footing placed at a single control point. Each step
 * has a length, width and height in mm, and the footing also has a top level, a slope angle and a
 * rotation Ang in degrees. Every accepted dimension change redraws the outline through Activate,
 * which rebuilds Lines as one closed rectangle per step around ConPts[0] and then recomputes
 * EleArea through CalEleArea. Edits, moves, rotations and mirrors then pass the element to
 * GFunc.CutSingleBaseAndOthers. Transforms first take an EleCopy so the pre-edit state can be
 * passed with false after the edited one is passed with true. DataSave and DataLoad write and read
 * the same field sequence behind a version number.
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
    /// <summary>
    /// 独立基础类
    /// </summary>
    [Serializable]
    public class GuiSingleBase : DbElement
    {
        #region 声明变量属性

        /// <summary>
        /// Display name shown in the property grid; it keeps this placeholder until a constructor,
        /// RenewName or DataLoad sets it.
        /// </summary>
        private string name = "xxxx";

        /// <summary>
        /// 独基名称
        /// </summary>
        [Category("独基参数"),
        DisplayName("独基名称:"),
        Description("独立基础"),
        ReadOnly(false)]
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Number of steps. The setter accepts only 1, 2 and 3, and Activate, RenewName and the
        /// setters of S2 through H3 all branch on this value.
        /// </summary>
        private int _num = 1;

        /// <summary>
        /// 独基阶数，1、2、3
        /// </summary>
        [Category("独基参数"),
        DisplayName("独基阶数:"),
        Description("独基阶数"),
        ReadOnly(false)]
        public int Num
        {
            get
            {
                return _num;
            }
            set
            {
                // Out-of-range values such as 0 or 4 are dropped and also skip the zeroing below,
                // so only RenewName runs and the name is rebuilt from unchanged fields.
                if (value > 0 && value <= 3)
                {
                    _num = value;
                    Activate();
                }

                // Dropping to fewer steps clears the unused step sizes, so the saved data and the
                // name show zeros. Activate has already run above, but with _num at 1 or 2 it
                // draws no step beyond the new count. Example: setting Num=1 on a three-step base
                // leaves only the 3000x3000x300 rectangle and names it 1阶独基_3000x3000x300.
                if (value == 1)
                {
                    _s2 = 0;
                    _b2 = 0;
                    _h2 = 0;
                    _s3 = 0;
                    _b3 = 0;
                    _h3 = 0;
                }
                else if (value == 2)
                {
                    _s3 = 0;
                    _b3 = 0;
                    _h3 = 0;
                }
                RenewName();
            }
        }

        /// <summary>
        /// Step 1 length, used as the first offset passed to Move in Activate. It is halved with
        /// integer division, so 3000 puts corners at ±1500, and an odd 3001 also gives ±1500.
        /// </summary>
        private int _s1 = 3000;

        /// <summary>
        /// 独立基础1阶长度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("1阶长度:"),
        Description("独基1阶长度，单位mm"),
        ReadOnly(false)]
        public int S1
        {
            get
            {
                return _s1;
            }
            set
            {
                // Only positive values are stored; zero or negative input leaves the field, the
                // outline and the name untouched.
                if (value > 0)
                {
                    _s1 = value;
                    Activate();
                    RenewName();
                    // Activate and RenewName run before GFunc.CutSingleBaseAndOthers, so the call
                    // receives the element with its new outline and name already built.
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Step 1 width, used as the second Move offset; like S1 it is halved with integer division
        /// in Activate.
        /// </summary>
        private int _b1 = 3000;

        /// <summary>
        /// 独立基础1阶宽度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("1阶宽度:"),
        Description("独基1阶宽度，单位mm"),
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
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Step 1 height; Activate does not use it, so it only enters the name and the saved data.
        /// </summary>
        private int _h1 = 300;

        /// <summary>
        /// 独立基础1阶高度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("1阶高度:"),
        Description("独基1阶高度，单位mm"),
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
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Step 2 length, where 0 means the step is absent; Activate draws step 2 only while S2, B2
        /// and H2 are all positive.
        /// </summary>
        private int _s2 = 0;

        /// <summary>
        /// 独立基础2阶长度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("2阶长度:"),
        Description("独基2阶长度，单位mm"),
        ReadOnly(false)]
        public int S2
        {
            get
            {
                return _s2;
            }
            set
            {
                // Rejected while the base has one step, and capped by S1 so the upper step fits on
                // the lower one in this direction. Example: with S1=3000, a value of 3200 is
                // ignored and 2000 is stored.
                if (_num >= 2 && value > 0 && value <= _s1)
                {
                    _s2 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        private int _b2 = 0;

        /// <summary>
        /// 独立基础2阶宽度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("2阶宽度:"),
        Description("独基2阶宽度，单位mm"),
        ReadOnly(false)]
        public int B2
        {
            get
            {
                return _b2;
            }
            set
            {
                // Same rule as S2, checked against B1; while _num is 1 the value is ignored even
                // if it would fit.
                if (_num >= 2 && value > 0 && value <= _b1)
                {
                    _b2 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        private int _h2 = 0;

        /// <summary>
        /// 独立基础2阶高度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("2阶高度:"),
        Description("独基2阶高度，单位mm"),
        ReadOnly(false)]
        public int H2
        {
            get
            {
                return _h2;
            }
            set
            {
                // Height has no cap from step 1; only the step count and a positive value are
                // checked.
                if (_num >= 2 && value > 0)
                {
                    _h2 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        private int _s3 = 0;

        /// <summary>
        /// 独立基础3阶长度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("3阶长度:"),
        Description("独基3阶长度，单位mm"),
        ReadOnly(false)]
        public int S3
        {
            get
            {
                return _s3;
            }
            set
            {
                // Needs _num to be exactly 3 and is capped by the current S2. If S2 is still 0, no
                // positive value can pass, so S2 must be set before S3.
                if (_num == 3 && value > 0 && value <= _s2)
                {
                    _s3 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        private int _b3 = 0;

        /// <summary>
        /// 独立基础3阶宽度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("3阶宽度:"),
        Description("独基3阶宽度，单位mm"),
        ReadOnly(false)]
        public int B3
        {
            get
            {
                return _b3;
            }
            set
            {
                // Capped by B2 in the same way, so B2 has to be set before B3.
                if (_num == 3 && value > 0 && value <= _b2)
                {
                    _b3 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        private int _h3 = 0;

        /// <summary>
        /// 独立基础3阶高度，单位mm
        /// </summary>
        [Category("独基参数"),
        DisplayName("3阶高度:"),
        Description("独基3阶高度，单位mm"),
        ReadOnly(false)]
        public int H3
        {
            get
            {
                return _h3;
            }
            set
            {
                // Only the step count and a positive value are checked, but H3 still takes part in
                // Activate's all-positive test for drawing step 3.
                if (_num == 3 && value > 0)
                {
                    _h3 = value;
                    Activate();
                    RenewName();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }

        /// <summary>
        /// Top level. The setter accepts any value, negatives included, and does not rename because
        /// the name holds only step sizes.
        /// </summary>
        private double _level = 0;

        /// <summary>
        /// 独立基础基顶标高，单位mm
        /// </summary>
        [Category("独基参数"),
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
                GFunc.CutSingleBaseAndOthers(EbDb, this, true);
            }
        }

        /// <summary>
        /// Slope angle in degrees, defaulting to 90.
        /// </summary>
        private double _slopeAng = 90;

        /// <summary>
        /// 独立基础基放坡角度参数
        /// </summary>
        [Category("独基参数"),
        DisplayName("放坡角度:"),
        Description("独基放坡角度参数，单位度"),
        ReadOnly(false)]
        public double SlopeAng
        {
            get
            {
                return _slopeAng;
            }
            set
            {
                // Values such as 0, negatives or 95 are dropped without redrawing or calling
                // GFunc.
                if (value > 0 && value <= 90)
                {
                    _slopeAng = value;
                    Activate();
                    GFunc.CutSingleBaseAndOthers(EbDb, this, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the name from the step count and the sizes of the steps in use; any _num other
        /// than 1 or 2 takes the three-step format. Example: _num=2 with steps 3000x3000x300 and
        /// 2000x2000x300 gives 2阶独基_3000x3000x300_2000x2000x300.
        /// </summary>
        void RenewName()
        {
            if (_num == 1)
            {
                name = "1阶独基_" + _s1.ToString() + "x" + _b1.ToString() + "x" + _h1.ToString();
            }
            else if (_num == 2)
            {
                name = "2阶独基_" + _s1.ToString() + "x" + _b1.ToString() + "x" + _h1.ToString() + "_" + _s2.ToString() + "x" + _b2.ToString() + "x" + _h2.ToString();
            }
            else
            {
                name = "3阶独基_" + _s1.ToString() + "x" + _b1.ToString() + "x" + _h1.ToString() + "_" + _s2.ToString() + "x" + _b2.ToString() + "x" + _h2.ToString() + "_" + _s3.ToString() + "x" + _b3.ToString() + "x" + _h3.ToString();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiSingleBase()
        {
            // No control point is added here, yet Activate and every setter that calls it read
            // ConPts[0], so that point must exist before any geometry is built.
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码
        }

        /// <summary>
        /// （基底插入）构造函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="s1"></param>
        /// <param name="b1"></param>
        /// <param name="h1"></param>
        /// <param name="level"></param>
        /// <param name="slopeAng"></param>
        /// <param name="angRotate"></param>
        public GuiSingleBase(DbPt pt, int s1, int b1, int h1, double level, double slopeAng, double angRotate)
        {
            // Sizes are stored without the range checks the setters apply, and Activate is not
            // called, so Lines is not built by construction.
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码

            _num = 1;
            _s1 = s1;
            _b1 = b1;
            _h1 = h1;
            _level = level;
            _slopeAng = slopeAng;
            // Ang is kept in degrees; Activate converts it to radians when it rotates the corners.
            Ang = angRotate;
            name = "1阶独基_" + s1.ToString() + "x" + b1.ToString() + "x" + h1.ToString();

            // A new DbPt is created from the coordinates, so later MoveSelf, RotateSelf and
            // MirrorSelf calls on ConPts[0] do not act on the caller's pt object.
            ConPts.Add(new DbPt(pt.X, pt.Y));
        }

        /// <summary>
        /// （基底插入）构造函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="s1"></param>
        /// <param name="b1"></param>
        /// <param name="h1"></param>
        /// <param name="s2"></param>
        /// <param name="b2"></param>
        /// <param name="h2"></param>
        /// <param name="level"></param>
        /// <param name="angRotate"></param>
        public GuiSingleBase(DbPt pt, int s1, int b1, int h1, int s2, int b2, int h2, double level, double angRotate)
        {
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码

            _num = 2;
            _s1 = s1;
            _b1 = b1;
            _h1 = h1;
            _s2 = s2;
            _b2 = b2;
            _h2 = h2;
            // This overload has no slope argument, so _slopeAng keeps its default of 90; the
            // three-step overload behaves the same way.
            _level = level;
            Ang = angRotate;
            name = "2阶独基_" + s1.ToString() + "x" + b1.ToString() + "x" + h1.ToString() + "_" + s2.ToString() + "x" + b2.ToString() + "x" + h2.ToString();

            ConPts.Add(new DbPt(pt.X, pt.Y));
        }

        /// <summary>
        /// （基底插入）构造函数
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="s1"></param>
        /// <param name="b1"></param>
        /// <param name="h1"></param>
        /// <param name="s2"></param>
        /// <param name="b2"></param>
        /// <param name="h2"></param>
        /// <param name="s3"></param>
        /// <param name="b3"></param>
        /// <param name="h3"></param>
        /// <param name="level"></param>
        /// <param name="angRotate"></param>
        public GuiSingleBase(DbPt pt, int s1, int b1, int h1, int s2, int b2, int h2, int s3, int b3, int h3, double level, double angRotate)
        {
            UniqueId = Guid.NewGuid().ToString(); //获取新的唯一ID码

            _num = 3;
            _s1 = s1;
            _b1 = b1;
            _h1 = h1;
            _s2 = s2;
            _b2 = b2;
            _h2 = h2;
            _s3 = s3;
            _b3 = b3;
            _h3 = h3;
            _level = level;
            Ang = angRotate;
            name = "3阶独基_" + s1.ToString() + "x" + b1.ToString() + "x" + h1.ToString() + "_" + s2.ToString() + "x" + b2.ToString() + "x" + h2.ToString() + "_" + s3.ToString() + "x" + b3.ToString() + "x" + h3.ToString();

            ConPts.Add(new DbPt(pt.X, pt.Y));
        }

        /// <summary>
        /// 将对象写入文件
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // DataLoad does not read this type name back, because it starts at the version number.
            // Whatever loads the element must consume this string before calling DataLoad.
            binaryWriter.Write(this.GetType().ToString());

            binaryWriter.Write(0);//先写一个版本号，用于以后数据格式的升级

            PubSave(binaryWriter); //先写存这些对象下面都有用到的一些通用属性

            // Field order here must match DataLoad exactly: name, _num, then nine ints as S, B and
            // H for steps 1 to 3, then _level and _slopeAng as doubles.
            binaryWriter.Write(name);
            binaryWriter.Write(_num);
            binaryWriter.Write(_s1);
            binaryWriter.Write(_b1);
            binaryWriter.Write(_h1);
            binaryWriter.Write(_s2);
            binaryWriter.Write(_b2);
            binaryWriter.Write(_h2);
            binaryWriter.Write(_s3);
            binaryWriter.Write(_b3);
            binaryWriter.Write(_h3);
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

            // Any other version reads nothing further, so the fields keep their current values and
            // the stream stays just past the version number.
            if (FileOrder == 0)//0号结构
            {
                PubLoad(binaryReader);

                // The stored name is taken as it is rather than rebuilt, and Activate is not
                // called here, so loading does not refresh Lines or EleArea.
                name = binaryReader.ReadString();
                _num = binaryReader.ReadInt32();
                _s1 = binaryReader.ReadInt32();
                _b1 = binaryReader.ReadInt32();
                _h1 = binaryReader.ReadInt32();
                _s2 = binaryReader.ReadInt32();
                _b2 = binaryReader.ReadInt32();
                _h2 = binaryReader.ReadInt32();
                _s3 = binaryReader.ReadInt32();
                _b3 = binaryReader.ReadInt32();
                _h3 = binaryReader.ReadInt32();
                _level = binaryReader.ReadDouble();
                _slopeAng = binaryReader.ReadDouble();
            }
        }

        /// <summary>
        /// 根据参数重构图形
        /// </summary>
        public override void Activate()
        {
            // Lines is cleared first so that repeated calls replace the outline instead of adding
            // to it.
            Lines.Clear(); //清除Lines列表

            List<DbPt> result = new List<DbPt>();

            // Corners come in the order (-,-), (-,+), (+,+), (+,-) around ConPts[0]. This walks
            // the rectangle's perimeter, so consecutive points form its edges rather than its
            // diagonals.
            result.Add(ConPts[0].Move(-_s1 / 2, -_b1 / 2));
            result.Add(ConPts[0].Move(-_s1 / 2, _b1 / 2));
            result.Add(ConPts[0].Move(_s1 / 2, _b1 / 2));
            result.Add(ConPts[0].Move(_s1 / 2, -_b1 / 2));

            // Ang is converted from degrees to radians for RotateSelf about the control point; for
            // example, Ang=90 rotates by π/2.
            if (Ang != 0)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    result[i].RotateSelf(ConPts[0], Ang / 180 * Math.PI);
                }
            }

            //生成一阶轮廓线
            for (int i = 0; i < result.Count - 1; i++)
            {
                // Edges are built from EleCopy of the corners rather than the entries of result,
                // because result is cleared and refilled for the next step.
                Lines.Add(new DbLine(result[i].EleCopy(), result[i + 1].EleCopy(), 9));
            }

            // Closing edge from the last corner back to the first, giving four edges per step.
            Lines.Add(new DbLine(result[result.Count - 1].EleCopy(), result[0].EleCopy(), 9));

            //两阶
            if (_num > 1)
            {
                // A step is drawn only when all three of its sizes are positive, so a two-step
                // base whose H2 is still 0 shows just one rectangle.
                if (_s2 > 0 && _b2 > 0 && _h2 > 0)
                {
                    result.Clear();
                    result.Add(ConPts[0].Move(-_s2 / 2, -_b2 / 2));
                    result.Add(ConPts[0].Move(-_s2 / 2, _b2 / 2));
                    result.Add(ConPts[0].Move(_s2 / 2, _b2 / 2));
                    result.Add(ConPts[0].Move(_s2 / 2, -_b2 / 2));

                    if (Ang != 0)
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            result[i].RotateSelf(ConPts[0], Ang / 180 * Math.PI);
                        }
                    }

                    for (int i = 0; i < result.Count - 1; i++)
                    {
                        Lines.Add(new DbLine(result[i].EleCopy(), result[i + 1].EleCopy(), 9));
                    }

                    Lines.Add(new DbLine(result[result.Count - 1].EleCopy(), result[0].EleCopy(), 9));

                    //3阶
                    if (_num == 3)
                    {
                        // This check sits inside the step-2 branch, so step 3 is never drawn while
                        // step 2 is incomplete.
                        if (_s3 > 0 && _b3 > 0 && _h3 > 0)
                        {
                            result.Clear();
                            result.Add(ConPts[0].Move(-_s3 / 2, -_b3 / 2));
                            result.Add(ConPts[0].Move(-_s3 / 2, _b3 / 2));
                            result.Add(ConPts[0].Move(_s3 / 2, _b3 / 2));
                            result.Add(ConPts[0].Move(_s3 / 2, -_b3 / 2));

                            if (Ang != 0)
                            {
                                for (int i = 0; i < result.Count; i++)
                                {
                                    result[i].RotateSelf(ConPts[0], Ang / 180 * Math.PI);
                                }
                            }

                            for (int i = 0; i < result.Count - 1; i++)
                            {
                                Lines.Add(new DbLine(result[i].EleCopy(), result[i + 1].EleCopy(), 9));
                            }

                            Lines.Add(new DbLine(result[result.Count - 1].EleCopy(), result[0].EleCopy(), 9));
                        }
                    }
                }
            }

            CalEleArea(); //绘制图形后，计算独基精确面积
        }

        /// <summary>
        /// 计算独基实际所占的面积
        /// </summary>
        public void CalEleArea()
        {
            // The area input is every line's start and end point, so each corner appears twice in
            // the list.
            List<DbPt> result = new List<DbPt>();

            foreach (DbLine line in Lines)
            {
                result.Add(line.ptSt);
                result.Add(line.ptEnd);
            }

            //如果是独立基础，那么还要加入独立基础隔桩线围成的多边形点
            if (_num == 1)
            {
                // Only one-step bases add the points from GFunc.GetSingleBaseInPts; two- and
                // three-step bases pass just their outline points.
                result.AddRange(GFunc.GetSingleBaseInPts(this));
            }

            EleArea = GFunc.CalExactEleArea(result);
        }


        /// <summary>
        /// 当对象被删除时的调用函数
        /// </summary>
        public override void EleBeDel()
        {
            // Only the false call is made here, and nothing is redrawn.
            GFunc.CutSingleBaseAndOthers(EbDb, this, false);//如果此独基被删除，则将计算出包含此独基的其他独基信息全部重新生成
        }

        /// <summary>
        /// 当对象被移动时的调用函数（独基）
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove(double X, double Y)
        {
            // The copy is taken before any control point changes, so it keeps the old position for
            // the second GFunc call below.
            GuiSingleBase back = this.EleCopy(true) as GuiSingleBase;  //复制对象

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }
            Activate();

            // Both calls come after Activate, so the new outline is already in place when this
            // element is passed with true and the old copy with false.
            GFunc.CutSingleBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutSingleBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的独基信息
        }

        /// <summary>
        /// 当对象被部分移动时的调用函数
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            // back is captured before any point moves, so the old position reaches the false call.
            GuiSingleBase back = this.EleCopy(true) as GuiSingleBase;  //复制对象

            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only points flagged with Status 1 move. A base whose single control point is not
                // flagged stays in place but is still redrawn and passed to GFunc.
                if (ConPts[i].Status == 1)
                {
                    ConPts[i].MoveSelf(X, Y);
                }
            }
            Activate();

            GFunc.CutSingleBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutSingleBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的独基信息
        }

        /// <summary>
        /// 当对象被旋转时的调用函数(基础)
        /// </summary>
        /// <param name="pt">旋转轴线点坐标</param>
        /// <param name="ang">旋转角度(弧度制)</param>
        public override void EleMove_r(DbPt pt, double ang)
        {
            GuiSingleBase back = this.EleCopy(true) as GuiSingleBase;  //复制对象

            // ang arrives in radians and is stored in degrees, so π/2 adds 90. Ang is not wrapped,
            // so repeated turns can push it past 360.
            Ang += ang * 180 / Math.PI;

            for (int i = 0; i < ConPts.Count; i++)
            {
                // Rotating ConPts[0] about pt moves the footing's centre, while the Ang update
                // turns its outline about that centre when Activate runs.
                ConPts[i].RotateSelf(pt, ang);
            }
            Activate();

            GFunc.CutSingleBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutSingleBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的独基信息
        }

        /// <summary>
        /// 当对象被镜像时的调用函数
        /// </summary>
        /// <param name="line"></param>
        public override void EleMove_m(DbLine line)
        {
            GuiSingleBase back = this.EleCopy(true) as GuiSingleBase;  //复制对象

            // zeroLine is a segment 1000 long pointing straight up from the unmirrored ConPts[0],
            // then rotated by the current Ang. Its angle to the mirror line, doubled and converted
            // to degrees, is added to Ang.
            DbLine zeroLine = GMath.LineRotate(ConPts[0], new DbLine(ConPts[0], new DbPt(ConPts[0].X, ConPts[0].Y + 1000), 9), Ang * Math.PI / 180);//计算此时先旋转角度
            Ang += 2 * GMath.GetLineRotateAng(line, zeroLine) * 180 / Math.PI;

            // Control points are mirrored only after zeroLine has used the old ConPts[0].
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }

            Activate();

            GFunc.CutSingleBaseAndOthers(EbDb, this, true);//如果被修改或移动，则先切除隔桩线，修改后再重新计算
            GFunc.CutSingleBaseAndOthers(EbDb, back, false);//如果被修改或移动，则修改后重新生成其他的独基信息
        }

        /// <summary>
        /// 返回一个对象移动后的临时镜像对象（用于动态预选）
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Preview copies are moved and redrawn, while this element is left unchanged and GFunc
            // is not called.
            GuiSingleBase dbLine = this.EleCopy(true) as GuiSingleBase;
            // Only ConPts[0] of the copy is moved, and its Status is not checked, unlike in
            // EleMove_s.
            dbLine.ConPts[0].MoveSelf(X, Y);

            dbLine.Activate();

            return dbLine;//返回镜像体
        }

        /// <summary>
        /// 返回一个对象旋转后的临时镜像对象（用于动态预选）(基础)
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            GuiSingleBase dbLine = this.EleCopy(true) as GuiSingleBase;
            // Applies EleMove_r's steps to the copy: its centre turns about pt, and its Ang grows
            // by the same angle in degrees.
            dbLine.ConPts[0].RotateSelf(pt, ang);
            dbLine.Ang += ang * 180 / Math.PI;

            dbLine.Activate();

            return dbLine;//返回镜像体
        }

        /// <summary>
        /// 返回一个对象镜像后的临时镜像对象（用于动态预选）
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            GuiSingleBase dbLine = this.EleCopy(true) as GuiSingleBase;
            dbLine.ConPts[0].MirrorSelf(line);

            // zeroLine is taken from this element's unmirrored point and Ang, matching the
            // pre-mirror state that EleMove_m uses.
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
            str2 = "独立基础";
        }
    }
}
