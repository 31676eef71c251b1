/*
 * Builds a radius dimension from three control points: the centre, a point on the circle, and a
 * leader end that also anchors the text. The constructor projects the third point onto the line
 * from the centre through the second and derives Radius from the first two points. Activate
 * adjusts the leader end, and sometimes the circle point, so that the leader is long enough for
 * the estimated text width. It then draws the leader, a dot and the "R" value and sets the
 * element's extent. Drag, rotate and mirror build new points and pass them back through the
 * constructor, which projects and measures again.
 */
using SyteNix;
using CyvaZa;
using System;
using System.ComponentModel;
using System.IO;


namespace GuiDB
{
    //这个类用来绘制半径标注尺寸

    [Serializable]
    public class GuiDimRadius : DbElement
    {
        /// <summary>
        /// Set by the constructor from the distance between ConPts[0] and ConPts[1]; drags pull the
        /// circle point back to this distance.
        /// </summary>
        public double Radius;                       //半径
        /// <summary>
        /// "xxxx" means no replacement text, and the measured "R" value is shown.
        /// </summary>
        private string textStr = "xxxx";              //文字替代标注
        /// <summary>
        /// 输入文字替代标注
        /// </summary>
        [Category("几何数据"),
        DisplayName("文字替代:"),
        Description("用文字替代实际的标高数值"),
        ReadOnly(false)]
        public string TextStr
        {
            // The sentinel reads back as an empty string, and assigning an empty string restores
            // it.
            get { return textStr == "xxxx" ? "" : textStr; }
            // Activate runs on every set, so the three control points must already exist.
            set { textStr = value == "" ? "xxxx" : value; Activate(); }
        }

        /// <summary>
        /// Activate builds the format "f" plus this enum's integer value.
        /// </summary>
        public DoublePre douPre = DoublePre.Num3;        //标注数值精确到小数点后几位数
        /// <summary>
        /// 输入小数精度
        /// </summary>
        [Category("几何数据"),
        DisplayName("小数精度:"),
        Description("精确到第几位小数"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public DoublePre DouPre
        {
            get { return douPre; }
            set { douPre = value; Activate(); }
        }
        public double Scale = 1.0;           //比例系数


        /// <summary>
        /// Leaves ConPts empty; EleCopy relies on PubCopy to supply the points.
        /// </summary>
        public GuiDimRadius()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiDimRadius(DbPt pt1, DbPt pt2, DbPt pt3, double Sc = 1)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            var line = new DbLine(ConPts[0], ConPts[1], 9);
            // The third point is replaced by its foot on the line through the first two, so all
            // three control points start out collinear.
            ConPts.Add(GMath.FootPt(line, new DbPt(pt3.X, pt3.Y)));

            Radius = GMath.Distance(ConPts[0], ConPts[1]);
            Scale = Sc;
        }

        /// <summary>
        /// 图形数据存储
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The field order here differs from the arc dimension: Radius, Scale, text, precision.
            // DataLoad must follow the same order.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);     //版本
            PubSave(binaryWriter);
            binaryWriter.Write(Radius);
            binaryWriter.Write(Scale);
            binaryWriter.Write(textStr);
            binaryWriter.Write((int)douPre);
        }

        /// <summary>
        /// 图形数据装载
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // For any version other than 0, only the version number is read.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                Radius = binaryReader.ReadDouble();
                Scale = binaryReader.ReadDouble();
                textStr = binaryReader.ReadString();
                douPre = (DoublePre)binaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// 深复制函数（创建一个新的单元），理论上所有的派生类都要实现
        /// </summary>
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The fields this class adds are copied after PubCopy; changeUid decides whether the
            // copy gets a new UniqueId.
            GuiDimRadius newEle = new GuiDimRadius();
            PubCopy(newEle);
            newEle.Radius = this.Radius;
            newEle.Scale = this.Scale;
            newEle.textStr = this.textStr;
            newEle.douPre = this.douPre;

            if (changeUid)
            {
                //生成新的UID
                newEle.UniqueId = Guid.NewGuid().ToString();
            }
            return newEle;
        }

        /// <summary>
        /// 图形激活函数（即根据当前状态，重新生成各显示单元，一般在图形建立完成后执行）
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Texts.Clear();
            Circles.Clear();
            double textScale = SyteNix.GFunc.TextScale(this.TextScaleIndex);
            DbPt s1 = ConPts[0];                           /*圆心*/
            double r1 = Radius;                            /*标注线的长*/

