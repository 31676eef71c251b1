/*
 * An element drawn from two connection points and a scale factor. Activate rebuilds its Lines as a
 * symmetric outline, hooks at both ends joined by a straight top segment, laid out in a frame
 * centred on the midpoint and then rotated by the azimuth between the points. DataSave writes the
 * type name, version 0, base data and scale. DataLoad starts at the version, so the caller must
 * already have read the type name. The BackDbEle methods transform the two points and build and
 * activate a new element from them.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class ExtTieBar : DbElement
    {
        #region ////////////元素参数属性
        [DisplayName("放大系数:"), CategoryAttribute("字符数据"), DescriptionAttribute("绘图放大系数"), ReadOnlyAttribute(false)]
        public double Scale { get => scale; set { scale = value; Activate(); } }
        private double scale = 4;

        #endregion

        #region//--------------构造函数
        public ExtTieBar()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        public ExtTieBar(DbPt pt1, DbPt pt2, double Scale = 4)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            scale = Scale;
        }
        #endregion

        #region//--------------数据保存加载拷贝
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            // 先存入版本信息
            binaryWriter.Write((int)0);
            // 存入基本数据
            PubSave(binaryWriter);
            //  存入自定义数据
            binaryWriter.Write(scale);
        }
        /// <summary>
        /// Any version flag other than 0 leaves the base data and scale unread.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // 先读取版本信息
            int verFlag = binaryReader.ReadInt32();
            // 根据不同的版本读取信息
            if (verFlag == 0)
            {
                // 读取基本数据
                PubLoad(binaryReader);
                // 读取自定义数据
                scale = binaryReader.ReadDouble();
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            ExtTieBar item = new ExtTieBar();
            PubCopy(item);
            // This assigns the field directly, so the setter's Activate is not triggered on the
            // copy.
            item.scale = scale;

            // 是否改变标识号（复制图元时需要更改）
            if (changeUid)
            {
                item.UniqueId = Guid.NewGuid().ToString();
            }
            return item;
        }
        #endregion
        #region//////////////////////////生成图形
        public override void Activate()
        {
            // Lines is cleared first so that repeated calls replace the outline instead of adding
            // to it.
            Lines.Clear();
            double width = CyvaZa.GMath.Distance(ConPts[0], ConPts[1]);
            Ang = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            DbPt thisCtr = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);
            // The radius is half the length plus 18 scale units, cut to an int. For example, a
            // length of 100 at scale 4 gives 50 + 72 = 122.
            EleArea = new DbEleArea(thisCtr, (int)(width / 2 + 18 * scale));
            //添加左边
            DbPt Left1 = thisCtr.Move(-width / 2 + 17.5 * scale, -38 * scale);
            Left1 = CyvaZa.GMath.PtRotate(thisCtr, Left1, Ang);
            DbPt Left2 = thisCtr.Move(-width / 2 - 12.5 * scale, -12.5 * scale);
            Left2 = CyvaZa.GMath.PtRotate(thisCtr, Left2, Ang);
            Lines.Add(new DbLine(Left1, Left2, 26));
            DbPt Left3 = thisCtr.Move(-width / 2 - 17.5 * scale, 6.22 * scale);
            Left3 = CyvaZa.GMath.PtRotate(thisCtr, Left3, Ang);
            DbPt Left4 = thisCtr.Move(-width / 2, 17.5 * scale);
            Left4 = CyvaZa.GMath.PtRotate(thisCtr, Left4, Ang);
            // The three-point line runs from Left2 through Left3 to Left4 and forms the left
            // hook's bend.
            Lines.Add(new DbLine(Left2, Left4, Left3, 26));
            //添加中间
            DbPt Cen1 = thisCtr.Move(width / 2, 17.5 * scale);
            Cen1 = CyvaZa.GMath.PtRotate(thisCtr, Cen1, Ang);
            // The top segment joins Left4 to Cen1, both 17.5 scale units above the axis, so it is
            // as long as the distance between the points.
            Lines.Add(new DbLine(Left4, Cen1, 26));
            #region 添加右边
            // The right end mirrors the left end's offsets across the midpoint.
            DbPt Right1 = thisCtr.Move(width / 2 + 17.5 * scale, 6.22 * scale);
            Right1 = CyvaZa.GMath.PtRotate(thisCtr, Right1, Ang);
            DbPt Right2 = thisCtr.Move(width / 2 + 12.5 * scale, -12.5 * scale);
            Right2 = CyvaZa.GMath.PtRotate(thisCtr, Right2, Ang);
            Lines.Add(new DbLine(Cen1, Right2, Right1, 26));
            DbPt Right3 = thisCtr.Move(width / 2 - 17.5 * scale, -38 * scale);
            Right3 = CyvaZa.GMath.PtRotate(thisCtr, Right3, Ang);
            Lines.Add(new DbLine(Right2, Right3, 26));
            #endregion
        }
        #endregion

        #region///////////////////////返回元素副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only points whose Status is 1 are moved, so moving one end stretches the element and
            // moving both shifts it.
            DbPt PT1 = (ConPts[0].Status == 1) ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt PT2 = (ConPts[1].Status == 1) ? ConPts[1].Move(X, Y) : ConPts[1];
            ExtTieBar new_ExtTieBar = new ExtTieBar(PT1, PT2, scale);
            new_ExtTieBar.Activate();
            return new_ExtTieBar;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Both points rotate about pt, and the new element keeps the same scale.
            DbPt PT1 = ConPts[0].Rotate(pt, ang);
            DbPt PT2 = ConPts[1].Rotate(pt, ang);
            ExtTieBar new_ExtTieBar = new ExtTieBar(PT1, PT2, scale);
            new_ExtTieBar.Activate();
            return new_ExtTieBar;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt PT1 = ConPts[0].Mirror(line);
            DbPt PT2 = ConPts[1].Mirror(line);
            ExtTieBar new_ExtTieBar = new ExtTieBar(PT1, PT2, scale);
            new_ExtTieBar.Activate();
            return new_ExtTieBar;
        }
        #endregion

        #region///////////////////////特性提示
        public override void EleTips(out string str1, out string str2)
        {
            // The first tip is a fixed label, and there is no second tip.
            str1 = "拉筋";
            str2 = null;
        }
        #endregion
    }
}
