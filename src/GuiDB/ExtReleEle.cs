/*
 * Records a link from an annotation or beam to one element or to an ordered run of sections. Only
 * the UIDs and flags are persisted, both by BinaryReader/DataSave and by serialization, because
 * the element caches are non-serialized. The ReleEle and ReleEles getters resolve those UIDs
 * lazily through FindEle, which scans the current project's floor beams and then its view
 * elements. The beam helpers build on these getters, picking the first or last section for an end
 * and the middle section for the midpoint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 关联构件: 标注与梁、梁与标注、梁与梁之间的关联
    /// 单个构件(ReleEle/ReleUid)或多段同名构件(ReleEles/ReleUids, 按起始至终止排列)
    /// 只保存UID, 关联图元在首次取用时按UID从项目中找回
    /// </summary>
    [Serializable]
    public class ExtReleEle
    {
        /// <summary>
        /// 是否存在关联
        /// </summary>
        public bool ifActiv = false;
        /// <summary>
        /// 是否多段构件
        /// </summary>
        public bool ifMultSec = false;
        /// <summary>
        /// 关联位置 True:起始端 False:终止端
        /// </summary>
        public bool RelePl = false;
        /// <summary>
        /// 单个关联构件UID("xxxx"为无)
        /// </summary>
        public string ReleUid = "xxxx";
        /// <summary>
        /// 多段关联构件UID
        /// </summary>
        public List<string> ReleUids = new List<string>();

        [NonSerialized]
        DbElement releEle;
        [NonSerialized]
        List<DbElement> releEles;

        /// <summary>
        /// 单个关联构件
        /// </summary>
        public DbElement ReleEle
        {
            get
            {
                // "xxxx" means no link; while FindEle returns null, every later get searches the
                // project again.
                if (releEle == null && ReleUid != "xxxx") releEle = FindEle(ReleUid);
                return releEle;
            }
        }

        /// <summary>
        /// 多段关联构件,与ReleUids一一对应
        /// </summary>
        public List<DbElement> ReleEles
        {
            get
            {
                if (releEles == null) releEles = new List<DbElement>();
                // The cache is grown to ReleUids.Count with null slots, and each null slot is
                // resolved again on every get, so sections found later still fill in.
                for (int i = 0; i < ReleUids.Count; i++)
                {
                    if (i == releEles.Count) releEles.Add(null);
                    if (releEles[i] == null) releEles[i] = FindEle(ReleUids[i]);
                }
                return releEles;
            }
        }

        public ExtReleEle()
        {
        }

        /// <summary>
        /// ele must not be null because its UniqueId is read; ReleUids stays empty for a single
        /// link.
        /// </summary>
        public ExtReleEle(DbElement ele, bool relePl)
        {
            ifActiv = true;
            RelePl = relePl;
            releEle = ele;
            ReleUid = ele.UniqueId;
        }

        public ExtReleEle(List<DbElement> eles, bool relePl)
        {
            ifActiv = true;
            ifMultSec = true;
            RelePl = relePl;
            // The list is copied so that later changes to the caller's list don't alter this link;
            // ReleUid stays "xxxx".
            releEles = new List<DbElement>(eles);
            ReleUids = eles.Select(e => e.UniqueId).ToList();
        }

        public ExtReleEle(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // Any version other than 0 leaves every field at its default, so the link reads as
            // inactive.
            if (ver == 0)
            {
                ifActiv = binaryReader.ReadBoolean();
                ifMultSec = binaryReader.ReadBoolean();
                RelePl = binaryReader.ReadBoolean();
                ReleUid = binaryReader.ReadString();
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    ReleUids.Add(binaryReader.ReadString());
                }
            }
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            // The order written here must match the field order read by the BinaryReader
            // constructor.
            binaryWriter.Write(0);
            binaryWriter.Write(ifActiv);
            binaryWriter.Write(ifMultSec);
            binaryWriter.Write(RelePl);
            binaryWriter.Write(ReleUid);
            binaryWriter.Write(ReleUids.Count);
            foreach (string uid in ReleUids)
            {
                binaryWriter.Write(uid);
            }
        }

        /// <summary>
        /// 复制关联信息,关联的仍是同一图元
        /// </summary>
        public ExtReleEle EleCopy()
        {
            // MemberwiseClone shares the cached element and strings; both lists are copied so that
            // editing the copy's UIDs leaves this link unchanged.
            ExtReleEle copy = (ExtReleEle)MemberwiseClone();
            copy.ReleUids = new List<string>(ReleUids);
            if (releEles != null) copy.releEles = new List<DbElement>(releEles);
            return copy;
        }

        /// <summary>
        /// 关联梁的一端所在的梁: 多段时起始端取首段, 终止端取末段
        /// </summary>
        GuiBeam EndBeam(bool st)
        {
            // A non-beam element gives null here; for a multi-section link, LINQ First and Last
            // throw if the UID list is empty.
            if (!ifMultSec) return ReleEle as GuiBeam;
            return (st ? ReleEles.First() : ReleEles.Last()) as GuiBeam;
        }

        /// <summary>
        /// 关联梁跨中的标注边线中点(引线点)
        /// </summary>
        /// <param name="stanAng">字符标准角度</param>
        /// <param name="top">True:上部字符一侧边线 False:下部字符一侧边线</param>
        public DbPt GetBeamMid(double stanAng, bool top)
        {
            // Count / 2 picks the middle section, for example index 2 of both 4 and 5 sections.
            GuiBeam beam = (ifMultSec ? ReleEles[ReleEles.Count / 2] : ReleEle) as GuiBeam;
            DbLine l1, l2;
            SyteNix.GFunc.GetBeamStrLine(beam, stanAng, out l1, out l2);
            DbLine line = top ? l1 : l2;
            // Arc edges take their midpoint from GMath.GetArcMid, straight edges from GetMid.
            return line.ifArc ? GMath.GetArcMid(line) : line.GetMid();
        }

        /// <summary>
        /// 关联梁端点 True:起始点 False:终止点
        /// </summary>
        public DbPt GetBeamPt(bool st)
        {
            GuiBeam beam = EndBeam(st);
            return st ? beam.cutLine.ptSt : beam.cutLine.ptEnd;
        }

        /// <summary>
        /// 关联梁端部连接的构件 True:起始端 False:终止端
        /// </summary>
        public ExtReleEle GetBeamLink(bool st)
        {
            GuiBeam beam = EndBeam(st);
            return st ? beam.StLinkBeam : beam.EndLinkBeam;
        }

        /// <summary>
        /// 关联梁端部的支座负筋 True:起始端 False:终止端
        /// </summary>
        public ExtReleEle GetBeamTopReleRein(bool st, string viewId)
        {
            return EndBeam(st).GetTopReleEle(st, viewId);
        }

        /// <summary>
        /// 按UID在项目的楼层梁及视图图元中找回图元
        /// </summary>
        static DbElement FindEle(string uid)
        {
            GuiProject pro = DbElement.GProject;
            if (pro == null) return null;
            // Beams are searched before view elements, and the first UID match wins.
            foreach (GuiFloor floor in pro.GFloors)
            {
                foreach (GuiBeam beam in floor.GBeams)
                {
                    if (beam.UniqueId == uid) return beam;
                }
            }
            foreach (GuiView view in pro.GetViewList())
            {
                foreach (DbElement ele in view.GElements)
                {
                    if (ele.UniqueId == uid) return ele;
                }
            }
            return null;
        }
    }
}
