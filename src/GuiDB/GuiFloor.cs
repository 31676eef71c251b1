/*
 * Holds one floor's structural elements in six typed lists plus a colour manager, and writes and
 * reads them in a versioned binary layout. DataSave always writes the newest layout, version 3:
 * the floor id, then for beams, columns, walls, plates, stairs and details in that order, a count
 * followed by each element whose ifBeDel flag is clear. DataLoad reads the leading version number
 * and parses the matching layout, delegating each element record to that element's own DataLoad on
 * the same stream. Loaded elements are appended to the lists rather than replacing them, so
 * loading into a floor that already holds elements adds to what is there.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
        [Serializable]
        public partial class GuiFloor
        {
            /// <summary>
            /// Identifier written first by DataSave and overwritten by DataLoad; the constructor
            /// also replaces this initial value with a new GUID string, so a constructed floor
            /// never keeps it.
            /// </summary>
            public string UniqueId = "xxxx";
            /// <summary>
            /// The element lists are handled in one fixed order by both DataSave and every DataLoad
            /// branch: beams, columns, walls, plates, stairs, details. Entries with ifBeDel set
            /// stay in memory and take part in nothing written to disk.
            /// </summary>
            public List<GuiBeam> GBeams = new List<GuiBeam>();
            public List<GuiColumn> GColumns = new List<GuiColumn>();
            public List<GuiWall> GWalls = new List<GuiWall>();
            public List<GuiPlate> GPlates = new List<GuiPlate>();
            public List<GuiStair> GStairs = new List<GuiStair>();
            public List<GuiDetail> GDetails = new List<GuiDetail>();
            //颜色管理
            public GuiColorManage GColorManege = new GuiColorManage();

            /// <summary>
            /// Each new floor gets a fresh GUID id, and the colour manager is pointed back at this
            /// floor so it can reach the floor's elements right after construction. A floor that is
            /// then loaded keeps that GUID only until DataLoad reads the stored id.
            /// </summary>
            public GuiFloor()
            {
                UniqueId = System.Guid.NewGuid().ToString();
                GColorManege.floor = this;
            }

            public string TheTempStr = "xxxx";
            /// <summary>
            /// Writes the floor in layout version 3. Each count must equal the number of records
            /// that follow it, because DataLoad reads exactly that many, so all six counts are
            /// worked out before anything is written. Example: five beams of which two are flagged
            /// deleted give a beam count of 3, followed by three beam records.
            /// </summary>
            public void DataSave(BinaryWriter binaryWriter)
            {
                // Version tag read first by DataLoad, which picks its branch by this value; a
                // change to the layout below needs a new number and a matching DataLoad branch.
                binaryWriter.Write(3);
                binaryWriter.Write(UniqueId);
                // Each count starts from the full list size and drops by one per deleted entry;
                // the writing loops below use the same ifBeDel test, which keeps count and records
                // in step.
                int mnBeamc = GBeams.Count;
                foreach (DbElement element in GBeams)
                {
                    if (element.ifBeDel == true)
                    {
                        mnBeamc--;
                    }
                }
                int mnColumnc = GColumns.Count;
                foreach (DbElement element in GColumns)
                {
                    if (element.ifBeDel == true)
                    {
                        mnColumnc--;
                    }
                }
                int mnWallc = GWalls.Count;
                foreach (DbElement element in GWalls)
                {
                    if (element.ifBeDel == true)
                    {
                        mnWallc--;
                    }
                }
                int mnPlatec = GPlates.Count;
                foreach (DbElement element in GPlates)
                {
                    if (element.ifBeDel == true)
                    {
                        mnPlatec--;
                    }
                }
                int mnStairc = GStairs.Count;
                foreach (DbElement element in GStairs)
                {
                    if (element.ifBeDel == true)
                    {
                        mnStairc--;
                    }
                }
                int mnDetailc = GDetails.Count;
                foreach (DbElement element in GDetails)
                {
                    if (element.ifBeDel == true)
                    {
                        mnDetailc--;
                    }
                }
                // Each count goes immediately before its records, and the order of these six
                // sections is the order every DataLoad branch reads them in.
                binaryWriter.Write(mnBeamc);
                foreach (var v1 in GBeams)
                {
                    if (v1.ifBeDel == false)
                    {
                        v1.DataSave(binaryWriter);
                    }
                }
                binaryWriter.Write(mnColumnc);
                foreach (var v1 in GColumns)
                {
                    if (v1.ifBeDel == false)
                    {
                        v1.DataSave(binaryWriter);
                    }
                }
                binaryWriter.Write(mnWallc);
                foreach (var v1 in GWalls)
                {
                    if (v1.ifBeDel == false)
                    {
                        v1.DataSave(binaryWriter);
                    }
                }
                binaryWriter.Write(mnPlatec);
                foreach (var v1 in GPlates)
                {
                    if (v1.ifBeDel == false)
                    {
                        v1.DataSave(binaryWriter);
                    }
                }
                binaryWriter.Write(mnStairc);
                foreach (GuiStair itemq in GStairs)
                {
                    if (itemq.ifBeDel == false)
                    {
                        itemq.DataSave(binaryWriter);
                    }
                }
                binaryWriter.Write(mnDetailc);
                foreach (GuiDetail itemq in GDetails)
                {
                    if (itemq.ifBeDel == false)
                    {
                        itemq.DataSave(binaryWriter);
                    }
                }
            }

            /// <summary>
            /// Reads the version written first and parses the matching layout; versions 0 to 3 are
            /// recognised and any other value reads nothing further, leaving the lists and id
            /// untouched. The reader must be positioned at the start of a floor record, since every
            /// section count is trusted as the number of element records that follow.
            /// </summary>
            public void DataLoad(BinaryReader binaryReader)
            {
                int mnVersion = binaryReader.ReadInt32();
                if (mnVersion == 0)
                {
                    //版本0
                    UniqueId = binaryReader.ReadString();
                    // Versions 0 to 2 carry two extra integers after the id; they are read only to
                    // move the stream past them and their values are not used.
                    int mnGComponentCount = binaryReader.ReadInt32();
                    int mnGBuildingNodesCount = binaryReader.ReadInt32();

                    int mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiBeam gBeam = new GuiBeam();
                        gBeam.DataLoad(binaryReader);
                        GBeams.Add(gBeam);
                    }
                    // The same counter variable is reused for every section count in this branch.
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiColumn gColumn = new GuiColumn();
                        gColumn.DataLoad(binaryReader);
                        GColumns.Add(gColumn);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiWall gWall = new GuiWall();
                        gWall.DataLoad(binaryReader);
                        GWalls.Add(gWall);
                    }
                    // Version 0 ends after the plate section, so a floor loaded from it has no
                    // stairs and no details.
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiPlate gPlate = new GuiPlate();
                        gPlate.DataLoad(binaryReader);
                        GPlates.Add(gPlate);
                    }
                }
                else if (mnVersion == 1)
                {
                    //版本1
                    UniqueId = binaryReader.ReadString();
                    int mnGComponentCount = binaryReader.ReadInt32();
                    int mnGBuildingNodesCount = binaryReader.ReadInt32();

                    int mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiBeam gBeam = new GuiBeam();
                        gBeam.DataLoad(binaryReader);
                        GBeams.Add(gBeam);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiColumn gColumn = new GuiColumn();
                        gColumn.DataLoad(binaryReader);
                        GColumns.Add(gColumn);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiWall gWall = new GuiWall();
                        gWall.DataLoad(binaryReader);
                        GWalls.Add(gWall);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiPlate gPlate = new GuiPlate();
                        gPlate.DataLoad(binaryReader);
                        GPlates.Add(gPlate);
                    }
                    // Version 1 adds the stair section after plates; there is still no detail
                    // section.
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiStair gStair = new GuiStair();
                        gStair.DataLoad(binaryReader);
                        GStairs.Add(gStair);
                    }
                }
                else if(mnVersion==2)
                {
                    //版本2
                    UniqueId = binaryReader.ReadString();
                    int mnGComponentCount = binaryReader.ReadInt32();
                    int mnGBuildingNodesCount = binaryReader.ReadInt32();

                    int mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiBeam gBeam = new GuiBeam();
                        gBeam.DataLoad(binaryReader);
                        GBeams.Add(gBeam);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiColumn gColumn = new GuiColumn();
                        gColumn.DataLoad(binaryReader);
                        GColumns.Add(gColumn);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiWall gWall = new GuiWall();
                        gWall.DataLoad(binaryReader);
                        GWalls.Add(gWall);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiPlate gPlate = new GuiPlate();
                        gPlate.DataLoad(binaryReader);
                        GPlates.Add(gPlate);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiStair gStair = new GuiStair();
                        gStair.DataLoad(binaryReader);
                        GStairs.Add(gStair);
                    }
                    // Version 2 adds the detail section after stairs, giving the same six sections
                    // DataSave writes, but still with the two extra integers after the id.
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiDetail gStair = new GuiDetail();
                        gStair.DataLoad(binaryReader);
                        GDetails.Add(gStair);
                    }
                }
                else if(mnVersion ==3)
                {
                    //版本3
                    UniqueId = binaryReader.ReadString();
                    // Version 3, the layout DataSave writes, drops the two extra integers, so the
                    // beam count follows the id directly.
                    int mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiBeam gBeam = new GuiBeam();
                        gBeam.DataLoad(binaryReader);
                        GBeams.Add(gBeam);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiColumn gColumn = new GuiColumn();
                        gColumn.DataLoad(binaryReader);
                        GColumns.Add(gColumn);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiWall gWall = new GuiWall();
                        gWall.DataLoad(binaryReader);
                        GWalls.Add(gWall);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiPlate gPlate = new GuiPlate();
                        gPlate.DataLoad(binaryReader);
                        GPlates.Add(gPlate);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiStair gStair = new GuiStair();
                        gStair.DataLoad(binaryReader);
                        // Only this branch calls CalSolid on each stair and detail after reading
                        // it; older layouts leave those elements as their DataLoad built them.
                        gStair.CalSolid();
                        GStairs.Add(gStair);
                    }
                    mnGBeamsCount = binaryReader.ReadInt32();
                    for (int i = 0; i < mnGBeamsCount; i++)
                    {
                        GuiDetail gDetail = new GuiDetail();
                        gDetail.DataLoad(binaryReader);
                        gDetail.CalSolid();
                        GDetails.Add(gDetail);
                    }
                }
            }

        }
    }
