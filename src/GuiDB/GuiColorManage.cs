/*
 * Colours the plates, beams, walls and columns of one floor for display. Elements that share a
 * grouping key get the same temporary hatch colour slot. ColorShowOpen picks the grouping from its
 * type argument, calls ColorShowClose to wipe the previous run, and builds a table of distinct
 * keys. Type ids go in SecUids; offsets go in the paired BeamStOffset and BeamEndOffset lists.
 * Each element's slot (its key's index modulo the number of entries in DbElement.GTempHatchBrushs)
 * is written into the tempIndex of its first hatch. ColorShowClose removes or resets those
 * temporary hatches, and floor must be assigned before either method runs.
 */
using System;
using System.Collections.Generic;

namespace GuiDB
{
    // 构件显示颜色管理类,可以按照类型显示不同颜色
    public class GuiColorManage
    {
        /// <summary>
        /// Must be set before ColorShowOpen or ColorShowClose is called, because both iterate
        /// GPlates, GBeams, GWalls and GColumns on it directly.
        /// </summary>
        public GuiFloor floor = null;

        /// <summary>
        /// -1 means no colour mode is active. A matching ColorShowOpen branch stores 1 to 7 here,
        /// and ColorShowClose puts it back to -1.
        /// </summary>
        public int ColorType = -1;

        /// <summary>
        /// Distinct type ids in first-seen order. A key's position in this list is its colour slot
        /// before the modulo. Used by modes 1, 3, 6 and 7.
        /// </summary>
        public List<string> SecUids = new List<string>();

        /// <summary>
        /// Parallel with BeamEndOffset: entry i of both lists together is one distinct offset key,
        /// and i is its colour slot. Plates store their single Offset in both lists so they can
        /// share a key with a beam.
        /// </summary>
        public List<int> BeamStOffset = new List<int>();

        public List<int> BeamEndOffset = new List<int>();

        public GuiColorManage() { }

