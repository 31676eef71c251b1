/*
 * Holds, saves and lays out a list of EleBridgeNum records that belong to one EleBridge. EleBridge
 * owns an EleBridgeSum, which owns the EleBridgeNum list and one EleLine. Each class writes a
 * leading version int 0 and then its fields, and its loader reads them back in the same order only
 * when that version is 0. EleBridgeNum.NumAnaly parses the num text into a typeIndex, text parts,
 * a width and a height, setting ifDraw once enough parts are found. EleBridge.BridgeSort then
 * orders the records by typeIndex and stacks the drawn ones at decreasing offsets.
 */
using System;
using System.Collections.Generic;

namespace GuiDB
{
    public class EleBridge
    {
        /// <summary>
        /// Set by the first BridgeSort call and saved with the object. Once it is true, including
        /// after loading, later BridgeSort calls change nothing.
        /// </summary>
        public bool ifset = false;

        public DbPt ptSt = new DbPt();

        public DbPt ptEnd = new DbPt();

        public EleBridgeSum bridgeSum = new EleBridgeSum();
        
        public EleBridge() { }

        /// <summary>
        /// Writes version 0, ifset, ptSt, ptEnd and then the whole bridgeSum; DataLoad reads them
        /// in the same order.
        /// </summary>
        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);

