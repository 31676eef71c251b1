/*
 * Holds a building-model project of floors, beams, columns, walls, plates and views in memory, and
 * moves it to and from a versioned binary file. ProSave always writes format 4 as a fixed sequence
 * of counted sections, and each item writes itself through its own DataSave. ProLoad reads formats
 * 0 to 4 in the matching order and upgrades older view layouts. It then rebinds the objects that
 * the file links only by unique-id strings: element types, floors, link files, beam annotations
 * and view relations. GetFloorNum walks the same layout only as far as the floor count, and the
 * remaining methods are linear lookups and usage scans over the shared lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace GuiDB
{
    /// <summary>
    /// Project root object. In the file, the lists refer to each other only through UniqueId
    /// strings. In-memory references such as view.GFloor, beam.BeamType or view.GRvtLink are
    /// rebuilt by ProLoad after reading. Code that adds or renames items must therefore keep these
    /// ids consistent, or the links are lost on the next load.
    /// </summary>
    [Serializable]
    public class GuiProject
    {
        /// <summary>
        /// Default target of ProSave when no path is passed. It is also written into the file as
        /// the second string, so a file saved elsewhere still carries this value, and ProLoad
        /// restores it rather than the path that was actually opened.
        /// </summary>
        public string ProPath = "xxxx";
        public string Title = "xxxx";
        /// <summary>
        /// Unique id of the current view. ActivFloor resolves it against GViews only, so an id that
        /// belongs to a standard or natural view yields -1.
        /// </summary>
        public string ActivViewUid = "xxxx";

        /// <summary>
        /// Index into GFloors of the floor behind the active view, found in two linear passes.
        /// First, the GViews entry whose UniqueId equals ActivViewUid supplies its FloorUid; then
        /// GFloors is searched for that id. Example: the active view has FloorUid F2 and the floors
        /// are F1, F2, F3, so the result is 1. The result is -1 when no view matches, or when the
        /// view's floor id names no floor.
        /// </summary>
        public int ActivFloor
        {
            get
            {
                // Stays null when no view matches; the test below turns that case into -1 without
                // searching the floors.
                string floorUid = null;
                for (int u = 0; u < GViews.Count; u++)
                {
                    if (GViews[u].UniqueId == this.ActivViewUid)
                    {
                        floorUid = GViews[u].FloorUid;
                        break;
                    }
                }
                if (floorUid != null)
                {
                    for (int i = 0; i < GFloors.Count; i++)
                    {
                        if (GFloors[i].UniqueId == floorUid)
                        {
                            return i;
                        }
                    }
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
        }


        /// <summary>
        /// Stored as a plain Int32 right after the three header strings, together with the text and
        /// dimension style indices. Nothing here checks it against the size of the style lists.
        /// </summary>
        public int AclineStyleIndex = 0;
        /// <summary>
        /// Only the styles returned by GetUseLineStyleList are saved. Loading appends every saved
        /// style to LineStyleInfoList, so after a round trip the list holds the used styles,
        /// appended after whatever the manager held when constructed.
        /// </summary>
        public GuiLineStyleManage GLineStyleManage_user = new GuiLineStyleManage();
        /// <summary>
        /// Written in full, unlike the user line styles. Format 0 files have no such section, so
        /// for them it stays as constructed.
        /// </summary>
        public GuiLineStyleManage GLineStyleManage_link = new GuiLineStyleManage();

        public int ActextStyleIndex = 0;
        /// <summary>
        /// TextStyleInfoList is an array of groups. Saving writes the group count, then each
        /// group's used styles, or -1 when the array is null. Loading replaces the array only for a
        /// positive count, so both -1 and 0 leave the constructed array in place.
        /// </summary>
        public GuiTextStyleManage GTextStyleManage_user = new GuiTextStyleManage();

        public int AcdimStyleIndex = 0;
        /// <summary>
        /// Handled like the user line styles: only the used dimension styles are written, and
        /// loading appends them to DimStyleInfoList.
        /// </summary>
        public GuiDimStyleManage GDimStyleManage_user = new GuiDimStyleManage();

        /// <summary>
        /// Stored as three bytes per color, in the order red, green, blue. Alpha is not written;
        /// Color.FromArgb with three components restores each color as fully opaque.
        /// </summary>
        public List<Color> GTextColors = new List<Color>();

        /// <summary>
        /// Serialized through its own DataSave/DataLoad, directly after the text colors, in every
        /// format.
        /// </summary>
        public GuiTotalInfo GTotalInfo = new GuiTotalInfo();

        /// <summary>
        /// After loading, floor beams are matched to these types by comparing each beam's TypeUId
        /// with the type's UniqueId. The column, wall and plate type lists below work the same way
        /// for their elements.
        /// </summary>
        public List<GuiBeamType> GBeamTypes = new List<GuiBeamType>();

        public List<GuiColumnType> GColumnTypes = new List<GuiColumnType>();

        public List<GuiWallType> GWallTypes = new List<GuiWallType>();

        public List<GuiPlateType> GPlateTypes = new List<GuiPlateType>();

        /// <summary>
        /// Detail section library. Files from format 2 on contain it; format 0 and 1 files leave it
        /// empty.
        /// </summary>
        public List<GuiDetSec> GDetSecs = new List<GuiDetSec>();

        public List<string> GBlockNames = new List<string>();

        /// <summary>
        /// Written between the block names and the floor count, so GetFloorNum has to parse it to
        /// reach that count.
        /// </summary>
        public ExtFloor ExportToRvt = new ExtFloor();

        /// <summary>
        /// Owns the beams, columns, walls and plates. Views reach a floor through FloorUid and
        /// receive the GFloor reference during ProLoad.
        /// </summary>
        public List<GuiFloor> GFloors = new List<GuiFloor>();

        /// <summary>
        /// Ordinary views. Files older than format 4 also stored standard-floor views here; ProLoad
        /// moves those into GStanViews.
        /// </summary>
        public List<GuiView> GViews = new List<GuiView>();

        /// <summary>
        /// Standard-floor views, numbered by VNum. GetStanView and UpDateNatuViews look them up by
        /// that number, not by list position.
        /// </summary>
        public List<GuiView> GStanViews = new List<GuiView>();

        /// <summary>
        /// Never written by ProSave. UpDateNatuViews rebuilds it from naturalFlManage and
        /// GStanViews, and ProLoad calls that method after binding the standard views to their
        /// floors.
        /// </summary>
        public List<GuiView> GNatuViews = new List<GuiView>();

        /// <summary>
        /// Each link holds GRvtFloors, and a view refers to one of those floors through its
        /// GRvtLinkUid.
        /// </summary>
        public ObservableCollection<GuiRvtLink> GRvtLinks = new ObservableCollection<GuiRvtLink>();

        /// <summary>
        /// Its naturalFlInfos decide which natural views exist. It is saved as the last section and
        /// read only from format 4 files; for older files ProLoad creates one record per converted
        /// standard view.
        /// </summary>
        public NaturalFlManage naturalFlManage = new NaturalFlManage();

        /// <summary>
        /// Leaves every collection empty and the strings at their initial literal. ProLoad and
        /// GetFloorNum fill such an instance.
        /// </summary>
        public GuiProject() { }

        #region ProSave 保存项目数据
        /// <summary>
        /// Writes the project in format 4: an Int32 version, then the sections in a fixed order,
        /// with each collection stored as an Int32 count followed by its items. ProLoad's format 4
        /// branch and GetFloorNum read exactly this order. Adding, removing or reordering a section
        /// therefore needs a new version number and matching read branches in both methods.
        /// File.Create overwrites an existing file.
        /// </summary>
        public void ProSave(string SavePath = null)
        {
            FileStream fileStream = null;
            // With no argument, the file goes to ProPath. A passed path changes only where the
            // file goes, not the ProPath value stored inside it.
            if (SavePath == null)
            {
                fileStream = File.Create(ProPath);
            }
            else
            {
                fileStream = File.Create(SavePath);
            }

            BinaryWriter writer = new BinaryWriter(fileStream);

            // Format number. ProLoad dispatches on it and throws for anything outside 0 to 4.
            writer.Write(4);
         
            #region 保存项目名称和路径
            // BinaryWriter writes each string with a length prefix, which ReadString consumes on
            // load. Title, ProPath and ActivViewUid must stay in this order.
            writer.Write(Title);
            writer.Write(ProPath);
            writer.Write(ActivViewUid);
            #endregion

            #region 项目 线型、文字、标注样式

            writer.Write(AclineStyleIndex);
            writer.Write(ActextStyleIndex);
            writer.Write(AcdimStyleIndex);

            //保存线型样式
            ObservableCollection<GuiLineStyle> useStyles = GLineStyleManage_user.GetUseLineStyleList();
            // The same list object supplies both the count and the items, so the number of
            // DataSave calls always equals the count written.
            writer.Write(useStyles.Count);
            foreach (var linestyle in useStyles)
            {
                linestyle.DataSave(writer);
            }
            //保存链接线型样式
            writer.Write(GLineStyleManage_link.LineStyleInfoList.Count);
            foreach (var linestyle in GLineStyleManage_link.LineStyleInfoList)
            {
                linestyle.DataSave(writer);
            }
            //保存文字样式
            if (GTextStyleManage_user.TextStyleInfoList != null)
            {
                writer.Write(GTextStyleManage_user.TextStyleInfoList.Length);
                for (int i = 0; i < GTextStyleManage_user.TextStyleInfoList.Length; i++)
                {
                    ObservableCollection<GuiTextStyle> textStyles = GTextStyleManage_user.GetUseTextStyleList(i);
                    // Each group's used list is taken once, so its count matches the styles
                    // written after it.
                    writer.Write(textStyles.Count);
                    foreach (var textStyle in textStyles)
                    {
                        textStyle.DataSave(writer);
                    }
                }
            }
            else
            {
                writer.Write(-1);
            }

            //保存标注样式
            ObservableCollection<GuiDimStyle> useadims = GDimStyleManage_user.GetUseDimStyleList();
            // Only the used dimension styles are counted and written.
            writer.Write(useadims.Count);
            foreach (var dimStyle in useadims)
            {
                dimStyle.DataSave(writer);
            }

            //保存文字颜色
            writer.Write(GTextColors.Count);
            foreach (var color in GTextColors)
            {
                writer.Write(color.R);
                writer.Write(color.G);
                writer.Write(color.B);
            }

            #endregion

            #region GTotalInfo 总信息
            GTotalInfo.DataSave(writer);
            #endregion

            #region 保存梁、柱、墙、板类型
            // Beam, column, wall and plate types follow in this fixed order. The reader uses the
            // same order and later links elements to these types by id.
            writer.Write(GBeamTypes.Count);
            foreach (var beamType in GBeamTypes)
            {
                beamType.DataSave(writer);
            }

            writer.Write(GColumnTypes.Count);
            foreach (var colType in GColumnTypes)
            {
                colType.DataSave(writer);
            }

            writer.Write(GWallTypes.Count);
            foreach (var wallType in GWallTypes)
            {
                wallType.DataSave(writer);
            }

            writer.Write(GPlateTypes.Count);
            foreach (var plateType in GPlateTypes)
            {
                plateType.DataSave(writer);
            }
            #endregion

            #region 保存节点库
            // Detail sections come before the block names; readers from format 2 on expect them
            // here.
            writer.Write(GDetSecs.Count);
            foreach (var det in GDetSecs)
            {
                det.DataSave(writer);
            }
            #endregion

            #region 保存图块名称
            writer.Write(GBlockNames.Count);
            foreach (var blockName in GBlockNames)
            {
                writer.Write(blockName);
            }
            #endregion

            #region 保存楼层标注信息
            // Written just before the floor count, which is why every reader must parse this
            // object first.
            ExportToRvt.DataSave(writer);
            #endregion

            #region 保存楼层
            // GetFloorNum returns this count without reading the floors that follow it.
            writer.Write(GFloors.Count);
            foreach (var floor in GFloors)
            {
                floor.DataSave(writer);
            }
            #endregion

            #region 保存视图
            writer.Write(GViews.Count);
            foreach (var view in GViews)
            {
                view.DataSave(writer);
            }
            #endregion

            #region 保存标准层视图
            // Standard views get their own section after the ordinary views; only the format 4
            // reader reads it.
            writer.Write(GStanViews.Count);
            foreach (var view in GStanViews)
            {
                view.DataSave(writer);
            }
            #endregion

            #region 保存链接文件列表
            writer.Write(GRvtLinks.Count);
            foreach (var floor in GRvtLinks)
            {
                floor.DataSave(writer);
            }
            #endregion

            // Last section, read back only by the format 4 branch of ProLoad.
            naturalFlManage.DataSave(writer);

            // The writer is flushed and closed before the stream, so buffered bytes reach the file
            // before the handle is released.
            writer.Flush();
            writer.Close();
            fileStream.Close();
        }
        #endregion

        #region 载入项目
        /// <summary>
        /// Reads a project file of format 0 to 4 and returns a fully linked GuiProject. If anything
        /// throws, including an unknown version, it shows a message box and returns null. After the
        /// per-format reading, shared steps run in a fixed order. They attach types and build
        /// solids, convert pre-format-4 views, bind standard views to floors and rebuild natural
        /// views. They then bind ordinary views, relink beam annotations, resolve link-file floors
        /// and drop view relations that cannot be resolved.
        /// </summary>
        public static GuiProject ProLoad(string path)
        {
            GuiProject guiProject = new GuiProject();
            // Holds each section's count in turn; every section reads its own Int32 before its
            // items.
            int num = 0;

            FileStream fi = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fi);

            try
            {
                // The formats differ only in which sections exist. Format 0 has no link line
                // styles, detail sections, standard views or natural floor data. Format 1 adds
                // link line styles; format 2 adds detail sections before the block names; format 3
                // reads the same sequence as 2 at this level. Format 4 adds standard views after
                // the views and natural floor data at the end.
                int verint = reader.ReadInt32();
                if (verint == 0)
                {
                    #region 读取项目名称和路径
                    guiProject.Title = reader.ReadString();
                    guiProject.ProPath = reader.ReadString();
                    guiProject.ActivViewUid = reader.ReadString();
                    guiProject.AclineStyleIndex = reader.ReadInt32();
                    guiProject.ActextStyleIndex = reader.ReadInt32();
                    guiProject.AcdimStyleIndex = reader.ReadInt32();
                    #endregion

                    #region 项目 线型、文字、标注样式
                    // User line styles are appended. Format 0 has no link line style section, so
                    // the text style count follows directly.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                    }

                    // A count of 0 or less, including the -1 written for a null array, keeps the
                    // constructed TextStyleInfoList. A positive count replaces it with a new array
                    // of that many groups.
                    num = reader.ReadInt32();
                    if (num > 0)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                        for (int i = 0; i < num; i++)
                        {
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                            var textnum = reader.ReadInt32();
                            for (int j = 0; j < textnum; j++)
                            {
                                GuiTextStyle textStyle = new GuiTextStyle();
                                textStyle.DataLoad(reader);
                                guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                            }
                        }
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDimStyle dimStyle = new GuiDimStyle();
                        dimStyle.DataLoad(reader);
                        guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        var readbyte = reader.ReadByte();
                        var readbyte1 = reader.ReadByte();
                        var readbyte2 = reader.ReadByte();
                        // Color.FromArgb with three byte arguments gives alpha 255, because alpha
                        // was never stored.
                        guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                    }
                    #endregion

                    #region 项目总信息
                    guiProject.GTotalInfo.DataLoad(reader);
                    #endregion

                    #region 读取 梁、柱、墙、板类型

                    // Read in the writer's order: beam, column, wall, plate. The local name
                    // beamType is reused for column and plate types, but each object goes into its
                    // own list.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiBeamType beamType = new GuiBeamType();
                        beamType.DataLoad(reader);
                        guiProject.GBeamTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiColumnType beamType = new GuiColumnType();
                        beamType.DataLoad(reader);
                        guiProject.GColumnTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiWallType wallType = new GuiWallType();
                        wallType.DataLoad(reader);
                        guiProject.GWallTypes.Add(wallType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiPlateType beamType = new GuiPlateType();
                        beamType.DataLoad(reader);
                        guiProject.GPlateTypes.Add(beamType);
                    }    
                    // Format 0 has no detail sections, so the block names follow the plate types
                    // directly.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GBlockNames.Add(reader.ReadString());
                    }
                    #endregion

                    #region 楼层载入项目
                    // ExportToRvt comes before the floor count in every format.
                    guiProject.ExportToRvt.DataLoad(reader);
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiFloor guiFloor = new GuiFloor();
                        guiFloor.DataLoad(reader);
                        guiProject.GFloors.Add(guiFloor);
                    }
                    #endregion

                    #region 视图载入项目
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GViews.Add(guiView);
                    }
                    #endregion

                    #region 链接文件载入
                    // Format 0 ends with the link files. GStanViews and naturalFlManage stay empty
                    // until the conversion step below fills them.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiRvtLink guiRvtLink = new GuiRvtLink();
                        guiRvtLink.DataLoad(reader);
                        guiProject.GRvtLinks.Add(guiRvtLink);
                    }
                    #endregion
                }
                else if (verint == 1)
                {
                    #region 读取项目名称和路径
                    guiProject.Title = reader.ReadString();
                    guiProject.ProPath = reader.ReadString();
                    guiProject.ActivViewUid = reader.ReadString();
                    guiProject.AclineStyleIndex = reader.ReadInt32();
                    guiProject.ActextStyleIndex = reader.ReadInt32();
                    guiProject.AcdimStyleIndex = reader.ReadInt32();
                    #endregion

                    #region 项目 线型、文字、标注样式
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                    }

                    // Format 1 adds the link line styles directly after the user line styles; the
                    // rest matches format 0.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    if (num > 0)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                        for (int i = 0; i < num; i++)
                        {
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                            var textnum = reader.ReadInt32();
                            for (int j = 0; j < textnum; j++)
                            {
                                GuiTextStyle textStyle = new GuiTextStyle();
                                textStyle.DataLoad(reader);
                                guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                            }
                        }
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDimStyle dimStyle = new GuiDimStyle();
                        dimStyle.DataLoad(reader);
                        guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        var readbyte = reader.ReadByte();
                        var readbyte1 = reader.ReadByte();
                        var readbyte2 = reader.ReadByte();
                        guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                    }
                    #endregion

                    #region 项目总信息
                    guiProject.GTotalInfo.DataLoad(reader);
                    #endregion

                    #region 读取 梁、柱、墙、板类型

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiBeamType beamType = new GuiBeamType();
                        beamType.DataLoad(reader);
                        guiProject.GBeamTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiColumnType beamType = new GuiColumnType();
                        beamType.DataLoad(reader);
                        guiProject.GColumnTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiWallType wallType = new GuiWallType();
                        wallType.DataLoad(reader);
                        guiProject.GWallTypes.Add(wallType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiPlateType beamType = new GuiPlateType();
                        beamType.DataLoad(reader);
                        guiProject.GPlateTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GBlockNames.Add(reader.ReadString());
                    }
                    #endregion

                    #region 楼层载入项目
                    guiProject.ExportToRvt.DataLoad(reader);
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiFloor guiFloor = new GuiFloor();
                        guiFloor.DataLoad(reader);
                        guiProject.GFloors.Add(guiFloor);
                    }
                    #endregion

                    #region 视图载入项目
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GViews.Add(guiView);
                    }
                    #endregion

                    #region 链接文件载入
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiRvtLink guiRvtLink = new GuiRvtLink();
                        guiRvtLink.DataLoad(reader);
                        guiProject.GRvtLinks.Add(guiRvtLink);
                    }
                    #endregion
                }
                else if (verint == 2)
                {
                    #region 读取项目名称和路径
                    guiProject.Title = reader.ReadString();
                    guiProject.ProPath = reader.ReadString();
                    guiProject.ActivViewUid = reader.ReadString();
                    guiProject.AclineStyleIndex = reader.ReadInt32();
                    guiProject.ActextStyleIndex = reader.ReadInt32();
                    guiProject.AcdimStyleIndex = reader.ReadInt32();
                    #endregion

                    #region 项目 线型、文字、标注样式
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    if (num > 0)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                        for (int i = 0; i < num; i++)
                        {
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                            var textnum = reader.ReadInt32();
                            for (int j = 0; j < textnum; j++)
                            {
                                GuiTextStyle textStyle = new GuiTextStyle();
                                textStyle.DataLoad(reader);
                                guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                            }
                        }
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDimStyle dimStyle = new GuiDimStyle();
                        dimStyle.DataLoad(reader);
                        guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        var readbyte = reader.ReadByte();
                        var readbyte1 = reader.ReadByte();
                        var readbyte2 = reader.ReadByte();
                        guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                    }
                    #endregion

                    #region 项目总信息
                    guiProject.GTotalInfo.DataLoad(reader);
                    #endregion

                    #region 读取 梁、柱、墙、板类型

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiBeamType beamType = new GuiBeamType();
                        beamType.DataLoad(reader);
                        guiProject.GBeamTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiColumnType beamType = new GuiColumnType();
                        beamType.DataLoad(reader);
                        guiProject.GColumnTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiWallType wallType = new GuiWallType();
                        wallType.DataLoad(reader);
                        guiProject.GWallTypes.Add(wallType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiPlateType beamType = new GuiPlateType();
                        beamType.DataLoad(reader);
                        guiProject.GPlateTypes.Add(beamType);
                    }
                    #endregion

                    #region 节点库
                    // Format 2 adds the detail section library between the plate types and the
                    // block names.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDetSec guiDet = new GuiDetSec();
                        guiDet.DataLoad(reader);
                        guiProject.GDetSecs.Add(guiDet);
                    }
                    #endregion

                    #region 读取图块名称
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GBlockNames.Add(reader.ReadString());
                    }
                    #endregion

                    #region 楼层载入项目
                    guiProject.ExportToRvt.DataLoad(reader);
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiFloor guiFloor = new GuiFloor();
                        guiFloor.DataLoad(reader);
                        guiProject.GFloors.Add(guiFloor);
                    }
                    #endregion

                    #region 视图载入项目
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GViews.Add(guiView);
                    }
                    #endregion

                    #region 链接文件载入
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiRvtLink guiRvtLink = new GuiRvtLink();
                        guiRvtLink.DataLoad(reader);
                        guiProject.GRvtLinks.Add(guiRvtLink);
                    }
                    #endregion
                }
                else if (verint == 3)
                {
                    #region 读取项目名称和路径
                    guiProject.Title = reader.ReadString();
                    guiProject.ProPath = reader.ReadString();
                    guiProject.ActivViewUid = reader.ReadString();
                    guiProject.AclineStyleIndex = reader.ReadInt32();
                    guiProject.ActextStyleIndex = reader.ReadInt32();
                    guiProject.AcdimStyleIndex = reader.ReadInt32();
                    #endregion

                    #region 项目 线型、文字、标注样式
                    // Format 3 reads exactly the same section sequence as format 2 at this level.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    if (num > 0)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                        for (int i = 0; i < num; i++)
                        {
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                            var textnum = reader.ReadInt32();
                            for (int j = 0; j < textnum; j++)
                            {
                                GuiTextStyle textStyle = new GuiTextStyle();
                                textStyle.DataLoad(reader);
                                guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                            }
                        }
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDimStyle dimStyle = new GuiDimStyle();
                        dimStyle.DataLoad(reader);
                        guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        var readbyte = reader.ReadByte();
                        var readbyte1 = reader.ReadByte();
                        var readbyte2 = reader.ReadByte();
                        guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                    }
                    #endregion

                    #region 项目总信息
                    guiProject.GTotalInfo.DataLoad(reader);
                    #endregion

                    #region 读取 梁、柱、墙、板类型

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiBeamType beamType = new GuiBeamType();
                        beamType.DataLoad(reader);
                        guiProject.GBeamTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiColumnType beamType = new GuiColumnType();
                        beamType.DataLoad(reader);
                        guiProject.GColumnTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiWallType wallType = new GuiWallType();
                        wallType.DataLoad(reader);
                        guiProject.GWallTypes.Add(wallType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiPlateType beamType = new GuiPlateType();
                        beamType.DataLoad(reader);
                        guiProject.GPlateTypes.Add(beamType);
                    }
                    #endregion

                    #region 节点库
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDetSec guiDet = new GuiDetSec();
                        guiDet.DataLoad(reader);
                        guiProject.GDetSecs.Add(guiDet);
                    }
                    #endregion

                    #region 读取图块名称
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GBlockNames.Add(reader.ReadString());
                    }
                    #endregion

                    #region 楼层载入项目
                    guiProject.ExportToRvt.DataLoad(reader);
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiFloor guiFloor = new GuiFloor();
                        guiFloor.DataLoad(reader);
                        guiProject.GFloors.Add(guiFloor);
                    }
                    #endregion

                    #region 视图载入项目
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GViews.Add(guiView);
                    }
                    #endregion

                    #region 链接文件载入
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiRvtLink guiRvtLink = new GuiRvtLink();
                        guiRvtLink.DataLoad(reader);
                        guiProject.GRvtLinks.Add(guiRvtLink);
                    }
                    #endregion
                }
                else if (verint == 4)
                {
                    #region 读取项目名称和路径
                    guiProject.Title = reader.ReadString();
                    guiProject.ProPath = reader.ReadString();
                    guiProject.ActivViewUid = reader.ReadString();
                    guiProject.AclineStyleIndex = reader.ReadInt32();
                    guiProject.ActextStyleIndex = reader.ReadInt32();
                    guiProject.AcdimStyleIndex = reader.ReadInt32();
                    #endregion

                    #region 项目 线型、文字、标注样式
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiLineStyle linestyle = new GuiLineStyle();
                        linestyle.DataLoad(reader);
                        guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                    }

                    num = reader.ReadInt32();
                    if (num > 0)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                        for (int i = 0; i < num; i++)
                        {
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                            var textnum = reader.ReadInt32();
                            for (int j = 0; j < textnum; j++)
                            {
                                GuiTextStyle textStyle = new GuiTextStyle();
                                textStyle.DataLoad(reader);
                                guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                            }
                        }
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDimStyle dimStyle = new GuiDimStyle();
                        dimStyle.DataLoad(reader);
                        guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                    }

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        var readbyte = reader.ReadByte();
                        var readbyte1 = reader.ReadByte();
                        var readbyte2 = reader.ReadByte();
                        guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                    }
                    #endregion

                    #region 项目总信息
                    guiProject.GTotalInfo.DataLoad(reader);
                    #endregion

                    #region 读取 梁、柱、墙、板类型

                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiBeamType beamType = new GuiBeamType();
                        beamType.DataLoad(reader);
                        guiProject.GBeamTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiColumnType beamType = new GuiColumnType();
                        beamType.DataLoad(reader);
                        guiProject.GColumnTypes.Add(beamType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiWallType wallType = new GuiWallType();
                        wallType.DataLoad(reader);
                        guiProject.GWallTypes.Add(wallType);
                    }
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiPlateType beamType = new GuiPlateType();
                        beamType.DataLoad(reader);
                        guiProject.GPlateTypes.Add(beamType);
                    }
                    #endregion

                    #region 节点库
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiDetSec guiDet = new GuiDetSec();
                        guiDet.DataLoad(reader);
                        guiProject.GDetSecs.Add(guiDet);
                    }
                    #endregion

                    #region 读取图块名称
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GBlockNames.Add(reader.ReadString());
                    }
                    #endregion

                    #region 楼层载入项目
                    guiProject.ExportToRvt.DataLoad(reader);
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiFloor guiFloor = new GuiFloor();
                        guiFloor.DataLoad(reader);
                        guiProject.GFloors.Add(guiFloor);
                    }
                    #endregion

                    #region 视图载入项目
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GViews.Add(guiView);
                    }
                    #endregion

                    #region 标准层载入项目
                    // Only format 4 stores standard views as their own section, right after the
                    // ordinary views.
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiView guiView = new GuiView();
                        guiView.DataLoad(reader);
                        guiProject.GStanViews.Add(guiView);
                    }
                    #endregion

                    #region 链接文件载入
                    num = reader.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        GuiRvtLink guiRvtLink = new GuiRvtLink();
                        guiRvtLink.DataLoad(reader);
                        guiProject.GRvtLinks.Add(guiRvtLink);
                    }
                    #endregion

                    // Natural floor data is the final section and exists only in format 4.
                    guiProject.naturalFlManage.DataLoad(reader);
                }
                else
                {
                    // Unknown versions throw; the catch below turns this into a message box and a
                    // null result.
                    throw new InvalidDataException("项目数据版本号 " + verint);
                }

                #region 创建梁、柱、墙、板的实体显示
                // Each beam, column, wall and plate gets the first type whose UniqueId equals its
                // TypeUId, and CalSolid runs only after that assignment. An element with no
                // matching type therefore gets neither a type nor a computed solid. The search is
                // a nested linear scan per floor, so its cost grows with elements times types.
                foreach (var floor in guiProject.GFloors)
                {
                    foreach (var beam in floor.GBeams)
                    {
                        foreach (var beamType in guiProject.GBeamTypes)
                        {
                            if (beam.TypeUId == beamType.UniqueId)
                            {
                                beam.BeamType = beamType;
                                beam.CalSolid();
                                break;
                            }
                        }
                    }
                    foreach (var column in floor.GColumns)
                    {
                        foreach (var colType in guiProject.GColumnTypes)
                        {
                            if (column.TypeUId == colType.UniqueId)
                            {
                                column.ColType = colType;
                                column.CalSolid();
                                break;
                            }
                        }
                    }
                    foreach (var wall in floor.GWalls)
                    {
                        foreach (var wallType in guiProject.GWallTypes)
                        {
                            if (wall.TypeUId == wallType.UniqueId)
                            {
                                wall.WallType = wallType;
                                wall.CalSolid();
                                break;
                            }
                        }
                    }
                    foreach (var plate in floor.GPlates)
                    {
                        foreach (var plateType in guiProject.GPlateTypes)
                        {
                            if (plate.TypeUId == plateType.UniqueId)
                            {
                                plate.PlateType = plateType;
                                plate.CalSolid();
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region 旧数据转新数据
                // Files older than format 4 kept standard-floor views in GViews. This step moves
                // those views out, numbers them from 1 and renames the remaining base views. It
                // then creates one natural floor record per moved view, so these files end up
                // shaped like format 4.
                if (verint < 4)
                {
                    int indexNum = 1;
                    for (int i = 0; i < guiProject.GViews.Count; i++)
                    {
                        // A view moves when its FloorUid differs from the literal the string
                        // fields start with, its type is S03 or S04, and its name contains neither
                        // "底层墙柱" nor "墙柱汇总". A view that has a floor but fails the other tests,
                        // and whose name lacks "墙柱汇总", is left unchanged.
                        if (guiProject.GViews[i].FloorUid != "xxxx" && (guiProject.GViews[i].ViewType == "S03"|| guiProject.GViews[i].ViewType == "S04")
                            && (!guiProject.GViews[i].ViewName.Contains("底层墙柱") && !guiProject.GViews[i].ViewName.Contains("墙柱汇总")))
                        {
                            guiProject.GViews[i].VSort = ViewSort.StanView;
                            guiProject.GViews[i].VNum = indexNum;
                            guiProject.GViews[i].ViewType = "S03";
                            // Numbers below 10 are padded with spaces: view 3 becomes "S03_第 3
                            // 标准层", while view 12 becomes "S03_第12标准层".
                            if(indexNum< 10)
                            {
                                guiProject.GViews[i].ViewName = "S03_第 " + indexNum.ToString() + " 标准层";
                            }
                            else
                            {
                                guiProject.GViews[i].ViewName = "S03_第" + indexNum.ToString() + "标准层";
                            }
                            // Relations are cleared before the move, so converted standard views
                            // carry no relations from the old format.
                            guiProject.GViews[i].GRelaElements.Clear();
                            guiProject.GStanViews.Add(guiProject.GViews[i]);
                            // After RemoveAt, the next view slides into index i, so i is
                            // decremented to test it too. indexNum advances only on a move, which
                            // keeps the numbers consecutive in list order.
                            guiProject.GViews.RemoveAt(i);
                            i--;
                            indexNum++;
                        }
                        else if (guiProject.GViews[i].FloorUid == "xxxx" && !guiProject.GViews[i].ViewName.Contains("墙柱汇总"))
                        {
                            // A view without a floor, whose name lacks "墙柱汇总", gets type S02 and a
                            // fixed base-view name.
                            guiProject.GViews[i].ViewType = "S02";
                            guiProject.GViews[i].ViewName = "S02_底层墙柱";
                        }
                        else if (guiProject.GViews[i].ViewName.Contains("墙柱汇总"))
                        {
                            // Any remaining view whose name contains "墙柱汇总" gets type S02 and a
                            // fixed summary name, whatever its floor id.
                            guiProject.GViews[i].ViewType = "S02";
                            guiProject.GViews[i].ViewName = "S02_墙柱汇总";
                        }
                    }
                    for(int i=0;i< guiProject.GStanViews.Count;i++)
                    {
                        // One record per standard view, with i + 1 passed for both numeric
                        // arguments. Standard views are numbered 1..n in the same list order, so
                        // record k lines up with standard view k.
                        NaturalFlInfo newNaInfo = new NaturalFlInfo(i + 1, i + 1, "xxxx");
                        newNaInfo.FlHeight = guiProject.GStanViews[i].GHeight;
                        // The bottom level is the view's level minus its height. Example: GLevel
                        // 9.0 with GHeight 3.0 gives FlBotLev 6.0.
                        newNaInfo.FlBotLev = guiProject.GStanViews[i].GLevel - guiProject.GStanViews[i].GHeight;
                        guiProject.naturalFlManage.naturalFlInfos.Add(newNaInfo);
                    }
                }
                #endregion

                #region 形成标准层的楼层
                // Standard views must have GFloor set before UpDateNatuViews runs. That method
                // builds each natural view from its standard view's floor and reads that floor's
                // columns and walls.
                foreach (var view in guiProject.GStanViews)
                {
                    foreach (var floor in guiProject.GFloors)
                    {
                        if (view.FloorUid == floor.UniqueId)
                        {
                            view.GFloor = floor;
                            break;
                        }
                    }
                }
                // Runs for every format. For older files it uses the records created just above;
                // for format 4 it uses the loaded naturalFlManage.
                guiProject.UpDateNatuViews();
                #endregion

                //关联视图元素绑定楼层图元
                foreach (var view in guiProject.GViews)
                {
                    // Ordinary views get their floor reference the same way, from the first floor
                    // whose UniqueId equals FloorUid. A view with no matching floor keeps whatever
                    // GFloor DataLoad left.
                    foreach (var floor in guiProject.GFloors)
                    {
                        if (view.FloorUid == floor.UniqueId)
                        {
                            view.GFloor = floor;
                            break;
                        }
                    }
                }

                #region 绑定视图关联图元对应
                // For old files, annotation elements in GViews are linked back onto the beams of
                // the view's floor. Each beam has a per-view record from
                // GetBeamReleRein(view.UniqueId), and the annotation is stored there as a new
                // ExtReleEle created with true. When ifMultSec is set, the annotation goes to
                // every beam in ReleUids; otherwise it goes to the single beam named by ReleUid.
                // This pass needs view.GFloor from the previous step, and it does not visit the
                // standard views that were already moved out.
                if (verint < 4)
                {
                    foreach (var view in guiProject.GViews)
                    {
                        foreach (var ele in view.GElements)
                        {
                            // Every entry of ReleBeams is processed, so one focus annotation can
                            // set FocusReleRein on several beams.
                            if (ele as FocusReinStr_B != null)
                            {
                                FocusReinStr_B focusReinStr_B = ele as FocusReinStr_B;
                                foreach (var releFele in focusReinStr_B.ReleBeams)
                                {
                                    if (!releFele.ifMultSec)
                                    {
                                        foreach (var beam in view.GFloor.GBeams)
                                        {
                                            if (releFele.ReleUid == beam.UniqueId)
                                            {
                                                // The record is keyed by the view id, so the same
                                                // beam can carry different annotations in different
                                                // views.
                                                var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                beamrelerein.FocusReleRein = new ExtReleEle(focusReinStr_B, true);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var relerefid in releFele.ReleUids)
                                        {
                                            foreach (var beam in view.GFloor.GBeams)
                                            {
                                                if (relerefid == beam.UniqueId)
                                                {
                                                    var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                    beamrelerein.FocusReleRein = new ExtReleEle(focusReinStr_B, true);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ele as BotReinStr_B != null)
                            {
                                // Has a single ReleBeam and sets BotReleRein, replacing any
                                // earlier value in that view's record.
                                BotReinStr_B botReinStr_B = ele as BotReinStr_B;
                                if (!botReinStr_B.ReleBeam.ifMultSec)
                                {
                                    foreach (var beam in view.GFloor.GBeams)
                                    {
                                        if (botReinStr_B.ReleBeam.ReleUid == beam.UniqueId)
                                        {
                                            var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                            beamrelerein.BotReleRein = new ExtReleEle(botReinStr_B, true);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var relerefid in botReinStr_B.ReleBeam.ReleUids)
                                    {
                                        foreach (var beam in view.GFloor.GBeams)
                                        {
                                            if (relerefid == beam.UniqueId)
                                            {
                                                var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                beamrelerein.BotReleRein = new ExtReleEle(botReinStr_B, true);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ele as TopReinStr_B != null)
                            {
                                TopReinStr_B topReinStr_B = ele as TopReinStr_B;
                                // Without IfT, every related beam receives the element through
                                // SetTopReleEle, together with that relation's RelePl and the view
                                // id.
                                if (!topReinStr_B.IfT)
                                {
                                    foreach (var relebeam in topReinStr_B.ReleBeams)
                                    {
                                        if (!relebeam.ifMultSec)
                                        {
                                            foreach (var beam in view.GFloor.GBeams)
                                            {
                                                if (relebeam.ReleUid == beam.UniqueId)
                                                {
                                                    beam.SetTopReleEle(relebeam.RelePl, new ExtReleEle(topReinStr_B, true), view.UniqueId);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var relerefid in relebeam.ReleUids)
                                            {
                                                foreach (var beam in view.GFloor.GBeams)
                                                {
                                                    if (relerefid == beam.UniqueId)
                                                    {
                                                        beam.SetTopReleEle(relebeam.RelePl, new ExtReleEle(topReinStr_B, true), view.UniqueId);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //只绑定一个
                                    if (topReinStr_B.ReleBeams.Count > 0)
                                    {
                                        // With IfT, only the first related beam counts, and the
                                        // element goes to MidReleRein. An empty ReleBeams list
                                        // attaches nothing.
                                        if (!topReinStr_B.ReleBeams[0].ifMultSec)
                                        {
                                            foreach (var beam in view.GFloor.GBeams)
                                            {
                                                if (topReinStr_B.ReleBeams[0].ReleUid == beam.UniqueId)
                                                {
                                                    var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                    beamrelerein.MidReleRein = new ExtReleEle(topReinStr_B, true);
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var relerefid in topReinStr_B.ReleBeams[0].ReleUids)
                                            {
                                                foreach (var beam in view.GFloor.GBeams)
                                                {
                                                    if (relerefid == beam.UniqueId)
                                                    {
                                                        var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                        beamrelerein.MidReleRein = new ExtReleEle(topReinStr_B, true);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ele as SubReinStr_B != null)
                            {
                                // Sub annotations are added to the SubStrEles list rather than
                                // replacing a single slot, so several can sit on one beam for the
                                // same view.
                                SubReinStr_B subReinStr_B = ele as SubReinStr_B;
                                if (!subReinStr_B.ReleBeam.ifMultSec)
                                {
                                    foreach (var beam in view.GFloor.GBeams)
                                    {
                                        if (subReinStr_B.ReleBeam.ReleUid == beam.UniqueId)
                                        {
                                            var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                            beamrelerein.SubStrEles.Add(new ExtReleEle(subReinStr_B, true));
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var relerefid in subReinStr_B.ReleBeam.ReleUids)
                                    {
                                        foreach (var beam in view.GFloor.GBeams)
                                        {
                                            if (relerefid == beam.UniqueId)
                                            {
                                                var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                beamrelerein.SubStrEles.Add(new ExtReleEle(subReinStr_B, true));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ele as AddReinStr_B != null)
                            {
                                // Added-reinforcement annotations accumulate in AddStrEles in the
                                // same way, including once per beam for multi-section relations.
                                AddReinStr_B addReinStr_B = ele as AddReinStr_B;
                                if (!addReinStr_B.ReleBeam.ifMultSec)
                                {
                                    foreach (var beam in view.GFloor.GBeams)
                                    {
                                        if (addReinStr_B.ReleBeam.ReleUid == beam.UniqueId)
                                        {
                                            var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                            beamrelerein.AddStrEles.Add(new ExtReleEle(addReinStr_B, true));
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var relerefid in addReinStr_B.ReleBeam.ReleUids)
                                    {
                                        foreach (var beam in view.GFloor.GBeams)
                                        {
                                            if (relerefid == beam.UniqueId)
                                            {
                                                var beamrelerein = beam.GetBeamReleRein(view.UniqueId);
                                                beamrelerein.AddStrEles.Add(new ExtReleEle(addReinStr_B, true));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ele as BeamSeatSign_B != null)
                            {
                                // Seat signs hold a direct Beam reference, set to the first beam
                                // of the view's floor whose UniqueId equals BeamUid. If none
                                // matches, the reference is left as it was.
                                BeamSeatSign_B beamSeatSign_B = ele as BeamSeatSign_B;
                                foreach (var beam in view.GFloor.GBeams)
                                {
                                    if (beamSeatSign_B.BeamUid == beam.UniqueId)
                                    {
                                        beamSeatSign_B.Beam = beam;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //标签的关联按UID取用时找回（BeamReleRein已保存），梁座标记的梁需重新绑定
                    foreach (var view in guiProject.GetViewList())
                    {
                        // Format 4 files keep the per-beam annotation records themselves, so only
                        // seat signs are rebuilt. The walk covers GViews, GStanViews and
                        // GNatuViews together, and each visited view must have GFloor set, because
                        // ReBuildRele receives that floor's beams.
                        foreach (var ele in view.GElements)
                        {
                            if (ele as BeamSeatSign_B != null)
                            {
                                (ele as BeamSeatSign_B).ReBuildRele(view.GFloor.GBeams);
                            }
                        }
                    }
                }
                #endregion

                #region 链接文件对应
                // Views whose GRvtLinkUid differs from the initial literal get the first link
                // floor, across all links, whose UniqueId matches. Setting i to the count after
                // the inner break also ends the outer loop. Only GViews are processed here.
                foreach (var view in guiProject.GViews)
                {
                    if (view.GRvtLinkUid != "xxxx")
                    {
                        for (int i = 0; i < guiProject.GRvtLinks.Count; i++)
                        {
                            foreach (var floor in guiProject.GRvtLinks[i].GRvtFloors)
                            {
                                if (floor.UniqueId == view.GRvtLinkUid)
                                {
                                    view.GRvtLink = floor;
                                    i = guiProject.GRvtLinks.Count;
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region 绑定视图关联

                // Resolves each stored relation to an object. Floor relations (IfFloor) find the
                // floor by SourceUniqueId, then look up EleUniqueId in the list that EleType
                // selects: beams, plates, columns or walls. Other relations find a standard view
                // by SourceUniqueId, and only EleType Element is matched against its elements.
                // Unresolved relations are removed, so after loading every remaining relation in
                // GViews has Ele set.
                foreach (var view in guiProject.GViews)
                {
                    for (int i = 0; i < view.GRelaElements.Count; i++)
                    {
                        bool find = false;
                        if (view.GRelaElements[i].IfFloor)
                        {
                            foreach (var floor in guiProject.GFloors)
                            {
                                if (floor.UniqueId == view.GRelaElements[i].SourceUniqueId)
                                {
                                    if (view.GRelaElements[i].EleType == ElementType.Beam)
                                    {
                                        foreach (var beam in floor.GBeams)
                                        {
                                            if (beam.UniqueId == view.GRelaElements[i].EleUniqueId)
                                            {
                                                view.GRelaElements[i].Ele = beam;
                                                find = true;
                                                break;
                                            }
                                        }
                                    }
                                    else if (view.GRelaElements[i].EleType == ElementType.Plate)
                                    {
                                        foreach (var plate in floor.GPlates)
                                        {
                                            if (plate.UniqueId == view.GRelaElements[i].EleUniqueId)
                                            {
                                                view.GRelaElements[i].Ele = plate;
                                                find = true;
                                                break;
                                            }
                                        }
                                    }
                                    else if (view.GRelaElements[i].EleType == ElementType.Column)
                                    {
                                        foreach (var column in floor.GColumns)
                                        {
                                            if (column.UniqueId == view.GRelaElements[i].EleUniqueId)
                                            {
                                                view.GRelaElements[i].Ele = column;
                                                find = true;
                                                break;
                                            }
                                        }
                                    }
                                    else if (view.GRelaElements[i].EleType == ElementType.Wall)
                                    {
                                        foreach (var wall in floor.GWalls)
                                        {
                                            if (wall.UniqueId == view.GRelaElements[i].EleUniqueId)
                                            {
                                                view.GRelaElements[i].Ele = wall;
                                                find = true;
                                                break;
                                            }
                                        }
                                    }
                                    // Stops after the first floor with the matching id, whether or
                                    // not the element was found in it.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (var stanview in guiProject.GStanViews)
                            {
                                if (stanview.UniqueId == view.GRelaElements[i].SourceUniqueId)
                                {
                                    if (view.GRelaElements[i].EleType == ElementType.Element)
                                    {
                                        foreach (var ele in stanview.GElements)
                                        {
                                            if (ele.UniqueId == view.GRelaElements[i].EleUniqueId)
                                            {
                                                view.GRelaElements[i].Ele = ele;
                                                find = true;
                                                break;
                                            }
                                        }
                                    }
                                    // Likewise stops at the first standard view with the matching
                                    // id.
                                    break;
                                }
                            }
                        }

                        // Example: a Column relation whose column no longer exists, or a floor
                        // relation with EleType Element, finds nothing and is removed. The i--
                        // keeps the next entry from being skipped.
                        if (!find)
                        {
                            view.GRelaElements.RemoveAt(i);
                            i--;
                        }
                    }
                }
                #endregion
            }
            catch (Exception vv)
            {
                // Every exception ends here: corrupt data, a truncated file, an unknown version or
                // a failure in the binding steps. The exception text is shown and null is
                // returned, so callers must handle a null project.
                MessageBox.Show("读取项目数据失败，数据是更高版本的程序生成的，请升级到最新版本！" + "\r\n" + "错误信息：\r\n" + vv.ToString());
                return null;
            }

            // Reached only on success; the reader is closed before its stream.
            reader.Close();
            fi.Close();
            return guiProject;
        }
        #endregion


        #region GetFloorNum 获取文件楼层数量
        /// <summary>
        /// Returns a file's floor count without loading any floors. It must parse every earlier
        /// section, because their lengths are known only by reading them, and it stops after the
        /// Int32 that precedes the floors. Each branch has to stay in step with ProLoad's section
        /// order. An unknown version matches no branch and returns 0. Read errors are not caught
        /// here and reach the caller.
        /// </summary>
        public static int GetFloorNum(string path)
        {
            // Scratch project that only receives the parsed sections; it is discarded when the
            // count is returned.
            GuiProject guiProject = new GuiProject();
            int num = 0;

            FileStream fi = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fi);

            int verint = reader.ReadInt32();
            if (verint == 0)
            {
                #region 读取项目名称和路径
                guiProject.Title = reader.ReadString();
                guiProject.ProPath = reader.ReadString();
                guiProject.ActivViewUid = reader.ReadString();
                guiProject.AclineStyleIndex = reader.ReadInt32();
                guiProject.ActextStyleIndex = reader.ReadInt32();
                guiProject.AcdimStyleIndex = reader.ReadInt32();
                #endregion

                #region 项目 线型、文字、标注样式
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                if (num > 0)
                {
                    guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        var textnum = reader.ReadInt32();
                        for (int j = 0; j < textnum; j++)
                        {
                            GuiTextStyle textStyle = new GuiTextStyle();
                            textStyle.DataLoad(reader);
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                        }
                    }
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDimStyle dimStyle = new GuiDimStyle();
                    dimStyle.DataLoad(reader);
                    guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    var readbyte = reader.ReadByte();
                    var readbyte1 = reader.ReadByte();
                    var readbyte2 = reader.ReadByte();
                    guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                }
                #endregion

                #region 项目总信息
                guiProject.GTotalInfo.DataLoad(reader);
                #endregion

                #region 读取 梁、柱、墙、板类型

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiBeamType beamType = new GuiBeamType();
                    beamType.DataLoad(reader);
                    guiProject.GBeamTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiColumnType beamType = new GuiColumnType();
                    beamType.DataLoad(reader);
                    guiProject.GColumnTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiWallType wallType = new GuiWallType();
                    wallType.DataLoad(reader);
                    guiProject.GWallTypes.Add(wallType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiPlateType beamType = new GuiPlateType();
                    beamType.DataLoad(reader);
                    guiProject.GPlateTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    guiProject.GBlockNames.Add(reader.ReadString());
                }
                #endregion

                #region 楼层载入项目
                guiProject.ExportToRvt.DataLoad(reader);
                // The last value read into num is the floor count, which is returned; the floors
                // themselves are never read.
                num = reader.ReadInt32();
                #endregion
            }
            else if (verint == 1)
            {
                #region 读取项目名称和路径
                guiProject.Title = reader.ReadString();
                guiProject.ProPath = reader.ReadString();
                guiProject.ActivViewUid = reader.ReadString();
                guiProject.AclineStyleIndex = reader.ReadInt32();
                guiProject.ActextStyleIndex = reader.ReadInt32();
                guiProject.AcdimStyleIndex = reader.ReadInt32();
                #endregion

                #region 项目 线型、文字、标注样式
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                }

                // Format 1 adds the link line style section here, as in ProLoad.
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                if (num > 0)
                {
                    guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        var textnum = reader.ReadInt32();
                        for (int j = 0; j < textnum; j++)
                        {
                            GuiTextStyle textStyle = new GuiTextStyle();
                            textStyle.DataLoad(reader);
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                        }
                    }
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDimStyle dimStyle = new GuiDimStyle();
                    dimStyle.DataLoad(reader);
                    guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    var readbyte = reader.ReadByte();
                    var readbyte1 = reader.ReadByte();
                    var readbyte2 = reader.ReadByte();
                    guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                }
                #endregion

                #region 项目总信息
                guiProject.GTotalInfo.DataLoad(reader);
                #endregion

                #region 读取 梁、柱、墙、板类型

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiBeamType beamType = new GuiBeamType();
                    beamType.DataLoad(reader);
                    guiProject.GBeamTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiColumnType beamType = new GuiColumnType();
                    beamType.DataLoad(reader);
                    guiProject.GColumnTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiWallType wallType = new GuiWallType();
                    wallType.DataLoad(reader);
                    guiProject.GWallTypes.Add(wallType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiPlateType beamType = new GuiPlateType();
                    beamType.DataLoad(reader);
                    guiProject.GPlateTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    guiProject.GBlockNames.Add(reader.ReadString());
                }
                #endregion

                #region 楼层载入项目
                guiProject.ExportToRvt.DataLoad(reader);
                num = reader.ReadInt32();
                #endregion
            }
            else if (verint == 2)
            {
                #region 读取项目名称和路径
                guiProject.Title = reader.ReadString();
                guiProject.ProPath = reader.ReadString();
                guiProject.ActivViewUid = reader.ReadString();
                guiProject.AclineStyleIndex = reader.ReadInt32();
                guiProject.ActextStyleIndex = reader.ReadInt32();
                guiProject.AcdimStyleIndex = reader.ReadInt32();
                #endregion

                #region 项目 线型、文字、标注样式
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                if (num > 0)
                {
                    guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        var textnum = reader.ReadInt32();
                        for (int j = 0; j < textnum; j++)
                        {
                            GuiTextStyle textStyle = new GuiTextStyle();
                            textStyle.DataLoad(reader);
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                        }
                    }
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDimStyle dimStyle = new GuiDimStyle();
                    dimStyle.DataLoad(reader);
                    guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    var readbyte = reader.ReadByte();
                    var readbyte1 = reader.ReadByte();
                    var readbyte2 = reader.ReadByte();
                    guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                }
                #endregion

                #region 项目总信息
                guiProject.GTotalInfo.DataLoad(reader);
                #endregion

                #region 读取 梁、柱、墙、板类型

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiBeamType beamType = new GuiBeamType();
                    beamType.DataLoad(reader);
                    guiProject.GBeamTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiColumnType beamType = new GuiColumnType();
                    beamType.DataLoad(reader);
                    guiProject.GColumnTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiWallType wallType = new GuiWallType();
                    wallType.DataLoad(reader);
                    guiProject.GWallTypes.Add(wallType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiPlateType beamType = new GuiPlateType();
                    beamType.DataLoad(reader);
                    guiProject.GPlateTypes.Add(beamType);
                }
                #endregion

                #region 节点库
                // Format 2 and later read the detail sections before the block names.
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDetSec guiDet = new GuiDetSec();
                    guiDet.DataLoad(reader);
                    guiProject.GDetSecs.Add(guiDet);
                }
                #endregion

                #region 读取图块名称
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    guiProject.GBlockNames.Add(reader.ReadString());
                }
                #endregion

                #region 楼层载入项目
                guiProject.ExportToRvt.DataLoad(reader);
                num = reader.ReadInt32();
                #endregion
            }
            else if (verint == 3)
            {
                #region 读取项目名称和路径
                guiProject.Title = reader.ReadString();
                guiProject.ProPath = reader.ReadString();
                guiProject.ActivViewUid = reader.ReadString();
                guiProject.AclineStyleIndex = reader.ReadInt32();
                guiProject.ActextStyleIndex = reader.ReadInt32();
                guiProject.AcdimStyleIndex = reader.ReadInt32();
                #endregion

                #region 项目 线型、文字、标注样式
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                if (num > 0)
                {
                    guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        var textnum = reader.ReadInt32();
                        for (int j = 0; j < textnum; j++)
                        {
                            GuiTextStyle textStyle = new GuiTextStyle();
                            textStyle.DataLoad(reader);
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                        }
                    }
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDimStyle dimStyle = new GuiDimStyle();
                    dimStyle.DataLoad(reader);
                    guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    var readbyte = reader.ReadByte();
                    var readbyte1 = reader.ReadByte();
                    var readbyte2 = reader.ReadByte();
                    guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                }
                #endregion

                #region 项目总信息
                guiProject.GTotalInfo.DataLoad(reader);
                #endregion

                #region 读取 梁、柱、墙、板类型

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiBeamType beamType = new GuiBeamType();
                    beamType.DataLoad(reader);
                    guiProject.GBeamTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiColumnType beamType = new GuiColumnType();
                    beamType.DataLoad(reader);
                    guiProject.GColumnTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiWallType wallType = new GuiWallType();
                    wallType.DataLoad(reader);
                    guiProject.GWallTypes.Add(wallType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiPlateType beamType = new GuiPlateType();
                    beamType.DataLoad(reader);
                    guiProject.GPlateTypes.Add(beamType);
                }
                #endregion

                #region 节点库
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDetSec guiDet = new GuiDetSec();
                    guiDet.DataLoad(reader);
                    guiProject.GDetSecs.Add(guiDet);
                }
                #endregion

                #region 读取图块名称
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    guiProject.GBlockNames.Add(reader.ReadString());
                }
                #endregion

                #region 楼层载入项目
                guiProject.ExportToRvt.DataLoad(reader);
                num = reader.ReadInt32();
                #endregion
            }
            else if (verint == 4)
            {
                #region 读取项目名称和路径
                // Format 4 adds sections only after the floors, so up to the floor count it reads
                // the same sequence as format 3.
                guiProject.Title = reader.ReadString();
                guiProject.ProPath = reader.ReadString();
                guiProject.ActivViewUid = reader.ReadString();
                guiProject.AclineStyleIndex = reader.ReadInt32();
                guiProject.ActextStyleIndex = reader.ReadInt32();
                guiProject.AcdimStyleIndex = reader.ReadInt32();
                #endregion

                #region 项目 线型、文字、标注样式
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_user.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiLineStyle linestyle = new GuiLineStyle();
                    linestyle.DataLoad(reader);
                    guiProject.GLineStyleManage_link.LineStyleInfoList.Add(linestyle);
                }

                num = reader.ReadInt32();
                if (num > 0)
                {
                    guiProject.GTextStyleManage_user.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[num];
                    for (int i = 0; i < num; i++)
                    {
                        guiProject.GTextStyleManage_user.TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        var textnum = reader.ReadInt32();
                        for (int j = 0; j < textnum; j++)
                        {
                            GuiTextStyle textStyle = new GuiTextStyle();
                            textStyle.DataLoad(reader);
                            guiProject.GTextStyleManage_user.TextStyleInfoList[i].Add(textStyle);
                        }
                    }
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDimStyle dimStyle = new GuiDimStyle();
                    dimStyle.DataLoad(reader);
                    guiProject.GDimStyleManage_user.DimStyleInfoList.Add(dimStyle);
                }

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    var readbyte = reader.ReadByte();
                    var readbyte1 = reader.ReadByte();
                    var readbyte2 = reader.ReadByte();
                    guiProject.GTextColors.Add(Color.FromArgb(readbyte, readbyte1, readbyte2));
                }
                #endregion

                #region 项目总信息
                guiProject.GTotalInfo.DataLoad(reader);
                #endregion

                #region 读取 梁、柱、墙、板类型

                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiBeamType beamType = new GuiBeamType();
                    beamType.DataLoad(reader);
                    guiProject.GBeamTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiColumnType beamType = new GuiColumnType();
                    beamType.DataLoad(reader);
                    guiProject.GColumnTypes.Add(beamType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiWallType wallType = new GuiWallType();
                    wallType.DataLoad(reader);
                    guiProject.GWallTypes.Add(wallType);
                }
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiPlateType beamType = new GuiPlateType();
                    beamType.DataLoad(reader);
                    guiProject.GPlateTypes.Add(beamType);
                }
                #endregion

                #region 节点库
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    GuiDetSec guiDet = new GuiDetSec();
                    guiDet.DataLoad(reader);
                    guiProject.GDetSecs.Add(guiDet);
                }
                #endregion

                #region 读取图块名称
                num = reader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    guiProject.GBlockNames.Add(reader.ReadString());
                }
                #endregion

                #region 楼层载入项目
                guiProject.ExportToRvt.DataLoad(reader);
                num = reader.ReadInt32();
                #endregion
            }

            // Closed only when parsing finishes without an exception.
            reader.Close();
            fi.Close();

            // Still 0 when the version matched no branch, since num keeps its initial value.
            return num;
        }
        #endregion

        /// <summary>
        /// Position of the first floor with this id, or -1 when none matches; the same search as
        /// the second half of ActivFloor.
        /// </summary>
        public int GetFloorIndex(string UniqueId)
        {
            for (int i = 0; i < GFloors.Count; i++)
            {
                if (GFloors[i].UniqueId == UniqueId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first beam type with the given UniqueId, or null, by linear scan. The wall,
        /// column and plate getters below follow the same rule for their lists.
        /// </summary>
        public GuiBeamType GetBeamType(string UniqueId)
        {
            foreach (var beamType in GBeamTypes)
            {
                if (beamType.UniqueId == UniqueId)
                {
                    return beamType;
                }
            }

            return null;
        }
        public GuiWallType GetWallType(string UniqueId)
        {
            foreach (var wallType in GWallTypes)
            {
                if (wallType.UniqueId == UniqueId)
                {
                    return wallType;
                }
            }

            return null;
        }
        public GuiColumnType GetColType(string UniqueId)
        {
            foreach (var colType in GColumnTypes)
            {
                if (colType.UniqueId == UniqueId)
                {
                    return colType;
                }
            }

            return null;
        }
        /// <summary>
        /// Plate type lookup under this method name: first match on UniqueId, otherwise null.
        /// </summary>
        public GuiPlateType GetPlateype(string UniqueId)
        {
            foreach (var plateType in GPlateTypes)
            {
                if (plateType.UniqueId == UniqueId)
                {
                    return plateType;
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether any line or circle uses pen index StyleIndex, stopping at the first hit.
        /// It scans the beams, columns and walls of every floor, then the elements of GViews.
        /// Plates and the elements of GStanViews and GNatuViews are not examined.
        /// </summary>
        public bool IfLineStyleUse(int StyleIndex)
        {
            foreach (var floor in GFloors)
            {
                foreach (var beam in floor.GBeams)
                {
                    foreach (var line in beam.Lines)
                    {
                        if (line.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                    foreach (var circle in beam.Circles)
                    {
                        if (circle.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
                foreach (var column in floor.GColumns)
                {
                    foreach (var line in column.Lines)
                    {
                        if (line.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                    foreach (var circle in column.Circles)
                    {
                        if (circle.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
                foreach (var wall in floor.GWalls)
                {
                    foreach (var line in wall.Lines)
                    {
                        if (line.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                    foreach (var circle in wall.Circles)
                    {
                        if (circle.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
            }
            // Elements of ordinary views are checked only after every floor has been scanned
            // without a hit.
            foreach (var view in GViews)
            {
                foreach (var element in view.GElements)
                {
                    foreach (var line in element.Lines)
                    {
                        if (line.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                    foreach (var circle in element.Circles)
                    {
                        if (circle.penIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as IfLineStyleUse, but it compares each text's TypeIndex, over the beams,
        /// columns and walls of the floors and the elements of GViews.
        /// </summary>
        public bool IfTextStyleUse(int StyleIndex)
        {
            foreach (var floor in GFloors)
            {
                foreach (var beam in floor.GBeams)
                {
                    foreach (var text in beam.Texts)
                    {
                        if (text.TypeIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
                foreach (var column in floor.GColumns)
                {
                    foreach (var text in column.Texts)
                    {
                        if (text.TypeIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
                foreach (var wall in floor.GWalls)
                {
                    foreach (var text in wall.Texts)
                    {
                        if (text.TypeIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
            }
            foreach (var view in GViews)
            {
                foreach (var element in view.GElements)
                {
                    foreach (var text in element.Texts)
                    {
                        if (text.TypeIndex == StyleIndex)
                        {
                            return true;
                        }
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// First standard view whose VNum equals stanNum, or null. Matching is by VNum, not by
        /// position in GStanViews.
        /// </summary>
        public GuiView GetStanView(int stanNum)
        {
            foreach(var view in GStanViews)
            {
                if (view.VNum == stanNum)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list of GViews, then GStanViews, then GNatuViews. Adding to or removing
        /// from it leaves the project's own lists unchanged, but the views it contains are the
        /// project's objects.
        /// </summary>
        public List<GuiView> GetViewList()
        {
            List<GuiView> guiViews = new List<GuiView>();
            guiViews.AddRange(GViews);
            guiViews.AddRange(GStanViews);
            guiViews.AddRange(GNatuViews);
            return guiViews;
        }

        /// <summary>
        /// Rebuilds GNatuViews from scratch, with one view per natural floor record whose StNum
        /// names an existing standard view, in the order of naturalFlManage. Records that point at
        /// a missing standard view are skipped. Precondition: the standard views have GFloor set,
        /// because each natural view is built on its standard view's floor.
        /// </summary>
        public void UpDateNatuViews()
        {
            //自然层生成前先清空上一次生成数据
            GNatuViews.Clear();

            foreach (var natuInfo in naturalFlManage.naturalFlInfos) //遍历自然层
            {
                GuiView stanView = GetStanView(natuInfo.StNum);
                if (stanView != null)   //对应标准层是否存在
                {
                    // The new view takes the standard view's floor and scale, then its own number
                    // FlNum, type S04 and the record's name. Elements and the DWG link are taken
                    // from the standard view rather than loaded separately.
                    GuiView newView = new GuiView(stanView.GFloor, (int)stanView.ViewScale);
                    newView.VSort = ViewSort.NatuView;  //视图类型为自然层
                    newView.VNum = natuInfo.FlNum;
                    newView.ViewType = "S04";
                    newView.ViewName = natuInfo.viewName;
                    newView.GElements = stanView.GElements;
                    newView.GDwgLink = stanView.GDwgLink;
                    GNatuViews.Add(newView);
                }
            }

            // Each natural view is related to the columns and walls of the next view in the list,
            // tagged with that view's floor id; the last view gets none. Example: views N1, N2, N3
            // give N1 the elements of N2's floor and N2 those of N3's. Consecutive views built on
            // one standard floor add that same floor's elements.
            for (int i=0;i< GNatuViews.Count-1;i++)
            {
                GNatuViews[i].AddRelaEles(GNatuViews[i + 1].GFloor.GColumns, GNatuViews[i + 1].GFloor.UniqueId);
                GNatuViews[i].AddRelaEles(GNatuViews[i + 1].GFloor.GWalls, GNatuViews[i + 1].GFloor.UniqueId);
            }
        }

        /// <summary>
        /// Returns the strings "1" to n for n standard views, based on the count rather than their
        /// VNum values; the list is empty when there are no standard views.
        /// </summary>
        public List<string> GetStanList()
        {
            List<string> stanstr = new List<string>();
            for (int i=1;i <= GStanViews.Count;i++)
            {
                stanstr.Add(i.ToString());
            }

            return stanstr;
        }
    }
}