            DbLine dimLine = new DbLine(ConPts[0], ConPts[1], 9);
            string s = "f" + ((int)this.douPre).ToString();
            string string1 = "R" + this.Radius.ToString(s);
            int len = string1.Length;
            // Estimated width of the text: 250 plus 130 for each character, times the text scale.
            // Example: "R1500.000" has 9 characters, which gives 1420 at scale 1.
            int len1 = (int)((250 + len * 130) * textScale);
            int numChange = 0;      //若改变过ConPts[2]的点坐标则置1

            // First case: the leader end lies on the radius line itself. If it is closer than len1
            // to the circle point, it is moved along that line to len1, and numChange records
            // this.
            if (GMath.IfOn(dimLine, ConPts[2], 0.01))  //若箭头点在引线上
            {
                if (GMath.Distance(ConPts[1], ConPts[2]) < len1)
                {
                    ConPts[2] = GMath.GetPtOnLine(dimLine, false, len1);
                    numChange = 1;
                }
            }
            else                                         //若箭头点不在引线上
            {
                // Second case: the leader end is off the radius line and inside or on the circle.
                // ConPts[1] is rebuilt with GetPtOutLine at distance Radius. If the radius is
                // shorter than the text, the leader end is pushed out through a short helper line.
                if (GMath.Distance(ConPts[0], ConPts[2]) <= this.Radius)   //若箭头在圆内部（包括圆上）
                {
                    ConPts[1] = GMath.GetPtOutLine(dimLine, true, this.Radius);
                    if (this.Radius < len1)                  //修正
                    {
                        DbLine tem = new DbLine(ConPts[1], GMath.GetPtOnLine(dimLine, false, 10), 9);
                        ConPts[2] = GMath.GetPtOutLine(tem, false, len1 - 10);

                    }
                }
                else
                {
                    // Third case: the leader end is outside the circle. It is lengthened to len1
                    // beyond the circle point when it lies on the ray through that point;
                    // otherwise it is moved to len1 + Radius along the radius line.
                    DbLine lineTmp = new DbLine(ConPts[0], ConPts[2], 9);
                    if (GMath.IfOn(lineTmp, ConPts[1], 0.01))   //若第二点在标注点-1点连线上时，修正标注线的长度
                    {
                        if (GMath.Distance(ConPts[1], ConPts[2]) < len1)
                        {
                            ConPts[2] = GMath.GetPtOutLine(dimLine, false, len1);
                        }
                    }
                    else
                    {
                        if (GMath.Distance(ConPts[1], ConPts[0]) < len1 + Radius)
                        {
                            ConPts[2] = GMath.GetPtOutLine(dimLine, true, len1 + Radius);
                        }
                    }
                    // For this case only, the extent grows to reach the leader end.
                    r1 = GMath.Distance(ConPts[0], ConPts[2]);
                }
            }

            // The leader runs from the leader end to the circle point, which is marked by a filled
            // circle sized by DbPara.CPointDia.
            DbLine way1 = new DbLine(this.ConPts[2], this.ConPts[1], 16);
            Lines.Add(way1);
            Circles.Add(new DbCircle(ConPts[1], DbPara.CPointDia, 16, true));
            double angl0 = GMath.LineAzimuth(ConPts[0], ConPts[1]);
            double textAzimuth = -angl0 * 180 / Math.PI;    //输出文本的方位角
            int dirTag = 1;                        //1:文本在线的右侧  2：文本在线的左侧
            double rad0 = GMath.Distance(ConPts[0], ConPts[2]);

            // Lines pointing into the left half, with azimuth in (π/2, 3π/2], turn the text by
            // 180°.
            if (angl0 > Math.PI / 2 && angl0 <= 3 * Math.PI / 2)
            {
                textAzimuth += 180;
                // dirTag picks the side of the line for the text. It becomes 2 for a left-pointing
                // line with the leader inside or on the circle, and for a right-pointing line with
                // the leader outside; it stays 1 otherwise.
                if (rad0 <= this.Radius)
                {
                    dirTag = 2;
                }
            }
            if (rad0 > this.Radius)
            {
                if (angl0 < Math.PI / 2 || angl0 >= 3 * Math.PI / 2)
                {
                    dirTag = 2;
                }
            }

