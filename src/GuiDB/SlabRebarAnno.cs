/*
 * Builds a slab reinforcement note for a drawing: a numbered list of Chinese sentences chosen by
 * the boolean options and the default bar strings, then an optional rebar table, then user-added
 * lines. Every property setter calls Activate, which rebuilds Lines and Texts from the two anchor
 * points in ConPts. Activate lays out the text through Mtext and places a GuiTable under it.
 * DataSave and DataLoad write and read the same field sequence after the base data, and EleCopy
 * copies the fields with new table arrays. The BackDbEle_ methods build a new element from
 * transformed anchor points and activate it.
 */
using SyteNix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace GuiDB
{
    /// <summary>
    /// ConPts[0] is the left anchor of the note and ConPts[1] sets its right edge; Activate keeps
    /// both on one horizontal line.
    /// </summary>
    [Serializable]
    public class SlabRebarAnno : DbElement
    {
        [Category("字符数据")]
        [DisplayName("双层双向通长布置:")]
        [Description("板钢筋双层双向通长布置")]
        [ReadOnly(false)]
        public bool IfFullLength
        {
            get { return ifFullLength; }
            // Each setter in this group stores the value and then calls Activate, so the note is
            // rebuilt at once; Activate indexes ConPts[1], so the element must already hold two
            // anchor points when a property is set.
            set { ifFullLength = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("包含叠合板:")]
        [Description("本层是否包含叠合板")]
        [ReadOnly(false)]
        public bool IfPre
        {
            get { return ifPre; }
            set { ifPre = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("端部刚接:")]
        [Description("端部支座钢筋是否充分抗拉")]
        [ReadOnly(false)]
        public bool IfRigid
        {
            get { return ifRigid; }
            set { ifRigid = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("允许未注明板顶筋:")]
        [Description("允许使用未注明顶筋形式表达")]
        [ReadOnly(false)]
        public bool IfTopDefault
        {
            get { return ifTopDefault; }
            set { ifTopDefault = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("未注明板顶筋:")]
        [Description("未注明板顶筋")]
        [ReadOnly(false)]
        public string SlabTop
        {
            get { return slabTop; }
            set { slabTop = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("允许未注明板底筋:")]
        [Description("允许使用未注明底筋形式表达")]
        [ReadOnly(false)]
        public bool IfBotDefault
        {
            get { return ifBotDefault; }
            set { ifBotDefault = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("默认板底筋不表达:")]
        [Description("允许默认板底筋不表达")]
        [ReadOnly(false)]
        public bool IfBotDefaultVis
        {
            get { return ifBotDefaultVis; }
            set { ifBotDefaultVis = value; Activate(); }
        }
        [Category("字符数据")]
        [DisplayName("未注明板底筋:")]
        [Description("未注明板底筋")]
        [ReadOnly(false)]
        public string SlabBot
        {
            get { return slabBot; }
            set { slabBot = value; Activate(); }
        }
        public bool ifFullLength = true;
        bool ifPre = true;
        bool ifRigid = true;
        bool ifTopDefault = true;
        public string slabTop = "_8@200";
        bool ifBotDefault = true;
        bool ifBotDefaultVis = true;
        public string slabBot = "_8@200";

        public int SpanDivide = 4;
        public int Modulus = 50;
        public bool IfClearSpan = false;
        public List<string> AddStrs = new List<string>();
        public string[][] Table = new string[0][];
        /// <summary>
        /// Used by EleCopy, which assigns every field afterwards.
        /// </summary>
        public SlabRebarAnno() { }
        public SlabRebarAnno( DbPt pt1, DbPt pt2, string[][] table=null  ,List<string> strs=null)
        {
            // Each element built this way gets a fresh GUID as its identity.
            UniqueId = Guid.NewGuid().ToString();
            // A null table or string list keeps the empty defaults; non-null arguments are stored
            // as given, so the caller's array and list become this element's own.
            if(table!=null)
            {
                Table = table;
            }
            if(strs!=null)
            {
                AddStrs = strs;
            }
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            // The second point takes pt2.X but pt1.Y, so the anchor line is horizontal, e.g. (0,0)
            // and (3000,500) give ConPts (0,0) and (3000,0).
            ConPts.Add(new DbPt(pt2.X, pt1.Y));
            
        }
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name and version come before the base data; DataLoad starts reading at the
            // version, so the type string has to be read before DataLoad is called.
            binaryWriter.Write(GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            //储存基本数据
            PubSave(binaryWriter);
            //开始储存本级数据
            binaryWriter.Write(ifFullLength);
            binaryWriter.Write(ifPre);
            binaryWriter.Write(ifRigid);
            binaryWriter.Write(ifTopDefault);
            binaryWriter.Write(slabTop);
            binaryWriter.Write(ifBotDefault);
            binaryWriter.Write(slabBot);
            // The order of these writes must match the reads in DataLoad one for one, or every
            // later value is read from the wrong bytes.
            binaryWriter.Write(SpanDivide);
            binaryWriter.Write(Modulus);
            binaryWriter.Write(IfClearSpan);
            // Counts are written before items so the reader knows how many strings follow; an
            // empty list writes only 0.
            binaryWriter.Write(AddStrs.Count);
            foreach (var item in AddStrs)
            {
                binaryWriter.Write(item);
            }
            // The table is written as a jagged array: the row count, then for each row its length
            // and its cells, so rows may differ in length.
            binaryWriter.Write(Table.Length);
            foreach (var item in Table)
            {
                binaryWriter.Write(item.Length);
                foreach (var item1 in item)
                {
                    binaryWriter.Write(item1);
                }
            }
        }
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            // Only version 0 is understood; any other value leaves the rest of this element's data
            // unread.
            if (version == 0)
            {
                //加载基本数据
                PubLoad(binaryReader);
                ifFullLength = binaryReader.ReadBoolean();
                ifPre = binaryReader.ReadBoolean();
                ifRigid = binaryReader.ReadBoolean();
                ifTopDefault = binaryReader.ReadBoolean();
                slabTop = binaryReader.ReadString();
                ifBotDefault = binaryReader.ReadBoolean();
                slabBot = binaryReader.ReadString();
                SpanDivide = binaryReader.ReadInt32();
                Modulus = binaryReader.ReadInt32();
                IfClearSpan = binaryReader.ReadBoolean();

                int num1 = binaryReader.ReadInt32();
                for (int i = 0; i < num1; i++)
                {
                    // Strings are appended to the existing list, not swapped in, so on a fresh
                    // element this yields exactly the saved list.
                    AddStrs.Add(binaryReader.ReadString());
                }
                num1 = binaryReader.ReadInt32();
                // The table array is rebuilt from the stream sizes, replacing whatever Table held
                // before.
                Table = new string[num1][];
                for(int i=0;i<num1;i++)
                {
                    int num2 = binaryReader.ReadInt32();
                    Table[i] = new string[num2];
                    for(int j=0;j<num2;j++)
                    {
                        Table[i][j] = binaryReader.ReadString();
                    }
                }
            }
        }
        public override DbElement EleCopy(bool changeUid = false)
        {
            SlabRebarAnno newEle = new SlabRebarAnno();
            //复制基本属性
            PubCopy(newEle);
            newEle.ifFullLength = ifFullLength;
            newEle.ifPre = ifPre;
            newEle.ifRigid = ifRigid;
            newEle.ifTopDefault = ifTopDefault;
            newEle.slabTop = slabTop;
            newEle.ifBotDefault = ifBotDefault;
            newEle.ifBotDefaultVis = ifBotDefaultVis;
            newEle.slabBot = slabBot;
            newEle.SpanDivide = SpanDivide;
            newEle.Modulus = Modulus;
            newEle.IfClearSpan = IfClearSpan;
            // A new list and new row arrays are filled, so later edits to the copy's Table or
            // AddStrs do not reach this element.
            int Count = AddStrs.Count;
            for(int i=0;i<Count;i++)
            {
                newEle.AddStrs.Add(AddStrs[i]);
            }
            Count = Table.Length;
            newEle.Table = new string[Count][];
            for(int i=0;i<Count;i++)
            {
                int Count2 = Table[i].Length;
                newEle.Table[i] = new string[Count2];
                for(int j=0;j<Count2;j++)
                {
                    newEle.Table[i][j] = Table[i][j];
                }
            }

            //如果需要改变唯一标识
            if (changeUid)
            {
                // Without changeUid the copy keeps the UniqueId value set by PubCopy.
                newEle.UniqueId = Guid.NewGuid().ToString();
            }
            return newEle;
        }
        public override void Activate()
        {
            // Clearing first means repeated calls rebuild the geometry and do not stack
            // duplicates.
            Lines.Clear();
            Texts.Clear();
            ConPts[1].Y = ConPts[0].Y;
            // Forces a minimum width of 2000, e.g. ConPts[0].X = 0 and ConPts[1].X = 1500 becomes
            // 2000; wider spans are kept.
            if(ConPts[1].X<ConPts[0].X+2000)
            {
                ConPts[1].X= ConPts[0].X + 2000;
            }
            double ganScale = GFunc.TextScale(TextScaleIndex);
            List<string> node_Strs = new List<string>();
            string title = "附注：";
            node_Strs.Add(title);
            // index numbers the sentences; each one that gets a number bumps it first, so
            // numbering follows which branches ran.
            int index = 0;
            index++;
            string line1 = index.ToString() + ".板厚及板面标高详结构平面布置图";
            if(ifPre)
            {
                line1 += "，叠合板布置详叠合板拆分图。";
            }
            else
            {
                line1 += "。";
            }
            node_Strs.Add(line1);
            // With composite slabs the note has a precast part (line2) and a cast-in-place part
            // (line3), then a joint or spacing rule (line4).
            if (ifPre)
            {
                //假定预制+现浇
                index++;
                string line2 = index.ToString() + ".叠合板部分：";
                if (ifTopDefault)
                {
                    line2 += "除特殊注明外，画出但未标注的板顶钢筋为分离式配筋，且未注明的板顶钢筋均为" + SlabTop+"；";
                }
                line2 += "板底钢筋详相应楼层叠合板拆分图。";

                index++;
                string line3 = index.ToString() + ".现浇板部分：除特殊注明外，";

                // When bars run full length and a table exists, line3 ends in the table intro so
                // the table rows follow it; with no table it names SlabTop and SlabBot directly.
                if (IfFullLength)
                {
                    line3 +="现浇楼板钢筋采用双层双向，板顶板底通长布置，";
                    if(Table.Length!=0)
                    {
                        line3 += "钢筋规格如下：";
                    }
                    else
                    {
                        line3 += "板面钢筋" + SlabTop + ",板底钢筋" + SlabBot + "；";
                    }
                }
                else
                {
                    // Partial-length case: the top default sentence is optional, and the bottom
                    // sentence depends on whether a table exists, IfBotDefaultVis and
                    // ifBotDefault.
                    if (ifTopDefault)
                    {
                        line3 += "画出但未标注的板顶钢筋为分离式配筋，且未注明的板顶钢筋均为" + SlabTop + "；";
                    }
                    if (Table.Length != 0)
                    {
                        if (IfBotDefaultVis)
                        {
                            if (ifBotDefault)
                            {
                                line3 += "画出但未标注的板底钢筋采用双向通长布置，钢筋规格如下：" ;
                            }
                            else
                            {
                                line3 += "板底钢筋采用双向通长布置；";
                            }
                        }
                        else
                        {
                            line3 += "未注明现浇楼板板底钢筋采用双向通长布置，钢筋规格如下：" ;
                        }
                    }
                    else
                    {
                        if (IfBotDefaultVis)
                        {
                            if (ifBotDefault)
                            {
                                line3 += "画出但未标注的板底钢筋采用双向通长布置，且未注明的板底钢筋均为" + SlabBot + "；";
                            }
                            else
                            {
                                line3 += "板底钢筋采用双向通长布置；";
                            }
                        }
                        else
                        {
                            line3 += "未注明板底钢筋采用双向通长布置，且未注明的板底钢筋均为" + SlabBot + "；";
                        }
                    }
                    
                }
                // line2 always ends with "。" from the sentence added just before, so replacing its
                // last character leaves one full stop.
                line2 = line2.Substring(0, line2.Length - 1) + "。";
                node_Strs.Add(line2);
                // A line ending in the table intro keeps its colon; otherwise the trailing "；" or
                // "，" becomes "。", e.g. "...均为X；" turns into "...均为X。".
                if(!line3.Contains("钢筋规格如下"))
                {
                    line3 = line3.Substring(0, line3.Length - 1) + "。";
                }
                node_Strs.Add(line3);
                index++;
                string line4 = index.ToString();
                if (IfFullLength)
                {
                    line4 += ".通长筋接长可采用搭接,下部筋接头应在板支座处,上部筋在板跨中部。";
                }
                else
                {
                    line4 += ".图中通长筋与附加筋应间隔布置。";
                }
                if(Table.Length!=0)
                {
                    // Inserts Table.Length + 1 "xxxx" entries before line4, e.g. a 3-row table
                    // gives 4 entries; these carry no number.
                    for (int i=0;i<=Table.Length;i++)
                    {
                        node_Strs.Add("xxxx");
                    }
                }
                node_Strs.Add(line4);
            }
            else
            {
                // Cast-in-place only: one sentence for the bars, then a joint rule or a spacing
                // rule, with the same table handling as the composite branch.
                if (IfFullLength)
                {
                    index++;
                    string line2 = index.ToString() + ".除特殊注明外，图中楼板钢筋均为双层双向，板顶板底通长布置，";
                    if(Table.Length!=0)
                    {
                        line2 += "钢筋规格如下：";
                        node_Strs.Add(line2);
                        for (int i = 0; i <= Table.Length; i++)
                        {
                            node_Strs.Add("xxxx");
                        }
                    }
                    else
                    {
                        // This sentence has no trailing punctuation, unlike the table branch,
                        // which ends in the table intro.
                        line2 += "板面钢筋" + SlabTop + ",板底钢筋" + SlabBot;
                        node_Strs.Add(line2);
                    }
                    index++;
                    string line3 = index.ToString() + ".通长筋接长可采用搭接,下部筋接头应在板支座处,上部筋在板跨中部。";
                    node_Strs.Add(line3);
                }
                else
                {
                    index++;
                    string line2 = index.ToString() + ".除特殊注明外，现浇楼板板面钢筋采用分离式布置，";
                    if (ifTopDefault)
                    {
                        line2 += "画出但未标注的板顶钢筋为分离式配筋，且未注明的板顶钢筋均为" + slabTop + "；";
                    }
                    if (Table.Length != 0)
                    {
                        if (IfBotDefaultVis)
                        {
                            if (ifBotDefault)
                            {
                                line2 += "画出但未标注的现浇楼板板底钢筋采用双向通长布置，钢筋规格如下：";
                            }
                            else
                            {
                                line2 += "板底钢筋采用双向通长布置；";
                            }
                        }
                        else
                        {
                            line2 += "未注明现浇楼板板底钢筋采用双向通长布置，钢筋规格如下：";
                        }
                    }
                    else
                    {
                        if (IfBotDefaultVis)
                        {
                            if (ifBotDefault)
                            {
                                line2 += "画出但未标注的板底钢筋采用双向通长布置，且未注明的板底钢筋均为" + slabBot + "；";
                            }
                            else
                            {
                                line2 += "板底钢筋采用双向通长布置；";
                            }
                        }
                        else
                        {
                            line2 += "未注明板底钢筋采用双向通长布置，且未注明的板底钢筋均为" + slabBot + "；";
                        }
                    }
                    // Same ending rule as for line3 in the composite branch: the colon before a
                    // table stays, any other last character becomes "。".
                    if (!line2.Contains("钢筋规格如下"))
                    {
                        line2 = line2.Substring(0, line2.Length - 1) + "。";
                    }
                    node_Strs.Add(line2);
                    index++;
                    string line3 = index.ToString() + ".图中通长筋与附加筋应间隔布置。";
                    if (Table.Length != 0)
                    {
                        // The "xxxx" entries again precede the closing sentence, so that sentence
                        // comes after the table rows.
                        for (int i = 0; i <= Table.Length; i++)
                        {
                            node_Strs.Add("xxxx");
                        }
                    }
                    node_Strs.Add(line3);
                }
            }
            // The support anchorage sentence is added after the branch-specific lines and takes
            // the next number.
            if (ifRigid)
            {
                index++;
                string strs = index.ToString() + ".板在端部支座的锚固构造均按图集《16G101-1》充分利用钢筋抗拉强度构造。";
                node_Strs.Add(strs);
            }

            if (AddStrs.Count > 0)
            {
                List<string> eleStrs = new List<string>();
                for (int i = 0; i < AddStrs.Count; i++)
                {
                    // "xxxx" entries pass through unnumbered; other strings get the next number,
                    // e.g. index 4 and ["A","xxxx","B"] give "5.A", "xxxx", "6.B".
                    if (AddStrs[i] == "xxxx")
                    {
                        eleStrs.Add("xxxx");
                    }
                    else
                    {
                        index++;
                        eleStrs.Add(index.ToString() + "." + AddStrs[i]);
                    }
                }
                node_Strs.AddRange(eleStrs);
            }

            //绘制附注
            Mtext mtext = new Mtext(ConPts[0], ConPts[1], node_Strs, TextScaleIndex);
            // Mtext is activated first so its Texts and TablePts exist before they are read below.
            mtext.Activate();
            this.Texts.AddRange(mtext.Texts);

            //获取表格左上角的定位点
            DbPt tablePt = new DbPt(ConPts[1].X, this.Texts[Texts.Count - 1].Pt.Y);
            //最终拿到主定位线
            DbLine mainLine = new DbLine(ConPts[0], tablePt, 9);

            //获取表格进行偏移的量
            double moveLen = 0; //默认是不偏移量
            //制作主构件定位线
            DbLine lineMain = new DbLine(ConPts[0], ConPts[1], 9);
            //绘制钢筋表格-----------------
            if(Table.Length!=0)
            {
                // The table starts 150 units below the first table point reported by Mtext.
                GuiTable node_table = new GuiTable(mtext.TablePts[0].Move(0, -150), Table, TextScaleIndex);
                node_table.Activate();
                //判断是否需要偏移操作
                if (lineMain.ptMid.X > node_table.EleArea.Pt.X)
                {
                    moveLen = lineMain.ptMid.X - node_table.EleArea.Pt.X;
                }
                //只有主定位线中点X轴大于表格定位点X轴 才会进行偏移操作
                if (moveLen != 0)
                {
                    //调整node_table的位置
                    node_table.ConPts[0].MoveSelf( moveLen / 2, 0);
                    // Activated again so the table's texts and lines reflect the moved ConPts[0].
                    node_table.Activate();

                }
                this.Texts.AddRange(node_table.Texts);
                this.Lines.AddRange(node_table.Lines);
            }

            // Runs after the table texts are added, so table cells and note lines alike are
            // disabled and get their outline computed.
            for (int i = 0; i < Texts.Count; i++)
            {
                Texts[i].IsEnabled = false;
                Texts[i].CalOutRec(graphics_font, TextScaleIndex);
            }
            // EleArea is centred on mainLine's midpoint, with half its length truncated to an int
            // as the second argument.
            this.EleArea = new DbEleArea(mainLine.ptMid, (int)mainLine.GetLong() / 2);
        }
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt newPt1;
            // Only a point with Status 1 is moved; the second point moves along X only, since
            // Activate re-levels its Y to the first point anyway.
            if (this.ConPts[0].Status == 1)
            {
                newPt1 = ConPts[0].Move(X, Y);
            }
            else
            {
                newPt1 = ConPts[0];
            }
            DbPt newPt2;
            if (this.ConPts[1].Status == 1)
            {
                newPt2 = ConPts[1].Move(X, 0);
            }
            else
            {
                newPt2 = ConPts[1];
            }
            // The constructor stores Table and AddStrs as given, so the new element shares these
            // array and list instances with this one.
            SlabRebarAnno newEle = new SlabRebarAnno(newPt1, newPt2, Table, AddStrs);
            newEle.ifFullLength=ifFullLength;
            newEle.ifPre=ifPre;
            newEle.ifRigid=ifRigid;
            newEle.slabTop = slabTop;
            newEle.ifTopDefault = ifTopDefault;
            newEle.ifBotDefault = ifBotDefault;
            newEle.ifBotDefaultVis = ifBotDefaultVis;
            newEle.slabBot = slabBot;
            

            newEle.TextScaleIndex = TextScaleIndex;
            newEle.Activate();
            return newEle;
        }
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            //旋转后的定位点
            DbPt newPt1;
            newPt1 = ConPts[0].Rotate(pt, 0);
            DbPt newPt2;
            newPt2 = ConPts[1].Rotate(pt, 0);

            // The note options and TextScaleIndex are set on the new element before Activate, so
            // its text matches this one.
            SlabRebarAnno newEle = new SlabRebarAnno(newPt1, newPt2, Table, AddStrs);
            newEle.ifFullLength = ifFullLength;
            newEle.ifPre = ifPre;
            newEle.ifRigid = ifRigid;
            newEle.slabTop = slabTop;
            newEle.ifTopDefault = ifTopDefault;
            newEle.ifBotDefault = ifBotDefault;
            newEle.ifBotDefaultVis = ifBotDefaultVis;
            newEle.slabBot = slabBot;


            newEle.TextScaleIndex = TextScaleIndex;
            newEle.Activate();
            return newEle;
        }
        public override DbElement BackDbEle_m(DbLine line)
        {
            //镜像后的定位点
            DbPt newPt1;
            // After mirroring, Activate re-levels ConPts[1] and enforces the 2000 minimum width,
            // e.g. a vertical mirror that leaves ConPts[1].X left of ConPts[0].X resets it to
            // ConPts[0].X + 2000.
            newPt1 = ConPts[0].Mirror(line);
            DbPt newPt2;
            newPt2 = ConPts[1].Mirror(line);

            SlabRebarAnno newEle = new SlabRebarAnno(newPt1, newPt2, Table, AddStrs);
            newEle.ifFullLength = ifFullLength;
            newEle.ifPre = ifPre;
            newEle.ifRigid = ifRigid;
            newEle.slabTop = slabTop;
            newEle.ifTopDefault = ifTopDefault;
            newEle.ifBotDefault = ifBotDefault;
            newEle.ifBotDefaultVis = ifBotDefaultVis;
            newEle.slabBot = slabBot;


            newEle.TextScaleIndex = TextScaleIndex;
            newEle.Activate();
            return newEle;
        }
        public override void EleTips(out string str1, out string str2)
        {
            // Gives a fixed label for the element and no second tip line.
            str1 = "板配筋附注";
            str2 = null;
        }
    }
}
