/*
 * Geometry helpers on the shared static GMath class, working on DbLine segments and arcs, point
 * lists and DbLoop boundaries. They compute rotation angles, polygon and loop orientation,
 * break-line and arrow symbols, extended lines, and point-in-boundary tests that cast a ray
 * upward. Several methods edit the caller's lists in place: LineMergeAll first runs DelSameLine
 * and then joins overlapping collinear lines and same-circle arcs, while LinesOverlapLines and
 * DelOverlapLine trim one list by another. IfPtInLoop relies on IfPtOnLoop and IfPtYLineOnLoop to
 * settle boundary and vertex cases before it counts crossings.
 */
using GuiDB;
using System;
using System.Collections.Generic;

namespace CyvaZa
{
  public static partial class GMath
  {
    //AB边按顺时针旋转angle后与CD边重合，返回角度
    public static double GetLineAnclockRotateAng(DbLine line, DbLine lineRotate)
    {
      // The result is the azimuth of the first line minus the azimuth of the second, wrapped so it
      // is not negative; for example, AB = 0.5 and CD = 1.0 give -0.5, which becomes 2π - 0.5 ≈
      // 5.78, and parallel lines with the same direction give 0.
      double AB = LineAzimuth(line.ptSt, line.ptEnd);
      double CD = LineAzimuth(lineRotate.ptSt, lineRotate.ptEnd);
      double ang = AB - CD;
      if (ang < 0)
      {
        ang = Math.PI * 2 + ang;
      }
      return ang;
    }

    //直线根据任意点旋转一定角度
    public static DbLine LineRotate(DbPt basePt, DbLine line, double ang)
    {
      //直线起点
      double stDistance = Distance(basePt, line.ptSt);
      // Each end is rotated in polar form about basePt: keep its distance, add ang to its azimuth,
      // and convert back with cos on X and sin on Y. If the azimuth of (10,0) seen from the origin
      // is 0, then ang = π/2 moves it to (0,10).
      double stAz = LineAzimuth(basePt, line.ptSt);
      double stAzR = stAz + ang;
      DbPt stNew = new DbPt(stDistance * Math.Cos(stAzR) + basePt.X, stDistance * Math.Sin(stAzR) + basePt.Y);
      //直线终点
      double endDistance = Distance(basePt, line.ptEnd);
      double endAz = LineAzimuth(basePt, line.ptEnd);
      double endAzR = endAz + ang;
      DbPt endNew = new DbPt(endDistance * Math.Cos(endAzR) + basePt.X, endDistance * Math.Sin(endAzR) + basePt.Y);
      // A new line is built from the rotated points, and the input line's points are not modified.
      return new DbLine(stNew, endNew);
    }

