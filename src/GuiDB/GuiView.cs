/*
 * Holds one plan view of a building model: a floor of structural members, free elements such as
 * labels and tags, related elements borrowed from other views, a DWG underlay and a Revit link. It
 * also holds the pan and zoom values that map document coordinates to screen coordinates.
 * AddElement and Delete record changes in the Gtrans undo manager, and floor members also ask the
 * static EbDb to refresh 3D. Deleting only sets ifBeDel, so lookup, visibility, extent and save
 * code checks that flag instead of expecting elements to be gone. DataSave writes format version
 * 1, which DataLoad must read field for field in the same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using SharpDX;

namespace GuiDB
{
    /// <summary>
    /// 视图
    /// 视图是GUI视图中最大的对象，是GuiFloor、CameraList、LevelAxis等图形对象的集合
    /// 用于绘制平面视图
    /// </summary>
    [Serializable]
    public class GuiView
    {
        /// <summary>
        /// Every constructor replaces this with a new GUID string, and DataLoad replaces it again
        /// with the stored one. AddRelaEles writes a view's UniqueId into relation records for
        /// non-floor elements, so once saved this id has to stay stable for those records to keep
        /// matching.
        /// </summary>
        private string uniqueId="xxxx";
        /// <summary>
        /// 唯一性标识：
        /// 所有CAD图元的唯一标识，为虚拟ID，由UUID构成，子类重载生成新的虚拟ID
        /// 楼层、构件等图元的唯一标识，用于在数据库里关联图元
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("UniqueId：")]
        [System.ComponentModel.Description("图元的唯一性标识")]
        [System.ComponentModel.ReadOnly(true)]
        public string UniqueId
        {
            // ReadOnly(true) only stops editing in a property grid. Code, the constructors and
            // DataLoad still assign through this setter or the field directly.
            get { return uniqueId; }
            set { uniqueId = value; }
        }

        /// <summary>
        /// Saved and loaded as a plain string with no validation. No method in this class branches
        /// on it; what kind of view this is gets decided by VSort instead.
        /// </summary>
        private string viewType="xxxx";
        /// <summary>
        /// 视图类型：视图类型可以区分可编辑视图，视图列表等不同视图
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("视图类型：")]
        [System.ComponentModel.Description("视图类型")]
        [System.ComponentModel.ReadOnly(true)]
        public string ViewType
        {
            get { return viewType; }
            set { viewType = value; }
        }

        /// <summary>
        /// Written right after viewType in DataSave. Like every string field here it must not be
        /// null at save time, because BinaryWriter.Write(string) throws ArgumentNullException on
        /// null.
        /// </summary>
        private string viewName="xxxx";
        /// <summary>
        /// 视图名称
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("视图名称：")]
        [System.ComponentModel.Description("视图名称")]
        [System.ComponentModel.ReadOnly(true)]
        public string ViewName
        {
            get { return viewName; }
            set { viewName = value; }
        }

        /// <summary>
        /// Only the (GuiFloor, int) constructor copies GFloor.UniqueId into this. The other
        /// constructors and later assignments to GFloor leave the two independent, and DataLoad
        /// restores this string without touching GFloor.
        /// </summary>
        private string floorUid = "xxxx";
        /// <summary>
        /// 所在视图的楼层的唯一标识
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("楼层UniqueId：")]
        [System.ComponentModel.Description("视图对应的层的UniqueId")]
        [System.ComponentModel.ReadOnly(true)]
        public string FloorUid
        {
            get { return floorUid; }
            set { floorUid = value; }
        }
        /// <summary>
        /// 视图楼层
        /// </summary>
        public GuiFloor GFloor = new GuiFloor();
        /// <summary>
        /// 视图左下角平移量X
        /// </summary>
        public double MoveX_to = 0;
        /// <summary>
        /// 视图左下角平移量Y
        /// </summary>
        public double MoveY_to = 0;
        /// <summary>
        /// 视图缩放比例
        /// </summary>
        public double Scale_to = 1;
        /// <summary>
        /// 临时文本
        /// </summary>
        public string TheTempStr = "xxxx";

        /// <summary>
        /// Saved as the enum's int value. That raw int is also used directly as a length multiplier
        /// in GetUserTagPt and AddUserTag (11 times the value) and is passed to BeamSeatSign_B.
        /// ViewScaleIndex maps it to an index instead.
        /// </summary>
        private ViewScaleType viewScale = ViewScaleType.Scale100;
        /// <summary>
        /// 视图比例
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("视图比例：")]
        [System.ComponentModel.Description("视图比例")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.TypeConverter(typeof(EnumTypeConverter))]
        public ViewScaleType ViewScale
        {
            // The int constructors and DataLoad cast straight to ViewScaleType. A C# enum cast
            // accepts any int, so a value outside the defined members is stored and saved as it
            // is.
            get { return viewScale; }
            set { viewScale = value; }
        }
        /// <summary>
        /// 视图比例序号
        /// </summary>
        public int ViewScaleIndex
        {
            // Recomputed on each read through SyteNix.GFunc.GetViewScaleIndex. It is neither
            // stored nor saved, so it follows the current ViewScale at all times. ReCalTextRec
            // uses the same mapping to set the text scale of free elements.
            get { return SyteNix.GFunc.GetViewScaleIndex(viewScale); }
        }
        /// <summary>
        /// 图纸范围X轴最大值
        /// </summary>
        public double MaxX = 0;
        /// <summary>
        /// 图纸范围X轴最小值
        /// </summary>
        public double MinX = 0;
        /// <summary>
        /// 图纸范围Y轴最大值
        /// </summary>
        public double MaxY = 0;
        /// <summary>
        /// 图纸范围Y轴最小值
        /// </summary>
        public double MinY = 0;

        /// <summary>
        /// Read by EleVisible. When false, plates are still listed if their HatchShow is set, so
        /// switching this off hides only plates without a fill.
        /// </summary>
        private bool showPlate = false;
        /// <summary>
        /// 显示楼板：是否在图纸中显示楼板
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("显示楼板：")]
        [System.ComponentModel.Description("描述本视图是否显示楼板")]
        [System.ComponentModel.ReadOnly(false)]
        public bool ShowPlate
        {
            get { return showPlate; }
            set { showPlate = value; }
        }
        /// <summary>
        /// Saved right after showPlate in both DataSave and DataLoad. The two booleans are read
        /// back by position, so their order must match in both methods.
        /// </summary>
        private bool showUpper = true;
        /// <summary>
        /// 显示上层墙柱：是否在图纸中显示上层墙柱
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("显示上层墙柱：")]
        [System.ComponentModel.Description("描述本视图是否显示上一层的墙柱")]
        [System.ComponentModel.ReadOnly(false)]
        public bool ShowUpper
        {
            get { return showUpper; }
            set { showUpper = value; }
        }
        /// <summary>
        /// 临时图元
        /// </summary>
        public List<DbElement> GTempElements = new List<DbElement>();
        /// <summary>
        /// 非楼层绘制图元
        /// </summary>
        public List<DbElement> GElements = new List<DbElement>();
        /// <summary>
        /// 关联图元
        /// </summary>
        public List<GuiRela> GRelaElements = new List<GuiRela>();
        /// <summary>
        /// 点符大小
        /// </summary>
        public double ConPtSize = 100;
        /// <summary>
        /// 该层视图的DWG衬图
        /// </summary>
        public GuiDwgLink GDwgLink = new GuiDwgLink();
        /// <summary>
        /// Revit视图链接唯一标识
        /// </summary>
        public string GRvtLinkUid = "xxxx";
        /// <summary>
        /// Revit楼层对象：用来存储Revit下发的楼层和构件，AddIn程序中使用。
        /// </summary>
        public GuiRvtFloor GRvtLink = new GuiRvtFloor();
        /// <summary>
        /// 撤消操作
        /// </summary>
        public GuiTransManage Gtrans = new GuiTransManage();
        /// <summary>
        /// 视图列类型,0为标准视图，1为自然层视图
        /// </summary>
        public ViewSort VSort = ViewSort.View;
        /// <summary>
        /// 视图列编号：当存储的视图类型为列表视图时,VNum存储的是该视图的编号
        /// </summary>
        public int VNum = 1;
        /// <summary>
        /// 工程数据管理类
        /// </summary>
        public static GuiProject GProject = null;
        /// <summary>
        /// 数据库
        /// </summary>
        public static EBCore.EBDB EbDb = null;
        /// <summary>
        /// GLevel：相应列所在自然层的楼层标高。只读属性。
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("相关标高：")]
        [System.ComponentModel.Description("视图关联楼层的标高")]
        [System.ComponentModel.ReadOnly(true)]
        public int GLevel
        {
            get
            {
                // Only natural-floor views (VSort == NatuView) have a level, which is looked up in
                // GProject.naturalFlManage by VNum. Standard views, the default ViewSort.View and
                // any other sort return -1.
                if (VSort == ViewSort.StanView)
                {
                    return -1;
                }
                else if (VSort == ViewSort.NatuView)
                {
                    // GProject is a static field assigned from outside this class. Until it is
                    // set, every natural view reports -1 here instead of throwing.
                    if (GProject == null) return -1;
                    else
                        return GProject.naturalFlManage.GetNaturalLev(VNum);
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// GHeight：相应列所在自然层的层高。只读属性。
        /// </summary>
        [System.ComponentModel.Category("视图信息")]
        [System.ComponentModel.DisplayName("相关层高：")]
        [System.ComponentModel.Description("视图关联楼层的层高")]
        [System.ComponentModel.ReadOnly(true)]
        public int GHeight
        {
            get
            {
                // Mirrors GLevel branch for branch but asks for the storey height. For example, a
                // view with VSort NatuView and VNum 3 returns GetNaturalHeight(3) once GProject is
                // set, and -1 before that.
                if (VSort == ViewSort.StanView)
                {
                    return -1;
                }
                else if (VSort == ViewSort.NatuView)
                {
                    if (GProject == null) return -1;
                    else
                        return GProject.naturalFlManage.GetNaturalHeight(VNum);
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// 构造函数,无视图比例时使用
        /// </summary>
        public GuiView()
        {
            // Creates a new identifier for each instance. ViewScale keeps Scale100 from its
            // initialiser, and GFloor keeps the empty floor created by its field initialiser.
            UniqueId = System.Guid.NewGuid().ToString();//生成随机的GUID
        }
        /// <summary>
        /// 构造函数,用于从xls表格中导入视图，需要设置视图比例
        /// </summary>
        /// <param name="vScale">setter视图比例</param>
        public GuiView(int vScale)
        {
            // Takes the scale as a raw int and casts it without a range check. GFloor stays the
            // empty floor from the field initialiser, and FloorUid stays "xxxx".
            UniqueId = System.Guid.NewGuid().ToString();//生成随机的GUID
            ViewScale = (ViewScaleType)vScale;
        }
        /// <summary>
        /// 构造函数,用于从xml文件导入视图，需要设置定义所属层和视图比例
        /// </summary>
        /// <param name="vScale">视图比例</param>
        public GuiView(GuiFloor gFloor, int vScale)
        {
            // FloorUid is captured once here from gFloor. If the floor's UniqueId changes later
            // the two diverge, because nothing in this class copies it again.
            UniqueId = System.Guid.NewGuid().ToString();//生成随机的GUID
            GFloor = gFloor;
            FloorUid = gFloor.UniqueId;
            ViewScale = (ViewScaleType)vScale;
        }
        /// <summary>
        /// 将对象数据写入BinaryWriter
        /// </summary>
        /// <param name="binaryWriter"></param>
        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // The literal 1 is an int, so this writes a 4-byte version tag that DataLoad reads
            // with ReadInt32. When the field order below changes, this number and a matching
            // DataLoad branch have to change together.
            binaryWriter.Write(1);        //写入数据版本号

            // Fields are written in the exact order that DataLoad's version-1 branch reads them.
            // BinaryWriter.Write(string) writes a length prefix, so strings need no separator.
            binaryWriter.Write(uniqueId);       //写入文件结构修改后的UniqueId

            binaryWriter.Write(viewType);       //写入文件结构修改后的viewType
            binaryWriter.Write(viewName);       //写入文件结构修改后的viewName
            binaryWriter.Write(floorUid);       //写入文件结构修改后的FloorUid
            // VSort and VNum exist only from version 1 on. A version-0 stream has no such fields,
            // and loading it leaves them at their defaults.
            binaryWriter.Write((int)VSort);     //写入文件结构修改后的视图类型：楼层视图或视图列表
            binaryWriter.Write(VNum);           //写入文件结构修改后的列表编号


            // Pan and zoom come next as doubles, then the scale enum as an int, then the saved
            // extents, ConPtSize and the two display flags, each flag as one byte.
            binaryWriter.Write(MoveX_to);     //写入视图左下角平移量X
            binaryWriter.Write(MoveY_to);     //写入视图左下角平移量Y
            binaryWriter.Write(Scale_to);     //写入视图缩放比例
            // The enum is stored by its numeric value, so renumbering ViewScaleType members
            // changes what existing files mean.
            binaryWriter.Write((int)viewScale);//写入视图比例
            binaryWriter.Write(MaxX);           //写入图纸范围X轴最大值
            binaryWriter.Write(MinX);
            binaryWriter.Write(MaxY);
            binaryWriter.Write(MinY);
            binaryWriter.Write(ConPtSize);
            binaryWriter.Write(showPlate);
            binaryWriter.Write(showUpper);

            // The file stores each record count ahead of its records, so the counts are computed
            // first. Deleted elements stay in the lists until saving and are subtracted here.
            // Example: 5 entries with 2 flagged ifBeDel give 3, and exactly those 3 records must
            // follow.
            int elementsCount = GElements.Count;//图元数目
            foreach (DbElement ele in GElements)
            {
                if (ele.ifBeDel)
                    elementsCount--;
            }
            // Relation entries are counted by the deletion flag of the element they wrap, not of
            // the relation itself. This matches the filter used in the relation write loop below.
            int relaEleCount = GRelaElements.Count;
            foreach (GuiRela gree in GRelaElements)
            {
                if (gree.Ele.ifBeDel)
                    relaEleCount--;
            }

            // The skip condition in this loop must stay identical to the one used for counting.
            // Otherwise DataLoad, which reads exactly this many records, falls out of step with
            // the stream.
            binaryWriter.Write(elementsCount);//同一层的图元去掉标记为删除的图元数目
            foreach (DbElement ele in GElements)//同一层的所有图元，首先是图元类型，然后是数据
            {
                if (!ele.ifBeDel)
                {
                    // DataLoad reads a type-name string before calling the element's own DataLoad.
                    // Each element's DataSave therefore has to begin its record with that name.
                    ele.DataSave(binaryWriter);
                }
            }
            
            // Each relation is written whole by GuiRela.DataSave and read back by the
            // GuiRela(BinaryReader) constructor, so those two must agree on layout.
            binaryWriter.Write(relaEleCount);//关联层图元数目,关联层定义为视图列表下层的所有楼层
            foreach (GuiRela gree in GRelaElements)//关联层的所有图元，首先是图元类型，然后是数据
            {
                if (!gree.Ele.ifBeDel)
                {
                    gree.DataSave(binaryWriter);
                }
            }
            
            // The DWG underlay serialises itself into the same stream, followed by the Revit link
            // id. The GRvtLink floor object itself is not written, and neither are GTempElements.
            GDwgLink.DataSave(binaryWriter);
            // GRvtLinkUid is the last field. Any field added after it must also be read after this
            // string in DataLoad.
            binaryWriter.Write(GRvtLinkUid);
        }
        /// <summary>
        /// 从BinaryReader读入对象数据
        /// </summary>
        /// <param name="binaryReader"></param>
        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // Element types are resolved only in this assembly. Any element class stored in
            // GElements must be defined here, or the file cannot be loaded.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

            // Only versions 0 and 1 are handled. Any other number reads nothing more and returns,
            // leaving the rest of the stream unread and the view's values as they were.
            int ver = binaryReader.ReadInt32();//读取整数
            if (ver == 0)
            {
                // Version 0 has no VSort or VNum. They are not read, so the view keeps
                // ViewSort.View and VNum 1 from their initialisers, or whatever they already held.
                uniqueId = binaryReader.ReadString();//读取UniqueId
                viewType = binaryReader.ReadString();//读取viewType
                viewName = binaryReader.ReadString();//读取viewName
                FloorUid = binaryReader.ReadString();//读取FloorUid
                MoveX_to = binaryReader.ReadDouble();//读取视图左下角平移量X
                MoveY_to = binaryReader.ReadDouble();//读取视图左下角平移量Y
                Scale_to = binaryReader.ReadDouble();//读取视图缩放比例
                // Goes through the ViewScale setter, which stores any int without checking it
                // against the defined ViewScaleType values.
                ViewScale = (ViewScaleType)binaryReader.ReadInt32();//读取视图比例
                MaxX = binaryReader.ReadDouble();  //读取图纸范围X轴最大值
                MinX = binaryReader.ReadDouble();
                MaxY = binaryReader.ReadDouble();
                MinY = binaryReader.ReadDouble();
                ConPtSize = binaryReader.ReadDouble();
                showPlate = binaryReader.ReadBoolean();
                showUpper = binaryReader.ReadBoolean();

                // Loaded elements are appended to the existing lists, which are not cleared first.
                // Load into a freshly constructed view to end up with only the file's contents.
                int elementsCount = binaryReader.ReadInt32();//读取图元数
                for (int i = 0; i < elementsCount; i++)
                {
                    string strType = binaryReader.ReadString();//读取图名类型（名称）
                    // The name is resolved by CreateElement, which throws InvalidDataException for
                    // an unknown, abstract or non-DbElement type. The element is then filled
                    // through a dynamic call, so its DataLoad is bound at run time on the concrete
                    // type.
                    dynamic eleType = CreateElement(asm, strType);
                    eleType.DataLoad(binaryReader);//创建图元并读取数据
                    // Elements go straight into GElements rather than through AddElement. Loading
                    // therefore records no undo transactions and triggers no 3D refresh.
                    GElements.Add(eleType);//添加图元  
                }
                int reEleCount = binaryReader.ReadInt32();
                for (int i = 0; i < reEleCount; i++)
                {
                    // Each relation reads its own record in its constructor, so this loop consumes
                    // exactly reEleCount records as DataSave wrote them.
                    GuiRela reEle = new GuiRela(binaryReader);
                    GRelaElements.Add(reEle);//添加图元
                }

                // Both versions share the same tail: the DWG underlay data, then the Revit link
                // id.
                GDwgLink.DataLoad(binaryReader);
                GRvtLinkUid = binaryReader.ReadString();
            }
            else if (ver == 1)
            {
                // Same layout as version 0, except that VSort and VNum follow FloorUid, as
                // DataSave writes them.
                uniqueId = binaryReader.ReadString();//读取UniqueId
                viewType = binaryReader.ReadString();//读取viewType
                viewName = binaryReader.ReadString();//读取viewName
                FloorUid = binaryReader.ReadString();//读取FloorUid
                // Cast from int without validation. An unrecognised value makes GLevel and GHeight
                // fall into their -1 branch.
                VSort = (ViewSort)binaryReader.ReadInt32();//读取视图类型：楼层视图或视图列表
                VNum = binaryReader.ReadInt32();//读取列表编号
                MoveX_to = binaryReader.ReadDouble();//读取视图左下角平移量X
                MoveY_to = binaryReader.ReadDouble();//读取视图左下角平移量Y
                Scale_to = binaryReader.ReadDouble();//读取视图缩放比例
                ViewScale = (ViewScaleType)binaryReader.ReadInt32();//读取视图比例
                MaxX = binaryReader.ReadDouble();  //读取图纸范围X轴最大值
                MinX = binaryReader.ReadDouble();
                MaxY = binaryReader.ReadDouble();
                MinY = binaryReader.ReadDouble();
                ConPtSize = binaryReader.ReadDouble();
                showPlate = binaryReader.ReadBoolean();
                showUpper = binaryReader.ReadBoolean();

                int elementsCount = binaryReader.ReadInt32();//读取图元数
                for (int i = 0; i < elementsCount; i++)
                {
                    string strType = binaryReader.ReadString();//读取图名类型（名称）
                    dynamic eleType = CreateElement(asm, strType);
                    eleType.DataLoad(binaryReader);//创建图元并读取数据
                    GElements.Add(eleType);//添加图元  
                }
                int reEleCount = binaryReader.ReadInt32();
                for (int i = 0; i < reEleCount; i++)
                {
                    GuiRela reEle = new GuiRela(binaryReader);
                    GRelaElements.Add(reEle);//添加图元
                }

                GDwgLink.DataLoad(binaryReader);
                // Both branches end here, and nothing after the Revit link id is read.
                GRvtLinkUid = binaryReader.ReadString();
            }
        }
        /// <summary>
        /// 按类型名称创建图元，只接受DbElement的派生类型
        /// </summary>
        private static DbElement CreateElement(System.Reflection.Assembly asm, string typeName)
        {
            // Assembly.GetType needs the full namespace-qualified name and returns null when
            // nothing matches. Null, like the other rejected cases, becomes an
            // InvalidDataException that carries the name.
            Type type = asm.GetType(typeName);
            // Only concrete DbElement subclasses are accepted, so a stream can create element
            // types but no other classes from this assembly.
            if (type == null || type.IsAbstract || !typeof(DbElement).IsAssignableFrom(type))
                throw new System.IO.InvalidDataException(typeName);
            // Activator.CreateInstance needs a public parameterless constructor. A type without
            // one throws MissingMethodException here.
            return (DbElement)Activator.CreateInstance(type);
        }
        #region   //视图坐标转换函数
        /// <summary>
        /// 将视图中的坐标转换为文档中的坐标，使用Point对象传入
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public DbPt UiToDoc(System.Windows.Point pt)
        {
            // Inverts DocToUi: subtract the pan offset, divide by the zoom factor, and negate Y,
            // because screen Y grows downward while document Y grows upward. Example with MoveX_to
            // 100, MoveY_to 500 and Scale_to 0.5: screen (300, 400) maps to document (400, 200). A
            // Scale_to of 0 makes the result infinite or NaN.
            DbPt tempPoint = new DbPt((pt.X - MoveX_to) / Scale_to, -((pt.Y - MoveY_to) / Scale_to));
            return tempPoint;
        }
        /// <summary>
        /// 将视图中的坐标转换为文档中的坐标，使用System.Drawing.Point对象传入
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public DbPt UiToDoc(System.Drawing.Point pt)
        {
            // Same formula for integer GDI points. The int coordinates are promoted to double, so
            // nothing is lost on the way in.
            DbPt tempPoint = new DbPt((pt.X - MoveX_to) / Scale_to, -((pt.Y - MoveY_to) / Scale_to));
            return tempPoint;
        }
        /// <summary>
        /// 将视图中的坐标转换为文档中的坐标，使用SharpDX.Point对象传入
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public DbPt UiToDoc(SharpDX.Point pt)
        {
            // Same formula for SharpDX integer points, which keeps all three UiToDoc overloads
            // numerically identical.
            DbPt tempPoint = new DbPt((pt.X - MoveX_to) / Scale_to, -((pt.Y - MoveY_to) / Scale_to));
            return tempPoint;
        }
        /// <summary>
        /// 将文档中的坐标转换为视图中的坐标，返回Point对象
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public System.Windows.Point DocToUi(DbPt pt)
        {
            // Forward mapping: X is scaled and then shifted by MoveX_to, and Y is scaled, negated
            // and shifted by MoveY_to, so document (0,0) lands at screen (MoveX_to, MoveY_to).
            // With the values above, document (400, 200) gives screen (300, 400), the exact
            // inverse of UiToDoc.
            System.Windows.Point tempPoint = new System.Windows.Point(pt.X * Scale_to + MoveX_to, MoveY_to - pt.Y * Scale_to);
            return tempPoint;
        }
        /// <summary>
        /// 将文档中的坐标转换为视图中的坐标，返回System.Drawing.Point对象
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public System.Drawing.Point DocToUi(DbPt pt, bool bl)
        {
            // The bool argument only selects this overload and is not read. The int cast truncates
            // toward zero, so 300.7 becomes 300 and -2.5 becomes -2; a round trip through UiToDoc
            // can be off by up to one unit.
            System.Drawing.Point tempPoint = new System.Drawing.Point((int)(pt.X * Scale_to + MoveX_to), (int)(MoveY_to - pt.Y * Scale_to));
            return tempPoint;
        }
        #endregion

        #region   //图元操作函数
        /// <summary>
        /// 得到视图可视框中的可视图元，需要指定图元集合
        /// </summary>
        /// <param name="viewRec"></param>
        /// <param name="EleVisibles"></param>
        public void EleVisible(DbRec viewRec, List<DbElement> EleVisibles)
        {
            // All three output lists are cleared first, so each call rebuilds them from scratch.
            // The caller's list receives the view's own elements, while DWG and Revit results go
            // into the lists held by those link objects.
            EleVisibles.Clear();
            GDwgLink.EleVisibles.Clear();
            GRvtLink.EleVisibles.Clear();
            //构件图元
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele as DbElement);
                }
            }
            // With ShowPlate off, the else branch still lets plates through when HatchShow is set,
            // so filled plates stay listed in both modes.
            if (ShowPlate)
            {
                //楼板
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    if (ele.IfShow && !ele.ifBeDel)
                    {
                        if (ele.IfVisible(viewRec))
                            EleVisibles.Add(ele as DbElement);
                    }
                }
            }
            else
            {
                //有填充楼板
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    if (ele.HatchShow && ele.IfShow && !ele.ifBeDel)
                    {
                        if (ele.IfVisible(viewRec))
                            EleVisibles.Add(ele as DbElement);
                    }
                }
            }
            //柱
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele as DbElement);
                }
            }
            //墙
            foreach (GuiWall ele in GFloor.GWalls)
            {
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele as DbElement);
                }
            }
            //楼梯
            foreach (GuiStair ele in GFloor.GStairs)
            {
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele as DbElement);
                }
            }
            //大样详图
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele as DbElement);
                }
            }
            //非层图元
            foreach (DbElement ele in GElements)
            {
                // Free elements, such as beam seat labels and loaded elements, follow the floor
                // members in the same EleVisibles list.
                if (ele.IfShow && !ele.ifBeDel)
                {
                    if (ele.IfVisible(viewRec))
                        EleVisibles.Add(ele);
                }
            }

            //Dwg衬图
            if (GDwgLink.IfShow)
                foreach (DbElement de in GDwgLink.GElements)
                {
                    if (de.IfShow && !de.ifBeDel)
                    {
                        if (de.IfVisible(viewRec))
                            GDwgLink.EleVisibles.Add(de);
                    }
                }
            //Revit衬图
            foreach (DbElement del in GRvtLink.GElements)
            {
                if (del.IfShow && !del.ifBeDel)
                {
                    if (del.IfVisible(viewRec))
                        GRvtLink.EleVisibles.Add(del);
                }
            }
        }
        /// <summary>
        /// 刷新视图关联图元可视图元的集合，并需要指定关联图元集合
        /// </summary>
        /// <param name="viewRec"></param>
        /// <param name="RelaEleVisibles"></param>
        public void RelaEleVisible(DbRec viewRec, List<DbElement> RelaEleVisibles)
        {
            // Related elements go into a separate list from EleVisibles. That list is rebuilt each
            // call, and filtering uses the flags of the wrapped element.
            RelaEleVisibles.Clear();
            foreach (GuiRela ele in GRelaElements)
            {
                if (ele.Ele.IfShow && !ele.Ele.ifBeDel)
                {
                    if (ele.Ele.IfVisible(viewRec))
                        RelaEleVisibles.Add(ele.Ele);
                }
            }
        }
        /// <summary>
        /// 向视图添加图元
        /// 包括梁、板、墙、柱、楼梯、详图及非层图元
        /// </summary>
        /// <param name="ele"></param>
        public void AddElement(DbElement ele)
        {
            // One transaction per call. The element is handed to the transaction while ifBeDel is
            // true, and the flag is cleared only afterwards. Keep these three lines in this order,
            // since the rest of the class treats that flag as "not present".
            GuiTrans trans = new GuiTrans();
            ele.ifBeDel = true;
            trans.Add(ele);
            ele.ifBeDel = false;
            // Type tests run in this order and the first match wins. Floor members trigger
            // EbDb.Refresh3D; EbDb is a static field and must be assigned before any of them is
            // added, or the call throws.
            if (ele is GuiBeam)
            {
                GFloor.GBeams.Add(ele as GuiBeam);
                EbDb.Refresh3D();
            }
            else if (ele is GuiColumn)
            {
                GFloor.GColumns.Add(ele as GuiColumn);
                EbDb.Refresh3D();
            }
            else if (ele is GuiWall)
            {
                GFloor.GWalls.Add(ele as GuiWall);
                EbDb.Refresh3D();
            }
            else if (ele is GuiPlate)
            {
                GFloor.GPlates.Add(ele as GuiPlate);
                EbDb.Refresh3D();
            }
            else if (ele is GuiStair)
            {
                GFloor.GStairs.Add(ele as GuiStair);
                EbDb.Refresh3D();
            }
            else if (ele is GuiDetail)
            {
                GFloor.GDetails.Add(ele as GuiDetail);
                EbDb.Refresh3D();
            }
            else
            {
                // Anything that is none of the six floor types goes into GElements, with no 3D
                // refresh.
                GElements.Add(ele);
            }
            // The transaction is registered only after the element is in its list. If an earlier
            // line throws, no transaction is recorded.
            Gtrans.AddTrans(trans);
        }
        /// <summary>
        /// 向视图添加图元
        /// 包括梁、板、墙、柱、楼梯、详图及非层图元
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<DbElement> eles)
        {
            // All elements share one transaction, so a single undo step covers the whole batch. An
            // empty list still records an empty transaction.
            GuiTrans trans = new GuiTrans();
            for (int i = 0; i < eles.Count; i++)
            {
                // The flag is toggled per element just before each type dispatch, so the
                // transaction receives every element while it is flagged.
                eles[i].ifBeDel = true;
                trans.Add(eles[i]);
                eles[i].ifBeDel = false;
                if (eles[i] is GuiBeam)
                {
                    GFloor.GBeams.Add(eles[i] as GuiBeam);
                    // Refresh3D runs once per floor member inside the loop, so a batch of 50 beams
                    // refreshes 50 times. The typed list overloads below refresh only once.
                    EbDb.Refresh3D();
                }
                else if (eles[i] is GuiColumn)
                {
                    GFloor.GColumns.Add(eles[i] as GuiColumn);
                    EbDb.Refresh3D();
                }
                else if (eles[i] is GuiWall)
                {
                    GFloor.GWalls.Add(eles[i] as GuiWall);
                    EbDb.Refresh3D();
                }
                else if (eles[i] is GuiPlate)
                {
                    GFloor.GPlates.Add(eles[i] as GuiPlate);
                    EbDb.Refresh3D();
                }
                else if (eles[i] is GuiStair)
                {
                    GFloor.GStairs.Add(eles[i] as GuiStair);
                    EbDb.Refresh3D();
                }
                else if (eles[i] is GuiDetail)
                {
                    GFloor.GDetails.Add(eles[i] as GuiDetail);
                    EbDb.Refresh3D();
                }
                else
                {
                    GElements.Add(eles[i]);
                }
            }
            Gtrans.AddTrans(trans);
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiBeam> eles)
        {
            // Every element is flagged before the whole list goes to Gtrans.AddChangeEle in one
            // call, and then all flags are cleared. This is the same flag-around-record pattern as
            // the single AddElement, but it goes through AddChangeEle rather than a GuiTrans.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            // AddChangeEle receives the list object itself, after every flag in it has been set.
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            // AddRange appends in list order after the flags are cleared. Refresh3D is called
            // once, even when eles is empty.
            GFloor.GBeams.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiColumn> eles)
        {
            // Same flag, record, unflag, AddRange and single refresh sequence as the beam
            // overload, for columns.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            // AddRange does not check for entries already in the floor list, so adding the same
            // column twice lists it twice.
            GFloor.GColumns.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiWall> eles)
        {
            // Same sequence as the beam overload, for walls added to GFloor.GWalls.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            GFloor.GWalls.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiPlate> eles)
        {
            // Same sequence as the beam overload, for plates. Once added, their visibility also
            // depends on ShowPlate and HatchShow in EleVisible.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            GFloor.GPlates.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiStair> eles)
        {
            // Same sequence as the beam overload, for stairs added to GFloor.GStairs.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            GFloor.GStairs.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加构件元素集合
        /// </summary>
        /// <param name="eles"></param>
        public void AddElement(List<GuiDetail> eles)
        {
            // Same sequence as the beam overload, for details added to GFloor.GDetails.
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = true;
            }
            Gtrans.AddChangeEle(eles);
            for (int i = 0; i < eles.Count; i++)
            {
                eles[i].ifBeDel = false;
            }
            GFloor.GDetails.AddRange(eles);
            EbDb.Refresh3D();
        }
        /// <summary>
        /// 添加关联层构件图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="floorUid"></param>
        public void AddRelaEles(List<GuiColumn> eles, string floorUid)
        {
            // Wraps each column in a new GuiRela with the flag true, the caller's floor id,
            // ElementType.Column and the column's own UniqueId. Nothing checks whether the column
            // is already related, so repeated calls add duplicate relations.
            foreach (GuiColumn ele in eles)
            {
                GRelaElements.Add(new GuiRela(true, floorUid, ElementType.Column, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 添加关联层构件图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="floorUid"></param>
        public void AddRelaEles(List<GuiWall> eles, string floorUid)
        {
            // Walls get ElementType.Wall and the caller-supplied floor id. As with columns, an
            // existing relation is not detected.
            foreach (GuiWall ele in eles)
            {
                GRelaElements.Add(new GuiRela(true, floorUid, ElementType.Wall, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 添加关联层构件图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="floorUid"></param>
        public void AddRelaEles(List<GuiBeam> eles, string floorUid)
        {
            // Beams get ElementType.Beam and the caller-supplied floor id, with no duplicate
            // check.
            foreach (GuiBeam ele in eles)
            {
                GRelaElements.Add(new GuiRela(true, floorUid, ElementType.Beam, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 添加关联层构件图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="floorUid"></param>
        public void AddRelaEles(List<GuiPlate> eles, string floorUid)
        {
            // Plates get ElementType.Plate and the caller-supplied floor id, with no duplicate
            // check.
            foreach (GuiPlate ele in eles)
            {
                GRelaElements.Add(new GuiRela(true, floorUid, ElementType.Plate, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 添加关联层构件图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="floorUid"></param>
        public void AddRelaEles(List<GuiStair> eles, string floorUid)
        {
            // Stairs get ElementType.Stair and the caller-supplied floor id, with no duplicate
            // check.
            foreach (GuiStair ele in eles)
            {
                GRelaElements.Add(new GuiRela(true, floorUid, ElementType.Stair, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 添加关联层图元
        /// </summary>
        /// <param name="eles"></param>
        /// <param name="view"></param>
        public void AddRelaEles(List<DbElement> eles, GuiView view)
        {
            // Floor member types are tagged with the source view's GFloor.UniqueId and flag true.
            // Anything else, GuiDetail included, is tagged with the source view's own UniqueId,
            // flag false and ElementType.Element. The type tests run in the order beam, plate,
            // column, wall, stair.
            foreach (DbElement ele in eles)
            {
                if (ele is GuiBeam)
                {
                    GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Beam, ele.UniqueId, ele));
                }
                else if (ele is GuiPlate)
                {
                    GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Plate, ele.UniqueId, ele));
                }
                else if (ele is GuiColumn)
                {
                    GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Column, ele.UniqueId, ele));
                }
                else if (ele is GuiWall)
                {
                    GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Wall, ele.UniqueId, ele));
                }
                else if (ele is GuiStair)
                {
                    GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Stair, ele.UniqueId, ele));
                }
                else
                {
                    // The first constructor argument separates the two kinds of record: floor
                    // members carry a floor id, while other elements carry the id of the view that
                    // owns them.
                    GRelaElements.Add(new GuiRela(false, view.UniqueId, ElementType.Element, ele.UniqueId, ele));
                }
            }
        }
        /// <summary>
        /// 添加关联层图元
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="view"></param>
        public void AddRelaEles(DbElement ele, GuiView view)
        {
            // Same classification as the list overload, for one element. view must be non-null,
            // because its ids are read in every branch.
            if (ele is GuiBeam)
            {
                GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Beam, ele.UniqueId, ele));
            }
            else if (ele is GuiPlate)
            {
                GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Plate, ele.UniqueId, ele));
            }
            else if (ele is GuiColumn)
            {
                GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Column, ele.UniqueId, ele));
            }
            else if (ele is GuiWall)
            {
                GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Wall, ele.UniqueId, ele));
            }
            else if (ele is GuiStair)
            {
                GRelaElements.Add(new GuiRela(true, view.GFloor.UniqueId, ElementType.Stair, ele.UniqueId, ele));
            }
            else
            {
                GRelaElements.Add(new GuiRela(false, view.UniqueId, ElementType.Element, ele.UniqueId, ele));
            }
        }
        /// <summary>
        /// 清空所有的关联图元
        /// </summary>
        public void ClearRelaEles()
        {
            // Drops every relation at once and records nothing in Gtrans. The next DataSave then
            // writes a relation count of zero.
            GRelaElements.Clear();
        }
        /// <summary>
        /// 将图元删除，不会马上删除
        /// </summary>
        /// <param name="ele"></param>
        public void Delete(DbElement ele)
        {
            // The element is recorded in Gtrans before its flag changes, the reverse of
            // AddElement, so the transaction receives it while it is still live. It stays in its
            // list, and save, lookup and visibility code skip it by the flag.
            Gtrans.AddChangeEle(ele);
            ele.ifBeDel = true;
            ele.EleBeDel();
        }
        /// <summary>
        /// 将图元删除，不会马上删除
        /// </summary>
        /// <param name="eles"></param>
        public void Delete(List<DbElement> eles)
        {
            // One AddChangeEle call covers the whole list and is made before any flag is set. An
            // empty list still reaches AddChangeEle.
            Gtrans.AddChangeEle(eles);
            foreach (DbElement ele in eles)
            {
                ele.ifBeDel = true;
                ele.EleBeDel();

            }
        }
        /// <summary>
        /// 删除一个唯一标识对应的图元，不会马上删除
        /// </summary>
        /// <param name="UniqueId"></param>
        public void Delete(string UniqueId)
        {
            // Searches beams, columns, walls, plates, stairs, details, then free elements, and
            // stops at the first id match, so at most one element is deleted. An id found nowhere
            // records nothing, and related elements are not searched. The match ignores ifBeDel,
            // so an element already deleted with that id is recorded and flagged again.
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    // The return stops the search after the first match. If an id occurred in two
                    // categories, only the earlier one in search order would be deleted.
                    return;
                }
            }
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
            foreach (GuiWall ele in GFloor.GWalls)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
            foreach (GuiPlate ele in GFloor.GPlates)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
            foreach (GuiStair ele in GFloor.GStairs)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
            foreach (DbElement ele in GElements)
            {
                if (ele.UniqueId == UniqueId)
                {
                    Gtrans.AddChangeEle(ele);
                    ele.ifBeDel = true;
                    ele.EleBeDel();
                    return;
                }
            }
        }
        /// <summary>
        /// 删除一个唯一标识列表中对应的图元，不会马上删除
        /// </summary>
        /// <param name="UniqueIds"></param>
        public void Delete(List<string> UniqueIds)
        {
            // All ids are resolved first and deleted together, so the batch needs only one
            // AddChangeEle call. ifFind stops each id at its first match across categories.
            // Unknown ids are skipped silently, and an id listed twice adds the same element to
            // eles twice.
            List<DbElement> eles = new List<DbElement>();
            foreach (string UniqueId in UniqueIds)
            {
                bool ifFind = false;
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    if (ele.UniqueId == UniqueId)
                    {
                        ifFind = true;
                        eles.Add(ele);
                        break;
                    }
                }
                // Each later category is searched only while the current id is still unresolved.
                if (!ifFind)
                    foreach (GuiColumn ele in GFloor.GColumns)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
                if (!ifFind)
                    foreach (GuiWall ele in GFloor.GWalls)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
                if (!ifFind)
                    foreach (GuiPlate ele in GFloor.GPlates)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
                if (!ifFind)
                    foreach (GuiStair ele in GFloor.GStairs)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
                if (!ifFind)
                    foreach (GuiDetail ele in GFloor.GDetails)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
                if (!ifFind)
                    foreach (DbElement ele in GElements)
                    {
                        if (ele.UniqueId == UniqueId)
                        {
                            ifFind = true;
                            eles.Add(ele);
                            break;
                        }
                    }
            }
            // Called even when no id matched, in which case an empty list is recorded.
            Gtrans.AddChangeEle(eles);
            foreach (DbElement ele in eles)
            {
                ele.ifBeDel = true;
                ele.EleBeDel();
            }
        }

        /// <summary>
        /// 将选定类型的梁标注到图纸上
        /// </summary>
        /// <param name="ifKL"></param>
        /// <param name="ifWKL"></param>
        /// <param name="ifL"></param>
        /// <param name="ifKZL"></param>
        /// <param name="ifLL"></param>
        /// <param name="ifXL"></param>
        /// <param name="ifLLK"></param>
        public void ShowBeamSeat(bool ifKL,bool ifWKL,bool ifL,bool ifKZL,bool ifLL,bool ifXL,bool ifLLK)
        {
            // Creates a BeamSeatSign_B label in GElements for each live, shown beam whose code in
            // shareStr12_1 belongs to one of the checked categories. Labels are added, not
            // replaced, so calling this twice without CloseBeamSeat duplicates them.
            int beamCount = 0;
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    // Any exception while labelling one beam is swallowed by the empty catch. That
                    // beam gets no label, and the loop continues with the next beam.
                    try
                    {
                        beamCount++;  //成功识别旧标注的梁总数
                        // The & operator on bools evaluates both sides but gives the same result
                        // as &&. A beam passes when its code equals a category whose flag is true;
                        // for example, code "WKL" needs ifWKL.
                        if ((ele.shareStr12_1 == "KL" & ifKL) || (ele.shareStr12_1 == "WKL" & ifWKL) || (ele.shareStr12_1 == "L" & ifL) || (ele.shareStr12_1 == "KZL" & ifKZL) || (ele.shareStr12_1 == "LL" & ifLL) || (ele.shareStr12_1 == "XL" & ifXL) || (ele.shareStr12_1 == "LLK" & ifLLK))
                        {
                            int temp = 0;
                            // Translates the matched code string into the BeamType value, which
                            // the label constructor takes as an int.
                            if (ele.shareStr12_1 == "KL") { temp = (int)BeamType.KL; }
                            else if (ele.shareStr12_1 == "WKL") { temp = (int)BeamType.WKL; }
                            else if (ele.shareStr12_1 == "L") { temp = (int)BeamType.L; }
                            else if (ele.shareStr12_1 == "KZL") { temp = (int)BeamType.KZL; }
                            else if (ele.shareStr12_1 == "LL") { temp = (int)BeamType.LL; }   //连梁
                            else if (ele.shareStr12_1 == "XL") { temp = (int)BeamType.XL; }   //悬挑梁
                            else if (ele.shareStr12_1 == "LLK") { temp = (int)BeamType.LLK; } //添加对连梁开洞的标注识别
                            // shareInt1_2 equal to 1 becomes the label's ifLineFull argument. Any
                            // other value gives false.
                            bool ifLineFull = false;
                            if (ele.shareInt1_2 == 1)
                            {
                                ifLineFull = true;
                            }
                            if (!ele.ifArc)
                            {
                                DbPt tempPt1 = null;
                                DbPt tempPt2 = null;
                                bool ifSt = true;
                                bool ifEnd = true;
                                // An end whose link field (shareStr5_2 for the start, shareStr6_2
                                // for the end) equals "xxxx" uses the cut line's endpoint and
                                // keeps its flag true. Otherwise the axis-line endpoint is used
                                // and the linked beam is looked up. If that beam points back at
                                // this one through either link field, the flag becomes false.
                                // Example: A.shareStr5_2 holds B's id and B.shareStr6_2 holds A's
                                // id, so ifSt is false.
                                if (ele.shareStr5_2 == "xxxx")
                                {
                                    tempPt1 = new DbPt(ele.cutLine.ptSt.X, ele.cutLine.ptSt.Y);
                                }
                                else
                                {
                                    tempPt1 = new DbPt(ele.axisLine.ptSt.X, ele.axisLine.ptSt.Y);
                                    // GetBeamEle may return null, for example when the linked id
                                    // is not on this floor. In that case the end keeps the axis
                                    // point and its flag stays true.
                                    GuiBeam tempBeam = GFloor.GetBeamEle(ele.shareStr5_2);
                                    if (tempBeam != null)
                                    {
                                        if (tempBeam.shareStr5_2 == ele.UniqueId || tempBeam.shareStr6_2 == ele.UniqueId)
                                        {
                                            ifSt = false;
                                        }
                                    }
                                }
                                // The end point follows the same rule as the start, using
                                // shareStr6_2 and ifEnd.
                                if (ele.shareStr6_2 == "xxxx")
                                {
                                    tempPt2 = new DbPt(ele.cutLine.ptEnd.X, ele.cutLine.ptEnd.Y);
                                }
                                else
                                {
                                    tempPt2 = new DbPt(ele.axisLine.ptEnd.X, ele.axisLine.ptEnd.Y);
                                    GuiBeam tempBeam = GFloor.GetBeamEle(ele.shareStr6_2);
                                    if (tempBeam != null)
                                    {
                                        if (tempBeam.shareStr5_2 == ele.UniqueId || tempBeam.shareStr6_2 == ele.UniqueId)
                                        {
                                            ifEnd = false;
                                        }
                                    }
                                }
                                // Labels go straight into GElements rather than through
                                // AddElement. They are therefore not recorded in Gtrans and
                                // trigger no 3D refresh.
                                BeamSeatSign_B bss = new BeamSeatSign_B(tempPt1, tempPt2, ifSt, ifEnd, ele, ifLineFull, (int)ViewScale, temp);
                                bss.Activate();
                                GElements.Add(bss);
                            }
                            else
                            {
                                // Arc beams follow the same end rules. The only difference is the
                                // extra cut-line midpoint passed to the three-point constructor
                                // below.
                                DbPt tempPt1 = null;
                                DbPt tempPt2 = null;
                                bool ifSt = true;
                                bool ifEnd = true;
                                if (ele.shareStr5_2 == "xxxx")
                                {
                                    tempPt1 = new DbPt(ele.cutLine.ptSt.X, ele.cutLine.ptSt.Y);
                                }
                                else
                                {
                                    tempPt1 = new DbPt(ele.axisLine.ptSt.X, ele.axisLine.ptSt.Y);
                                    GuiBeam tempBeam = GFloor.GetBeamEle(ele.shareStr5_2);
                                    if (tempBeam != null)
                                    {
                                        if (tempBeam.shareStr5_2 == ele.UniqueId || tempBeam.shareStr6_2 == ele.UniqueId)
                                        {
                                            ifSt = false;
                                        }
                                    }
                                }
                                if (ele.shareStr6_2 == "xxxx")
                                {
                                    tempPt2 = new DbPt(ele.cutLine.ptEnd.X, ele.cutLine.ptEnd.Y);
                                }
                                else
                                {
                                    tempPt2 = new DbPt(ele.axisLine.ptEnd.X, ele.axisLine.ptEnd.Y);
                                    GuiBeam tempBeam = GFloor.GetBeamEle(ele.shareStr6_2);
                                    if (tempBeam != null)
                                    {
                                        if (tempBeam.shareStr5_2 == ele.UniqueId || tempBeam.shareStr6_2 == ele.UniqueId)
                                        {
                                            ifEnd = false;
                                        }
                                    }
                                }
                                BeamSeatSign_B bss = new BeamSeatSign_B(tempPt1, tempPt2, new DbPt(ele.cutLine.ptMid.X, ele.cutLine.ptMid.Y), ifSt, ifEnd, ele, ifLineFull, (int)ViewScale, temp);
                                bss.Activate();
                                GElements.Add(bss);
                            }
                        }                            
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// 将指定的梁标注到图纸上
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="reinclose"></param>
        /// <param name="index"></param>
        public void ShowBeamSeat(List<GuiBeam> beams,bool reinclose,int index)
        {
            // Labels exactly the given beams, with no category filter and no try/catch. The
            // caller's reinclose goes in as the line flag and index as the beam type.
            foreach (GuiBeam ele in beams)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    if (!ele.ifArc)
                    {
                        DbPt tempPt1 = null;
                        DbPt tempPt2 = null;
                        bool ifSt = true;
                        bool ifEnd = true;
                        if (ele.shareStr5_2 == "xxxx")
                        {
                            tempPt1 = new DbPt(ele.cutLine.ptSt.X, ele.cutLine.ptSt.Y);
                        }
                        else
                        {
                            tempPt1 = new DbPt(ele.axisLine.ptSt.X, ele.axisLine.ptSt.Y);
                            // The start flag becomes false as soon as shareStr5_2 holds anything
                            // other than "xxxx". The linked beam is not looked up, unlike the
                            // filtering overload.
                            ifSt = false;
                        }
                        if (ele.shareStr6_2 == "xxxx")
                        {
                            tempPt2 = new DbPt(ele.cutLine.ptEnd.X, ele.cutLine.ptEnd.Y);
                        }
                        else
                        {
                            tempPt2 = new DbPt(ele.axisLine.ptEnd.X, ele.axisLine.ptEnd.Y);
                            ifEnd = false;
                        }
                        BeamSeatSign_B bss = new BeamSeatSign_B(tempPt1, tempPt2, ifSt, ifEnd, ele, reinclose,(int)ViewScale,index);
                        bss.Activate();
                        GElements.Add(bss);
                    }
                    else
                    {
                        DbPt tempPt1 = null;
                        DbPt tempPt2 = null;
                        bool ifSt = true;
                        bool ifEnd = true;
                        if (ele.shareStr5_2 == "xxxx")
                        {
                            tempPt1 = new DbPt(ele.cutLine.ptSt.X, ele.cutLine.ptSt.Y);
                        }
                        else
                        {
                            tempPt1 = new DbPt(ele.axisLine.ptSt.X, ele.axisLine.ptSt.Y);
                            ifSt = false;
                        }
                        if (ele.shareStr6_2 == "xxxx")
                        {
                            tempPt2 = new DbPt(ele.cutLine.ptEnd.X, ele.cutLine.ptEnd.Y);
                        }
                        else
                        {
                            tempPt2 = new DbPt(ele.axisLine.ptEnd.X, ele.axisLine.ptEnd.Y);
                            ifEnd = false;
                        }
                        BeamSeatSign_B bss = new BeamSeatSign_B(tempPt1, tempPt2, new DbPt(ele.cutLine.ptMid.X, ele.cutLine.ptMid.Y), ifSt, ifEnd, ele, reinclose, (int)ViewScale, index);
                        bss.Activate();
                        GElements.Add(bss);
                    }
                }
            }
        }
        /// <summary>
        /// 关闭标注
        /// </summary>
        public void CloseBeamSeat()
        {
            // Removes every BeamSeatSign_B from the list itself rather than flagging it, and
            // records nothing in Gtrans. Stepping i back after RemoveAt keeps the scan from
            // skipping the element that slides into the freed slot. With [A, S1, S2, B], removing
            // S1 at index 1 moves S2 to index 1, and i-- makes the loop check index 1 again.
            for (int i = 0; i < GElements.Count; i++)
            {
                if (GElements[i] is BeamSeatSign_B)
                {
                    GElements.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 取得一个文字标签点
        /// </summary>
        /// <returns></returns>
        public DbPt GetUserTagPt()
        {
            // Row height is 11 times the numeric value of viewScale. A scale whose enum value is
            // 50 gives 550 drawing units.
            int heigth = 11 * (int)viewScale;
            DbPt pt = null;
            // Looks for the lowest second control point among live UserTags. pt starts from
            // EleCopy of the first tag's point, and each later tag can only lower its Y. Every
            // UserTag needs at least two control points for ConPts[1] to exist.
            foreach (DbElement ele in GElements)
            {
                if (!ele.ifBeDel && ele is UserTag)
                {
                    if (pt == null)
                    {
                        pt = ele.ConPts[1].EleCopy();
                    }
                    else
                    {
                        if (pt.Y > ele.ConPts[1].Y)
                        {
                            pt.Y = ele.ConPts[1].Y;
                        }
                    }
                }
            }
            // With no tags yet, GetViewZoom runs first and overwrites MaxX, MinX, MaxY and MinY.
            // The first tag then goes 8000 units to the right of the drawing's right edge, level
            // with its top. Otherwise the point sits one row below the lowest tag: lowest Y 3000
            // with row height 550 gives 2450.
            if (pt == null)
            {
                GetViewZoom();
                pt = new DbPt(MaxX + 8000, MaxY);
            }
            else
            {
                pt.Y -= heigth;
            }
            return pt;
        }
        /// <summary>
        /// 通过UniqueId查找指定的GElements
        /// </summary>
        /// <param name="UniqueId"></param>
        /// <param name="EleType"></param>
        /// <returns></returns>
        public DbElement GetElement(string UniqueId, string EleType = null)
        {
            // With no type name, the lists are searched in the order beams, plates, columns,
            // walls, stairs, details, then free elements, and the first live match is returned.
            // Deleted elements are never returned, and related elements and underlays are not
            // searched.
            if (EleType == null)
            {
                foreach (DbElement ele in GFloor.GBeams)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GFloor.GPlates)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GFloor.GColumns)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GFloor.GWalls)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GFloor.GStairs)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GFloor.GDetails)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                foreach (DbElement ele in GElements)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiBeam")
            {
                // A type name limits the search to one list. Names are compared exactly, so
                // "GuiBeam" works, but a namespace-qualified name falls through to the final
                // branch.
                foreach (DbElement ele in GFloor.GBeams)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiPlate")
            {
                foreach (DbElement ele in GFloor.GPlates)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiColumn")
            {
                foreach (DbElement ele in GFloor.GColumns)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiWall")
            {
                foreach (DbElement ele in GFloor.GWalls)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiStair")
            {
                foreach (DbElement ele in GFloor.GStairs)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else if (EleType == "GuiDetail")
            {
                foreach (DbElement ele in GFloor.GDetails)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
            else
            {
                // Any other type name searches only GElements. The element's actual type is not
                // compared with EleType, so any live free element with that id is returned.
                foreach (DbElement ele in GElements)
                {
                    if (!ele.ifBeDel && ele.UniqueId == UniqueId)
                    {
                        return ele;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 取得视图中所有或者符合筛选条件的图元
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<DbElement> GetElements(ISeleFilter filter = null)
        {
            // Returns a new list in the order beams, plates, walls, columns, stairs, details, then
            // free elements, always leaving out deleted elements. Related elements and underlay
            // elements are not included.
            List<DbElement> tempEles = new List<DbElement>();
            // The filter is consulted only for live elements, so AllowEle never sees a deleted
            // one.
            if (filter != null)
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
                foreach (DbElement ele in GElements)
                {
                    if (!ele.ifBeDel && filter.AllowEle(ele))
                        tempEles.Add(ele);
                }
            }
            else
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
                foreach (DbElement ele in GElements)
                {
                    if (!ele.ifBeDel)
                    {
                        tempEles.Add(ele);
                    }
                }
            }
            return tempEles;
        }
        /// <summary>
        /// 取得视图中符合条件的图元
        /// </summary>
        public List<DbElement> GetElements(DbRec rec,bool boxOrfence, ISeleFilter filter = null)
        {
            // With boxOrfence true, elements for which IfInRec holds are kept; with false,
            // elements whose IfCrossRec returns non-null are kept. The deletion flag and filter
            // are checked before the geometry test. Related and underlay elements are not
            // considered.
            List<DbElement> tempEles = new List<DbElement>();
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                // The condition reduces to: not deleted, and either no filter or a filter that
                // allows the element.
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (GuiPlate ele in GFloor.GPlates)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (GuiWall ele in GFloor.GWalls)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (GuiStair ele in GFloor.GStairs)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            foreach (DbElement ele in GElements)
            {
                if (!ele.ifBeDel && ((filter != null && filter.AllowEle(ele)) || filter == null))
                {
                    if (boxOrfence)
                    {
                        if (ele.IfInRec(rec))
                            tempEles.Add(ele);
                    }
                    else
                    {
                        if (ele.IfCrossRec(rec) != null)
                            tempEles.Add(ele);
                    }
                }
            }
            return tempEles;
        }
        /// <summary>
        /// 显示所有构件
        /// </summary>
        public void ShowAll()
        {
            // Sets IfShow on every floor, free and related element, including ones flagged
            // deleted. The underlays and the Revit link are left alone, and nothing is recorded in
            // Gtrans.
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiWall ele in GFloor.GWalls)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiPlate ele in GFloor.GPlates)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiStair ele in GFloor.GStairs)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (DbElement ele in GElements)
            {
                if (!ele.IfShow)
                    ele.IfShow = true;
            }
            foreach (GuiRela ele in GRelaElements)
            {
                if (!ele.Ele.IfShow)
                    ele.Ele.IfShow = true;
            }
        }
        /// <summary>
        /// 锁定构件
        /// </summary>
        public void LockAll()
        {
            // Sets IfBeLock on the same lists ShowAll covers, deleted elements included. The
            // underlays are not locked, and nothing is recorded in Gtrans.
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiWall ele in GFloor.GWalls)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiPlate ele in GFloor.GPlates)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiStair ele in GFloor.GStairs)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                ele.IfBeLock = true;
            }
            foreach (DbElement ele in GElements)
            {
                ele.IfBeLock = true;
            }
            foreach (GuiRela ele in GRelaElements)
            {
                ele.Ele.IfBeLock = true;
            }
        }
        /// <summary>
        /// 解锁构件
        /// </summary>
        public void UnLockAll()
        {
            // Exact inverse of LockAll, over the same lists.
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiWall ele in GFloor.GWalls)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiColumn ele in GFloor.GColumns)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiPlate ele in GFloor.GPlates)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiStair ele in GFloor.GStairs)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiDetail ele in GFloor.GDetails)
            {
                ele.IfBeLock = false;
            }
            foreach (DbElement ele in GElements)
            {
                ele.IfBeLock = false;
            }
            foreach (GuiRela ele in GRelaElements)
            {
                ele.Ele.IfBeLock = false;
            }
        }
        /// <summary>
        /// 隐藏构件
        /// </summary>
        public void HiddenEle(List<string> typeNames)
        {
            // Only hides, never shows, so each call hides more on top of earlier calls. The six
            // floor names map to GFloor lists, and any other name is compared with the short
            // runtime type name of free elements. Related elements are matched by type name for
            // every name, floor names included.
            foreach (string typeName in typeNames)
            {
                if (typeName == "GuiBeam")
                {
                    foreach (GuiBeam ele in GFloor.GBeams)
                    {
                        ele.IfShow = false;
                    }
                }
                else if (typeName == "GuiWall")
                {
                    foreach (GuiWall ele in GFloor.GWalls)
                    {
                        ele.IfShow = false;
                    }
                }
                else if (typeName == "GuiColumn")
                {
                    foreach (GuiColumn ele in GFloor.GColumns)
                    {
                        ele.IfShow = false;
                    }
                }
                else if (typeName == "GuiPlate")
                {
                    foreach (GuiPlate ele in GFloor.GPlates)
                    {
                        ele.IfShow = false;
                    }
                }
                else if (typeName == "GuiStair")
                {
                    foreach (GuiStair ele in GFloor.GStairs)
                    {
                        ele.IfShow = false;
                    }
                }
                else if (typeName == "GuiDetail")
                {
                    foreach (GuiDetail ele in GFloor.GDetails)
                    {
                        ele.IfShow = false;
                    }
                }
                else
                {
                    // GetType().Name is the class's short name without namespace, so classes that
                    // share a name in different namespaces are hidden together.
                    foreach (DbElement ele in this.GElements)
                    {
                        if (ele.GetType().Name == typeName)
                        {
                            ele.IfShow = false;
                        }
                    }
                }
                // Runs for each name regardless of which branch matched, so "GuiBeam" also hides
                // related beams from other floors.
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name == typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
        }
        /// <summary>
        /// 隐藏构件
        /// </summary>
        public void HiddenEle(string typeName)
        {
            // Single-name version of the list overload, with the same matching rules.
            if (typeName == "GuiBeam")
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
            }
            else if (typeName == "GuiWall")
            {
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
            }
            else if (typeName == "GuiColumn")
            {
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
            }
            else if (typeName == "GuiPlate")
            {
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
            }
            else if (typeName == "GuiStair")
            {
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
            }
            else if (typeName == "GuiDetail")
            {
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
            }
            else
            {
                foreach (DbElement ele in this.GElements)
                {
                    if (ele.GetType().Name == typeName)
                    {
                        ele.IfShow = false;
                    }
                }
            }
            // Related elements are matched by short type name whichever branch ran above.
            foreach (GuiRela ele in GRelaElements)
            {
                if (ele.Ele.GetType().Name == typeName)
                {
                    ele.Ele.IfShow = false;
                }
            }
        }
        /// <summary>
        /// 锁定构件
        /// </summary>
        public void LockEle(List<string> typeNames)
        {
            // Same name matching as HiddenEle, but sets IfBeLock instead. UnLockAll is the only
            // unlocking method here, and it releases everything.
            foreach (string typeName in typeNames)
            {
                if (typeName == "GuiBeam")
                {
                    foreach (GuiBeam ele in GFloor.GBeams)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else if (typeName == "GuiWall")
                {
                    foreach (GuiWall ele in GFloor.GWalls)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else if (typeName == "GuiColumn")
                {
                    foreach (GuiColumn ele in GFloor.GColumns)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else if (typeName == "GuiPlate")
                {
                    foreach (GuiPlate ele in GFloor.GPlates)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else if (typeName == "GuiStair")
                {
                    foreach (GuiStair ele in GFloor.GStairs)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else if (typeName == "GuiDetail")
                {
                    foreach (GuiDetail ele in GFloor.GDetails)
                    {
                        ele.IfBeLock = true;
                    }
                }
                else
                {
                    foreach (DbElement ele in GElements)
                    {
                        if (ele.GetType().Name == typeName)
                        {
                            ele.IfBeLock = true;
                        }
                    }
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name == typeName)
                    {
                        ele.Ele.IfBeLock = true;
                    }
                }
            }
        }
        /// <summary>
        /// 显示指定类型构件
        /// </summary>
        /// <param name="typeNames"></param>
        public void ShowEle(List<string> typeNames)
        {
            // Unlike HiddenEle, this is exclusive: each category is shown when its name is in
            // typeNames and hidden otherwise, so an empty list hides everything. Example:
            // ["GuiWall"] shows walls and hides beams, columns, plates, stairs, details, and any
            // related or free element whose type name is not "GuiWall".
            if (typeNames.Contains("GuiBeam"))
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = true;
                }
            }else
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
            }
            if (typeNames.Contains("GuiWall"))
            {
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = true;
                }
            }
            else
            {
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
            }
            if (typeNames.Contains("GuiColumn"))
            {
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = true;
                }
            }
            else
            {
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
            }
            if (typeNames.Contains("GuiPlate"))
            {
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = true;
                }
            }
            else
            {
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
            }
            if (typeNames.Contains("GuiStair"))
            {
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = true;
                }
            }
            else
            {
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
            }
            if (typeNames.Contains("GuiDetail"))
            {
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = true;
                }
            }
            else
            {
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
            }
            // Related elements follow the same membership rule by short type name, GuiDetail and
            // non-floor types included.
            foreach (GuiRela ele in GRelaElements)
            {
                if (typeNames.Contains(ele.Ele.GetType().Name))
                {
                    ele.Ele.IfShow = true;
                }
                else
                {
                    ele.Ele.IfShow = false;
                }
            }
            // Free elements are matched by short runtime type name. For example, a free element of
            // class UserTag stays visible only if "UserTag" is listed.
            foreach (DbElement ele in GElements)
            {
                if (typeNames.Contains(ele.GetType().Name))
                {
                    ele.IfShow = true;
                }
                else
                {
                    ele.IfShow = false;
                }
            }
        }
        /// <summary>
        /// 显示指定类型构件
        /// </summary>
        /// <param name="typeName"></param>
        public void ShowEle(string typeName)
        {
            // Hides every category other than the named one but does not switch the named one on,
            // so its elements keep whatever IfShow they had. In the floor-type branches every free
            // element is hidden regardless of its type.
            if (typeName == "GuiBeam")
            {
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
                foreach (DbElement ele in GElements)
                {
                    ele.IfShow = false;
                }
                // Related elements of the named type keep their state, and all other related
                // elements are hidden.
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
            else if (typeName == "GuiWall")
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
                foreach (DbElement ele in GElements)
                {
                    ele.IfShow = false;
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
            else if (typeName == "GuiColumn")
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
                foreach (DbElement ele in GElements)
                {
                    ele.IfShow = false;
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
            else if (typeName == "GuiPlate")
            {
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    ele.IfShow = false;
                }
                foreach (DbElement ele in GElements)
                {
                    ele.IfShow = false;
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
            else if (typeName == "GuiStair")
            {
                // The GuiStair branch hides beams, walls, columns, plates and free elements, and
                // leaves GDetails as they are.
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
                foreach (DbElement ele in GElements)
                {
                    ele.IfShow = false;
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
            }
            else
            {
                // Any other name hides every floor list, except GDetails when the name is
                // "GuiDetail". Free and related elements whose short type name equals the name
                // keep their state.
                foreach (GuiBeam ele in GFloor.GBeams)
                {
                    ele.IfShow = false;
                }
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    ele.IfShow = false;
                }
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    ele.IfShow = false;
                }
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    ele.IfShow = false;
                }
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    ele.IfShow = false;
                }
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    if (typeName != "GuiDetail")
                        ele.IfShow = false;
                }
                foreach (GuiRela ele in GRelaElements)
                {
                    if (ele.Ele.GetType().Name != typeName)
                    {
                        ele.Ele.IfShow = false;
                    }
                }
                foreach (DbElement ele in GElements)
                {
                    if (ele.GetType().Name != typeName)
                    {
                        ele.IfShow = false;
                    }
                }
            }
        }
        #endregion

        #region   //图纸范围计算函数
        /// <summary>
        /// 计算图纸范围
        /// </summary>
        public void GetViewZoom()
        {
            // Works in two passes. The first seeds all four bounds from EleArea.Pt of the first
            // live, shown element, looking at beams, columns, walls, plates, stairs, details, free
            // elements, related elements and DWG elements in that order. If no such element
            // exists, the bounds stay 0 and the result is the single point (0,0).
            double maxX = 0, minX = 0, maxY = 0, minY = 0;
            bool frist=false;
            foreach (GuiBeam ele in GFloor.GBeams)
            {
                if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                {
                    maxX = ele.EleArea.Pt.X;
                    minX = ele.EleArea.Pt.X;
                    maxY = ele.EleArea.Pt.Y;
                    minY = ele.EleArea.Pt.Y;
                    frist = true;
                    // break ends the search at the first qualifying element, and frist then skips
                    // all remaining seed searches.
                    break;
                }
            }
            if(!frist){
                foreach (GuiColumn ele in GFloor.GColumns)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (GuiWall ele in GFloor.GWalls)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (GuiPlate ele in GFloor.GPlates)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (GuiStair ele in GFloor.GStairs)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (GuiDetail ele in GFloor.GDetails)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (DbElement ele in GElements)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (GuiRela ele in GRelaElements)
                {
                    // Related elements are seeded through their wrapped element, using the same
                    // flags as the view's own elements.
                    if (!ele.Ele.ifBeDel && ele.Ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.Ele.EleArea.Pt.X;
                        minX = ele.Ele.EleArea.Pt.X;
                        maxY = ele.Ele.EleArea.Pt.Y;
                        minY = ele.Ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }
            if(!frist){
                foreach (DbElement ele in GDwgLink.GElements)
                {
                    if (!ele.ifBeDel && ele.IfShow)//第一个图元，初始化图纸边界
                    {
                        maxX = ele.EleArea.Pt.X;
                        minX = ele.EleArea.Pt.X;
                        maxY = ele.EleArea.Pt.Y;
                        minY = ele.EleArea.Pt.Y;
                        frist = true;
                        break;
                    }
                }
            }

            // The second pass widens the bounds over every line (start, mid and end points),
            // circle, hatch and text of live, shown elements. The seed point stays part of the
            // result even if it lies outside the drawn geometry.
            foreach (DbElement ele in GFloor.GBeams)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    // A plain circle adds a square of half its diameter around its centre. Centre
                    // (1000, 0) with Dia 400 widens X to 800..1200 and Y to -200..200.
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            // For ellipses, a square is taken around the midpoint of CPt1 and
                            // CPt2, with a radius equal to the larger of Rad and half their
                            // distance. Example: CPt1 (0,0) and CPt2 (60,80) give midpoint (30,40)
                            // and half distance 50; with Rad 30 the square spans X -20..80 and Y
                            // -10..90.
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        // Hatch point Y is negated here, so hatch points are read as holding the
                        // opposite sign of document Y, while X is used as is.
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        // Text bounds use both endpoints of the upper and lower edges of TextRec,
                        // which gives four corner points, so text at an angle is covered as well.
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GFloor.GColumns)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GFloor.GWalls)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GFloor.GPlates)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GFloor.GStairs)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GFloor.GDetails)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            // Related elements from other floors widen the extents in the same way as the view's
            // own elements.
            foreach (GuiRela ele in GRelaElements)
            {
                if (!ele.Ele.ifBeDel && ele.Ele.IfShow)
                {
                    foreach (DbLine dl in ele.Ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            // DWG elements count even when GDwgLink.IfShow is false; only each element's own
            // IfShow is checked.
            foreach (DbElement ele in GDwgLink.GElements)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            foreach (DbElement ele in GElements)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            //GRvtLink里面绘制的图元不计入范围内
            MaxX = double.IsNaN(maxX) ? 0 : maxX;
            // Math.Max and Math.Min return NaN as soon as either argument is NaN, so one NaN
            // coordinate spoils a bound for the rest of the scan. In that case each bound is reset
            // to 0 on its own.
            MinX = double.IsNaN(minX) ? 0 : minX;
            MaxY = double.IsNaN(maxY) ? 0 : maxY;
            MinY = double.IsNaN(minY) ? 0 : minY;
        }
        /// <summary>
        /// 计算图纸范围
        /// </summary>
        public void GetViewZoom(List<DbElement> eles)
        {
            // Seeds from eles[0] without checking its flags, so a deleted or hidden first element
            // still adds its EleArea.Pt. An empty list leaves all four bounds at 0. The result
            // always overwrites the view's extents fields.
            double maxX = 0, minX = 0, maxY = 0, minY = 0;
            if (eles.Count > 0)//第一个图元，初始化图纸边界
            {
                maxX = eles[0].EleArea.Pt.X;
                minX = eles[0].EleArea.Pt.X;
                maxY = eles[0].EleArea.Pt.Y;
                minY = eles[0].EleArea.Pt.Y;

            }
            // Only the given elements are measured; related and underlay elements count only if
            // they are in eles.
            foreach (DbElement ele in eles)
            {
                if (!ele.ifBeDel && ele.IfShow)
                {
                    foreach (DbLine dl in ele.Lines)
                    {
                        maxX = Math.Max(dl.ptSt.X, maxX);
                        maxX = Math.Max(dl.ptMid.X, maxX);
                        maxX = Math.Max(dl.ptEnd.X, maxX);
                        minX = Math.Min(dl.ptSt.X, minX);
                        minX = Math.Min(dl.ptMid.X, minX);
                        minX = Math.Min(dl.ptEnd.X, minX);
                        maxY = Math.Max(dl.ptSt.Y, maxY);
                        maxY = Math.Max(dl.ptMid.Y, maxY);
                        maxY = Math.Max(dl.ptEnd.Y, maxY);
                        minY = Math.Min(dl.ptSt.Y, minY);
                        minY = Math.Min(dl.ptMid.Y, minY);
                        minY = Math.Min(dl.ptEnd.Y, minY);
                    }
                    foreach (DbCircle dc in ele.Circles)
                    {
                        if (!dc.IfEll)
                        {
                            maxX = Math.Max(dc.CPt.X + dc.Dia / 2, maxX);
                            minX = Math.Min(dc.CPt.X - dc.Dia / 2, minX);
                            maxY = Math.Max(dc.CPt.Y + dc.Dia / 2, maxY);
                            minY = Math.Min(dc.CPt.Y - dc.Dia / 2, minY);
                        }
                        else//椭圆
                        {
                            DbPt tempPt = new DbPt((dc.CPt1.X + dc.CPt2.X) / 2, (dc.CPt1.Y + dc.CPt2.Y) / 2);
                            double rad = Math.Max(dc.Rad, Math.Sqrt(Math.Pow(tempPt.X - dc.CPt1.X, 2) + Math.Pow(tempPt.Y - dc.CPt1.Y, 2)));
                            maxX = Math.Max(tempPt.X + rad, maxX);
                            minX = Math.Min(tempPt.X - rad, minX);
                            maxY = Math.Max(tempPt.Y + rad, maxY);
                            minY = Math.Min(tempPt.Y - rad, minY);
                        }
                    }
                    foreach (DbHatch dh in ele.Hatchs)
                    {
                        foreach (PointF pt in dh.Pts)
                        {
                            maxX = Math.Max(pt.X, maxX);
                            minX = Math.Min(pt.X, minX);
                            maxY = Math.Max(-pt.Y, maxY);
                            minY = Math.Min(-pt.Y, minY);
                        }
                    }
                    foreach (DbText dt in ele.Texts)
                    {
                        maxX = Math.Max(dt.TextRec.Line_U.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_U.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_U.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_U.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_U.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_U.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_U.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_U.ptEnd.Y, minY);
                        maxX = Math.Max(dt.TextRec.Line_D.ptSt.X, maxX);
                        maxX = Math.Max(dt.TextRec.Line_D.ptEnd.X, maxX);
                        minX = Math.Min(dt.TextRec.Line_D.ptSt.X, minX);
                        minX = Math.Min(dt.TextRec.Line_D.ptEnd.X, minX);
                        maxY = Math.Max(dt.TextRec.Line_D.ptSt.Y, maxY);
                        maxY = Math.Max(dt.TextRec.Line_D.ptEnd.Y, maxY);
                        minY = Math.Min(dt.TextRec.Line_D.ptSt.Y, minY);
                        minY = Math.Min(dt.TextRec.Line_D.ptEnd.Y, minY);
                    }
                }
            }
            MaxX = double.IsNaN(maxX) ? 0 : maxX;
            MinX = double.IsNaN(minX) ? 0 : minX;
            MaxY = double.IsNaN(maxY) ? 0 : maxY;
            MinY = double.IsNaN(minY) ? 0 : minY;
        }
        /// <summary>
        /// 当视图的比例改变后，计算视图里的所有图元的尺寸
        /// </summary>
        public void ReCalTextRec()
        {
            // Only free elements in GElements that carry text are updated: each gets the index for
            // the current viewScale and is activated again. Floor members and related elements
            // keep their old text scale. Run this after changing ViewScale.
            int viewScaleIndex = SyteNix.GFunc.GetViewScaleIndex(viewScale);
            foreach (DbElement ele in GElements)
            {
                if (ele.Texts.Count > 0)
                {
                    ele.TextScaleIndex = viewScaleIndex;
                    ele.Activate();
                }
            }
        }
        #endregion

        #region   //标签数据操作

        /// <summary>
        /// 添加所有的标签元素
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="textStr"></param>
        /// <param name="tMark"></param>
        public void AddUserTag(DbPt pt, string textStr, string tMark, int tagType = 0)
        {
            // A live UserTag whose first control point overlaps pt (IfOverlap with 1 as its third
            // argument) takes the text instead of a new tag being created. Only the first
            // overlapping tag is considered.
            foreach (DbElement ele in GElements)
            {
                if (!ele.ifBeDel && ele is UserTag)
                {
                    if (CyvaZa.GMath.IfOverlap(ele.ConPts[0], pt, 1))
                    {
                        // Contains is an ordinal substring test, so "A1" counts as present when
                        // the tag already holds "A12", and nothing is changed.
                        if (ele.Texts[0].TextStr.Contains(textStr))
                        {
                            return;
                        }
                        else
                        {
                            ele.Texts[0].TextStr += ";/**/" + textStr;
                            ele.Texts[0].CalOutRec(DbElement.graphics_font, ele.TextScaleIndex);
                            return;
                        }
                    }
                }
            }
            // New tags are placed by GetUserTagPt, which may recompute the view extents, and added
            // through AddElement, which records one undo transaction.
            UserTag at = new UserTag(pt, GetUserTagPt(), textStr, tMark, tagType);
            at.Activate();
            this.AddElement(at);
        }
        /// <summary>
        /// 添加所有的标签元素
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="textStr"></param>
        /// <param name="tMark"></param>
        /// <param name="userTags"></param>
        public void AddUserTag(DbPt pt, string textStr, string tMark, List<DbElement> userTags, int tagType = 0)
        {
            // Batch variant: the overlap and text checks run only against userTags, the caller's
            // list of tags made in this batch, with no deletion check. The new tag is appended to
            // userTags, not to the view.
            int heigth = 11 * (int)viewScale;
            foreach (DbElement ele in userTags)
            {
                if (CyvaZa.GMath.IfOverlap(ele.ConPts[0], pt, 1))
                {
                    if (ele.Texts[0].TextStr.Contains(textStr))
                    {
                        return;
                    }
                    else
                    {
                        ele.Texts[0].TextStr += ";/**/" + textStr;
                        ele.Texts[0].CalOutRec(DbElement.graphics_font, ele.TextScaleIndex);
                        return;
                    }
                }
            }
            DbPt ptSt = null;

            // The stacking anchor is still the lowest live UserTag already in GElements, found the
            // same way as in GetUserTagPt.
            foreach (DbElement ele in GElements)
            {
                if (!ele.ifBeDel && ele is UserTag)
                {
                    if (ptSt == null)
                    {
                        // The anchor comes from ConPts[1], so every UserTag in GElements must have
                        // at least two control points.
                        ptSt = ele.ConPts[1].EleCopy();
                    }
                    else
                    {
                        if (ptSt.Y > ele.ConPts[1].Y)
                        {
                            ptSt.Y = ele.ConPts[1].Y;
                        }
                    }
                }
            }
            // Each new tag is pushed down by the number of tags already in the batch. With no
            // existing tags, the first goes at MaxY and the second one row lower. With a lowest
            // existing tag at Y 3000, a row of 550 and 2 tags in the batch, the new tag goes to
            // 3000 - 550 × 3 = 1350.
            if (ptSt == null)
            {
                // GetViewZoom runs again for every tag created while GElements holds no UserTag,
                // overwriting the stored extents each time.
                this.GetViewZoom();
                ptSt = new DbPt(this.MaxX + 8000, this.MaxY - userTags.Count * heigth);
            }
            else
            {
                ptSt.Y -= (heigth + heigth * userTags.Count);
            }
            UserTag at = new UserTag(pt, ptSt, textStr, tMark, tagType);
            at.Activate();
            // The tag ends up only in userTags; nothing here adds it to GElements or Gtrans. The
            // stacking for the next call depends on userTags.Count growing by one here.
            userTags.Add(at);
        }
        #endregion
    }
}
