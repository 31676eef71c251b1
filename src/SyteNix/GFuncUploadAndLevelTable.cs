/*
 * This file gathers the upload of error diagnostics, the lookup of the wall or beam under a line,
 * the building of the storey level table, a slab reinforcement area formula and the flattening of
 * nested element blocks. UploadErrorFiles saves the project copy and an error report, then uses a
 * date marker so that calculation and project files are added at most once per day, and hands the
 * list to CosOperate. FloorLevelTable derives floor numbers, levels and heights from GNatuViews.
 * It takes per-storey member labels from an ID1.con file when present, or else from the most
 * frequent shareStr1_2 on each floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SharpDX.Mathematics.Interop;
using SharpDX;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using CyvaZa;
using GuiDB;
using ShxReader;
using EBCore;
using SharpDX.Mathematics;
using System.Runtime.InteropServices;
using TencentCos;
namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 错误上传
        /// </summary>
        public static void UploadErrorFiles(EBDB EbDb, string CalPath, CalSoft calSoft, string Note = "xxxx", Exception e = null, List<string> Log = null)
        {
            // Any exception anywhere in the method is caught by the empty catch, so the method
            // returns without uploading and without reporting anything.
            try
            {
                CosOperate cosOperate = new CosOperate("ErrorUpload");
                List<string> lpath = new List<string>();
                string pathpro = EbDb.GProject.ProPath;
                string pathsoft = EBDB.SoftPath;
                string pathcal = CalPath;
                FileInfo fStyle = new FileInfo(pathpro);
                string pathStyle = fStyle.DirectoryName;
                // Drops the last three characters of the project path. For example, "Proj.eb"
                // becomes "Proj", so pathFolder becomes "Proj[ProData]".
                string pathpro0 = pathpro.Substring(0, pathpro.Length - 3);
                //保存当前工程
                string pathtemp = pathsoft + "\\Error.eb";
                // The project is saved to Error.eb in the software folder before any early return,
                // so that file is written even when the report is later skipped.
                EbDb.GProject.ProSave(pathtemp);
                lpath.Add(pathtemp);

                //设置错误节点
                string pathFolder = pathpro0 + "[ProData]";
                #region error
                //当有异常时，保存异常报告
                if (e != null)
                {
                    //判断有无当前的错误报告，如果和当前的错误报告解决的bug一样，不发送文件
                    string pathError = pathFolder + "\\error.txt";

                    #region 写错误文件
                    // Deduplication: if the stored report's first line equals Note, the whole
                    // method returns and nothing is uploaded. Otherwise the file is truncated to
                    // zero length, so the rewrite below leaves no tail from the longer old text.
                    if (File.Exists(pathError))
                    {
                        StreamReader s = new StreamReader(pathError, Encoding.Default);
                        string title = s.ReadLine();
                        if (title == Note)
                        {
                            s.Close();
                            return;
                        }
                        s.Close();
                        File.Create(pathError).Dispose();
                    }


                    string viewStatus = EbDb.ActivView2D.ViewStatus;
                    SharpDX.Point mouseInViewPt = new SharpDX.Point((int)EbDb.ActivView2D.ViewCurPt.X, (int)EbDb.ActivView2D.ViewCurPt.Y);
                    string KeyName = EbDb.KeyName;
                    string cmdActiv = EbDb.cmdActiv;
                    string vname = EbDb.ActivView2D.GView.ViewName;

                    // OpenOrCreate does not truncate the file; the File.Create above is what
                    // clears it. The first line is Note, which is the value the dedup check
                    // compares against.
                    FileStream fs = File.Open(pathError, FileMode.OpenOrCreate);
                    StreamWriter s1 = new StreamWriter(fs, Encoding.Default);
                    s1.Write(Note);
                    s1.Write("\r\n");
                    s1.Write(e.ToString());
                    s1.Write("\r\n");
                    s1.Write("当前视图的绘图状态:" + viewStatus);
                    s1.Write("\r\n");
                    s1.Write("鼠标在当前视图中的坐标:" + mouseInViewPt.X.ToString() + "," + mouseInViewPt.Y.ToString());
                    s1.Write("\r\n");
                    s1.Write("上一个命令的名称:" + KeyName);
                    s1.Write("\r\n");
                    s1.Write("描述当前正在执行中的命令:" + cmdActiv);
                    s1.Write("\r\n");
                    s1.Write("当前激活视图的名称:" + vname);
                    s1.Write("\r\n");
                    s1.Write("当前EasyBIM版本:" + EBDB.Version);
                    s1.Write("\r\n");
                    s1.Write("日志:");
                    s1.Write("\r\n");

                    if (Log != null)
                    {
                        for (int i = 0; i < Log.Count; i++)
                        {
                            s1.Write(Log[i]);
                            s1.Write("\r\n");
                        }
                    }
                    s1.Close();
                    fs.Close();

                    lpath.Add(pathError);
                    #endregion
                }
                #endregion

                #region 上传文件判断当天是否有上传计划

                //判断当天 是否存在此错误报告
                int ifFileExist = 0;
                string pathDate = pathFolder;
                pathDate = pathDate + "\\etime.etime";
                // etime.etime holds the date of the last full upload. When it equals today,
                // ifFileExist is 1 and only Error.eb and error.txt (if written) are uploaded.
                if (File.Exists(pathDate))
                {
                    StreamReader s = new StreamReader(pathDate, Encoding.Default);
                    string title = s.ReadLine();
                    if (title == DateTime.Today.ToString())
                    {
                        ifFileExist = 1;
                    }
                    s.Close();
                    if (ifFileExist == 0)
                    {
                        // The marker is emptied before being rewritten, for the same reason as
                        // error.txt: OpenOrCreate would otherwise leave old trailing characters.
                        File.Create(pathDate).Dispose();
                    }
                }

                if (ifFileExist == 0)
                {
                    FileStream fs = File.Open(pathDate, FileMode.OpenOrCreate);
                    StreamWriter s = new StreamWriter(fs, Encoding.Default);
                    s.Write(DateTime.Today.ToString());
                    s.Close();
                    fs.Close();
                    {
                        //计算接口
                        string pathYJK = null;
                        if (calSoft == CalSoft.YJK)
                        {
                            if (Directory.Exists(pathcal))
                            {
                                // If SearchFile finds nothing, the combined path ends in a
                                // backslash, File.Exists returns false and nothing is added.
                                pathYJK = SearchFile(pathcal, "yjk");
                                pathYJK = pathcal + "\\" + pathYJK;
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SPara.par";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\yjkSPara.INI";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                //实配
                                pathYJK = pathcal + "\\设计结果\\wmass.out";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                            }

                        }
                        else
                        {
                            if (Directory.Exists(pathcal))
                            {
                                // The uppercase extension is tried first. The lowercase search
                                // runs only when the first one returns null.
                                pathYJK = SearchFile(pathcal, ".JWS");
                                if (pathYJK == null)
                                {
                                    pathYJK = SearchFile(pathcal, ".jws");
                                }
                                pathYJK = pathcal + "\\" + pathYJK;
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\CASESINFO.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SAT_DEF.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SAT_DEF_NEW.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SAT_INFO_ADD.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SAT_SGCXC.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\CASESINFO.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SATREINFORCE_PARA_BY_KST.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\SATREINFORCE_PARA_BY_LAYER.PM";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\WBM_Kind.pm";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                                pathYJK = pathcal + "\\WMASS.OUT";
                                if (File.Exists(pathYJK))
                                {
                                    lpath.Add(pathYJK);
                                }
                            }
                        }
                        //工程数据
                        if (Directory.Exists(pathFolder))
                        {
                            // Files whose names contain ID1, error.txt or etime.etime are skipped.
                            // error.txt is already in the list when an exception was passed.
                            List<string> allPath = GetAllPath(pathFolder);
                            foreach (string name in allPath)
                            {
                                if (name.Contains("ID1") || name.Contains("error.txt") || name.Contains("etime.etime")) continue;
                                lpath.Add(name);
                            }
                        }
                        // Every entry in the software folder whose name contains ".dat" and that
                        // is a file is added, along with every file directly inside BeamSet.
                        foreach (string name in Directory.GetFileSystemEntries(pathsoft)) if (name.Contains(".dat") && (File.Exists(name))) lpath.Add(name);
                        string strpath = pathsoft + "\\BeamSet";
                        if (Directory.Exists(strpath))
                        {
                            foreach (string name in Directory.GetFileSystemEntries(strpath)) if (File.Exists(name)) lpath.Add(name);
                        }
                    }
                }
                #endregion

                //上传文件
                cosOperate.ObjectUpload(EbDb.userID, lpath, Note, pathcal, pathStyle, pathsoft);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 4.获得座落在当前线上的梁墙对象
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static DbElement GetSeatEle(DbLine line, List<GuiBeam> GBeams, List<GuiWall> GWalls)
        {
            // The search point is the line's midpoint, and the required angle is the line's own
            // direction.
            DbPt pmid = new DbLine(line.ptSt, line.ptEnd, 9).ptMid;
            double Ang = GMath.LineAng(line.ptSt, line.ptEnd);

            return GetSeatEle(pmid, GBeams, GWalls, Ang);
        }
        /// <summary>
        /// 4.获得座落在当前点上的梁墙对象
        /// </summary>
        /// <returns></returns>
        public static DbElement GetSeatEle(DbPt pmid, List<GuiBeam> GBeams, List<GuiWall> GWalls, double Ang, double Rang = 0.1)
        {
            // A 2 by 2 box around the point is used for a cheap IfCross rejection before the
            // polygon test.
            double xmin = pmid.X;
            double xmax = pmid.X;
            double ymin = pmid.Y;
            double ymax = pmid.Y;
            xmax++;
            ymax++;
            xmin--;
            ymin--;

            // Walls are searched before beams, so when both contain the point at a matching angle
            // the wall is returned. The first match in list order wins, and null means no element
            // matched.
            foreach (var gWall in GWalls)
            {
                if (!IfCross(gWall, xmin, xmax, ymin, ymax)) continue;


                RecBox rec = new RecBox(gWall);
                List<DbPt> lstrec = rec.Pts.ToList();

                // A candidate must contain the point inside its RecBox outline and have an axis
                // angle equal to Ang within Rang. Both checks are needed to take an element.
                if (!GMath.IfPtInPolygon(pmid, lstrec)) continue;

                double ang = GMath.LineAng(gWall.axisLine.ptSt, gWall.axisLine.ptEnd);
                if (!GMath.IsAngEqual(ang, Ang, Rang, false)) continue;


                return gWall;
            }
            foreach (var gBeam in GBeams)
            {
                if (!IfCross(gBeam, xmin, xmax, ymin, ymax)) continue;

                RecBox rec = new RecBox(gBeam);
                List<DbPt> lstrec = rec.Pts.ToList();

                if (!GMath.IfPtInPolygon(pmid, lstrec)) continue;
                double ang = GMath.LineAng(gBeam.axisLine.ptSt, gBeam.axisLine.ptEnd);
                if (!GMath.IsAngEqual(ang, Ang, Rang, false)) continue;

                return gBeam;
            }
            return null;
        }
        /// <summary>
        /// 绘制层高表
        /// </summary>
        public static FFLTblCom FloorLevelTable(EBDB EbDb, DbPt p1,bool[] bools)
        {
            List<int>lstLevel=new List<int>();
            List<int>lstLevelT=new List<int>();
            List<int> lstHeight = new List<int>();

            double ds = (int)EbDb.ActivView2D.GView.ViewScale/ 100.0;
            int count = EbDb.GProject.GNatuViews.Count();


            List<int> AboveLevel = new List<int>();
            List<int> BelowLevel = new List<int>();

            // The bottom of the first view, found as its level minus its height, gives the table
            // one more level row than there are views. That bottom level goes into BelowLevel
            // whatever its sign, so BelowLevel is never empty at the check below.
            int basetemp = EbDb.GProject.GNatuViews[0].GLevel - EbDb.GProject.GNatuViews[0].GHeight;
            lstLevelT.Add(basetemp);
            BelowLevel.Add(basetemp);

            for (int i = 0; i < count; i++)
            {
                int t = EbDb.GProject.GNatuViews[i].GLevel;
                lstLevelT.Add(t);
                lstHeight.Add(EbDb.GProject.GNatuViews[i].GHeight);

                // Level 0 counts as above ground.
                if (t >= 0)
                {
                    AboveLevel.Add(t);
                }
                else
                {
                    BelowLevel.Add(t);
                }
            }

            AboveLevel.Sort();
            BelowLevel.Sort();


            if (AboveLevel.Count > 0)
            {
                // When the lowest non-negative level is farther from zero than the highest
                // negative one, that negative level is moved up and becomes floor 1. For example,
                // levels -50, 3000 and 6000 become floors 1, 2 and 3, with no negative floor
                // numbers.
                if (Math.Abs(AboveLevel[0]) > Math.Abs(BelowLevel[BelowLevel.Count - 1]))
                {
                    AboveLevel.Add(BelowLevel[BelowLevel.Count - 1]);
                    AboveLevel.Sort();

                    BelowLevel.Remove(BelowLevel[BelowLevel.Count - 1]);

                    BelowLevel.Sort();
                }
            }

            // Numbering runs from the lowest basement upward. For example, two below-ground and
            // two above-ground levels give -2, -1, 1, 2. There is no floor 0, and the total is
            // always count + 1.
            for (int i = BelowLevel.Count - 1; i >= 0; i--)
            {
                lstLevel.Add(i * -1 - 1);
            }
            for (int i = 0; i < AboveLevel.Count; i++)
            {
                lstLevel.Add(i + 1);
            }

            List<string> GMemberC;
            List<string> GMemberG;
            List<string> BeamC;
            List<string> BeamG;
            List<string> slabC;
            List<string> slabG;

            GMemberC = new List<string>();
            GMemberG = new List<string>();
            BeamC = new List<string>();
            BeamG = new List<string>();
            slabC =new List <string>();
            slabG = new List<string>();

            // The project path minus its last three characters locates the [ProData] folder, as in
            // UploadErrorFiles.
            string pathpro0 = EbDb.GProject.ProPath.Substring(0, EbDb.GProject.ProPath.Length - 3);
            string pathID1 = pathpro0 + "[ProData]\\ID1.con";
            if (File.Exists(pathID1))
            {
                StreamReader sr = new StreamReader(pathID1, Encoding.Default);
                string strID1 = sr.ReadLine();
                // The header's second ':' token is the number of per-storey data lines. The next
                // line is read and not used.
                string [] strIDtp =strID1.Split(new char []{':' },StringSplitOptions.RemoveEmptyEntries);
                int indextp=int.Parse(strIDtp[1]);
                strID1 = sr.ReadLine();
                for (int i = 0; i < count; i++)
                {
                    // Views at or beyond indextp reuse the last parsed line, so they repeat the
                    // previous storey's six fields.
                    if (i < indextp)
                    {
                        strID1 = sr.ReadLine();
                        strIDtp = strID1.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    GMemberC.Add(strIDtp[1]);
                    GMemberG.Add(strIDtp[2]);
                    BeamC.Add(strIDtp[3]);
                    BeamG.Add(strIDtp[4]);
                    // Field 5 goes to slabG and field 6 to slabC. This order differs from how the
                    // columns of the other fields map to their lists.
                    slabG.Add(strIDtp[5]);
                    slabC.Add(strIDtp[6]);
                }

                sr.Close();
                
            }
            // 获得数据
            else {
                for (int i = 0; i < count; i++)
                {
                    string strcgj = null;
                    string strgwj = null;
                    string strgj = null;
                    string strgwc = null;
                    string strslabc = null;
                    string strslabg = null;

                    List<string> lstStyle = new List<string>();
                    List<int> lstcount = new List<int>();

                    //柱构件类型
                    foreach (GuiColumn gColumn in EbDb.GProject.GNatuViews[i].GFloor.GColumns)
                    {
                        //删除的忽略
                        if (gColumn.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gColumn.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gColumn.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gColumn.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }

                    if (lstcount.Count != 0)
                    {
                        // The mode is taken as the first label with the highest count, so on a tie
                        // the label seen first wins.
                        strcgj = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        GMemberC.Add(strcgj);
                    }
                    else
                    {
                        // A floor with no undeleted members repeats the previous floor's label, or
                        // uses the literal "xxxx" on the first floor. This keeps each list at one
                        // entry per view.
                        if (GMemberC.Count > 0) GMemberC.Add(GMemberC[GMemberC.Count - 1]);
                        else GMemberC.Add("xxxx");
                    }

                    //墙构件类型
                    foreach (GuiWall gWall in EbDb.GProject.GNatuViews[i].GFloor.GWalls)
                    {
                        //删除的忽略
                        if (gWall.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gWall.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gWall.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gWall.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }

                    if (lstcount.Count != 0)
                    {
                        strgwj = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        slabG.Add(strgwj);
                    }
                    else
                    {
                        if (slabG.Count > 0) slabG.Add(slabG[slabG.Count - 1]);
                        else slabG.Add("xxxx");
                    }
                    lstStyle.Clear();
                    lstcount.Clear();

                    //墙截面
                    foreach (GuiWall gWall in EbDb.GProject.GNatuViews[i].GFloor.GWalls)
                    {
                        //删除的忽略
                        if (gWall.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gWall.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gWall.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gWall.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }

                    if (lstcount.Count != 0)
                    {
                        strgwc = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        GMemberG.Add(strgwc);
                    }
                    else
                    {
                        if (GMemberG.Count > 0) GMemberG.Add(GMemberG[GMemberG.Count - 1]);
                        else GMemberG.Add("xxxx");
                    }


                    lstStyle.Clear();
                    lstcount.Clear();

                    //梁截面
                    foreach (GuiBeam gBeam in EbDb.GProject.GNatuViews[i].GFloor.GBeams)
                    {
                        //删除的忽略
                        if (gBeam.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gBeam.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gBeam.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gBeam.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }

                    if (lstcount.Count != 0)
                    {
                        strgj = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        BeamC.Add(strgj);
                    }
                    else
                    {
                        if (BeamC.Count > 0) BeamC.Add(BeamC[BeamC.Count - 1]);
                        else BeamC.Add("xxxx");
                    }

                    #region 板
                    //楼板线钢筋
                    foreach (GuiPlate gPlate in EbDb.GProject.GNatuViews[i].GFloor.GPlates)
                    {
                        //删除的忽略
                        if (gPlate.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gPlate.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gPlate.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gPlate.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }


                    //板构件类型
                    if (lstcount.Count != 0)
                    {
                        strslabg = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        slabC.Add(strslabg);

                    }
                    else
                    {
                        int tp = slabC.Count;
                        if (tp > 0) slabC.Add(slabC[tp - 1]);
                        else slabC.Add("xxxx");
                    }


                    lstStyle.Clear();
                    lstcount.Clear();


                    //楼板构件类型
                    foreach (GuiPlate gPlate in EbDb.GProject.GNatuViews[i].GFloor.GPlates)
                    {
                        //删除的忽略
                        if (gPlate.ifBeDel)
                        {
                            continue;
                        }
                        int index = -1;
                        if (lstStyle.Contains(gPlate.shareStr1_2))
                        {
                            index = lstStyle.IndexOf(gPlate.shareStr1_2);
                            lstcount[index]++;
                        }
                        else
                        {
                            lstStyle.Add(gPlate.shareStr1_2);
                            lstcount.Add(1);
                        }
                    }

                    if (lstcount.Count != 0)
                    {
                        strslabc = lstStyle[lstcount.IndexOf(lstcount.Max())];
                        BeamG.Add(strslabc);
                    }
                    else
                    {
                        if (BeamG.Count > 0) BeamG.Add(BeamG[BeamG.Count - 1]);
                        else BeamG.Add("xxxx");
                    }

                    #endregion
                }
            }



            // Every label in all six lists gets the same "C" prefix, whichever data source
            // produced it.
            for (int i = 0; i < GMemberC.Count; i++) GMemberC[i] = "C" + GMemberC[i];
            for (int i = 0; i < GMemberG.Count; i++) GMemberG[i] = "C" + GMemberG[i];
            for (int i = 0; i < BeamC.Count; i++) BeamC[i] = "C" + BeamC[i];
            for (int i = 0; i < slabC.Count; i++) slabC[i] = "C" + slabC[i];
            for (int i = 0; i < BeamG.Count; i++) BeamG[i] = "C" + BeamG[i];
            for (int i = 0; i < slabG.Count; i++) slabG[i] = "C" + slabG[i];


            List<DbText> lstShp0 = new List<DbText>();
            //框架结构层楼面标高复合单元
            DbText binText1 = new DbText(p1, 0, 4, "结构层楼面标高", 0, 0, true);

            lstShp0.Add(binText1);

            DbText binText2 = new DbText(p1, 0, 4, "结 构 层 高", 0, 0, true);
            lstShp0.Add(binText2);


            DbText binText3 = new DbText(p1, 0, 3, "上部结构嵌固部位：基顶", 0, 0, true);
            lstShp0.Add(binText3);

            DbText binText4 = new DbText(p1, 0, 3, "层号", xlayer: 1);

            lstShp0.Add(binText4);

            DbText binText5 = new DbText(p1, 0, 3, "楼面标高", 0, 0, true, 2);
            lstShp0.Add(binText5);

            DbText binText6 = new DbText(p1, 0, 3, "H(m)", 0, 0, true, 2);
            lstShp0.Add(binText6);

            DbText binText7 = new DbText(p1, 0, 3, "层高(mm)", xlayer: 3);
            lstShp0.Add(binText7);

            // Row i pairs lstLevel[i] with lstLevelT[i] by index. lstLevel runs in ascending floor
            // numbers, while lstLevelT follows the GNatuViews order with the base level first.
            for (int i = 0; i < lstLevel.Count; i++)
            {
                DbText binText8 = new DbText(p1, 0, 3, lstLevel[i].ToString(), xlayer: 1);
                lstShp0.Add(binText8);

                // Levels are in millimetres and are shown as metres with three decimals. For
                // example, 3000 is shown as "3.000".
                DbText binText9 = new DbText(p1, 0, 3, (lstLevelT[i] / 1000.0).ToString("f3"), xlayer: 2);
                lstShp0.Add(binText9);

                //最后一层层高为0，去除
                if (i != lstLevel.Count - 1)
                {
                    // Row i shows the height of view i, which is the storey above that row's
                    // level. lstHeight has one entry fewer than there are rows, so the last row is
                    // skipped to stay in range.
                    DbText binText10 = new DbText(p1, 0, 3, lstHeight[i].ToString(), xlayer: 3);
                    lstShp0.Add(binText10);
                }
            }
            // The row count passed to FFLTblCom is lstLevel.Count, which is count + 1.
            FFLTblCom fflTbl = new FFLTblCom(p1, lstLevel.Count, lstShp0,bools, GMemberC, GMemberG, slabG, BeamC, BeamG, slabC);

            return fflTbl;
        }
        /// <summary>
        /// 板的钢筋用量 字符串 8 @ 200；
        /// </summary>
        /// <param name="AsText"></param>
        /// <returns></returns>
        public static double SlabBarAs(string AsText)
        {
            // Any of the five marker characters acts as a separator. Two tokens are read as
            // diameter and spacing. With three tokens the first is ignored. Any other token count
            // leaves dia at 0, so the result is 0. A non-numeric token throws.
            string[] cc = AsText.Split(new char[] { '!', '$', '_', '#', '@' }, StringSplitOptions.RemoveEmptyEntries);
            int dia = 0;
            int spa = 999;
            if (cc.Length == 2)
            {
                dia = int.Parse(cc[0]);
                spa = Convert.ToInt32(cc[1]);
            }
            else if (cc.Length == 3)
            {
                dia = int.Parse(cc[1]);
                spa = Convert.ToInt32(cc[2]);
            }
            //mm2/m
            return Math.PI * dia * dia * 1000 / (4 * spa);
        }
        /// <summary>
        /// 分解构件
        /// </summary>
        public static List<DbElement> GetAllEle(List<DbElement> eles)
        {
            // Blocks are expanded depth first in list order. A deleted block is dropped together
            // with all its contents, and deleted elements inside blocks are skipped at every
            // level.
            List<DbElement> elesRes = new List<DbElement>();
            foreach (DbElement ele in eles)
            {
                if (ele.ifBeDel)
                {
                    continue;
                }
                if (ele is ElementBlock)
                {
                    elesRes.AddRange(GetAllEle((ele as ElementBlock).ElesOfBlock));
                }
                else
                {
                    elesRes.Add(ele);
                }
            }
            return elesRes;
        }
    }
}