    //判断多边形是否逆时针
    public static bool IfAnLockPolygon(List<DbPt> PolygonPts)
    {
      // The probe is the midpoint of edge 0→1, shifted 0.1 to the side chosen by the true flag of
      // LineOffset; true means that side is the interior. At least two points are required. If the
      // polygon is thinner than 0.1 at that edge, the probe can fall outside, so the method
      // returns false.
      double allow = 0.1;//取多边第一边中点，并垂线向内偏移0.1判断，该点是否在多边形内部
      DbPt ptMid = new DbPt((PolygonPts[0].X + PolygonPts[1].X) / 2, (PolygonPts[0].Y + PolygonPts[1].Y) / 2, (PolygonPts[0].Z + PolygonPts[1].Z) / 2);
      // The helper segment runs from vertex 0 to the midpoint, so its offset end sits directly
      // beside the edge midpoint.
      DbLine AEDLine = LineOffset(new DbLine(PolygonPts[0], ptMid), true, allow);//以多边第一边的中点向该边起点为轴线，顺时针偏移allow
      if (IfPtInPolygon(AEDLine.ptEnd, PolygonPts))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    //判断封闭边框体集合是否逆时针
    public static bool IfAnLockLoop(DbLoop loop)
    {
      double allow = 0.1;//取多边第一边中点，并垂线向内偏移0.1判断，该点是否在多边形内部
      DbPt ptMid = new DbPt();
      // This applies the polygon test to the first boundary member, offsetting an arc with
      // LineArcOffset and a straight with LineOffset, then probing the middle of the offset. The
      // loop needs at least one line. IfPtInLoop returns false for a point on the boundary, so a
      // probe that lands on another edge also yields false.
      if (loop.Lines[0].ifArc)
      {
        DbLine AEDLine = LineArcOffset(loop.Lines[0], true, allow);//以多边第一边的中点向该边起点为轴线，顺时针偏移allow
        ptMid = AEDLine.ptMid;
      }
      else
      {
        DbLine AEDLine = LineOffset(loop.Lines[0], true, allow);//以多边第一边的中点向该边起点为轴线，顺时针偏移allow
        ptMid = AEDLine.ptMid;
      }
      if (IfPtInLoop(ptMid, loop))
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    #region--转折线成断线
    /// <summary>
    /// 转折线成断线
    /// </summary>
    public static List<DbLine> LineToBreakLines(DbLine line, bool boolEx = true)
    {
      // With boolEx the line is lengthened 180 at each end before the zigzag is drawn. Any line
      // shorter than 400 scales every distance by length/400; for length 200, scale = 0.5, giving
      // an extension of 90 and zigzag offsets of 60, 30 and 120.
      double DISEX = 0;
      if (boolEx)
      {
        DISEX = 180;
      }
      List<DbLine> Lines = new List<DbLine>();
      double scale = 1;
      if (line.GetLong() < 400)
      {
        scale = 1.0 * line.GetLong() / 400;
      }
      // CL is the first half of the extended line, from its start to its middle. Every zigzag
      // vertex is measured from that middle: a negative end distance in ExtendLine shortens the
      // line and a positive one lengthens it.
      DbLine CBL = ExtendLine(line, DISEX * scale, DISEX * scale);
      DbLine CL = new DbLine(CBL.ptSt, CBL.ptMid);
      DbLine CB = ExtendLine(CL, 0, -120 * scale);
      // AE's end is the peak, 60 before the middle and 240 to one side. ED's end is the trough, 60
      // past the middle and 240 to the other side. CB and DB end 120 before and 120 past the
      // middle, on the line.
      DbLine AE = LineOffset(ExtendLine(CL, 0, -60 * scale), true, 240 * scale);
      DbLine ED = LineOffset(ExtendLine(CL, 0, 60 * scale), false, 240 * scale);
      DbLine DB = ExtendLine(CL, 0, 120 * scale);

      // These five segments form start → CB end → peak → trough → DB end → extended end, with Z
      // set to 0 throughout.
      DbLine l1 = new DbLine(CBL.ptSt.X, CBL.ptSt.Y, 0, CB.ptEnd.X, CB.ptEnd.Y, 0);
      DbLine l2 = new DbLine(CB.ptEnd.X, CB.ptEnd.Y, 0, AE.ptEnd.X, AE.ptEnd.Y, 0);
      DbLine l5 = new DbLine(AE.ptEnd.X, AE.ptEnd.Y, 0, ED.ptEnd.X, ED.ptEnd.Y, 0);
      DbLine l6 = new DbLine(ED.ptEnd.X, ED.ptEnd.Y, 0, DB.ptEnd.X, DB.ptEnd.Y, 0);
      DbLine l7 = new DbLine(DB.ptEnd.X, DB.ptEnd.Y, 0, CBL.ptEnd.X, CBL.ptEnd.Y, 0);
      Lines.AddRange(new List<DbLine> { l1, l2, l5, l6, l7 });
      return Lines;
    }
    /// <summary>
    /// 直线转带箭头的多段线
    /// </summary>
    public static List<DbLine> LineToArrowLines(DbLine line)
    {
      List<DbLine> lines = new List<DbLine>();
      // A straight input yields a shaft copy plus two barbs from ptEnd. Below length 400 both
      // sizes scale by length/400, so a 200-long line gets 100 and 37.5.
      double long1 = 200;//线段箭头的长度
      double long2 = 75;//线段箭头每边与线段的距离
      if (line.GetLong() < 400)//当线段长：400；则线段箭头字体相应缩小
      {
        long1 = long1 * line.GetLong() / 400;
        long2 = long2 * line.GetLong() / 400;
      }
      if (!line.ifArc)
      {
        // The barbs end at the two offsets, long2 to each side, of the point that GetPtOnLine
        // picks at distance long1 with its false flag; every output keeps the input's penIndex.
        DbLine ineBase = new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), GetPtOnLine(line, false, long1));
        DbLine GLB1 = LineOffset(ineBase, true, long2);
        DbLine GLB2 = LineOffset(ineBase, false, long2);

        lines.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), line.penIndex));
        lines.Add(new DbLine(new DbPt(line.ptEnd.X, line.ptEnd.Y), new DbPt(GLB1.ptEnd.X, GLB1.ptEnd.Y), line.penIndex));
        lines.Add(new DbLine(new DbPt(line.ptEnd.X, line.ptEnd.Y), new DbPt(GLB2.ptEnd.X, GLB2.ptEnd.Y), line.penIndex));

      }
      else
      {
        // For an arc, each barb end is where an arc offset by long2 to one side crosses a circle
        // built around ptEnd from long1 * 2. The second crossing is used when CircleArcCross
        // reports one, otherwise the first.
        DbLine ineArc1 = ArcOffset(line, true, long2);
        DbLine ineArc2 = ArcOffset(line, false, long2);

        DbCircle CircleBase = new DbCircle(line.ptEnd, long1 * 2);
        DbPt ptArc1 = null;
        DbPt ptArc1Cross2 = null;
        CircleArcCross(CircleBase, ineArc1, out ptArc1, out ptArc1Cross2);
        DbPt ptArc1last = ptArc1;
        if (ptArc1Cross2 != null)
        {
          ptArc1last = ptArc1Cross2;
        }
        DbPt ptArc2 = null;
        DbPt ptArc2Cross2 = null;
        CircleArcCross(CircleBase, ineArc2, out ptArc2, out ptArc2Cross2);
        DbPt ptArc2last = ptArc2;
        if (ptArc2Cross2 != null)
        {
          ptArc2last = ptArc2Cross2;
        }


        // The arc shaft is copied together with its mid point, so the copy follows the same curve.
        lines.Add(new DbLine(new DbPt(line.ptSt.X, line.ptSt.Y), new DbPt(line.ptEnd.X, line.ptEnd.Y), new DbPt(line.ptMid.X, line.ptMid.Y), line.penIndex));
        lines.Add(new DbLine(new DbPt(line.ptEnd.X, line.ptEnd.Y), ptArc1last, line.penIndex));
        lines.Add(new DbLine(new DbPt(line.ptEnd.X, line.ptEnd.Y), ptArc2last, line.penIndex));

      }
      return lines;
    }
    #endregion--转折线成断线

    #region--将直线按距离进行延长
    /// <summary>
    /// 将直线按距离进行延长
    /// </summary>
    /// <param name="line"></param>
    /// <param name="disSt"></param>
    /// <param name="disEnd"></param>
    /// <returns></returns>
    public static DbLine ExtendLine(DbLine line, double disSt, double disEnd)
    {
      // Each end is moved by handing PtScale the opposite end and the factor (dis + length) /
      // length. For a 1000-long line with disSt = 180 the factor is 1.18, and a negative dis
      // shortens the line. The length is the divisor, so the line must not have zero length.
      DbPt ptSt = PtScale(line.ptEnd, line.ptSt, (disSt + line.GetLong()) / line.GetLong());
      DbPt ptEnd = PtScale(line.ptSt, line.ptEnd, (disEnd + line.GetLong()) / line.GetLong());
      return new DbLine(ptSt, ptEnd);
    }
    #endregion--将直线按距离进行延长

    #region--线段延长为直线
    //线段延长为直线
    public static DbLine SegmentToLine(DbLine line)
    {
      // Both ends are pushed 10^10 outward along the segment's direction, which stands in for an
      // unbounded line in later intersection tests.
      DbLine lineRe = new DbLine(GetPtOutLine(line, true, Math.Pow(10, 10)), GetPtOutLine(line, false, Math.Pow(10, 10)));
      return lineRe;
    }
    #endregion--线段延长为直线

    #region--判断线集合是否有相同线对线集合裁剪
    /// <summary>
    /// 同类线交叉时相连接、可打开判断时间
    /// 若跨类线交叉时被裁断、类型不在变成集合的线
    /// </summary>
    public static void LineMergeAll(List<DbLine> lines)
    {
      // Exact duplicates are removed first. Arcs are then moved into their own list, and i-- keeps
      // the scan from skipping the element that shifts into slot i.
      DelSameLine(lines);//先处理相同线
      List<DbLine> arcs = new List<DbLine>();//存储弧线
      for (int i = 0; i < lines.Count; i++)
      {
        if (lines[i].ifArc)
        {
          arcs.Add(lines[i]);
          lines.RemoveAt(i);
          i--;
        }
      }
      for (int Index1 = 0; Index1 < lines.Count - 1; Index1++)
      {
        for (int Index2 = Index1 + 1; Index2 < lines.Count; Index2++)
        {
          // Only near-collinear pairs, parallel and within 0.01, are candidates. If all four
          // end-to-end distances are at most the sum of the lengths, the two lines overlap or
          // touch. (0,0)-(10,0) and (10,0)-(15,0) pass with 15 ≤ 15, while (0,0)-(10,0) and
          // (12,0)-(15,0) fail because 15 > 13.
          if (IfParallel(lines[Index1], lines[Index2]) && Distance(lines[Index1], lines[Index2]) <= 0.01)
          {
            double long1 = lines[Index1].GetLong();
            double long2 = lines[Index2].GetLong();
            if ((Distance(lines[Index1].ptSt, lines[Index2].ptSt) <= long1 + long2 + 0.000001 &&
                Distance(lines[Index1].ptSt, lines[Index2].ptEnd) <= long1 + long2 + 0.000001 &&
                Distance(lines[Index1].ptEnd, lines[Index2].ptSt) <= long1 + long2 + 0.000001 &&
                Distance(lines[Index1].ptEnd, lines[Index2].ptEnd) <= long1 + long2 + 0.000001))
            {
              #region--处理相交或相连的边
              double a = Distance(lines[Index1].ptSt, lines[Index2].ptSt);
              double b = Distance(lines[Index1].ptSt, lines[Index2].ptEnd);
              double c = Distance(lines[Index1].ptEnd, lines[Index2].ptSt);
              double d = Distance(lines[Index1].ptEnd, lines[Index2].ptEnd);
              double max = Math.Max(long1, long2);
              max = Math.Max(max, a);
              max = Math.Max(max, b);
              max = Math.Max(max, c);
              max = Math.Max(max, d);
              if (long1 == max)
              {
                lines[Index2].ptSt = lines[Index1].ptSt;
                lines[Index2].ptEnd = lines[Index1].ptEnd;
                // Removing Index1 and stepping back restarts the scan at this index, so the merged
                // line is compared again against the rest.
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else if (long2 == max)
              {
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else if (a == max)
              {
                lines[Index2].ptEnd = lines[Index1].ptSt;
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else if (b == max)
              {
                lines[Index2].ptSt = lines[Index1].ptSt;
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else if (c == max)
              {
                lines[Index2].ptEnd = lines[Index1].ptEnd;
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else
              {
                lines[Index2].ptSt = lines[Index1].ptEnd;
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              #endregion
            }
          }
        }
      }


      for (int Index1 = 0; Index1 < arcs.Count - 1; Index1++)
      {
        for (int Index2 = Index1 + 1; Index2 < arcs.Count; Index2++)
        {
          // Arcs whose three points give no center are skipped. Two arcs are treated as the same
          // circle when their centers overlap and their radii, stored in the angEndAnclock10/20
          // variables, differ by less than 0.001.
          DbPt ptCenter1 = GetArcCenter(arcs[Index1].ptSt, arcs[Index1].ptEnd, arcs[Index1].ptMid);
          DbPt ptCenter2 = GetArcCenter(arcs[Index2].ptSt, arcs[Index2].ptEnd, arcs[Index2].ptMid);
          if (ptCenter1 == null || ptCenter2 == null)
          {
            continue;
          }
          double angEndAnclock10 = GetArcRadius(arcs[Index1].ptSt, arcs[Index1].ptEnd, arcs[Index1].ptMid);
          double angEndAnclock20 = GetArcRadius(arcs[Index2].ptSt, arcs[Index2].ptEnd, arcs[Index2].ptMid);
          if (IfOverlap(ptCenter1, ptCenter2) && Math.Abs(angEndAnclock10 - angEndAnclock20) < 0.001)
          {
            DbPt ptMid1 = GetArcMid(arcs[Index1].ptSt, arcs[Index1].ptEnd, arcs[Index1].ptMid);
            DbPt ptMid2 = GetArcMid(arcs[Index2].ptSt, arcs[Index2].ptEnd, arcs[Index2].ptMid);
            DbPt ptArc1St = new DbPt(arcs[Index1].ptSt.X, arcs[Index1].ptSt.Y);
            DbPt ptArc1End = new DbPt(arcs[Index1].ptEnd.X, arcs[Index1].ptEnd.Y);
            DbPt ptArc2St = new DbPt(arcs[Index2].ptSt.X, arcs[Index2].ptSt.Y);
            DbPt ptArc2End = new DbPt(arcs[Index2].ptEnd.X, arcs[Index2].ptEnd.Y);
            // ang10 is the turn from center→start to center→true midpoint, measured by
            // GetLineAnclockRotateAng. A value above π means the arc runs the other way, so start
            // and end are swapped to give both arcs the same sense. ang10 then equals half the
            // sweep, and angEnd10 is the full sweep.
            double ang10 = GetLineAnclockRotateAng(new DbLine(ptCenter1, ptMid1), new DbLine(ptCenter1, arcs[Index1].ptSt));
            if (ang10 > Math.PI)
            {
              ang10 = 2 * Math.PI - ang10;
              ptArc1St = new DbPt(arcs[Index1].ptEnd.X, arcs[Index1].ptEnd.Y);
              ptArc1End = new DbPt(arcs[Index1].ptSt.X, arcs[Index1].ptSt.Y);
            }
            double ang20 = GetLineAnclockRotateAng(new DbLine(ptCenter2, ptMid2), new DbLine(ptCenter2, arcs[Index2].ptSt));
            if (ang20 > Math.PI)
            {
              ang20 = 2 * Math.PI - ang20;
              ptArc2St = new DbPt(arcs[Index2].ptEnd.X, arcs[Index2].ptEnd.Y);
              ptArc2End = new DbPt(arcs[Index2].ptSt.X, arcs[Index2].ptSt.Y);
            }
            double angEnd10 = ang10 * 2;
            double angEnd20 = ang20 * 2;
            // All four angles are measured about center 1. angAnclock < angAnclockEnd means arc
            // 2's end comes before its start when walking from arc 1's start, so arc 1's start
            // lies inside arc 2. AnclockEnd < Anclock means arc 2's start lies inside arc 1.
            double angAnclockEnd = GetLineAnclockRotateAng(new DbLine(ptCenter1, ptArc2St), new DbLine(ptCenter1, ptArc1St));
            double angAnclock = GetLineAnclockRotateAng(new DbLine(ptCenter1, ptArc2End), new DbLine(ptCenter1, ptArc1St));
            double AnclockEnd = GetLineAnclockRotateAng(new DbLine(ptCenter1, ptArc1End), new DbLine(ptCenter1, ptArc2St));
            double Anclock = GetLineAnclockRotateAng(new DbLine(ptCenter1, ptArc1St), new DbLine(ptCenter1, ptArc2St));
            // When each start lies inside the other arc, the two arcs together cover the whole
            // circle. They are replaced by an arc of 2π - 0.05 and a closing arc of 0.05 that meet
            // at arc 1's start.
            if (angAnclock < angAnclockEnd && AnclockEnd < Anclock)
            {
              // A pair that was already split this way has both touch angles near 0 and a 0.05
              // closing arc (below 0.1), so it is skipped instead of being split again.
              if (angAnclock < 0.001 && AnclockEnd < 0.001 && (angEnd10 < 0.1 || angEnd20 < 0.1))
              {
                continue;
              }
              DbPt ptRotate = PtRotate(ptCenter1, ptArc1St, Math.PI - 0.025);
              DbPt ptEnd = PtRotate(ptCenter1, ptArc1St, Math.PI * 2 - 0.05);
              DbPt ptLast = PtRotate(ptCenter1, ptEnd, 0.025);
              arcs[Index1] = new DbLine(ptArc1St, ptEnd, ptRotate, arcs[Index1].penIndex);
              arcs[Index2] = new DbLine(new DbPt(ptEnd.X, ptEnd.Y), new DbPt(ptArc1St.X, ptArc1St.Y), ptLast, arcs[Index2].penIndex);
              Index1--;
              break;
            }
            else if (angAnclock < angAnclockEnd || IfOverlap(ptArc1St, ptArc2St))
            {
              // Arc 1's start is inside arc 2. If arc 2's sweep ends before arc 1's end, the union
              // runs from arc 2's start to arc 1's end; otherwise arc 1 lies within arc 2 and arc
              // 2 is kept. The result goes into slot Index1 with arc 1's pen.
              if (angEnd20 < AnclockEnd)
              {
                DbPt ptMidNew = GetArcMid(ptArc2St, ptArc1End, ptMid2);
                arcs[Index1] = new DbLine(ptArc2St, ptArc1End, ptMidNew, arcs[Index1].penIndex);
                arcs.RemoveAt(Index2);
                Index1--;
                break;
              }
              else
              {
                arcs[Index1] = new DbLine(ptArc2St, ptArc2End, ptMid2, arcs[Index1].penIndex);
                arcs.RemoveAt(Index2);
                Index1--;
                break;
              }
            }
            else if (AnclockEnd < Anclock)
            {
              // This mirrors the previous case with the roles swapped: arc 2's start lies inside
              // arc 1, so the union either extends to arc 2's end or is arc 1 itself, normalized.
              if (angEnd10 < angAnclock)
              {
                DbPt ptMidNew = GetArcMid(ptArc1St, ptArc2End, ptMid1);

                arcs[Index1] = new DbLine(ptArc1St, ptArc2End, ptMidNew, arcs[Index1].penIndex);
                arcs.RemoveAt(Index2);
                Index1--;
                break;
              }
              else
              {
                arcs[Index1] = new DbLine(ptArc1St, ptArc1End, ptMid1, arcs[Index1].penIndex);
                arcs.RemoveAt(Index2);
                Index1--;
                break;
              }
            }

          }
          else
          {
            continue;
          }
        }
      }

      // Merged arcs are appended after all straight lines, so the list's order changes.
      lines.AddRange(arcs);
    }
    #endregion--判断线集合是否有相同线对线集合裁剪

    #region--线集合尚相重叠删除相重叠线
    public static void LinesOverlapLines(List<DbLine> lines, List<DbLine> linesDel)
    {
      // Each line in linesDel is trimmed by every collinear line in lines. The overlap test uses a
      // strict <, so lines that only touch at an end are left alone.
      for (int IndexDel = 0; IndexDel < linesDel.Count; IndexDel++)
      {
        for (int Index = 0; Index < lines.Count; Index++)
        {
          if (IfParallel(lines[Index], linesDel[IndexDel]) && Distance(lines[Index], linesDel[IndexDel]) <= 0.01)
          {
            double long1 = lines[Index].GetLong();
            double long2 = linesDel[IndexDel].GetLong();
            if ((Distance(lines[Index].ptSt, linesDel[IndexDel].ptSt) < long1 + long2 &&
                Distance(lines[Index].ptSt, linesDel[IndexDel].ptEnd) < long1 + long2 &&
                Distance(lines[Index].ptEnd, linesDel[IndexDel].ptSt) < long1 + long2 &&
                Distance(lines[Index].ptEnd, linesDel[IndexDel].ptEnd) < long1 + long2))
            {
              #region--处理被裁断的边
              double a = Distance(lines[Index].ptSt, linesDel[IndexDel].ptSt);
              double b = Distance(lines[Index].ptSt, linesDel[IndexDel].ptEnd);
              double c = Distance(lines[Index].ptEnd, linesDel[IndexDel].ptSt);
              double d = Distance(lines[Index].ptEnd, linesDel[IndexDel].ptEnd);
              double max = Math.Max(long1, long2);
              max = Math.Max(max, a);
              max = Math.Max(max, b);
              max = Math.Max(max, c);
              max = Math.Max(max, d);
              //删除线等于裁剪线
              if (long1 == max)
              {
                // The cutting line covers the whole line being trimmed, so that line is dropped
                // and the step back makes the next one, now in this slot, get checked.
                linesDel.RemoveAt(IndexDel);
                IndexDel--;
                break;
              }
              //裁剪线等于删除线
              else if (long2 == max)
              {
                //1线起点距离小于线终点距离
                if (a < c)
                {
                  if (Distance(lines[Index].ptSt, linesDel[IndexDel].ptSt) != 0)
                  {
                    linesDel.Add(new DbLine(new DbPt(lines[Index].ptSt.X, lines[Index].ptSt.Y), new DbPt(linesDel[IndexDel].ptSt.X, linesDel[IndexDel].ptSt.Y)));
                  }
                  if (Distance(lines[Index].ptEnd, linesDel[IndexDel].ptEnd) != 0)
                  {
                    linesDel.Add(new DbLine(new DbPt(lines[Index].ptEnd.X, lines[Index].ptEnd.Y), new DbPt(linesDel[IndexDel].ptEnd.X, linesDel[IndexDel].ptEnd.Y)));
                  }
                }
                else
                {
                  if (Distance(lines[Index].ptEnd, linesDel[IndexDel].ptSt) != 0)
                  {
                    linesDel.Add(new DbLine(new DbPt(lines[Index].ptEnd.X, lines[Index].ptEnd.Y), new DbPt(linesDel[IndexDel].ptSt.X, linesDel[IndexDel].ptSt.Y)));
                  }
                  if (Distance(lines[Index].ptSt, linesDel[IndexDel].ptEnd) != 0)
                  {
                    linesDel.Add(new DbLine(new DbPt(lines[Index].ptSt.X, lines[Index].ptSt.Y), new DbPt(linesDel[IndexDel].ptEnd.X, linesDel[IndexDel].ptEnd.Y)));
                  }
                }
                linesDel.RemoveAt(IndexDel);
                IndexDel--;
                break;
              }
              //删除线起点距离裁剪线起点最远，保留该段
              else if (a == max)
              {
                // In a partial overlap, the end nearest the cutter is moved onto the cutter's far
                // end. For del (0,0)-(10,0) and cutter (8,0)-(15,0), c = 15 is the largest, so del
                // becomes (0,0)-(8,0). X and Y are changed on the existing DbPt, so every holder
                // of that point sees the change, and the loop goes on checking the shortened line
                // against the remaining cutters.
                linesDel[IndexDel].ptEnd.X = lines[Index].ptEnd.X;
                linesDel[IndexDel].ptEnd.Y = lines[Index].ptEnd.Y;
              }
              //删除线起点距离裁剪线终点最远，保留该段
              else if (b == max)
              {
                linesDel[IndexDel].ptSt.X = lines[Index].ptEnd.X;
                linesDel[IndexDel].ptSt.Y = lines[Index].ptEnd.Y;
              }
              //删除线终点距离裁剪线起点最远，保留该段
              else if (c == max)
              {
                linesDel[IndexDel].ptEnd.X = lines[Index].ptSt.X;
                linesDel[IndexDel].ptEnd.Y = lines[Index].ptSt.Y;
              }
              //删除线终点距离裁剪线终点最远，保留该段
              else
              {
                linesDel[IndexDel].ptSt.X = lines[Index].ptSt.X;
                linesDel[IndexDel].ptSt.Y = lines[Index].ptSt.Y;
              }
              #endregion
            }
          }
        }
      }
    }
    #endregion--线集合尚相重叠删除相重叠线

    #region--点集合裁剪删除点集合是相同的点
    public static void DelSamePt(List<DbPt> pts)
    {
      // When two points overlap, the earlier one is removed and the scan restarts at the same
      // index, so the last of each group of overlapping points remains.
      for (int Index1 = 0; Index1 < pts.Count - 1; Index1++)
      {
        for (int Index2 = Index1 + 1; Index2 < pts.Count; Index2++)
        {
          if (IfOverlap(pts[Index1], pts[Index2]))
          {
            pts.RemoveAt(Index1);
            Index1--;
            break;
          }
        }
      }
    }
    #endregion--点集合裁剪删除点集合是相同的点

    #region--线集合尚相重叠删除相重叠线
    public static List<DbLine> GetLineOutLine(DbLine lineDel, DbLine line)
    {
      // lineDel comes back whole unless the two lines share a pen, the cutter is at least 0.01
      // long, and they are parallel and within 0.001 of each other.
      if (lineDel.penIndex != line.penIndex)
        return new List<DbLine> { lineDel };
      if (line.GetLong() < 0.01)
      {
        return new List<DbLine> { lineDel };
      }
      if (!IfParallel(lineDel, line))
      {
        return new List<DbLine> { lineDel };
      }
      if (Distance(lineDel, line) > 0.001)
      {
        return new List<DbLine> { lineDel };
      }
      List<DbPt> pts = new List<DbPt>();
      pts.Add(lineDel.ptSt);
      pts.Add(lineDel.ptEnd);
      pts.Add(line.ptSt.EleCopy());
      pts.Add(line.ptEnd.EleCopy());
      // The four ends are sorted along X, or along Y when the cutter's X span is 1 or less (near
      // vertical). Each gap between neighbours becomes a candidate piece. lineDel's own DbPt
      // objects go in as they are; the cutter's points are copied.
      if (Math.Abs(line.ptSt.X - line.ptEnd.X) > 1)
        pts.Sort((a, b) => a.X.CompareTo(b.X));
      else
        pts.Sort((a, b) => a.Y.CompareTo(b.Y));
      List<DbLine> outLines = new List<DbLine>();
      for (int Index = 0; Index < pts.Count - 1; Index++)
      {
        if (!IfOverlap(pts[Index], pts[Index + 1]))
        {
          DbLine lineNew = new DbLine(pts[Index], pts[Index + 1], lineDel.penIndex);
          // A piece is kept only if its midpoint lies on lineDel and not on the cutter. For del
          // (0,0)-(10,0) and cutter (3,0)-(5,0), [0,3] and [5,10] are kept, and a fully covered
          // lineDel gives an empty list.
          if (IfOn(lineDel, lineNew.ptMid, 0.001) && !IfOn(line, lineNew.ptMid, 0.001))
          {
            outLines.Add(lineNew);
          }
        }
      }
      return outLines;
    }
    public static void DelOverlapLine(List<DbLine> linesDel, List<DbLine> lines)
    {
      List<DbLine> lineDels = new List<DbLine>();
      lineDels.AddRange(linesDel);
      List<DbLine> outLines = new List<DbLine>();
      // Each original line is cut by every line in turn, and the fragments from one cut feed the
      // next. linesDel's contents are then replaced by all surviving fragments, in their original
      // order.
      for (int Index = 0; Index < lineDels.Count; Index++)
      {
        List<DbLine> lineDels2 = new List<DbLine> { lineDels[Index] };
        for (int Index1 = 0; Index1 < lines.Count; Index1++)
        {
          List<DbLine> lineNews = new List<DbLine>();
          foreach (var lin in lineDels2)
          {
            lineNews.AddRange(GetLineOutLine(lin, lines[Index1]));
          }
          lineDels2.Clear();
          lineDels2.AddRange(lineNews);
        }
        outLines.AddRange(lineDels2);
      }
      linesDel.Clear();
      linesDel.AddRange(outLines);
    }
    public static void DelSameLine(List<DbLine> lines)
    {
      for (int Index1 = 0; Index1 < lines.Count - 1; Index1++)
      {
        // Two lines count as the same direction when their LineAng values differ by less than
        // 0.0002 or by more than 3.1414 (just under π), so a reversed copy also matches once its
        // ends are matched crosswise.
        double ang1 = LineAng(lines[Index1].ptSt, lines[Index1].ptEnd);
        for (int Index2 = Index1 + 1; Index2 < lines.Count; Index2++)
        {
          double ang2 = LineAng(lines[Index2].ptSt, lines[Index2].ptEnd);
          if (Math.Abs(ang1 - ang2) < 0.0002 || Math.Abs(ang1 - ang2) > 3.1414)
          {
            if ((IfOverlap(lines[Index1].ptSt, lines[Index2].ptSt) && IfOverlap(lines[Index1].ptEnd, lines[Index2].ptEnd)) || (IfOverlap(lines[Index1].ptSt, lines[Index2].ptEnd) && IfOverlap(lines[Index1].ptEnd, lines[Index2].ptSt)))
            {
              // For two straights, the earlier one is removed. A straight paired with an arc is
              // never removed here.
              if (!lines[Index1].ifArc && !lines[Index2].ifArc)
              {
                lines.RemoveAt(Index1);
                Index1--;
                break;
              }
              else if (lines[Index1].ifArc && lines[Index2].ifArc)
              {
                // Two arcs between the same ends must also share a center and a true midpoint,
                // which keeps arcs that bulge to opposite sides.
                DbPt ptCenter1 = GetArcCenter(lines[Index1].ptSt, lines[Index1].ptEnd, lines[Index1].ptMid);
                DbPt ptCenter2 = GetArcCenter(lines[Index2].ptSt, lines[Index2].ptEnd, lines[Index2].ptMid);
                if (IfOverlap(ptCenter1, ptCenter2))
                {
                  DbPt ptMid1 = GetArcMid(lines[Index1].ptSt, lines[Index1].ptEnd, lines[Index1].ptMid);
                  DbPt ptMid2 = GetArcMid(lines[Index2].ptSt, lines[Index2].ptEnd, lines[Index2].ptMid);
                  if (IfOverlap(ptMid1, ptMid2))
                  {
                    lines.RemoveAt(Index1);
                    Index1--;
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }
    public static void DelSameLineAll(List<DbLine> lines)
    {
      for (int Index1 = 0; Index1 < lines.Count - 1; Index1++)
      {
        double ang1 = LineAng(lines[Index1].ptSt, lines[Index1].ptEnd);
        for (int Index2 = Index1 + 1; Index2 < lines.Count; Index2++)
        {
          double ang2 = LineAng(lines[Index2].ptSt, lines[Index2].ptEnd);
          if (Math.Abs(ang1 - ang2) < 0.0002 || Math.Abs(ang1 - ang2) > 3.1414)
          {
            if ((IfOverlap(lines[Index1].ptSt, lines[Index2].ptSt) && IfOverlap(lines[Index1].ptEnd, lines[Index2].ptEnd)) || (IfOverlap(lines[Index1].ptSt, lines[Index2].ptEnd) && IfOverlap(lines[Index1].ptEnd, lines[Index2].ptSt)))
            {
              // Unlike DelSameLine, both members of a matching pair are removed. Index2 - 1
              // accounts for the shift caused by removing Index1 first, and arcs are not checked
              // apart from their ends.
              lines.RemoveAt(Index1);
              lines.RemoveAt(Index2 - 1);
              Index1--;
              break;
            }
          }
        }
      }
    }
    #endregion--线集合尚相重叠删除相重叠线

    #region--判断点是在不在多边形线上
    //判断点是在不在多边形线上,可以点在多边形线上、一条边上或者多边形多顶点上即可
    public static bool IfPtOnPolygon(DbPt pt, List<DbPt> PolygonPts)
    {
      // j trails i, so the first pass tests the closing edge from the last vertex to the first. A
      // point counts as on an edge when Direction reports 0 and it is no farther from either end
      // than the edge's length. An empty list returns false.
      for (int i = 0, j = PolygonPts.Count - 1; i < PolygonPts.Count; j = i, i++)
      {
        if (Direction(new DbLine(PolygonPts[i], PolygonPts[j]), pt) == 0)
        {
          if ((Distance(PolygonPts[i], pt) <= Distance(PolygonPts[i], PolygonPts[j])) && (Distance(PolygonPts[j], pt) <= Distance(PolygonPts[i], PolygonPts[j])))
          {
            return true;
          }

        }
      }
      return false;
    }
    #endregion--判断点是在不在多边形线上
    #region--判断点是在不在多边形外部
    public static bool IfPtOUTPolygon(DbPt pt, List<DbPt> PolygonPts)
    {
      // The point is outside only when it is neither inside by IfPtInPolygon nor on an edge.
      if (!IfPtInPolygon(pt, PolygonPts) && !IfPtOnPolygon(pt, PolygonPts))
      {
        return true;
      }
      else
        return false;
    }
    #endregion--判断点是在不在多边形外部
    #region--判断点是在不在多边形内部即不在线上也不在多边形外部
    //判断点是在不在多边形内部即不在线上也不在多边形外部
    public static bool IfPtInPolygonNew(DbPt pt, List<DbPt> PolygonPts)
    {
      // The point counts as inside only when IfPtInPolygon accepts it and it is not on an edge.
      if (IfPtInPolygon(pt, PolygonPts) && !IfPtOnPolygon(pt, PolygonPts))
      {
        return true;
      }
      else
        return false;
    }
    #endregion--判断点是不在多边形内部即不在线上也不在多边形外部

    #region 判断点是否在边框体的线上
    //判断点是否在边框体的线上
    public static bool IfPtOnLoop(DbPt pt, DbLoop loop, double allow = 0.001)
    {
      // Arcs are tested with IfOnArc and straights with IfMustOn, using the same tolerance, and
      // the first hit returns true.
      for (int i = 0; i < loop.Lines.Count; i++)
      {
        if (loop.Lines[i].ifArc)
        {
          if (IfOnArc(loop.Lines[i], pt, allow))
          {
            return true;
          }
        }
        else
        {
          if (IfMustOn(loop.Lines[i], pt, allow))
          {
            return true;
          }
        }
      }
      return false;
    }
    #endregion 判断点是否在边框体的线上

    #region--判断点是在在封闭范围内
    /// <summary>
    /// 判断点是在在封闭范围内
    /// </summary>
    public static bool IfPtInLoop(DbPt pt1, DbLoop loop)
    {
      // The working copy keeps only X and Y, so the nudge below does not move the caller's point.
      DbPt pt = new DbPt(pt1.X, pt1.Y);
      if (IfPtOnLoop(pt, loop, 0.002))//如果点在边框线上，直接返回false
      {
        return false;
      }

      // If the upward ray passes through a vertex column or just touches an arc, crossings could
      // be counted twice or missed; shifting X by 0.002 avoids this.
      if (IfPtYLineOnLoop(pt, loop))//如果点的Y向正方向延长线与边框体有重合，对点进行微小的偏移，且不影响结算结果
      {
        pt.X += 0.002;
      }
      List<DbPt> ptsCross = new List<DbPt>();
      for (int i = 0; i < loop.Lines.Count; i++)//曲线（包括弧线）和点的Y向正方向延长线的交点
      {
        if (loop.Lines[i].ifArc)
        {
          // The ray is a segment 10,000,000 long, so crossings higher than that above the point
          // are not counted.
          DbLine lineY = new DbLine(pt, pt.Move(0, 10000000));
          DbPt ptCross1 = null;
          DbPt ptCross2 = null;
          LineSegmentArcCross(lineY, loop.Lines[i], out ptCross1, out ptCross2);
          if (ptCross1 != null)
          {
            ptsCross.Add(ptCross1);
          }
          if (ptCross2 != null)
          {
            ptsCross.Add(ptCross2);
          }
        }
        else
        {

          double lineStX = loop.Lines[i].ptSt.X;//直线起点X坐标
          double lineEndX = loop.Lines[i].ptEnd.X;//直线终点X坐标
          double lineStY = loop.Lines[i].ptSt.Y;//直线起点Y坐标
          double lineEndY = loop.Lines[i].ptEnd.Y;//直线终点Y坐标
          // A straight side is skipped when the point's X lies outside its span, when the point is
          // above both of its ends, or when the side is vertical (X spread below 0.001).
          if ((pt.X < lineStX && pt.X < lineEndX) || (pt.X > lineStX && pt.X > lineEndX))//点的X坐标在直线的起点和终点之外则和直线无交点
          {
            continue;
          }
          else
          {
            if (pt.Y > lineStY && pt.Y > lineEndY)//点的Y坐标比直线的起点坐标和终点Y坐标都大则和直线无交点
            {
              continue;
            }
            else
            {
              if (Math.Abs(lineStX - lineEndX) < 0.001)//直线起点X坐标和终点X坐标相等，即直线和点的Y向正方向延长线重合，则和直线无交点
              {
                continue;
              }
              else
              {
                // The side's Y at the point's X is found by linear interpolation, and only
                // crossings at or above the point count. For a square (0,0)-(10,10) and the point
                // (5,5), only the top side crosses, at (5,10), giving one crossing, so the point
                // is inside.
                double retPtY = ((lineEndY - lineStY) / (lineEndX - lineStX)) * (pt.X - lineStX) + lineStY;
                if (retPtY >= pt.Y)
                {
                  ptsCross.Add(new DbPt(pt.X, retPtY));
                }
              }
            }
          }
        }
      }
      if (ptsCross.Count > 1)
      {
        // Crossings closer than 0.001 are merged, so a hit shared by two adjacent members counts
        // once before the odd/even test.
        MergePts(ptsCross, 0.001);
      }
      if (ptsCross.Count % 2 == 1)
      {
        return true;
      }
      else
        return false;

    }
    /// <summary>
    /// 判断输入点的Y向正方向延长线与边框体是否有重合的线段
    /// </summary>
    public static bool IfPtYLineOnLoop(DbPt pt, DbLoop loop)
    {
      DbLine lineY = new DbLine(pt, pt.Move(0, 10000000));
      for (int i = 0; i < loop.Lines.Count; i++)
      {
        if (loop.Lines[i].ifArc)
        {
          DbPt ptCenter = GetArcCenter(loop.Lines[i].ptSt, loop.Lines[i].ptEnd, loop.Lines[i].ptMid);
          if (ptCenter == null)
          {
            continue;
          }
          double radius = Distance(ptCenter, loop.Lines[i].ptSt);
          // For an arc, the ray can only touch at the tangent point (pt.X, center.Y). That point
          // is below the ray's start when the center is lower than the point, and it exists only
          // when |center.X − pt.X| equals the radius within 0.001.
          if (ptCenter.Y < pt.Y)
          {
            continue;
          }
          if (Math.Abs(Math.Abs(ptCenter.X - pt.X) - radius) > 0.001)
          {
            continue;
          }
          DbPt ptFoot = new DbPt(pt.X, ptCenter.Y);
          if (IfOnArc(loop.Lines[i], ptFoot, 0.001))
          {
            return true;
          }
        }
        else
        {
          // A straight side triggers the nudge when either end's X is within 0.001 of the point's
          // X, whatever that end's Y, so a vertex below the point also counts.
          if (Math.Abs(loop.Lines[i].ptSt.X - pt.X) < 0.001 || Math.Abs(loop.Lines[i].ptEnd.X - pt.X) < 0.001)
          {
            return true;
          }
        }

      }
      return false;
    }
    #endregion
  }
}