            // When the leader end was moved in the first case and the whole diameter is still
            // shorter than the text, the side is swapped.
            if (numChange == 1 && 2 * Radius < len1)
            {
                if (dirTag == 2)
                {
                    dirTag = 1;
                }
                else
                {
                    dirTag = 2;
                }
            }

            bool isTag0 = false;
            // Replacement text replaces the "R" value, and isTag0 marks the drawn text as a
            // replacement.
            if (this.textStr != "xxxx")
            {
                string1 = this.textStr;
                isTag0 = true;
            }

            DbText textDim = new DbText(ConPts[2], textAzimuth, 2, string1, dirTag, 2, isTag0, 0, false);    //输出的文本
            textDim.CalOutRec(DbElement.graphics_font, TextScaleIndex);
            Texts.Add(textDim);

            // The extent covers the leader reach and both ends of the text box's Line_U, measured
            // from the centre.
            r1 = Math.Max(r1, GMath.Distance(s1, textDim.TextRec.Line_U.ptSt));
            r1 = Math.Max(r1, GMath.Distance(s1, textDim.TextRec.Line_U.ptEnd));

            EleArea = new DbEleArea(s1, (int)r1);
        }

        /// <summary>
        /// 鼠标拖动捕捉单元过程中反映出来的中间状态（与BackDbEle函数一起使用，理论上所有的派生类都要实现）
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove_s(double X, double Y)
        {
            // Dragging the centre translates all three points. Because this branch is checked
            // first, it wins when several points are selected.
            if (this.ConPts[0].Status == 1)
            {                   //捕捉点0为移动点 则整个标注一起平移
                this.ConPts[0] = this.ConPts[0].Move(X, Y);
                this.ConPts[1] = this.ConPts[1].Move(X, Y);
                this.ConPts[2] = this.ConPts[2].Move(X, Y);

            }
            else if (this.ConPts[1].Status == 1)
            {                 //捕捉点1为移动点 则修改第一个捕捉点
                // The gap between the circle point and the leader end is measured before any
                // change, so the leader keeps its length.
                double long12 = GMath.Distance(ConPts[1], ConPts[2]);

                //修改捕捉点1
                this.ConPts[1] = this.ConPts[1].Move(X, Y);
                DbLine l1 = new DbLine(this.ConPts[0], this.ConPts[1], 9);
                // The circle point follows the drag direction but is pulled back to exactly Radius
                // from the centre.
                l1 = new DbLine(this.ConPts[0], GMath.GetPtOutLine(l1, false, this.Radius + long12), 9);
                this.ConPts[1] = GMath.GetPtOnLine(l1, true, this.Radius);

                //修改捕捉点2
                if (GMath.Distance(this.ConPts[0], this.ConPts[2]) > this.Radius)
                {         //指示点在圆外
                    this.ConPts[2] = GMath.GetPtOnLine(l1, true, Radius + long12);
                }
                else
                {
                    if (this.Radius >= long12)
                    {
                        this.ConPts[2] = GMath.GetPtOnLine(l1, true, Radius - long12);
                    }
                    else
                    {
                        this.ConPts[2] = GMath.GetPtOutLine(l1, true, long12 - Radius);
                    }
                }
            }
            else if (this.ConPts[2].Status == 1)
            {                 //捕捉点2为移动点 则修改第一个捕捉点
                // Dragging the leader end moves it freely, and the circle point is put back on its
                // ray at Radius.
                this.ConPts[2] = this.ConPts[2].Move(X, Y);
                DbLine l1 = new DbLine(this.ConPts[0], this.ConPts[2], 9);
                l1 = new DbLine(this.ConPts[0], GMath.GetPtOutLine(l1, false, Radius), 9);
                this.ConPts[1] = GMath.GetPtOnLine(l1, true, this.Radius);
            }
            Activate();                                       //图形激活函数（即根据目前的点位，重新绘制）
        }

        /// <summary>
        /// 鼠标拖动捕捉单元过程中反映出来的最终状态，返回一个新的DbElement（与EleMove_s函数一起使用，理论上所有的派生类都要实现）
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // This follows the same rules as EleMove_s but writes into new points. With no
            // selected point, the current points are reused.
            DbPt npt1 = null;
            DbPt npt2 = null;
            DbPt npt3 = null;
            if (this.ConPts[0].Status == 1)         //捕捉点0为移动点 则整个标注一起平移
            {
                npt1 = this.ConPts[0].Move(X, Y);
                npt2 = this.ConPts[1].Move(X, Y);
                npt3 = this.ConPts[2].Move(X, Y);

            }
            else if (this.ConPts[1].Status == 1)    //捕捉点1为移动点 则修改第一个捕捉点
            {
                double long12 = GMath.Distance(ConPts[1], ConPts[2]);

                npt1 = ConPts[0];

                //修改捕捉点1
                npt2 = this.ConPts[1].Move(X, Y);
                DbLine l1 = new DbLine(npt1, npt2, 9);
                l1 = new DbLine(npt1, GMath.GetPtOutLine(l1, false, this.Radius + long12), 9);
                npt2 = GMath.GetPtOnLine(l1, true, this.Radius);

                //修改捕捉点2
                if (GMath.Distance(this.ConPts[0], this.ConPts[2]) > this.Radius)
                {         //指示点在圆外
                    npt3 = GMath.GetPtOnLine(l1, true, Radius + long12);
                }
                else
                {
                    if (this.Radius >= long12)
                    {
                        npt3 = GMath.GetPtOnLine(l1, true, Radius - long12);
                    }
                    else
                    {
                        npt3 = GMath.GetPtOutLine(l1, true, long12 - Radius);
                    }
                }
            }
            else if (this.ConPts[2].Status == 1)    //捕捉点2为移动点 则修改第一个捕捉点
            {
                npt1 = ConPts[0];
                npt3 = this.ConPts[2].Move(X, Y);
                DbLine l1 = new DbLine(npt1, npt3, 9);
                l1 = new DbLine(npt1, GMath.GetPtOutLine(l1, false, Radius), 9);
                npt2 = GMath.GetPtOnLine(l1, true, this.Radius);
            }
            else
            {
                npt1 = ConPts[0];
                npt2 = ConPts[1];
                npt3 = ConPts[2];
            }
            // The constructor projects npt3 onto the line through npt1 and npt2 and measures
            // Radius from them, so Radius is recomputed here rather than copied.
            var backEle = new GuiDimRadius(npt1, npt2, npt3, this.Scale);
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.TextScaleIndex = this.TextScaleIndex;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 按给定的坐标点和角度旋转操作图形（没有图形对象时返回null）
        /// </summary>
        /// <param name="pt">参考点坐标</param>
        /// <param name="ang">旋转角度</param>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // All three points are turned about pt. The constructor then reprojects the leader end
            // and measures Radius again.
            DbPt pt1 = this.ConPts[0].Rotate(pt, ang);
            DbPt pt2 = this.ConPts[1].Rotate(pt, ang);
            DbPt pt3 = this.ConPts[2].Rotate(pt, ang);
            var backEle = new GuiDimRadius(pt1, pt2, pt3, this.Scale);
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.TextScaleIndex = this.TextScaleIndex;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 按给定的直线镜像操作图形（没有图形对象时返回null）
        /// </summary>
        /// <param name="line">镜像直线</param>
        public override DbElement BackDbEle_m(DbLine line)
        {
            // All three points are reflected in the line before they go through the constructor.
            DbPt pt0 = this.ConPts[0].Mirror(line);
            DbPt pt1 = this.ConPts[1].Mirror(line);
            DbPt pt2 = this.ConPts[2].Mirror(line);
            var backEle = new GuiDimRadius(pt0, pt1, pt2, this.Scale);
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.TextScaleIndex = this.TextScaleIndex;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 文字编辑完成后的消息通知，若没有派生的话是不会通知的
        /// </summary>
        public override void EleTextBeEdit()
        {
            // Every text with Tag 0 writes back its edited string, and if there are several, the
            // last one wins. An empty edit restores the sentinel so the measured "R" value
            // returns.
            foreach (DbText dt in Texts)
            {
                if (dt.Tag == 0)      //文字的方位标志（0--正常文字 1--方位1文字 2--方位2文字）（0--编辑的主文字 1--编辑的副文字1 2--编辑的副文字2）
                {
                    if (dt.TextStr != "")
                    {
                        this.textStr = dt.TextStr;
                    }
                    else
                    {
                        this.textStr = "xxxx";
                    }
                }
            }
            Activate();
        }

        /// <summary>
        /// 返回在状态栏内显示的字符串
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            // The status bar shows a fixed label for this element, and there is no second string.
            str1 = "半径标注";
            str2 = null;
        }

    }



}
