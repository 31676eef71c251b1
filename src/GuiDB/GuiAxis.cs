/*
 * Models a plan grid axis whose whole geometry is rebuilt from its control points and display
 * flags each time Activate runs. A straight axis keeps four control points: line start, line end,
 * start tag anchor and end tag anchor. An arc axis keeps five: start, end, arc midpoint, start
 * anchor and end anchor. Property setters, text editing and EleMove_s change state and then call
 * Activate. The drag, rotate and mirror methods build and activate a fresh GuiAxis from
 * transformed points. DataSave and DataLoad move the axis fields in one fixed order after the
 * shared base fields.
 */
using CyvaZa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace GuiDB
{
    [Serializable]
    public class GuiAxis : DbElement
    {
        //轴线编号
        private string axisNum = "xxxx";

        [Category("几何数据")]
        [DisplayName("轴线号:")]
        [Description("轴线编号")]
        [ReadOnly(false)]
        public string AxisNum
        {
            get => axisNum;
            set
            {
                axisNum = value;
                // Any assignment redraws, even one that repeats the current number, because
                // Activate rewrites every tag text from axisNum.
                Activate();
            }
        }

        //是否弧形
        private bool ifArc = false;

        [Category("几何数据")]
        [DisplayName("是否弧形:")]
        [Description("描述轴线是否为弧形轴线")]
        [ReadOnly(true)]
        public bool IfArc
        {
            get => ifArc;
            set
            {
                // Setting true appends the midpoint of Lines[0] offset by 100 as an extra control
                // point before redrawing; setting false only stores the flag.
                if (value)
                {
                    DbLine targetline = GMath.LineOffset(Lines[0], true, 100);
                    ConPts.Add(targetline.ptMid);
                }
                ifArc = value;
                Activate();
            }
        }

        //起始端是否显示
        private bool stShow = true;

        [Category("几何数据")]
        [DisplayName("起始端显示:")]
        [Description("起始端轴线号显示")]
        [ReadOnly(false)]
        public bool StShow
        {
            get => stShow;
            set
            {
                // The flag setters only store the value and redraw. They leave the control points
                // alone, so an anchor placed earlier is reused when a flag is turned back on.
                stShow = value;
                Activate();
            }
        }

        //终止端是否显示
        private bool endShow = true;

        [Category("几何数据")]
        [DisplayName("终止端显示:")]
        [Description("终止端轴线号显示")]
        [ReadOnly(false)]
        public bool EndShow
        {
            get => endShow;
            set
            {
                endShow = value;
                Activate();
            }
        }

        //起始端是否弯折
        private bool stBend = true;

        [Category("几何数据")]
        [DisplayName("起始端弯折:")]
        [Description("起始端轴线弯折")]
        [ReadOnly(false)]
        public bool StBend
        {
            get => stBend;
            set
            {
                stBend = value;
                Activate();
            }
        }

        //终止端是否弯折
        private bool endBend = true;

        [Category("几何数据")]
        [DisplayName("终止端弯折:")]
        [Description("终止端轴线弯折")]
        [ReadOnly(false)]
        public bool EndBend
        {
            get => endBend;
            set
            {
                endBend = value;
                Activate();
            }
        }

        //标志圆直径
        private int axisDia = 0;

        [Category("几何数据")]
        [DisplayName("圆直径:")]
        [Description("轴线圆直径")]
        [ReadOnly(false)]
        public int AxisDia
        {
            get => axisDia;
            set
            {
                // Values below 10 are refused with a command-line message, and the diameter and
                // drawing stay as they were. For example, 8 is refused, while 10 is stored and
                // redraws.
                if (value >= 10)
                {
                    axisDia = value;
                    Activate();
                }
                else
                {
                    EbDb.UICmdLine("输入数据不满足要求!", null, null);
                }
            }
        }

        //轴线弯折处至圆心的长度（总长度的一半）
        private float offsetDis = 800;

        public GuiAxis()
        {
            // Assigns only a fresh id; ConPts stays empty, so Activate needs points loaded or
            // added first.
            UniqueId = Guid.NewGuid().ToString();
        }
        //初始化构造
        //直线轴线构造,设定轴线起始点坐标/是否存在起始端和终止端轴线号
        public GuiAxis(DbPt pt1, DbPt pt2, DbPt pt3, DbPt pt4, string aNum, bool ifStShow = true, bool ifEndShow = true, bool ifStBend = false, bool ifEndBend = false, int Dia = 800)
        {
            UniqueId = Guid.NewGuid().ToString();
            // Copies each point into a new DbPt, so the axis never shares point objects with the
            // caller. The order is line start, line end, start anchor, end anchor.
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(pt3.X, pt3.Y));
            ConPts.Add(new DbPt(pt4.X, pt4.Y));

            // Texts are seeded only for a real number; "xxxx", a single space or null keep the
            // default and leave Texts empty. Either way the next Activate clears Texts and
            // rebuilds them from axisNum.
            if (aNum != "xxxx" && aNum != " " && aNum != null)
            {
                axisNum = aNum;
                DbText txt1 = new DbText();
                txt1.TextStr = axisNum;
                DbText txt2 = new DbText();
                txt2.TextStr = axisNum;
                Texts.Add(txt1);
                Texts.Add(txt2);
            }

            stShow = ifStShow;
            endShow = ifEndShow;
            stBend = ifStBend;
            endBend = ifEndBend;
            // Dia is stored as given here, without the minimum of 10 that the AxisDia setter
            // enforces.
            axisDia = Dia;
        }

        //弧形轴线构造,设定轴线起始点坐标
        public GuiAxis(DbPt pt1, DbPt pt2, DbPt pt3, DbPt pt4, DbPt pt5, string aNum, bool ifStShow = true, bool ifEndShow = true, bool ifStBend = false, bool ifEndBend = false, int Dia = 800)
        {
            UniqueId = Guid.NewGuid().ToString();
            ifArc = true;
            // pt3 is any point on the arc. It is replaced by GetArcMid of the arc through pt1, pt2
            // and pt3, so ConPts[2] holds the computed midpoint rather than the picked point.
            DbLine tempLine = new DbLine(pt1, pt2, pt3);
            DbPt ptM = GMath.GetArcMid(tempLine);
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(ptM.X, ptM.Y));
            ConPts.Add(new DbPt(pt4.X, pt4.Y));
            ConPts.Add(new DbPt(pt5.X, pt5.Y));

            if (aNum != "xxxx" && aNum != " " && aNum != null)
            {
                axisNum = aNum;

                DbText txt1 = new DbText();
                txt1.TextStr = axisNum;
                DbText txt2 = new DbText();
                txt2.TextStr = axisNum;
                Texts.Add(txt1);
                Texts.Add(txt2);
            }

            stShow = ifStShow;
            endShow = ifEndShow;
            stBend = ifStBend;
            endBend = ifEndBend;
            axisDia = Dia;
        }

        //自定义的数据存储函数（序列化）
        public override void DataSave(BinaryWriter binaryWriter)
        {
            //存储类名称，并在GuiDatabase里添加存储对象
            binaryWriter.Write(GetType().ToString());

            //存储版本
            binaryWriter.Write(0);

            //保存基本属性
            PubSave(binaryWriter);

            //保存特殊属性
            binaryWriter.Write(ifArc);
            // These fields, together with the ifArc flag written just above, are read back by
            // DataLoad in exactly this order. Moving or adding a write on one side without the
            // other shifts every later read.
            binaryWriter.Write(axisNum);
            binaryWriter.Write(stShow);
            binaryWriter.Write(endShow);
            binaryWriter.Write(stBend);
            binaryWriter.Write(endBend);
            binaryWriter.Write(axisDia);
        }
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Starts at the version number, so the type name written first by DataSave must
            // already have been consumed. Any version other than 0 reads nothing more and leaves
            // the defaults in place.
            int nVersion = binaryReader.ReadInt32();//版本

            if (nVersion == 0)
            {
                //载入基本属性
                PubLoad(binaryReader);

                //载入特殊属性
                ifArc = binaryReader.ReadBoolean();
                axisNum = binaryReader.ReadString();
                stShow = binaryReader.ReadBoolean();
                endShow = binaryReader.ReadBoolean();
                stBend = binaryReader.ReadBoolean();
                endBend = binaryReader.ReadBoolean();
                axisDia = binaryReader.ReadInt32();
            }
        }

        #region 图元抽象函数重载
        //图形元素参数化接口
        public override void Activate()
        {
            //针对新加的函数清空数据
            Texts.Clear();
            // Texts, circles and lines are all rebuilt from scratch on each call. ConPts survive,
            // although some anchor entries are rewritten below.
            Circles.Clear();

            Lines.Clear();

            // Straight branch: Lines[0] is the axis from ConPts[0] to ConPts[1]. Each shown end
            // gets a circle and number, placed either straight out along the axis (no bend) or at
            // the end of a leader from that end's anchor (bend).
            if (!ifArc)
            {
                //图形定义
                Lines.Add(new DbLine(ConPts[0], ConPts[1], 43));
                // With a bend and the start anchor still on the line start, a default leader is
                // made. The axis is offset 500 to one side, and the circle centre comes from
                // GetPtOutLine on the start side of that offset line at distance axisDia/2. The
                // leader runs from the axis start to the point where it meets the circle.
                if (stBend)
                {
                    //两点重合判断/起始端弯折且无起始端图标
                    if(GMath.IfOverlap(ConPts[0] ,ConPts[2]))
                    {
                        //计算偏移的直线
                        DbLine tempLine = GMath.LineOffset(Lines[0], false, 500);
                        if (stShow)
                        {
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, true, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);

                            DbLine tempLine1 = new DbLine(Lines[0].ptSt, mid);
                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            GMath.LineSegmentCircleCross(tempLine1, tempCir, out pt1, out pt2);
                            // pt1 is preferred over pt2. If neither exists, no leader is drawn and
                            // ConPts[2] stays on the start, so the default placement is tried
                            // again on the next call.
                            if(pt1 != null)
                            {
                                Lines.Add(new DbLine(Lines[0].ptSt, pt1, 43));
                                // Once the anchor is moved off the start point, later calls take
                                // the else branch and keep this leader.
                                ConPts[2] = pt1;
                            }
                            else if(pt2 != null)
                            {
                                Lines.Add(new DbLine(Lines[0].ptSt, pt2, 43));
                                ConPts[2] = pt2;
                            }

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                    }
                    else
                    {
                        // Anchor already moved: the leader runs from ConPts[2] to ConPts[0], and
                        // the circle is placed from the anchor end at axisDia/2. A hidden start
                        // tag draws nothing and leaves the anchor untouched.
                        if (stShow)
                        {
                            //定义辅助线段
                            DbLine tempLine = new DbLine(ConPts[2], ConPts[0], 43);
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, true, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);
                            Lines.Add(tempLine);

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                    }
                }
                else
                {
                    if (stShow)
                    {
                        //暂定一个直线起点只能有一个轴线标志且与轴线平行
                        //辅助线的起点
                        DbPt mid = GMath.GetPtOutLine(Lines[0], true, axisDia / 2);
                        Circles.Add(new DbCircle(mid, axisDia, 44));

                        // Without a bend, the anchor is snapped back onto the line start. A later
                        // switch to a bend therefore starts again from the default leader.
                        ConPts[2] = new DbPt(ConPts[0].X, ConPts[0].Y);

                        DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                        tempText.CalOutRec(graphics_font, TextScaleIndex);
                        Texts.Add(tempText);
                    }
                }
                // The end side mirrors the start using ConPts[1] and ConPts[3]. The default leader
                // uses the same offset side but takes the circle at the offset line's end (false).
                // A moved anchor leader runs from ConPts[3] to ConPts[1].
                if (endBend)
                {
                    //两点重合判断/终止端弯折且无终止端图标
                    if (GMath.IfOverlap(ConPts[1], ConPts[3]))
                    {
                        //计算偏移的直线
                        DbLine tempLine = GMath.LineOffset(Lines[0], false, 500);
                        if (endShow)
                        {
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, false, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);

                            DbLine tempLine1 = new DbLine(Lines[0].ptEnd, mid);
                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            GMath.LineSegmentCircleCross(tempLine1, tempCir, out pt1, out pt2);
                            if (pt1 != null)
                            {
                                Lines.Add(new DbLine(Lines[0].ptEnd, pt1, 43));
                                ConPts[3] = pt1;
                            }
                            else if (pt2 != null)
                            {
                                Lines.Add(new DbLine(Lines[0].ptEnd, pt2, 43));
                                ConPts[3] = pt2;
                            }


                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                    }
                    else
                    {
                        if (endShow)
                        {
                            //定义辅助线段
                            DbLine tempLine = new DbLine(ConPts[3], ConPts[1], 43);
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, true, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);
                            Lines.Add(tempLine);

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                    }
                }
                else
                {
                    if (endShow)
                    {
                        //辅助线的起点
                        DbPt mid = GMath.GetPtOutLine(Lines[0], false, axisDia / 2);
                        Circles.Add(new DbCircle(mid, axisDia, 44));
                        ConPts[3] = new DbPt(ConPts[1].X, ConPts[1].Y);

                        DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                        tempText.CalOutRec(graphics_font, TextScaleIndex);
                        Texts.Add(tempText);
                    }
                }
                //包覆
                //中心点
                DbPt ptC = Lines[0].GetMid();
                double dis = 0;
                // The area is centred on the axis midpoint, sized to the farther anchor plus one
                // full diameter. For example, an axis from (0,0) to (10000,0) with both anchors on
                // its ends and axisDia 800 gives centre (5000,0) and 5000+800=5800.
                dis = Math.Max(GMath.Distance(ptC, ConPts[2]), GMath.Distance(ptC, ConPts[3])) + axisDia;
                EleArea = new DbEleArea(ptC, (int)dis);
                //修正重绘看到的轴线虚线问题
                Lines.Add(new DbLine(ConPts[0], ConPts[1], 43));
            }
            else
            {
                //2点定义一个虚弧线时会点重合
                Lines.Add(new DbLine(ConPts[0], ConPts[1],ConPts[2], 43));
                //两点重合判断/起始端弯折且无起始端图标
                if (stBend)
                {
                    // Arc branch: Lines[0] is the arc through ConPts[0], ConPts[1] and midpoint
                    // ConPts[2]; the anchors are ConPts[3] and ConPts[4]. For a bent start whose
                    // anchor still sits on the arc start, the circle is centred offsetDis (800)
                    // along the line from the start towards the arc centre. The leader runs back
                    // from where that line meets the circle.
                    if (GMath.IfOverlap(ConPts[0], ConPts[3]))
                    {
                        //增加一个端点设置为外轮廓线的偏移
                        if (stShow)
                        {
                            DbPt ptArcCenter = GMath.GetArcCenter(ConPts[0], ConPts[1], ConPts[2]);
                            //计算偏移的直线
                            DbLine tempLine = new DbLine(ConPts[0], ptArcCenter);

                            DbPt mid = GMath.GetPtOnLine(tempLine, true, offsetDis);
                            DbCircle tempcirle = new DbCircle(mid, axisDia, 44);
                            Circles.Add(tempcirle);

                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            // Circles[0] is the circle just added, because Circles was cleared at
                            // the top and nothing is added before it in this branch. Adding a
                            // circle earlier would change which circle is tested.
                            GMath.LineSegmentCircleCross(new DbLine(mid, ConPts[0]), Circles[0], out pt1, out pt2);
                            if (pt1 != null)
                            {
                                Lines.Add(new DbLine(pt1, ConPts[0], 43));
                                ConPts[3] = pt1;
                            }
                            else if (pt2 != null)
                            {
                                Lines.Add(new DbLine(pt2, ConPts[0], 43));
                                ConPts[3] = pt2;
                            }

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                        else
                        {
                            // A hidden bent start keeps its anchor on the start point, so showing
                            // it again restarts from the default leader.
                            ConPts[3] = new DbPt(ConPts[0].X, ConPts[0].Y);
                        }
                    }
                    else
                    {
                        // Moved anchor: the leader runs from ConPts[3] to ConPts[0], with the
                        // circle placed at axisDia/2 from the anchor end.
                        if (stShow)
                        {
                            //定义辅助线段
                            DbLine tempLine = new DbLine(ConPts[3], ConPts[0], 43);
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, true, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);
                            Lines.Add(tempLine);

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                        else
                        {
                            ConPts[3] = new DbPt(ConPts[0].X, ConPts[0].Y);
                        }
                    }
                }
                else
                {
                    //轴线标志沿弧线切线方向布置
                    ConPts[3] = new DbPt(ConPts[0].X, ConPts[0].Y);
                    // The circle is centred axisDia/2 along the arc's tangent at the start point.
                    if (stShow)
                    {
                        DbPt mid = GMath.GetPtAlongTangent(Lines[0], ConPts[0], true, axisDia / 2);
                        Circles.Add(new DbCircle(mid, axisDia, 44));

                        DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                        tempText.CalOutRec(graphics_font, TextScaleIndex);
                        Texts.Add(tempText);
                    }
                    else
                    {
                        ConPts[3] = new DbPt(ConPts[0].X, ConPts[0].Y);
                    }
                }

                //终止端
                if (endBend)
                {
                    //两点重合判断/终止端弯折且无终止端图标
                    if (GMath.IfOverlap(ConPts[1], ConPts[4]))
                    {
                        //增加一个端点设置为外轮廓线的偏移
                        if (endShow)
                        {
                            // The end side repeats the start logic with ConPts[1] and ConPts[4].
                            // Here the local circle is tested directly, since Circles may already
                            // hold the start circle.
                            DbPt ptArcCenter = GMath.GetArcCenter(ConPts[0], ConPts[1], ConPts[2]);
                            //计算偏移的直线
                            DbLine tempLine = new DbLine(ConPts[1], ptArcCenter);

                            DbPt mid = GMath.GetPtOnLine(tempLine, true, offsetDis);
                            DbCircle tempcirle = new DbCircle(mid, axisDia, 44);
                            Circles.Add(tempcirle);

                            DbPt pt1 = null;
                            DbPt pt2 = null;
                            GMath.LineSegmentCircleCross(new DbLine(mid, ConPts[1]), tempcirle, out pt1, out pt2);
                            if (pt1 != null)
                            {
                                Lines.Add(new DbLine(pt1, ConPts[1], 43));
                                ConPts[4] = pt1;
                            }
                            else if (pt2 != null)
                            {
                                Lines.Add(new DbLine(pt2, ConPts[1], 43));
                                ConPts[4] = pt2;
                            }

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                        else
                        {
                            ConPts[4] = new DbPt(ConPts[1].X, ConPts[1].Y);
                        }
                    }
                    else
                    {
                        if (endShow)
                        {
                            //定义辅助线段
                            DbLine tempLine = new DbLine(ConPts[4], ConPts[1], 43);
                            //辅助线的起点
                            DbPt mid = GMath.GetPtOutLine(tempLine, true, axisDia / 2);
                            //定义中心点，并进行碰撞计算
                            DbCircle tempCir = new DbCircle(mid, axisDia, 44);
                            //存储圆,文字,线
                            Circles.Add(tempCir);
                            Lines.Add(tempLine);

                            DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                            tempText.CalOutRec(graphics_font, TextScaleIndex);
                            Texts.Add(tempText);
                        }
                        else
                        {
                            ConPts[4] = new DbPt(ConPts[1].X, ConPts[1].Y);
                        }
                    }
                }
                else
                {
                    //轴线标志沿弧线切线方向布置
                    ConPts[4] = new DbPt(ConPts[1].X, ConPts[1].Y);
                    if (endShow)
                    {
                        DbPt mid = GMath.GetPtAlongTangent(Lines[0], ConPts[1], true, axisDia / 2);
                        Circles.Add(new DbCircle(mid, axisDia, 44));
                        DbText tempText = new DbText(mid, 0, 26, axisNum, 0, 0, true);
                        tempText.CalOutRec(graphics_font, TextScaleIndex);
                        Texts.Add(tempText);
                    }
                    else
                    {
                        ConPts[4] = new DbPt(ConPts[1].X, ConPts[1].Y);
                    }
                }

                //包覆
                List<DbPt>ptAll= new List<DbPt>();
                // Collects every line's endpoints, the division points of any arc line, and the
                // control points. GetShapCterPtAndRange then derives a centre and size from this
                // list.
                foreach (DbLine line in Lines)
                {
                    ptAll.Add(line.ptSt);
                    ptAll.Add(line.ptEnd);
                    if (line.ifArc)
                    {
                        ptAll.AddRange(GMath.GetAcrDivPts(line));
                    }
                    ptAll.AddRange(ConPts);
                }

                double dis = 0;
                // The centre is returned and the size comes back through dis by reference; it is
                // truncated to int for DbEleArea.
                DbPt ptC = GMath.GetShapCterPtAndRange(ptAll, ref dis);
                EleArea = new DbEleArea(ptC, (int)dis);



            }//弧线判断

        }//函数

        //图形拖动改变轴线形状函数
        public override void EleMove_s(double X, double Y)
        {
            // Only control points with Status 1 move; the others stay fixed.
            foreach (DbPt pt in ConPts)
            {
                //同步修饰控制点和悬挂点
                if (pt.Status == 1)
                {
                    pt.MoveSelf(X, Y);
                }
            }
            if (ifArc)
            {
                DbLine tempLine = new DbLine(ConPts[0], ConPts[1], ConPts[2]);
                // For an arc, ConPts[2] is recomputed as the middle of the arc through the moved
                // points, so a dragged midpoint changes the arc's shape but not its position
                // halfway along.
                DbPt ptMid = GMath.GetArcMid(tempLine);
                ConPts[2] = ptMid;
            }
            Activate();
        }

        //图形变位关联接口
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Returns a new element and leaves this one unchanged. Points with Status 1 are offset
            // by (X, Y) and the rest pass through as they are; the constructor copies them all.
            // Straight axes pass four points, arc axes five.
            if (!ifArc)
            {
                //图元拖动产生的变化处理定义
                DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
                DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
                // Number, flags and diameter carry over; the tag texts are rebuilt by the Activate
                // call that follows.
                GuiAxis ele = new GuiAxis(pt1, pt2, pt3, pt4, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化
                return ele;
            }
            else
            {
                //图元拖动产生的变化处理定义
                DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
                DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
                // The arc constructor recomputes the midpoint from the first three points, so a
                // moved pt3 is snapped back onto the middle of the arc.
                DbPt pt5 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];
                GuiAxis ele = new GuiAxis(pt1, pt2, pt3, pt4, pt5, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化
                return ele;
            }
        }

        //旋转
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            if (!ifArc)
            {
                // Each control point is rotated about pt by ang, and a new axis with the same
                // number, flags and diameter is built and activated.
                DbPt ptA1 = ConPts[0].Rotate(pt, ang);
                DbPt ptB1 = ConPts[1].Rotate(pt, ang);
                DbPt ptC1 = ConPts[2].Rotate(pt, ang);
                DbPt ptD1 = ConPts[3].Rotate(pt, ang);
                GuiAxis ele = new GuiAxis(ptA1, ptB1, ptC1, ptD1, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化

                return ele;
            }
            else
            {
                // The arc midpoint is rotated too and then recomputed by the arc constructor.
                DbPt ptA1 = ConPts[0].Rotate(pt, ang);
                DbPt ptB1 = ConPts[1].Rotate(pt, ang);
                DbPt ptC1 = ConPts[2].Rotate(pt, ang);
                DbPt ptD1 = ConPts[3].Rotate(pt, ang);
                DbPt ptE1 = ConPts[4].Rotate(pt, ang);
                GuiAxis ele = new GuiAxis(ptA1, ptB1, ptC1, ptD1, ptE1, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化

                return ele;
            }
        }

        //镜像
        public override DbElement BackDbEle_m(DbLine line)
        {
            if (!ifArc)
            {
                // Each control point is reflected across line. The new axis is then built and
                // activated exactly as for rotation.
                DbPt ptA1 = ConPts[0].Mirror(line);
                DbPt ptB1 = ConPts[1].Mirror(line);
                DbPt ptC1 = ConPts[2].Mirror(line);
                DbPt ptD1 = ConPts[3].Mirror(line);
                GuiAxis ele = new GuiAxis(ptA1, ptB1, ptC1, ptD1, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化

                return ele;
            }
            else
            {
                DbPt ptA1 = ConPts[0].Mirror(line);
                DbPt ptB1 = ConPts[1].Mirror(line);
                DbPt ptC1 = ConPts[2].Mirror(line);
                DbPt ptD1 = ConPts[3].Mirror(line);
                DbPt ptE1 = ConPts[4].Mirror(line);
                GuiAxis ele = new GuiAxis(ptA1, ptB1, ptC1, ptD1, ptE1, axisNum, stShow, endShow, stBend, endBend, axisDia);
                ele.Activate();//图元根据关联参数初始化

                return ele;
            }
        }
        //信息编辑响应函数
        public override void EleTextBeEdit()
        {
            string temp = null;
            foreach (DbText txt in Texts)
            {
                // Takes the first tag text that no longer equals axisNum as the new number, and
                // Activate then rewrites every tag with it. For example, tags "A","A" edited to
                // "B","A" give axisNum "B". If all texts still match, nothing changes.
                if (txt.TextStr != axisNum)
                {
                    temp = txt.TextStr;
                    break;
                }
            }
            if (temp != null)
            {
                axisNum = temp;
                Activate();
            }
        }
        public override void EleTips(out string str1, out string str2)
        {
            // Only the first string is filled; str2 is always null.
            str1 = "平面轴线";
            str2 = null;
        }
        #endregion
    }
}
