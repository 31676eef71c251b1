/*
 * Builds an in-place longitudinal rebar note for a drawing. Activate turns the outline points in
 * ConPts into segments, picks one segment by height and slope, draws a leader from it, and places
 * the note text with an underline at the leader's end. Every property setter calls Activate, so
 * each edit rebuilds Lines, Texts and EleArea from scratch. DataSave and DataLoad store the fields
 * in a fixed order behind a version number, and the BackDbEle_ methods make transformed copies
 * that rebuild their own geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class RebarNote : DbElement
    {
        /// <summary>
        /// Scale for the leader offsets in Activate, and the setter redraws at once; for example,
        /// sc = 4 puts the leader end 120 to the right of its base.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("放大系数:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Sc 
        {             
            get{ return this.sc; } 
            set
            {                
                this.sc = value;                
                this.Activate();                
            } 
        }
        [Category("字符数据")]
        [DisplayName("边缘偏移长度:")]
        [Description("从构件边缘向内偏移的长度(mm)")]
        [ReadOnly(false)]
        public double EdgeOffset 
        { 
            get{ return this.edgeOffset; }
            set
            {                
                this.edgeOffset = value;                
                this.Activate();                
            }
        }
        [Category("字符数据")]
        [DisplayName("配筋字符:")]
        [Description("配筋字符")]
        [ReadOnly(false)]
        public string TextStr 
        {
            get{ return this.textStr; } 
            set 
            {                
                this.textStr = value;                
                this.Activate();                
            } 
        }
        /// <summary>
        /// Sets whether Activate scans segments from the highest midpoint down or from the lowest
        /// up, and whether the leader goes up or down.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("是否在顶部标注:")]
        [Description("在顶部标注，或在底部标注")]
        [ReadOnly(false)]
        public bool IfTop { get{ return this.ifTop; } set {                
                this.ifTop = value;                
                this.Activate();
            } }
        /// <summary>
        /// When true, Activate anchors the leader at one end of the chosen segment instead of at
        /// its midpoint.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("是否在角部标注:")]
        [Description("在角部标注，或在线段中点标注")]
        [ReadOnly(false)]
        public bool IfCor { get{ return this.ifCor; } set {               
                this.ifCor = value;
                this.Activate();
            } }

        /// <summary>
        /// This is a public field, so assigning it directly skips the redraw that Sc triggers, and
        /// Activate must be called afterwards.
        /// </summary>
        public double sc = 4;
        private double edgeOffset;
        /// <summary>
        /// Stays null after the parameterless constructor; BinaryWriter.Write throws on a null
        /// string, so DataSave needs this set.
        /// </summary>
        private string textStr;
        private bool ifTop = true;
        private bool ifCor = false;
        /// <summary>
        /// Only assigns a fresh GUID; no geometry exists until Activate runs.
        /// </summary>
        public RebarNote()
        {
            this.UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构件边缘的配筋字符，原位注释
        /// </summary>
        public RebarNote(List<DbPt> OutPts, string barnote, double Scale = 4)
        {
            // Copies the outline points in order and sets text and scale without calling Activate,
            // so Lines and Texts stay empty until the caller does; IfTop stays true and IfCor
            // stays false.
            this.UniqueId = Guid.NewGuid().ToString();
            foreach (var pt in OutPts)
            {
                this.ConPts.Add(pt);
            }
            this.sc = Scale;            
            this.textStr = barnote;
        }
          
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name and version 0 go first; DataLoad reads the version and then the
            // fields, so the write order here must match its read order exactly.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(sc);
            binaryWriter.Write(edgeOffset);
            binaryWriter.Write(textStr);
            binaryWriter.Write(ifTop);
            binaryWriter.Write(ifCor);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // Any other version reads nothing past the number and leaves the current values in
            // place.
            if (ver == 0)
            {
                PubLoad(binaryReader);
                sc = binaryReader.ReadDouble();
                edgeOffset = binaryReader.ReadDouble();
                textStr = binaryReader.ReadString();
                ifTop = binaryReader.ReadBoolean();
                ifCor = binaryReader.ReadBoolean();
            }
        }

        public override void Activate()
        {
            // Clearing first keeps repeated calls from piling up duplicate lines and texts.
            this.Lines.Clear();
            this.Texts.Clear();
            var newlineList = SyteNix.GFunc.LinesPoly(this.ConPts, 1);
            this.Lines.AddRange(newlineList);
            // listpt is sorted by Y, while listobextlineptmid keeps the order of newlineList, so
            // IndexOf on it maps a sorted midpoint back to its segment; for equal midpoints
            // IndexOf returns the first one.
            List<DbPt> listpt = new List<DbPt>(), listobextlineptmid = new List<DbPt>();
            double meanx = 0, meany = 0;
            foreach (var extlin in newlineList)
            {
                listpt.Add(extlin.ptMid);
                listobextlineptmid.Add(extlin.ptMid);
                meanx += extlin.ptMid.X;
                meany += extlin.ptMid.Y;
            }
            // After the ascending-Y sort, index 0 is the lowest midpoint, and it stays the base if
            // no segment passes the slope test below; an empty segment list makes listpt[0] throw.
            listpt.Sort(new Comparison<DbPt>((x, y) => x.Y.CompareTo(y.Y)));
            DbPt ptstrbase = listpt[0];
            // The centroid of the midpoints becomes the centre of EleArea; for example, midpoints
            // (0,0), (100,0), (100,50) and (0,50) give (50,25).
            meanx /= listobextlineptmid.Count();
            meany /= listobextlineptmid.Count();
            DbPt ptMidout = new DbPt(meanx, meany);
            if (this.ifCor)
            {
                if (ifTop)
                {
                    // Top corner: walk from the highest midpoint down and take the first segment
                    // whose LineAng result lies outside π/6 to π/3.
                    for (int i = listpt.Count - 1; i >= 0; i--)
                    {
                        var extlin = newlineList[listobextlineptmid.IndexOf(listpt[i])];
                        var angle = CyvaZa.GMath.LineAng(extlin.ptSt, extlin.ptEnd);
                        if (angle < Math.PI / 6 || angle > Math.PI / 3)
                        {
                            // For a vertical segment (X equal within 0.001), take its upper end;
                            // otherwise take the end with the larger X.
                            if (CyvaZa.GMath.IsEqual(extlin.ptSt.X, extlin.ptEnd.X, 0.001))
                            {
                                if (extlin.ptSt.Y > extlin.ptEnd.Y)
                                {
                                    ptstrbase = extlin.ptSt;
                                }
                                else
                                {
                                    ptstrbase = extlin.ptEnd;
                                }
                            }
                            else
                            {
                                if (extlin.ptSt.X > extlin.ptEnd.X)
                                {
                                    ptstrbase = extlin.ptSt;
                                }
                                else
                                {
                                    ptstrbase = extlin.ptEnd;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // Bottom corner: walk from the lowest midpoint up, using the same slope test.
                    for (int i = 0; i < listpt.Count; i++)
                    {
                        var extlin = newlineList[listobextlineptmid.IndexOf(listpt[i])];
                        var angle = CyvaZa.GMath.LineAng(extlin.ptSt, extlin.ptEnd);
                        if (angle < Math.PI / 6 || angle > Math.PI / 3)
                        {
                            // Here a vertical segment gives its lower end, while any other segment
                            // still gives the end with the larger X, as in the top branch.
                            if (CyvaZa.GMath.IsEqual(extlin.ptSt.X, extlin.ptEnd.X, 0.001))
                            {
                                if (extlin.ptSt.Y > extlin.ptEnd.Y)
                                {
                                    ptstrbase = extlin.ptEnd;
                                }
                                else
                                {
                                    ptstrbase = extlin.ptSt;
                                }
                            }
                            else
                            {
                                if (extlin.ptSt.X > extlin.ptEnd.X)
                                {
                                    ptstrbase = extlin.ptSt;
                                }
                                else
                                {
                                    ptstrbase = extlin.ptEnd;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without IfCor, the base is the chosen segment's midpoint itself.
                if (ifTop)
                {
                    for (int i = listpt.Count - 1; i >= 0; i--)
                    {
                        var extlin = newlineList[listobextlineptmid.IndexOf(listpt[i])];
                        var angle = CyvaZa.GMath.LineAng(extlin.ptSt, extlin.ptEnd);
                        if (angle < Math.PI / 6 || angle > Math.PI / 3)
                        {
                            ptstrbase = listpt[i];
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < listpt.Count; i++)
                    {
                        var extlin = newlineList[listobextlineptmid.IndexOf(listpt[i])];
                        var angle = CyvaZa.GMath.LineAng(extlin.ptSt, extlin.ptEnd);
                        if (angle < Math.PI / 6 || angle > Math.PI / 3)
                        {
                            ptstrbase = listpt[i];
                            break;
                        }
                    }
                }
            }


            // With sc = 4, a top note's leader ends 120 to the right and 200 above the base; a
            // bottom note's ends 120 to the right and 300 + 200 = 500 below.
            DbPt ptend = ptstrbase.Move(30 * sc, 50 * sc);
            if (!ifTop)
            {
                ptend = ptstrbase.Move(30 * sc, -300 - 50 * sc);
            }
            DbLine Dimlinstr = new DbLine(ptstrbase, ptend, 9);
            DbText strnumtext = new DbText(ptend, 0, 2, textStr, 1, 2, true, 0, false);
            // The text must be measured here so that TextRec exists before its Line_D length sets
            // the underline width.
            strnumtext.CalOutRec(graphics_font, TextScaleIndex);
            // The underline runs right from the leader end for the measured width of the text.
            DbLine temline2 = new DbLine(ptend, ptend.Move(strnumtext.TextRec.Line_D.GetLong() , 0), 9);
            this.Texts.Add(strnumtext);
            this.Lines.Add(Dimlinstr);
            this.Lines.Add(temline2);
            // Every text is disabled and measured again once it is in the list.
            for (int i = 0; i < this.Texts.Count; i++)
            {
                this.Texts[i].IsEnabled = false;
                this.Texts[i].CalOutRec(graphics_font, TextScaleIndex);
            }    
                       
            // The radius is the distance from the leader end to the centroid, truncated to an int.
            this.EleArea = new DbEleArea(ptMidout, (int)(CyvaZa.GMath.Distance(Dimlinstr.ptEnd, ptMidout)));
        }      

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Stretch copy: only control points with Status 1 are moved by (X, Y), and the rest
            // keep their place.
            RebarNote renote = new RebarNote(this.ConPts.Select(p => p.Status == 1 ? p.Move(X, Y) : p).ToList(), textStr, sc);
            // The constructor takes only points, text and scale, so the other settings are copied
            // by field, not through the setters, and Activate then runs once.
            renote.edgeOffset = this.edgeOffset; renote.ifTop = this.ifTop; renote.ifCor = this.ifCor;
            renote.Activate();
            return renote;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Rotated copy: every control point turns about pt by ang, then the settings are
            // copied and the geometry rebuilt as in BackDbEle_s.
            RebarNote renote = new RebarNote(this.ConPts.Select(p => p.Rotate(pt, ang)).ToList(), textStr, sc);
            renote.edgeOffset = this.edgeOffset; renote.ifTop = this.ifTop; renote.ifCor = this.ifCor;
            renote.Activate();
            return renote;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {     
            // Mirrored copy across line, built the same way as the other copies.
            RebarNote renote = new RebarNote(this.ConPts.Select(p => p.Mirror(line)).ToList(), textStr, sc);
            renote.edgeOffset = this.edgeOffset; renote.ifTop = this.ifTop; renote.ifCor = this.ifCor;
            renote.Activate();
            return renote;
        }

        public override void EleTips(out string str1, out string str2)
        {
            // Label for the element tip; no second line is given.
            str1 = "纵筋原位注释";
            str2 = null;
        }      
    }
}