            binaryWriter.Write(ifset);
            this.ptSt.DataSave(binaryWriter);
            this.ptEnd.DataSave(binaryWriter);
            bridgeSum.DataSave(binaryWriter);
        }

        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // Any version other than 0 leaves every field unchanged and the reader positioned just
            // after the version int, so the nested data is not consumed.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                ifset = binaryReader.ReadBoolean();
                this.ptSt = new DbPt(binaryReader);
                this.ptEnd = new DbPt(binaryReader);
                bridgeSum.DataLoad(binaryReader);
            }
        }

        /// <summary>
        /// Counts the records whose ifDraw is true. This equals the number of records BridgeSort
        /// gives an offset to.
        /// </summary>
        public int getDrawNum()
        {
            int drawNum = 0;
            foreach (var beggEle in this.bridgeSum.eleBridges)
            {
                if (beggEle.ifDraw)
                {
                    drawNum++;
                }
            }

            return drawNum;
        }

        /// <summary>
        /// Runs at most once per object. Worked example with the default 800 and drawn heights 150
        /// and 200: the first drawn record gets -800, the second -800 - 150 - 300 = -1250, and a
        /// third would get -1250 - 200 - 300 = -1750.
        /// </summary>
        public void BridgeSort(int initOffset = 800)
        {
            if (!this.ifset)
            {
                this.ifset = true;
                // List.Sort is not stable, so records with equal typeIndex may change their
                // relative order.
                this.bridgeSum.eleBridges.Sort((a, b) => a.typeIndex.CompareTo(b.typeIndex));
                int fixOff = 300;
                int off = -initOffset;
                for (int j = 0; j < this.bridgeSum.eleBridges.Count; j++)
                {
                    if (this.bridgeSum.eleBridges[j].ifDraw)
                    {
                        // Records with ifDraw false are skipped: they keep their existing offset
                        // and take no space in the stack.
                        this.bridgeSum.eleBridges[j].offset = off;

                        off = off - this.bridgeSum.eleBridges[j].height - fixOff;
                    }
                }
            }
        }
    }

    public class EleBridgeNum
    {
        /// <summary>
        /// Raw text parsed by NumAnaly. It starts null, so it must be set before NumAnaly (which
        /// calls Contains on it) and before DataSave, because BinaryWriter.Write throws
        /// ArgumentNullException for a null string.
        /// </summary>
        public string num = null;

        // 是否绘制，表达的是是否有这类桥指
        public bool ifDraw = false;

        public int strType = -1;

        // 桥指数类型，0=="hCT**",1=="CL**",2=="CT**",3=="CR**"
        public int typeIndex = -1;

        /// <summary>
        /// Text parts filled by NumAnaly: the str fields for CL, CT and CR texts, the hstr fields
        /// for hCT texts, and the gstr fields for GLMC texts. Parts a branch does not fill keep
        /// their initial value, and IfSame compares them as well.
        /// </summary>
        private string str1 = "xxxx";
        private string str2 = "xxxx";
        private string str3 = "xxxx";
        private string str4 = "xxxx";
        private string str5 = "xxxx";
        private string hstr1 = "xxxx";
        private string hstr2 = "xxxx";
        private string hstr3 = "xxxx";
        private string gstr1 = "xxxx";
        private string gstr2 = "xxxx";

        /// <summary>
        /// Numeric value of gstr1 with every A removed. Only the GLMC branch sets it, and there it
        /// picks the width band.
        /// </summary>
        private int theA = 0;

        public int width = 0;
        public int height = 0;
        public DbPt pt = new DbPt();
        public double Dist = 0.0;
        /// <summary>
        /// Assigned by EleBridge.BridgeSort. The height parsed above also sets the gap to the next
        /// record in that stack.
        /// </summary>
        public double offset = 0;

        public EleBridgeNum() { }

        /// <summary>
        /// Reads fields in exactly the order DataSave writes them. For a version other than 0, the
        /// object keeps its defaults.
        /// </summary>
        public EleBridgeNum(System.IO.BinaryReader binaryReader) 
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                this.num = binaryReader.ReadString();
                this.ifDraw = binaryReader.ReadBoolean();
                this.strType = binaryReader.ReadInt32();
                this.typeIndex = binaryReader.ReadInt32();
                this.str1 = binaryReader.ReadString();
                this.str2 = binaryReader.ReadString();
                this.str3 = binaryReader.ReadString();
                this.str4 = binaryReader.ReadString();
                this.str5 = binaryReader.ReadString();
                this.hstr1 = binaryReader.ReadString();
                this.hstr2 = binaryReader.ReadString();
                this.hstr3 = binaryReader.ReadString();
                this.gstr1 = binaryReader.ReadString();
                this.gstr2 = binaryReader.ReadString();
                this.theA = binaryReader.ReadInt32();
                this.width = binaryReader.ReadInt32();
                this.height = binaryReader.ReadInt32();
                this.pt = new DbPt(binaryReader);
                this.Dist = binaryReader.ReadDouble();
                this.offset = binaryReader.ReadDouble();
            }
        }

        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);

            binaryWriter.Write(this.num);
            binaryWriter.Write(this.ifDraw);
            binaryWriter.Write(this.strType);
            binaryWriter.Write(this.typeIndex);
            binaryWriter.Write(this.str1);
            binaryWriter.Write(this.str2);
            binaryWriter.Write(this.str3);
            binaryWriter.Write(this.str4);
            binaryWriter.Write(this.str5);
            binaryWriter.Write(this.hstr1);
            binaryWriter.Write(this.hstr2);
            binaryWriter.Write(this.hstr3);
            binaryWriter.Write(this.gstr1);
            binaryWriter.Write(this.gstr2);
            binaryWriter.Write(this.theA);
            binaryWriter.Write(this.width);
            binaryWriter.Write(this.height);
            this.pt.DataSave(binaryWriter);
            binaryWriter.Write(this.Dist);
            binaryWriter.Write(this.offset);
        }

        // 对桥指数文本进行分析
        public void NumAnaly()
        {
            // Branches are tested in the order GLMC, hCT/HCT, CL, CT, CR, and only the first match
            // runs. hCT must come before CT because "hCT" contains "CT". typeIndex is set as soon
            // as a branch matches, but the parts and size are set only when the text splits into
            // the expected number of pieces. Nothing is reset first, so values from an earlier
            // parse remain if a later one fails.
            if (this.num.Contains("GLMC"))
            {
                // F is searched anywhere in num, so an F in any part selects 4.
                if (this.num.Contains("F"))
                {
                    this.typeIndex = 4;
                }
                else
                {
                    this.typeIndex = 5;
                }

                // Example: GLMC-1-1500A-2 splits on '-' and '/' into GLMC, 1, 1500A and 2. With
                // four pieces, gstr1 is 1500A, gstr2 is 2 and theA is 1500, which falls in the
                // middle band: width 300, height 150. Any other piece count leaves ifDraw false.
                var strs = this.num.Split(new char[] { '-','/'}, StringSplitOptions.RemoveEmptyEntries);

                if (strs.Length == 4)
                {
                    this.ifDraw = true;
                    this.gstr1 = strs[2];
                    this.gstr2 = strs[3];

                    // Convert.ToInt32 throws FormatException if anything other than an integer
                    // remains after removing A.
                    this.theA = Convert.ToInt32(this.gstr1.Replace("A", ""));

                    if (this.theA<=1000)
                    {
                        this.width = 200;
                        this.height = 150;
                    }
                    else if (this.theA > 1000 && this.theA <= 2000)
                    {
                        this.width = 300;
                        this.height = 150;
                    }
                    else
                    {
                        this.width = 400;
                        this.height = 150;
                    }
                }
            }
            else if (this.num.Contains("hCT") || this.num.Contains("HCT"))
            {
                this.typeIndex = 0;

                // Example: hCT3-200x150 becomes 3-200x150 and then 3 and 200x150, so hstr3 is 3,
                // width 200 and height 150. The size splits only on a lowercase x, so 200X150
                // gives one piece and leaves ifDraw false.
                string strTemp = this.num.Replace("hCT", "");
                strTemp = strTemp.Replace("HCT", "");

                var strs = strTemp.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

                if (strs.Length == 2)
                {
                    this.hstr1 = "h";
                    this.hstr2 = "CT";

                    this.hstr3 = strs[0];

                    string strsize = strs[1];

                    strs = strsize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 2)
                    {
                        this.ifDraw = true;
                        this.width = Convert.ToInt32(strs[0]);
                        this.height = Convert.ToInt32(strs[1]);
                    }
                }
            }
            else if (this.num.Contains("CL"))
            {
                this.typeIndex = 1;

                // The dot is also a separator, so a text containing one is expected to split into
                // five pieces instead of four.
                if (this.num.Contains("."))
                {
                    // Example: 1-2CL3.4-200x150 becomes 1-2-3.4-200x150, which splits into 1, 2,
                    // 3, 4 and 200x150. That gives str1 1, str2 2, str4 3, str5 4, width 200 and
                    // height 150.
                    string strTemp = this.num.Replace("CL", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 5)
                    {
                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CL";
                        this.str4 = strs[2];
                        this.str5 = strs[3];
                        string strSize = strs[4];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            // In this branch ifDraw is set only after the size splits. In the
                            // other CL, CT and CR branches it is set before that, so a size
                            // without an x leaves ifDraw true with width and height unchanged.
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
                else
                {
                    // Example: 1-2CL3-200x150 becomes 1-2-3-200x150, giving str1 1, str2 2, str4 3
                    // and a 200 by 150 size. str5 is not touched.
                    string strTemp = this.num.Replace("CL", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 4)
                    {
                        this.ifDraw = true;

                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CL";
                        this.str4 = strs[2];
                        string strSize = strs[3];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
            }
            else if (this.num.Contains("CT"))
            {
                // Same piece layout as CL, with CT as the marker. Reached only when the text
                // contains none of GLMC, hCT, HCT or CL.
                this.typeIndex = 2;

                if (this.num.Contains("."))
                {
                    string strTemp = this.num.Replace("CT", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 5)
                    {
                        this.ifDraw = true;

                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CT";
                        this.str4 = strs[2];
                        this.str5 = strs[3];
                        string strSize = strs[4];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
                else
                {
                    string strTemp = this.num.Replace("CT", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 4)
                    {
                        this.ifDraw = true;

                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CT";
                        this.str4 = strs[2];
                        string strSize = strs[3];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
            }
            else if (this.num.Contains("CR"))
            {
                // Same piece layout again, with CR as the marker, reached only when no earlier
                // marker was found.
                this.typeIndex = 3;

                if (this.num.Contains("."))
                {
                    string strTemp = this.num.Replace("CR", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 5)
                    {
                        this.ifDraw = true;

                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CR";
                        this.str4 = strs[2];
                        this.str5 = strs[3];
                        string strSize = strs[4];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
                else
                {
                    string strTemp = this.num.Replace("CR", "-");

                    var strs = strTemp.Split(new char[] { '-', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (strs.Length == 4)
                    {
                        this.ifDraw = true;

                        this.str1 = strs[0];
                        this.str2 = strs[1];
                        this.str3 = "CR";
                        this.str4 = strs[2];
                        string strSize = strs[3];

                        strs = strSize.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strs.Length == 2)
                        {
                            this.ifDraw = true;
                            this.width = Convert.ToInt32(strs[0]);
                            this.height = Convert.ToInt32(strs[1]);
                        }
                    }
                }
            }
        }

        // 判断桥指数是否是相同参数
        public bool IfSame(EleBridgeNum num)
        {
            // Compares typeIndex and the text parts only. str5, width, height, theA and offset are
            // ignored, so two texts differing only in those count as the same.
            bool same = false;
            if (this.typeIndex == num.typeIndex)
            {
                if (this.str1 == num.str1 && this.str2 == num.str2 && this.str3 == num.str3 && this.str4 == num.str4 &&
                    this.hstr1 == num.hstr1 && this.hstr2 == num.hstr2 && this.hstr3 == num.hstr3 &&
                    this.gstr1 == num.gstr1 && this.gstr2 == num.gstr2)
                {
                    same = true;
                }
            }
            return same;
        }
    }

    /// <summary>
    /// A point and a line, saved behind their own version 0 header. Each EleBridgeSum keeps one.
    /// </summary>
    public class EleLine
    {
        public DbPt pt = new DbPt();

        public DbLine line = new DbLine();

        public EleLine() { }

        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);

            this.pt.DataSave(binaryWriter);
            this.line.DataSave(binaryWriter);
        }

        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                this.pt = new DbPt(binaryReader);
                this.line = new DbLine(binaryReader);
            }
        }
    }

    /// <summary>
    /// Save format: version 0, the record count, each record, then eleLine.
    /// </summary>
    public class EleBridgeSum
    {
        public List<EleBridgeNum> eleBridges = new List<EleBridgeNum>();
        public EleLine eleLine = new EleLine();

        public EleBridgeSum() { }

        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);

            binaryWriter.Write(this.eleBridges.Count);
            foreach (var eleBridge in this.eleBridges)
            {
                eleBridge.DataSave(binaryWriter);
            }

            this.eleLine.DataSave(binaryWriter);
        }

        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                // Records are appended to the existing list without clearing it, so loading into a
                // non-empty object keeps the old records in front of the loaded ones.
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.eleBridges.Add(new EleBridgeNum(binaryReader));
                }
                this.eleLine.DataLoad(binaryReader);
            }
        }
    }
}
