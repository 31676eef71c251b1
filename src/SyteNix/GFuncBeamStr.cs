/*
 * Finds a beam's two face lines and uses them to place a support-reinforcement text's leader.
 * GetBeamStrLine offsets the beam's cut line by half the beam width to each side. It then orders
 * the two faces as upper (l1) and lower (l2) by the cut line's azimuth measured against stanAng.
 * GetBeamEnd calls it for each related beam and checks whether the text's first grip still sits
 * beside the upper face near the related beam end. If not, it points the leader at the first such
 * end.
 */
using System;
using CyvaZa;
using GuiDB;

namespace SyteNix
{
    public static partial class GFunc
    {
        /// <summary>
        /// 梁(切割轴线)两侧的边线,方向与梁相同(ptSt在梁起始端)
        /// l1: 按字符阅读方向位于上方的边线(上部配筋字符一侧); l2: 下方的边线(下部配筋字符一侧)
        /// 阅读方向与FocusReinStr_B相同: 方位角在[0,stanAng]或(stanAng+180,360)时与梁同向
        /// </summary>
        public static void GetBeamStrLine(GuiBeam beam, double stanAng, out DbLine l1, out DbLine l2)
        {
            DbLine axis = beam.cutLine;
            // Half of the section width B, so the offset lines are the beam's faces rather than
            // the axis.
            double dis = beam.BeamType.B / 2.0;
            DbLine left, right;
            if (!axis.ifArc)
            {
                left = GMath.LineOffset(axis, true, dis);
                right = GMath.LineOffset(axis, false, dis);
            }
            else
            {
                left = GMath.ArcOffset(axis, true, dis);
                right = GMath.ArcOffset(axis, false, dis);
                // For an arc, a point one unit to the left of the axis start is the reference;
                // whichever offset arc starts closer to it becomes left.
                DbPt leftPt = GMath.LineOffset(axis, true, 1).ptSt;
                if (GMath.Distance(right.ptSt, leftPt) < GMath.Distance(left.ptSt, leftPt))
                {
                    DbLine t = left; left = right; right = t;
                }
            }
            // The azimuth is converted from radians to degrees to compare with stanAng. With
            // stanAng = 90: ang 45 gives l1 = left, ang 180 gives l1 = right, and ang 300 (> 270)
            // gives l1 = left again.
            double ang = GMath.LineAzimuth(axis.ptSt, axis.ptEnd) * 180 / Math.PI;
            if ((ang >= 0 && ang <= stanAng) || ang > stanAng + 180)
            {
                l1 = left; l2 = right;
            }
            else
            {
                l1 = right; l2 = left;
            }
        }

        /// <summary>
        /// 支座负筋字符移动后: 仍在所关联梁端的上部边线附近则不显示引线,否则引线指向梁端
        /// </summary>
        public static void GetBeamEnd(TopReinStr_B text, double stanAng)
        {
            double sc = text.ViewSc / 100.0;
            // sc is ViewSc/100, so at ViewSc 100 the near window is half the text's upper-line
            // length plus 500 along the face, and 300 across it.
            double maxLen = text.Texts[0].TextRec.Line_U.GetLong() / 2 + 500 * sc;
            DbPt endPt = null;
            bool ifNear = false;
            foreach (ExtReleEle rele in text.ReleBeams)
            {
                // For a multi-segment relation the end element is taken: the first element when
                // RelePl is set, otherwise the last.
                GuiBeam beam = (rele.ifMultSec ? (rele.RelePl ? rele.ReleEles[0] : rele.ReleEles[rele.ReleEles.Count - 1]) : rele.ReleEle) as GuiBeam;
                if (beam == null) continue;
                DbLine l1, l2;
                GetBeamStrLine(beam, stanAng, out l1, out l2);
                // RelePl selects the start of the upper face, otherwise its end, as the beam end
                // this text belongs to.
                DbPt pt = rele.RelePl ? l1.ptSt : l1.ptEnd;
                // Only the first related beam's end becomes the leader target.
                if (endPt == null) endPt = pt;
                DbPt foot = GMath.FootPt(l1, text.ConPts[0]);
                // Near means the foot of the grip lies on the face (0.01 tolerance), the grip is
                // within 300*sc of the face, and the foot is within maxLen of the beam end; any
                // one near beam suppresses the leader.
                if (GMath.IfOn(l1, foot, 0.01) && GMath.Distance(l1, text.ConPts[0]) < 300 * sc && GMath.Distance(foot, pt) < maxLen)
                {
                    ifNear = true;
                }
            }
            // With no related beam resolved, LeadPt and ShowLead are left as they were.
            if (endPt == null) return;
            if (!ifNear) text.LeadPt = endPt;
            text.ShowLead = !ifNear;
        }
    }
}
