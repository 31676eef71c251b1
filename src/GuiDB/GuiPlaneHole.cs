/*
 * Draws an opening symbol in plan from three points: two base ends and a third point that sets
 * depth and side. Activate may swap the two base ends, then finds an apex from two cevian-style
 * lines, draws two lines from the ends to that apex and, when the edge flag is set, four outline
 * lines. It picks pens from the dash flag and sets a circular hit area. The two flags are saved
 * after the base data and are copied to the new element by each transform method.
 * EnumTypeConverter lets a property grid show and parse enum values by their Description text.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;


namespace GuiDB
{
    /// <summary>
    /// Converts between an enum type's values and strings, preferring each member's Description
    /// attribute over its name.
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        private Type _enumType;

        public EnumTypeConverter(Type type) : base(type)
        {
            _enumType = type;
        }
 
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }
 
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
           // Finds the member field by name and returns its Description text, or the name when the
           // field has no such attribute.
           var obj = _enumType.GetField(Enum.GetName(_enumType, value));
           DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(obj, typeof(DescriptionAttribute));
           if (attribute != null) return attribute.Description;
           else return value.ToString();
        }
 
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }
 
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Matches the text against every Description first; if none matches, it falls back to
            // Enum.Parse by member name, which throws when the text names no member.
            foreach (var field in _enumType.GetFields())
            {
                DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (attribute != null && (string)value == attribute.Description)
                    return Enum.Parse(_enumType, field.Name);
            }
 
            return Enum.Parse(_enumType, (string)value);
        }
    }


    //---平面图洞口符号生成---//
    [Serializable]
    public class GuiPlaneHole : DbElement
    {
        /// <summary>
        /// Both flags only change pens and which lines are drawn; their property setters call
        /// Activate so the change shows at once.
        /// </summary>
        bool ifDash = false;
        bool ifEdge = false;

        [Category("几何数据"), DisplayName("是否虚线:"), Description("描述洞口符号是否以虚线显示"), ReadOnly(false)]
        public bool IfDash
        {
            get { return ifDash; }
            set { ifDash = value; Activate(); }
        }
        [Category("几何数据"), DisplayName("显示边框:"), Description("描述洞口符号是否显示边框"), ReadOnly(false)]
        public bool IfEdge
        {
            get { return ifEdge; }
            set { ifEdge = value; Activate(); }
        }

        public GuiPlaneHole()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Coordinates are copied into new DbPt objects, so the element never holds the caller's
        /// point instances.
        /// </summary>
        public GuiPlaneHole(DbPt pt1, DbPt pt2, DbPt pt3)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(pt3.X, pt3.Y));
        }


        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());  //数据类型字符串
            binaryWriter.Write(0);  //版本
            PubSave(binaryWriter);  //保存基类数据
            // The flags follow the base data in this order, and DataLoad reads them back in the
            // same order; any version other than 0 leaves them false.
            binaryWriter.Write(ifDash);
            binaryWriter.Write(ifEdge);
        }
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)  //版本
            {
                PubLoad(binaryReader);  //读取基类数据
                ifDash = binaryReader.ReadBoolean();
                ifEdge = binaryReader.ReadBoolean();
            }
        }
        public override void Activate()
        {
            Lines.Clear();
            double widDepRebeat = 0, widDepRebeat3a = 0;
            double dRebeat = 0, dShadeRebeat = 0;
            double lengRebeat = CyvaZa.GMath.Distance(ConPts[0], ConPts[1]);
            double lineAng0 = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            double lineAng1 = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            double lineAng2 = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[2]);
            // Swaps the base ends when ConPts[2]'s azimuth from ConPts[0] is below the base line's
            // azimuth, or when it has wrapped past zero. For example, a base at 10° and the third
            // point at 350° counts as "below" and swaps. The swap rewrites ConPts itself, and
            // lineAng0 is updated to match.
            if (lineAng2 < lineAng1 || (lineAng2 > Math.PI * 3 / 2 && lineAng2 < Math.PI * 2 && lineAng1 >= 0 && lineAng1 < Math.PI / 2))
            {
                DbPt tempPt = ConPts[1];
                ConPts[1] = ConPts[0];
                ConPts[0] = tempPt;
                lineAng0 = CyvaZa.GMath.LineAzimuth(ConPts[0], ConPts[1]);
            }
            DbLine line1 = new DbLine(ConPts[0], ConPts[2], 9);
            DbLine line2 = new DbLine(ConPts[1], ConPts[2], 9);
            DbPt p1 = new DbPt();
            DbPt p2 = new DbPt(); ;
            // The divisor grows with the shorter of the two side lines: below 750 it is 2, below
            // 1500 it is 2.3, below 2400 it is 3, and otherwise 3.7. A 1000-long side gives a
            // point 434 along it.
            double midLine = Math.Min(line1.GetLong(), line2.GetLong());
            if (midLine < 750)
            {
                p1 = CyvaZa.GMath.GetPtOnLine(line1, false, (int)(midLine / 2));
                p2 = CyvaZa.GMath.GetPtOnLine(line2, false, (int)(midLine / 2));
            }
            else if (midLine < 1500)
            {
                p1 = CyvaZa.GMath.GetPtOnLine(line1, false, (int)(midLine / 2.3));
                p2 = CyvaZa.GMath.GetPtOnLine(line2, false, (int)(midLine / 2.3));
            }
            else if (midLine < 2400)
            {
                p1 = CyvaZa.GMath.GetPtOnLine(line1, false, (int)(midLine / 3.0));
                p2 = CyvaZa.GMath.GetPtOnLine(line2, false, (int)(midLine / 3.0));
            }
            else
            {
                p1 = CyvaZa.GMath.GetPtOnLine(line1, false, (int)(midLine / 3.7));
                p2 = CyvaZa.GMath.GetPtOnLine(line2, false, (int)(midLine / 3.7));
            }
            // The apex is where ConPts[0]→p2 crosses ConPts[1]→p1. When the lines do not meet,
            // nothing is drawn and the hit area falls back to a 100-radius circle at the origin.
            DbPt baseCenterPt = CyvaZa.GMath.LineCrossPt(new DbLine(ConPts[0], p2, 9), new DbLine(ConPts[1], p1, 9));
            if (baseCenterPt == null)
            {
                EleArea = new DbEleArea(new DbPt(0, 0), 100);
                return;
            }
            // dRebeat is the apex's position along the base and dShadeRebeat its height, both
            // measured from the foot point; the same split for ConPts[2] gives widDepRebeat and
            // widDepRebeat3a.
            DbPt p4 = CyvaZa.GMath.FootPt(new DbLine(ConPts[0], ConPts[1], 9), baseCenterPt);
            dRebeat = CyvaZa.GMath.Distance(ConPts[0], p4);
            dShadeRebeat = CyvaZa.GMath.Distance(baseCenterPt, p4);
            DbPt p5 = CyvaZa.GMath.FootPt(new DbLine(ConPts[0], ConPts[1], 9), ConPts[2]);
            widDepRebeat = CyvaZa.GMath.Distance(ConPts[0], p5);
            widDepRebeat3a = CyvaZa.GMath.Distance(ConPts[2], p5);
            //计算线段
            DbPt pm1 = new DbPt((ConPts[0].X + ConPts[1].X) / 2.0, (ConPts[0].Y + ConPts[1].Y) / 2.0);
            // Points are built in a local frame centred on the base midpoint with x along the
            // base, then rotated by lineAng0. The heights are unsigned distances, so the endpoint
            // order set above decides which side the symbol is drawn on.
            DbPt p03 = pm1.Move(-lengRebeat / 2, 0);
            p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
            DbPt p04 = pm1.Move(-lengRebeat / 2 + dRebeat, dShadeRebeat);
            p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
            Lines.Add(new DbLine(p03, p04, 9));

            p03 = pm1.Move(lengRebeat / 2, 0);
            p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
            p04 = pm1.Move(-lengRebeat / 2 + dRebeat, dShadeRebeat);
            p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
            Lines.Add(new DbLine(p03, p04, 9));

            // Pens are set by index, which relies on the two apex lines being Lines[0] and
            // Lines[1].
            if (ifDash) { Lines[0].penIndex = 12; Lines[1].penIndex = 12; }
            else { Lines[0].penIndex = 11; Lines[1].penIndex = 11; }

            if (ifEdge)
            {
                p03 = pm1.Move(-lengRebeat / 2, 0);
                p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
                // The first pair of edge lines joins both base ends to ConPts[2] rebuilt in the
                // local frame.
                p04 = pm1.Move(-lengRebeat / 2 + widDepRebeat, widDepRebeat3a);
                p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
                Lines.Add(new DbLine(p03, p04, 9));

                p03 = pm1.Move(lengRebeat / 2, 0);
                p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
                p04 = pm1.Move(-lengRebeat / 2 + widDepRebeat, widDepRebeat3a);
                p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
                Lines.Add(new DbLine(p03, p04, 9));

                p03 = pm1.Move(-lengRebeat / 2, 0);
                p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
                // The second pair uses the point reflection of ConPts[2] through the midpoint, so
                // the edges form a parallelogram about the base.
                p04 = pm1.Move(lengRebeat / 2 - widDepRebeat, -widDepRebeat3a);
                p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
                Lines.Add(new DbLine(p03, p04, 9));

                p03 = pm1.Move(lengRebeat / 2, 0);
                p03 = CyvaZa.GMath.PtRotate(pm1, p03, lineAng0);
                p04 = pm1.Move(lengRebeat / 2 - widDepRebeat, -widDepRebeat3a);
                p04 = CyvaZa.GMath.PtRotate(pm1, p04, lineAng0);
                Lines.Add(new DbLine(p03, p04, 9));

                if (ifDash) { Lines[2].penIndex = 12; Lines[3].penIndex = 12; Lines[4].penIndex = 12; Lines[5].penIndex = 12; }
                else { Lines[2].penIndex = 11; Lines[3].penIndex = 11; Lines[4].penIndex = 11; Lines[5].penIndex = 11; }
            }

            // The hit circle's radius is the larger of the distances from the midpoint to a base
            // end and to ConPts[2], truncated to an int.
            EleArea = new DbEleArea(pm1,(int)Math.Max(CyvaZa.GMath.Distance(pm1,ConPts[0]),CyvaZa.GMath.Distance(pm1,ConPts[2])));//代开符号的最大有效半径
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1Temp = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2Temp = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3Temp = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            try
            {
                GuiPlaneHole guiPlaneHole = new GuiPlaneHole(pt1Temp, pt2Temp, pt3Temp);
                // The fields are assigned directly instead of through the properties, so Activate
                // runs only once, after both flags are set.
                guiPlaneHole.ifDash = ifDash;
                guiPlaneHole.ifEdge = ifEdge;
                guiPlaneHole.Activate();
                return guiPlaneHole;
            }
            catch//为了防止报错
            {
                // If building or activating throws, the method returns an element with no points
                // and no lines.
                return new GuiPlaneHole();
            }
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Unlike BackDbEle_s, rotation and mirroring move all three points whatever their
            // selection status.
            DbPt pt1Temp = ConPts[0].Rotate(pt, ang);
            DbPt pt2Temp = ConPts[1].Rotate(pt, ang);
            DbPt pt3Temp = ConPts[2].Rotate(pt, ang);
            GuiPlaneHole guiPlaneHole = new GuiPlaneHole(pt1Temp, pt2Temp, pt3Temp);
            guiPlaneHole.ifDash = ifDash;
            guiPlaneHole.ifEdge = ifEdge;
            guiPlaneHole.Activate();
            return guiPlaneHole;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1Temp = ConPts[0].Mirror(line);
            DbPt pt2Temp = ConPts[1].Mirror(line);
            DbPt pt3Temp = ConPts[2].Mirror(line);
            GuiPlaneHole guiPlaneHole = new GuiPlaneHole(pt1Temp, pt2Temp, pt3Temp);
            guiPlaneHole.ifDash = ifDash;
            guiPlaneHole.ifEdge = ifEdge;
            guiPlaneHole.Activate();
            return guiPlaneHole;
        }
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "平面洞口符号";
            str2 = null;
        }
    }

}