        /// <summary>
        /// The type number selects the grouping: 1 plates by type id, 2 plates by Offset, 3 beams
        /// by type id, 4 beams by start/end offset pair, 5 plates and beams in one offset table, 6
        /// walls by type id, 7 columns by type id. Any other value does nothing, leaving the
        /// earlier colouring and ColorType in place.
        /// </summary>
        public void ColorShowOpen(int type)
        {
            // Read once per call and must be above zero, because every match computes i %
            // brushCounts and a zero divisor throws DivideByZeroException. With 4 brushes, the
            // fifth distinct key (i = 4) wraps to slot 0 and shares the first key's colour.
            int brushCounts = DbElement.GTempHatchBrushs.Count;

            if (type == 1)
            {
                // Closing first empties the key tables, so slots for this mode start at zero, and
                // temporary hatches from the previous mode are removed or reset.
                ColorShowClose();
                ColorType = type;

                // Keys come from PlateType.UniqueId, while the lookup below compares TypeUId, and
                // a plate whose TypeUId matches no key keeps colorIndex -1. Holes are not skipped
                // here, so their types still take a slot. Example with 3 brushes: plate types A,
                // B, A, C give SecUids [A, B, C] and slots 0, 1, 0, 2.
                foreach (var plate in floor.GPlates)
                {
                    if (!SecUids.Contains(plate.PlateType.UniqueId))
                    {
                        SecUids.Add(plate.PlateType.UniqueId);
                    }
                }

                foreach (var plate2 in floor.GPlates)
                {
                    // Holes get no colour and keep whatever hatches they already have.
                    if (plate2.IfHole)
                    {
                        continue;
                    }

                    // Stays -1 when no key matches, and that value is then stored as the hatch's
                    // tempIndex.
                    int colorIndex = -1;
                    for (int i = 0; i < SecUids.Count; i++)
                    {
                        if (plate2.TypeUId == SecUids[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    // An element with no hatches gets a new hatch over its outline, created with
                    // -1 as the second argument. ColorShowClose later clears any hatch list whose
                    // first hatch has brushIndex -1. An element that already has hatches only has
                    // the tempIndex of its first hatch changed.
                    if (plate2.Hatchs.Count == 0)
                    {
                        DbHatch hatch = new DbHatch(plate2.ConPts, -1, 100);
                        hatch.tempIndex = colorIndex;
                        plate2.Hatchs.Add(hatch);
                    }
                    else
                    {
                        plate2.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 2)
            {
                ColorShowClose();
                ColorType = type;

                foreach (var plate in floor.GPlates)
                {
                    // The linear search keeps the offset table free of duplicates. Plates with
                    // Offset 0, 50, 0 produce the pairs (0,0) and (50,50), so the first and third
                    // plates share slot 0.
                    bool ifHave = false;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (plate.Offset == BeamStOffset[i] && plate.Offset == BeamEndOffset[i])
                        {
                            ifHave = true;
                            break;
                        }
                    }

                    if (!ifHave)
                    {
                        BeamStOffset.Add(plate.Offset);
                        BeamEndOffset.Add(plate.Offset);
                    }
                }

                foreach (var plate in floor.GPlates)
                {
                    if (plate.IfHole)
                    {
                        continue;
                    }

                    int colorIndex = -1;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (plate.Offset == BeamStOffset[i] && plate.Offset == BeamEndOffset[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (plate.Hatchs.Count == 0)
                    {
                        DbHatch hatch = new DbHatch(plate.ConPts, -1, 100);
                        hatch.tempIndex = colorIndex;
                        plate.Hatchs.Add(hatch);
                    }
                    else
                    {
                        plate.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 3)
            {
                ColorShowClose();
                ColorType = type;

                // Same type-id grouping as mode 1, but every beam is coloured, since beams have no
                // hole flag.
                foreach (var beam in floor.GBeams)
                {
                    if (!SecUids.Contains(beam.BeamType.UniqueId))
                    {
                        SecUids.Add(beam.BeamType.UniqueId);
                    }
                }

                foreach (var beam in floor.GBeams)
                {
                    int colorIndex = -1;
                    for (int i = 0; i < SecUids.Count; i++)
                    {
                        if (beam.TypeUId == SecUids[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    // The outline runs along the first beam line and back along the second from
                    // end to start, so the four points go round the beam rather than crossing,
                    // provided both lines point the same way. beamLines needs at least two
                    // entries.
                    if (beam.Hatchs.Count == 0)
                    {
                        List<DbPt> tempList = new List<DbPt>();
                        tempList.Add(beam.beamLines[0].ptSt);
                        tempList.Add(beam.beamLines[0].ptEnd);
                        tempList.Add(beam.beamLines[1].ptEnd);
                        tempList.Add(beam.beamLines[1].ptSt);
                        DbHatch hatch = new DbHatch(tempList, -1, 100);
                        hatch.tempIndex = colorIndex;
                        beam.Hatchs.Add(hatch);
                    }
                    else
                    {
                        beam.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 4)
            {
                ColorShowClose();
                ColorType = type;

                // Example: beams with offsets (0,0), (0,100), (0,0) give the pairs (0,0) and
                // (0,100). The first and third beams get slot 0 and the second gets slot 1.
                foreach (var beam in floor.GBeams)
                {
                    bool ifHave = false;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (beam.StOffset == BeamStOffset[i] && beam.EndOffset == BeamEndOffset[i])
                        {
                            ifHave = true;
                            break;
                        }
                    }

                    if (!ifHave)
                    {
                        BeamStOffset.Add(beam.StOffset);
                        BeamEndOffset.Add(beam.EndOffset);
                    }
                }

                foreach (var beam in floor.GBeams)
                {
                    int colorIndex = -1;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (beam.StOffset == BeamStOffset[i] && beam.EndOffset == BeamEndOffset[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (beam.Hatchs.Count == 0)
                    {
                        List<DbPt> tempList = new List<DbPt>();
                        tempList.Add(beam.beamLines[0].ptSt);
                        tempList.Add(beam.beamLines[0].ptEnd);
                        tempList.Add(beam.beamLines[1].ptEnd);
                        tempList.Add(beam.beamLines[1].ptSt);
                        DbHatch hatch = new DbHatch(tempList, -1, 100);
                        hatch.tempIndex = colorIndex;
                        beam.Hatchs.Add(hatch);
                    }
                    else
                    {
                        beam.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 5)
            {
                ColorShowClose();
                ColorType = type;

                // Plates are registered before beams, so plate offsets take the lowest slots. A
                // plate at Offset 50 is stored as (50,50), and a beam with StOffset 50 and
                // EndOffset 50 finds that same pair and gets the same colour.
                foreach (var plate in floor.GPlates)
                {
                    bool ifHave = false;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (plate.Offset == BeamStOffset[i] && plate.Offset == BeamEndOffset[i])
                        {
                            ifHave = true;
                            break;
                        }
                    }

                    if (!ifHave)
                    {
                        BeamStOffset.Add(plate.Offset);
                        BeamEndOffset.Add(plate.Offset);
                    }
                }

                // A beam whose start and end offsets differ can never match a plate entry, so it
                // always lands in a slot of its own pair.
                foreach (var beam in floor.GBeams)
                {
                    bool ifHave = false;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (beam.StOffset == BeamStOffset[i] && beam.EndOffset == BeamEndOffset[i])
                        {
                            ifHave = true;
                            break;
                        }
                    }

                    if (!ifHave)
                    {
                        BeamStOffset.Add(beam.StOffset);
                        BeamEndOffset.Add(beam.EndOffset);
                    }
                }

                foreach (var plate in floor.GPlates)
                {
                    if (plate.IfHole)
                    {
                        continue;
                    }

                    int colorIndex = -1;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (plate.Offset == BeamStOffset[i] && plate.Offset == BeamEndOffset[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (plate.Hatchs.Count == 0)
                    {
                        DbHatch hatch = new DbHatch(plate.ConPts, -1, 100);
                        hatch.tempIndex = colorIndex;
                        plate.Hatchs.Add(hatch);
                    }
                    else
                    {
                        plate.Hatchs[0].tempIndex = colorIndex;
                    }
                }

                foreach (var beam in floor.GBeams)
                {
                    int colorIndex = -1;
                    for (int i = 0; i < BeamStOffset.Count; i++)
                    {
                        if (beam.StOffset == BeamStOffset[i] && beam.EndOffset == BeamEndOffset[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (beam.Hatchs.Count == 0)
                    {
                        List<DbPt> tempList = new List<DbPt>();
                        tempList.Add(beam.beamLines[0].ptSt);
                        tempList.Add(beam.beamLines[0].ptEnd);
                        tempList.Add(beam.beamLines[1].ptEnd);
                        tempList.Add(beam.beamLines[1].ptSt);
                        DbHatch hatch = new DbHatch(tempList, -1, 100);
                        hatch.tempIndex = colorIndex;
                        beam.Hatchs.Add(hatch);
                    }
                    else
                    {
                        beam.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 6)
            {
                ColorShowClose();
                ColorType = type;

                // Walls are grouped by WallType.UniqueId but looked up by TypeUId, as plates and
                // beams are.
                foreach (var wall in floor.GWalls)
                {
                    if (!SecUids.Contains(wall.WallType.UniqueId))
                    {
                        SecUids.Add(wall.WallType.UniqueId);
                    }
                }

                foreach (var wall in floor.GWalls)
                {
                    int colorIndex = -1;
                    for (int i = 0; i < SecUids.Count; i++)
                    {
                        if (wall.TypeUId == SecUids[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (wall.Hatchs.Count == 0)
                    {
                        // Same four-point outline as for beams, built from the first two
                        // wallLines.
                        List<DbPt> tempList = new List<DbPt>();
                        tempList.Add(wall.wallLines[0].ptSt);
                        tempList.Add(wall.wallLines[0].ptEnd);
                        tempList.Add(wall.wallLines[1].ptEnd);
                        tempList.Add(wall.wallLines[1].ptSt);
                        DbHatch hatch = new DbHatch(tempList, -1, 100);
                        hatch.tempIndex = colorIndex;
                        wall.Hatchs.Add(hatch);
                    }
                    else
                    {
                        wall.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
            else if (type == 7)
            {
                ColorShowClose();
                ColorType = type;

                // Columns are hatched over ColumnOutPts directly instead of a built quad.
                foreach (var column in floor.GColumns)
                {
                    if (!SecUids.Contains(column.ColType.UniqueId))
                    {
                        SecUids.Add(column.ColType.UniqueId);
                    }
                }

                foreach (var column in floor.GColumns)
                {
                    int colorIndex = -1;
                    for (int i = 0; i < SecUids.Count; i++)
                    {
                        if (column.TypeUId == SecUids[i])
                        {
                            colorIndex = i % brushCounts;
                            break;
                        }
                    }

                    if (column.Hatchs.Count == 0)
                    {
                        DbHatch hatch = new DbHatch(column.ColumnOutPts, -1, 100);
                        hatch.tempIndex = colorIndex;
                        column.Hatchs.Add(hatch);
                    }
                    else
                    {
                        column.Hatchs[0].tempIndex = colorIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the mode and strips the temporary colouring from all four element lists. With
        /// clearData false, the key tables survive for reuse. Every ColorShowOpen branch calls this
        /// with the default, so its tables are always rebuilt from scratch.
        /// </summary>
        public void ColorShowClose(bool clearData = true)
        {
            ColorType = -1;

            if (clearData)
            {
                SecUids.Clear();
                BeamStOffset.Clear();
                BeamEndOffset.Clear();
            }

            foreach (var plate in floor.GPlates)
            {
                if (plate.Hatchs.Count > 0)
                {
                    // A first hatch with brushIndex -1 marks the list as temporary, and Clear then
                    // drops every hatch in it, not only the first. Otherwise the element's own
                    // hatch stays, and only its temporary slot is reset.
                    if (plate.Hatchs[0].brushIndex == -1)
                    {
                        plate.Hatchs.Clear();
                    }
                    else
                    {
                        plate.Hatchs[0].tempIndex = -1;
                    }
                }
            }

            foreach (var beam in floor.GBeams)
            {
                if (beam.Hatchs.Count > 0)
                {
                    if (beam.Hatchs[0].brushIndex == -1)
                    {
                        beam.Hatchs.Clear();
                    }
                    else
                    {
                        beam.Hatchs[0].tempIndex = -1;
                    }
                }
            }

            foreach (var wall in floor.GWalls)
            {
                if (wall.Hatchs.Count > 0)
                {
                    if (wall.Hatchs[0].brushIndex == -1)
                    {
                        wall.Hatchs.Clear();
                    }
                    else
                    {
                        wall.Hatchs[0].tempIndex = -1;
                    }
                }
            }

            foreach (var column in floor.GColumns)
            {
                if (column.Hatchs.Count > 0)
                {
                    if (column.Hatchs[0].brushIndex == -1)
                    {
                        column.Hatchs.Clear();
                    }
                    else
                    {
                        column.Hatchs[0].tempIndex = -1;
                    }
                }
            }
        }
    }
}
