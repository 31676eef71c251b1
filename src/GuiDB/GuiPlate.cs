/*
 * Models a floor slab that keeps its outline in two line lists: plateLines_cal is a fresh copy of
 * the constructor input, and plateLines is what Activate draws, rotates and hit-tests. Activate
 * fills plateLines from plateLines_cal only when plateLines is empty, rebuilds the outline points
 * and the element area, then calls CalSolid. Selection, containment and beam-pen updates all rely
 * on that area and those points, so Activate must run after any geometry change. Saving writes a
 * version 0 header and a fixed field order that loading reads back in the same order. IfRelate
 * compares two plates and returns a numeric change code.
 */
using SyteNix;
using CyvaZa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace GuiDB
{
	[Serializable]
	public class GuiPlate : DbElement
	{
		/// <summary>
		/// Set from the fUid constructor argument, then saved, loaded, copied and passed on by
		/// BackDbEle_r.
		/// </summary>
		public string flUId = "xxxx";

		public int offset = 0;

		public bool ifObli = false;

		public double slope = 0.0;

		public bool ifHole = false;

		public int rcp = 0;

		public string TypeUId = "xxxx";

		/// <summary>
		/// EleCopy may swap this for an equal entry from GProject.GPlateTypes, so plates can share
		/// one type instance.
		/// </summary>
		public GuiPlateType PlateType = new GuiPlateType();

		public bool HatchShow = false;

		/// <summary>
		/// Outline exactly as given to a constructor: straight segments and arcs, all with style 9.
		/// </summary>
		public List<DbLine> plateLines_cal = new List<DbLine>();

		public List<DbLine> plateLines = new List<DbLine>();

		/// <summary>
		/// Rebuilt on every Activate: the start point of each straight segment, and the start and
		/// mid point of each arc. Gives the polygon used by EleArea, IfInRec and SetEleLines.
		/// </summary>
		public List<DbPt> plateOutPts = new List<DbPt>();

		public DbLine dirLine = new DbLine();

		public string shareStr1_1 = "xxxx";

		public string shareStr2_1 = "xxxx";

		public string shareStr3_1 = "xxxx";

		public string shareStr1_2 = "xxxx";

		public string shareStr2_2 = "xxxx";

		public string shareStr3_2 = "xxxx";

		public int shareInt1_2 = 0;

		public int shareInt2_2 = 0;

		[Category("几何数据")]
		[DisplayName("相关标高：")]
		[Description("所属的楼层标高")]
		[ReadOnly(true)]
		public string FlLevel => "未识别";

		[Category("几何数据")]
		[DisplayName("楼板偏移:")]
		[Description("楼板相对于楼层的偏移(mm)")]
		[ReadOnly(false)]
		public int Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
				// Refreshes the level marks and beam pens that depend on the offset. Does nothing
				// when there is no active 2D view.
				PlateLevChange();
			}
		}

		[Category("几何数据")]
		[DisplayName("是否斜板:")]
		[Description("描述楼板是否为斜板")]
		[ReadOnly(false)]
		public bool IfObli
		{
			get
			{
				return ifObli;
			}
			set
			{
				ifObli = value;
			}
		}

		[Category("几何数据")]
		[DisplayName("斜板坡度:")]
		[Description("描述斜板基于倾斜方向的坡度")]
		[ReadOnly(false)]
		public double Slope
		{
			get
			{
				return slope;
			}
			set
			{
				slope = value;
			}
		}

		[Category("几何数据")]
		[DisplayName("全房间洞:")]
		[Description("描述楼板是否为全房间洞")]
		[ReadOnly(false)]
		public bool IfHole
		{
			get
			{
				return ifHole;
			}
			set
			{
				ifHole = value;
			}
		}

		[Category("几何数据")]
		[DisplayName("材料强度:")]
		[Description("梁的材料强度")]
		[ReadOnly(false)]
		public int Rcp
		{
			get
			{
				return rcp;
			}
			set
			{
				rcp = value;
			}
		}

		/// <summary>
		/// Leaves every field at its default; EleCopy and BackDbEle_s fill it in afterwards.
		/// </summary>
		public GuiPlate()
		{
			UniqueId = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Copies each input line into new points with style 9, so the plate never shares point
		/// objects with the caller. plateLines stays empty until Activate builds it from
		/// plateLines_cal.
		/// </summary>
		public GuiPlate(GuiPlateType plateType, List<DbLine> pLines, int lOffSet, bool hole, string fUid)
		{
			UniqueId = Guid.NewGuid().ToString();
			PlateType = plateType;
			foreach (DbLine PLine in pLines)
			{
				if (!PLine.ifArc)
				{
					plateLines_cal.Add(new DbLine(new DbPt(PLine.ptSt.X, PLine.ptSt.Y), new DbPt(PLine.ptEnd.X, PLine.ptEnd.Y), 9));
				}
				else
				{
					plateLines_cal.Add(new DbLine(new DbPt(PLine.ptSt.X, PLine.ptSt.Y), new DbPt(PLine.ptEnd.X, PLine.ptEnd.Y), new DbPt(PLine.ptMid.X, PLine.ptMid.Y), 9));
				}
			}
			TypeUId = plateType.UniqueId;
			ifHole = hole;
			offset = lOffSet;
			flUId = fUid;
			ifObli = false;
		}

		/// <summary>
		/// Same as the flat overload, but marks the plate as sloped and stores mslope. BackDbEle_r
		/// uses it and then restores the real ifObli value.
		/// </summary>
		public GuiPlate(GuiPlateType plateType, List<DbLine> pLines, int lOffSet, bool hole, double mslope, string fUid)
		{
			UniqueId = Guid.NewGuid().ToString();
			PlateType = plateType;
			foreach (DbLine PLine in pLines)
			{
				if (!PLine.ifArc)
				{
					plateLines_cal.Add(new DbLine(new DbPt(PLine.ptSt.X, PLine.ptSt.Y), new DbPt(PLine.ptEnd.X, PLine.ptEnd.Y), 9));
				}
				else
				{
					plateLines_cal.Add(new DbLine(new DbPt(PLine.ptSt.X, PLine.ptSt.Y), new DbPt(PLine.ptEnd.X, PLine.ptEnd.Y), new DbPt(PLine.ptMid.X, PLine.ptMid.Y), 9));
				}
			}
			TypeUId = plateType.UniqueId;
			ifHole = hole;
			offset = lOffSet;
			flUId = fUid;
			ifObli = true;
			slope = mslope;
		}

		public override void DataSave(BinaryWriter binaryWriter)
		{
			// The leading 0 is the format version that DataLoad checks. Fields after it must keep
			// exactly the order DataLoad reads.
			binaryWriter.Write(0);
			PubSave(binaryWriter);
			binaryWriter.Write(TypeUId);
			binaryWriter.Write(HatchShow);
			// Each list is written as its count followed by its items.
			binaryWriter.Write(plateLines_cal.Count);
			foreach (DbLine Line in plateLines_cal)
			{
				Line.DataSave(binaryWriter);
			}
			binaryWriter.Write(plateLines.Count);
			foreach (DbLine Line2 in plateLines)
			{
				Line2.DataSave(binaryWriter);
			}
			binaryWriter.Write(plateOutPts.Count);
			foreach (DbPt outPt in plateOutPts)
			{
				outPt.DataSave(binaryWriter);
			}
			dirLine.DataSave(binaryWriter);
			binaryWriter.Write(flUId);
			binaryWriter.Write(offset);
			binaryWriter.Write(ifObli);
			binaryWriter.Write(slope);
			binaryWriter.Write(ifHole);
			binaryWriter.Write(rcp);
			binaryWriter.Write(shareStr1_1);
			binaryWriter.Write(shareStr2_1);
			binaryWriter.Write(shareStr3_1);
			binaryWriter.Write(shareStr1_2);
			binaryWriter.Write(shareStr2_2);
			binaryWriter.Write(shareStr3_2);
			binaryWriter.Write(shareInt1_2);
			binaryWriter.Write(shareInt2_2);
		}

		public override void DataLoad(BinaryReader binaryReader)
		{
			// Only version 0 is read; any other value reads nothing further and leaves the
			// defaults in place.
			int num = binaryReader.ReadInt32();
			if (num == 0)
			{
				PubLoad(binaryReader);
				TypeUId = binaryReader.ReadString();
				HatchShow = binaryReader.ReadBoolean();
				int num2 = binaryReader.ReadInt32();
				for (int i = 0; i < num2; i++)
				{
					// Items are appended, not replaced, so loading expects a freshly constructed
					// plate.
					plateLines_cal.Add(new DbLine(binaryReader));
				}
				num2 = binaryReader.ReadInt32();
				for (int j = 0; j < num2; j++)
				{
					plateLines.Add(new DbLine(binaryReader));
				}
				num2 = binaryReader.ReadInt32();
				for (int k = 0; k < num2; k++)
				{
					plateOutPts.Add(new DbPt(binaryReader));
				}
				dirLine = new DbLine(binaryReader);
				flUId = binaryReader.ReadString();
				offset = binaryReader.ReadInt32();
				ifObli = binaryReader.ReadBoolean();
				slope = binaryReader.ReadDouble();
				ifHole = binaryReader.ReadBoolean();
				rcp = binaryReader.ReadInt32();
				shareStr1_1 = binaryReader.ReadString();
				shareStr2_1 = binaryReader.ReadString();
				shareStr3_1 = binaryReader.ReadString();
				shareStr1_2 = binaryReader.ReadString();
				shareStr2_2 = binaryReader.ReadString();
				shareStr3_2 = binaryReader.ReadString();
				shareInt1_2 = binaryReader.ReadInt32();
				shareInt2_2 = binaryReader.ReadInt32();
			}
		}

		public override void Activate()
		{
			double num = 0.0;
			double num2 = 0.0;
			// With no drawn lines (for example just after construction), they are built from
			// plateLines_cal. Otherwise the existing plateLines are kept and only the points are
			// regathered. Example: a square of four straight lines gives four points; an outline
			// of three lines and one arc gives five.
			if (plateLines.Count == 0)
			{
				plateOutPts.Clear();
				foreach (DbLine platelines_cal in plateLines_cal)
				{
					if (!platelines_cal.ifArc)
					{
						DbPt dbPt = new DbPt(platelines_cal.ptSt.X, platelines_cal.ptSt.Y);
						DbPt dbPt2 = new DbPt(platelines_cal.ptEnd.X, platelines_cal.ptEnd.Y);
						plateLines.Add(new DbLine(dbPt, dbPt2, 9));
						plateOutPts.Add(dbPt);
						num += dbPt.X;
						num2 += dbPt.Y;
					}
					else
					{
						DbPt dbPt3 = new DbPt(platelines_cal.ptSt.X, platelines_cal.ptSt.Y);
						DbPt dbPt4 = new DbPt(platelines_cal.ptEnd.X, platelines_cal.ptEnd.Y);
						DbPt ptMid = new DbPt(platelines_cal.ptMid.X, platelines_cal.ptMid.Y);
						plateLines.Add(new DbLine(dbPt3, dbPt4, ptMid, 9));
						plateOutPts.Add(dbPt3);
						plateOutPts.Add(ptMid);
						num += platelines_cal.ptSt.X + platelines_cal.ptMid.X;
						num2 += platelines_cal.ptSt.Y + platelines_cal.ptMid.Y;
					}
				}
			}
			else
			{
				plateOutPts.Clear();
				foreach (DbLine plateLine in plateLines)
				{
					if (!plateLine.ifArc)
					{
						DbPt dbPt5 = new DbPt(plateLine.ptSt.X, plateLine.ptSt.Y);
						plateOutPts.Add(dbPt5);
						num += dbPt5.X;
						num2 += dbPt5.Y;
					}
					else
					{
						DbPt dbPt6 = new DbPt(plateLine.ptSt.X, plateLine.ptSt.Y);
						DbPt dbPt7 = new DbPt(plateLine.ptMid.X, plateLine.ptMid.Y);
						plateOutPts.Add(dbPt6);
						plateOutPts.Add(dbPt7);
						num += plateLine.ptSt.X + plateLine.ptMid.X;
						num2 += plateLine.ptSt.Y + plateLine.ptMid.Y;
					}
				}
			}
			// The area is built from the new points before CalSolid runs.
			EleArea = new DbEleArea(plateOutPts);
			CalSolid();
		}

		public override DbElement EleCopy(bool changeUid = false)
		{
			GuiPlate guiPlate = new GuiPlate();
			PubCopy(guiPlate);
			bool flag = false;
			// Reuses an equal project type when IfSame finds one. Otherwise this plate's type
			// object is registered in the project list and shared with the copy.
			foreach (GuiPlateType gPlateType in GProject.GPlateTypes)
			{
				if (gPlateType.IfSame(PlateType))
				{
					guiPlate.TypeUId = gPlateType.UniqueId;
					guiPlate.PlateType = gPlateType;
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				guiPlate.TypeUId = TypeUId;
				guiPlate.PlateType = PlateType;
				GProject.GPlateTypes.Add(PlateType);
			}
			guiPlate.HatchShow = HatchShow;
			// Lines and points are copied one by one through EleCopy, so editing the copy's
			// geometry leaves the original untouched.
			int count = plateLines_cal.Count;
			for (int i = 0; i < count; i++)
			{
				guiPlate.plateLines_cal.Add(plateLines_cal[i].EleCopy());
			}
			count = plateLines.Count;
			for (int j = 0; j < count; j++)
			{
				guiPlate.plateLines.Add(plateLines[j].EleCopy());
			}
			count = plateOutPts.Count;
			for (int k = 0; k < count; k++)
			{
				guiPlate.plateOutPts.Add(plateOutPts[k].EleCopy());
			}
			guiPlate.dirLine = dirLine.EleCopy();
			guiPlate.flUId = flUId;
			guiPlate.offset = offset;
			guiPlate.ifObli = ifObli;
			guiPlate.slope = slope;
			guiPlate.ifHole = ifHole;
			guiPlate.rcp = rcp;
			guiPlate.shareStr1_1 = shareStr1_1;
			guiPlate.shareStr2_1 = shareStr2_1;
			guiPlate.shareStr3_1 = shareStr3_1;
			guiPlate.shareStr1_2 = shareStr1_2;
			guiPlate.shareStr2_2 = shareStr2_2;
			guiPlate.shareStr3_2 = shareStr3_2;
			guiPlate.shareInt1_2 = shareInt1_2;
			guiPlate.shareInt2_2 = shareInt2_2;
			// Only when asked does a fresh GUID replace the identifier the copy holds after
			// PubCopy.
			if (changeUid)
			{
				guiPlate.UniqueId = Guid.NewGuid().ToString();
			}
			return guiPlate;
		}

		public override DbElement BackDbEle_s(double X, double Y)
		{
			// Control points with Status 1 are moved by (X, Y); the others are kept as they are.
			// The result carries only closed preview Lines with style 51: each point joined to the
			// next, plus the edge back from the last point to the first. First and Last throw on
			// an empty list, so at least one control point is required.
			List<DbPt> list = new List<DbPt>();
			foreach (DbPt conPt in ConPts)
			{
				list.Add((conPt.Status == 1) ? conPt.Move(X, Y) : conPt);
			}
			GuiPlate guiPlate = new GuiPlate();
			for (int i = 1; i < list.Count; i++)
			{
				guiPlate.Lines.Add(new DbLine(list[i - 1], list[i], 51));
			}
			guiPlate.Lines.Add(new DbLine(list.First(), list.Last(), 51));
			return guiPlate;
		}

		public override DbElement BackDbEle_r(DbPt pt, double ang)
		{
			List<DbLine> list = new List<DbLine>();
			foreach (DbLine plateLine in plateLines)
			{
				// Each drawn line is rotated about pt by ang. The result becomes the new plate's
				// input outline, and its Activate builds fresh points and area.
				DbLine item = GMath.LineRotate(pt, plateLine, ang);
				list.Add(item);
			}
			GuiPlate guiPlate = new GuiPlate(PlateType, list, offset, ifHole, slope, flUId);
			// The sloped constructor always sets ifObli to true, so the real flag is copied back
			// here.
			guiPlate.ifObli = ifObli;
			guiPlate.Activate();
			return guiPlate;
		}

		public override void EleTips(out string str1, out string str2)
		{
			str1 = "结构板";
			str2 = "B=" + PlateType.B;
		}

		/// <summary>
		/// Deleting turns the plate into a hole instead of removing it. It stays undeleted, is
		/// flagged ifHole, and beams over it are re-penned. A hole element built from its control
		/// points is then added to the active view when GetPlaneHole returns one.
		/// </summary>
		public override void EleBeDel()
		{
			ifBeDel = false;
			ifHole = true;
			SetEleLines();
			GuiPlaneHole planeHole = GMath.GetPlaneHole(ConPts);
			if (planeHole != null)
			{
				EbDb.ActivView2D.GView.AddElement(planeHole);
			}
		}

		public override Db IfBeFenceSele(DbRec rec)
		{
			// Plates rejected by the filter, already selected (matched by UniqueId), locked or
			// flagged as holes are never fence-selected.
			if (!FiltersManage.EleFilter(this))
			{
				return null;
			}
			foreach (DbElement eleUserSel in EleUserSels)
			{
				if (UniqueId == eleUserSel.UniqueId)
				{
					return null;
				}
			}
			if (!IfBeLock && !ifHole)
			{
				// Returns the first drawn line crossing the fence, after marking the plate
				// selected and adding it to EleUserSels.
				Db db = IfCrossRec(rec);
				if (db != null)
				{
					IfBeSel = true;
					EleBeSel();
					EleUserSels.Add(this);
					return db;
				}
			}
			return null;
		}

		public override void IfBeBoxSele(DbRec rec)
		{
			if (!FiltersManage.EleFilter(this))
			{
				return;
			}
			foreach (DbElement eleUserSel in EleUserSels)
			{
				if (UniqueId == eleUserSel.UniqueId)
				{
					return;
				}
			}
			// Box selection needs the whole outline inside the rectangle, unlike the fence, where
			// one crossing line is enough.
			if (!IfBeLock && !ifHole && IfInRec(rec))
			{
				EleBeSel();
				IfBeSel = true;
				EleUserSels.Add(this);
			}
		}

		public override bool IfInRec(DbRec rec)
		{
			// The cheap area test runs first; then every outline point must lie inside rec.
			if (EleArea.IfIn(rec))
			{
				foreach (DbPt plateOutPt in plateOutPts)
				{
					if (!GMath.IfIn(rec, plateOutPt, 1))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public override Db IfCrossRec(DbRec rec)
		{
			// Returns the first drawn line that crosses rec, or null when none does or the area
			// test fails.
			if (EleArea.IfIn(rec))
			{
				foreach (DbLine plateLine in plateLines)
				{
					if (GMath.IfCross(rec, plateLine))
					{
						return plateLine;
					}
				}
				return null;
			}
			return null;
		}

		public override void EleBeSel()
		{
			ShowPlateLines();
		}

		public override void EleBeUnSel()
		{
			Lines.Clear();
		}

		/// <summary>
		/// Returns -1 when the outlines don't overlap within alowDist. Otherwise it returns 1 for a
		/// different type and 2 for a different offset; the offset check is skipped when IfLoseLev
		/// is set. It returns 3 when the drawn outline doesn't overlap the other plate's input
		/// outline within 6.0, 4 when only the hole flag differs, and 0 when nothing differs.
		/// changeStr holds a label for codes 1 to 4 and stays null for 0 and -1.
		/// </summary>
		public int IfRelate(GuiPlate plate, double alowDist, bool IfLoseLev, out string changeStr)
		{
			changeStr = null;
			// Both this plate's input and drawn outlines are tried against the other plate's input
			// outline.
			if (GMath.IfOverlap(plateLines_cal, plate.plateLines_cal, alowDist) || GMath.IfOverlap(plateLines, plate.plateLines_cal, alowDist))
			{
				if (PlateType.IfSame(plate.PlateType))
				{
					if (IfLoseLev)
					{
						if (GMath.IfOverlap(plateLines, plate.plateLines_cal, 6.0))
						{
							if (ifHole == plate.ifHole)
							{
								return 0;
							}
							changeStr = "开洞变化";
							return 4;
						}
						changeStr = "位置变化";
						return 3;
					}
					if (offset == plate.offset)
					{
						if (GMath.IfOverlap(plateLines, plate.plateLines_cal, 6.0))
						{
							if (ifHole == plate.ifHole)
							{
								return 0;
							}
							changeStr = "开洞变化";
							return 4;
						}
						changeStr = "位置变化";
						return 3;
					}
					changeStr = "标高变化";
					return 2;
				}
				changeStr = "截面变化";
				return 1;
			}
			return -1;
		}

		public void ShowPlateLines()
		{
			Lines.Clear();
			// A closed outline is drawn only for more than two control points; otherwise Lines
			// stays empty. Example: four points give four edges, the last one closing back to the
			// first.
			if (ConPts.Count > 2)
			{
				for (int i = 0; i < ConPts.Count - 1; i++)
				{
					Lines.Add(new DbLine(ConPts[i], ConPts[i + 1], 51));
				}
				Lines.Add(new DbLine(ConPts.Last(), ConPts.First(), 51));
			}
		}

		public List<DbLine> GetPlateLines()
		{
			List<DbLine> list = new List<DbLine>();
			// Has no count guard, unlike ShowPlateLines. Three points give three edges, one point
			// gives a single zero-length edge, and an empty ConPts throws.
			for (int i = 0; i < ConPts.Count - 1; i++)
			{
				list.Add(new DbLine(ConPts[i], ConPts[i + 1], 51));
			}
			list.Add(new DbLine(ConPts.Last(), ConPts.First(), 51));
			return list;
		}

		public void PlateLevChange()
		{
			if (EbDb.ActivView2D != null)
			{
				foreach (DbElement gElement in EbDb.ActivView2D.GView.GElements)
				{
					// A mark qualifies only when it is not deleted and its first control point is
					// inside both the area and the control-point polygon.
					if (gElement is GuiLevelMark && !gElement.ifBeDel && EleArea.IfIn(gElement.ConPts[0]) && GMath.IfPtInPolygon(gElement.ConPts[0], ConPts))
					{
						GuiLevelMark guiLevelMark = gElement as GuiLevelMark;
						// The level is shown in metres to three decimals: GLevel 3000 with Offset
						// -50 gives "2.950".
						guiLevelMark.theLev = ((double)(EbDb.ActivView2D.GView.GLevel + Offset) / 1000.0).ToString("f3");
						guiLevelMark.Activate();
					}
				}
				SetEleLines();
			}
		}

		/// <summary>
		/// Reads EbDb.ActivView2D without a null check, so an active 2D view is required. Only
		/// beams whose area crosses the plate area are checked.
		/// </summary>
		public void SetEleLines()
		{
			foreach (GuiBeam gBeam in EbDb.ActivView2D.GView.GFloor.GBeams)
			{
				if (!EleArea.IfCross(gBeam.EleArea))
				{
					continue;
				}
				for (int i = 0; i < gBeam.Lines.Count; i++)
				{
					// A beam line is affected when its midpoint and at least one end lie inside
					// both the area and the outline polygon.
					if (EleArea.IfIn(gBeam.Lines[i].ptMid) && (EleArea.IfIn(gBeam.Lines[i].ptSt) || EleArea.IfIn(gBeam.Lines[i].ptEnd)) && GMath.IfPtInPolygon(gBeam.Lines[i].ptMid, plateOutPts) && (GMath.IfPtInPolygon(gBeam.Lines[i].ptSt, plateOutPts) || GMath.IfPtInPolygon(gBeam.Lines[i].ptEnd, plateOutPts)))
					{
						// Over a hole, or for a beam higher than the plate offset, the line gets
						// the first pen pair with pattern 0. Otherwise it gets the second pair
						// with a pattern taken from the line length. Within each pair,
						// gBeam.IfUpdate picks the pen.
						if (ifHole)
						{
							gBeam.Lines[i].penIndex = (gBeam.IfUpdate ? 57 : 2);
							gBeam.Lines[i].pIndex = 0;
						}
						else if (gBeam.GetBeamOffset() > offset)
						{
							gBeam.Lines[i].penIndex = (gBeam.IfUpdate ? 57 : 2);
							gBeam.Lines[i].pIndex = 0;
						}
						else
						{
							gBeam.Lines[i].penIndex = (gBeam.IfUpdate ? 58 : 5);
							gBeam.Lines[i].pIndex = GFunc.GetPIndex(gBeam.Lines[i].GetLong());
						}
					}
				}
			}
		}
	}
}
