/*
 * Holds the shared drawing resources and the common state of a drawable model element whose
 * geometry is kept as lists of connection points, lines, texts, circles and hatches. The Draw
 * overloads paint those parts with GDI+, choosing pens and brushes from the static tables by the
 * selection flag, the lock flag and the view scale. The selection methods test the element against
 * a rectangle and keep the static EleUserSels list in step with each element's ifBeSel flag. The
 * move methods change ConPts and then call Activate so an override can rebuild the parts. PubSave
 * and PubLoad write and read a versioned binary record in one fixed field order, EleCopy clones
 * through BinaryFormatter, and CalSolid turns the known structural subclasses into a tagged 3D
 * solid.
 */
using EBCore;

using CyvaZa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace GuiDB
{
    /// <summary>
    /// Serializable because EleCopy clones elements by a BinaryFormatter round trip, so every
    /// instance field reachable from an element must be serializable too; the static tables below
    /// are not part of that round trip.
    /// </summary>
    [Serializable]
    public class DbElement
    {
        /// <summary>
        /// One Graphics on an off-screen 100 by 100 bitmap, shared by all elements and not tied to
        /// any view.
        /// </summary>
        public static Graphics graphics_font = Graphics.FromImage(new Bitmap(100, 100));

        /// <summary>
        /// Two lists holding the same eight fonts, with sizes in points; they are not in ascending
        /// order (index 2 is 200, index 3 is 500), so any lookup by index has to follow this order
        /// and not the size rank.
        /// </summary>
        public static List<Font>[] GFonts = new List<Font>[]
        {
            new List<Font>
            {
                new Font("宋体",300),
                new Font("宋体",400),
                new Font("宋体",200),
                new Font("宋体",500),
                new Font("宋体",600),
                new Font("宋体",1000),
                new Font("宋体",
                2000),
                new Font("宋体",3000)
            },
            new List<Font>
            {
                new Font("宋体",300),
                new Font("宋体",400),
                new Font("宋体",200),
                new Font("宋体",500),
                new Font("宋体",600),
                new Font("宋体",1000),
                new Font("宋体",2000),
                new Font("宋体",3000)
            }
        };

        /// <summary>
        /// Text brushes by index: 0 white, 1 red, 2 yellow; the locked and selected branches of
        /// Draw pass index 1.
        /// </summary>
        public static List<SolidBrush> GTextColor = new List<SolidBrush>
        {
            new SolidBrush(Color.White),
            new SolidBrush(Color.Red),
            new SolidBrush(Color.Yellow)
        };

        /// <summary>
        /// Text layouts by index: 0 is the generic typographic format, 1 anchors at the far corner
        /// both ways, 2 centres horizontally and aligns to the top, 3 centres both ways; entries 1
        /// to 3 set NoClip so text may run past its layout box.
        /// </summary>
        public static List<StringFormat> GTextFormat = new List<StringFormat>
        {
            StringFormat.GenericTypographic,
            new StringFormat
            {
                FormatFlags = StringFormatFlags.NoClip,
                Alignment = StringAlignment.Far,
                LineAlignment = StringAlignment.Far
            },
            new StringFormat
            {
                FormatFlags = StringFormatFlags.NoClip,
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Near
            },
            new StringFormat
            {
                FormatFlags = StringFormatFlags.NoClip,
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            }
        };

        /// <summary>
        /// Sixteen pen lists, and Draw hands a whole list to a part. The locked and selected
        /// branches use list 13, six pens at alpha 150. Lists 1 to 8 differ mainly in their first
        /// pen, list 9 uses widths of 3.5 and 6.5, and list 10 uses alpha 50.
        /// </summary>
        public static List<List<Pen>> GPens = new List<List<Pen>>
        {
            new List<Pen>
            {
                new Pen(Color.Pink),
                new Pen(Color.Pink)
            },
            new List<Pen>
            {
                new Pen(Color.White),
                new Pen(Color.Red),
                new Pen(Color.Yellow),
                new Pen(Color.GreenYellow),
                new Pen(Color.Red, 3f),
                new Pen(Color.Red),
                new Pen(Color.Green),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.LightSlateGray),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.Red),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.Blue),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.YellowGreen),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.Pink),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.Purple),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.PaleGoldenrod),
                new Pen(Color.Red, 5f),
                new Pen(Color.Yellow),
                new Pen(Color.PaleGreen),
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.GreenYellow),
                new Pen(Color.Blue),
                new Pen(Color.Pink),
                new Pen(Color.Purple)
            },
            new List<Pen>
            {
                new Pen(Color.White, 3.5f),
                new Pen(Color.Red, 3.5f),
                new Pen(Color.Yellow, 3.5f),
                new Pen(Color.GreenYellow, 3.5f),
                new Pen(Color.Red, 6.5f),
                new Pen(Color.Red, 6.5f)
            },
            new List<Pen>
            {
                new Pen(Color.FromArgb(50, Color.White)),
                new Pen(Color.FromArgb(50, Color.Red)),
                new Pen(Color.FromArgb(50, Color.Yellow)),
                new Pen(Color.FromArgb(50, Color.GreenYellow)),
                new Pen(Color.FromArgb(50, Color.Red)),
                new Pen(Color.FromArgb(50, Color.Red))
            },
            new List<Pen>
            {
                new Pen(Color.FromArgb(150, Color.White)),
                new Pen(Color.FromArgb(150, Color.Red)),
                new Pen(Color.FromArgb(150, Color.Yellow)),
                new Pen(Color.FromArgb(150, Color.GreenYellow)),
                new Pen(Color.FromArgb(150, Color.Red)),
                new Pen(Color.FromArgb(150, Color.Red))
            },
            new List<Pen>
            {
                new Pen(Color.White),
                new Pen(Color.Red),
                new Pen(Color.Yellow),
                new Pen(Color.GreenYellow),
                new Pen(Color.Red),
                new Pen(Color.Red)
            },
            new List<Pen>
            {
                new Pen(Color.FromArgb(150, Color.White)),
                new Pen(Color.FromArgb(150, Color.Red)),
                new Pen(Color.FromArgb(150, Color.Yellow)),
                new Pen(Color.FromArgb(150, Color.GreenYellow)),
                new Pen(Color.FromArgb(150, Color.Red)),
                new Pen(Color.FromArgb(150, Color.Red))
            },
            new List<Pen>
            {
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.Yellow),
                new Pen(Color.GreenYellow),
                new Pen(Color.Red),
                new Pen(Color.Red)
            },
            new List<Pen>
            {
                new Pen(Color.Red),
                new Pen(Color.Red),
                new Pen(Color.Yellow),
                new Pen(Color.GreenYellow),
                new Pen(Color.Red),
                new Pen(Color.Red)
            }
        };

        /// <summary>
        /// Vertical hatch brushes over a black background: entries 0 to 5 have opaque foregrounds,
        /// 6 to 11 repeat those colours at alpha 50, and 12 is green; Draw uses entry 0 for locked
        /// or selected hatches.
        /// </summary>
        public static List<HatchBrush> GHatchBrushs = new List<HatchBrush>
        {
            new HatchBrush(HatchStyle.LightVertical, Color.White, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Yellow, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.GreenYellow, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.White), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.Red), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.Yellow), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.GreenYellow), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.Red), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.FromArgb(50, Color.Red), Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Green, Color.Black)
        };

        /// <summary>
        /// The same six opaque hatch colours as the first six entries of GHatchBrushs, held as
        /// separate brush objects.
        /// </summary>
        public static List<HatchBrush> GTempHatchBrushs = new List<HatchBrush>
        {
            new HatchBrush(HatchStyle.LightVertical, Color.White, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Yellow, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.GreenYellow, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black),
            new HatchBrush(HatchStyle.LightVertical, Color.Red, Color.Black)
        };

        /// <summary>
        /// Entry 0 is fully transparent (alpha 0); entry 1 is the solid red that fills the
        /// connection point squares in Draw.
        /// </summary>
        public static List<Brush> GBrushs = new List<Brush>
        {
            new SolidBrush(Color.FromArgb(0, 0, 0, 0)),
            new SolidBrush(Color.Red)
        };

        /// <summary>
        /// Static, so it is one value shared by every element, not set per instance.
        /// </summary>
        public static EBDB EbDb;

        public static GuiProject GProject;

        /// <summary>
        /// The current selection, shared by every element; the selection methods add and remove
        /// entries here, match them by UniqueId, and set each element's ifBeSel flag at the same
        /// time.
        /// </summary>
        public static List<DbElement> EleUserSels = new List<DbElement>();

        /// <summary>
        /// A second shared element list, kept apart from the selection list.
        /// </summary>
        public static List<DbElement> EleUserDrags = new List<DbElement>();

        /// <summary>
        /// Every selection method calls EleFilter on this without a null check, so it must be
        /// assigned before any selection runs; an element the filter rejects is never added.
        /// </summary>
        public static GuiFiltersManage FiltersManage;

        /// <summary>
        /// When true, selected elements also draw their connection points as filled red squares.
        /// </summary>
        public static bool IfShowConPt;

        public static GuiTrans GTempTrans = null;

        /// <summary>
        /// Compared by value to find an element in EleUserSels, so two elements with the same value
        /// count as one entry there; EleCopy with changeUid gives the copy a fresh GUID string.
        /// </summary>
        private string uniqueId = "xxxx";

        private bool ifShow = true;

        /// <summary>
        /// Read by Draw to pick the selected branch; the selection methods change it together with
        /// EleUserSels.
        /// </summary>
        private bool ifBeSel = false;

        /// <summary>
        /// Copied by PubCopy but not written by PubSave.
        /// </summary>
        public bool ifBeDel = false;

        /// <summary>
        /// Rotation in degrees: EleMove_r adds each rotation after converting it from radians, and
        /// RotationSelf converts it back to radians to turn the drawn parts.
        /// </summary>
        public double Ang = 0.0;

        /// <summary>
        /// A locked element draws with the highlight pens and is skipped by box and fence
        /// selection.
        /// </summary>
        public bool IfBeLock = false;

        /// <summary>
        /// Each Draw overload takes its own TextScaleIndex parameter, which hides this field inside
        /// those methods.
        /// </summary>
        public int TextScaleIndex = 3;

        public string TheTempStr = "xxxx";

        /// <summary>
        /// Written by PubSave, read by PubLoad and copied by PubCopy.
        /// </summary>
        public int ViewSc = 100;

        /// <summary>
        /// Left out of serialization, so a clone made by EleCopy comes back with null here and
        /// needs CalSolid run again to get a solid.
        /// </summary>
        [field: NonSerialized]
        public EB3DDB.Solid solid = null;

        /// <summary>
        /// Bounding area used as a quick reject before any per-part test; PubSave, PubCopy and
        /// every rectangle test dereference it, so it must be set first.
        /// </summary>
        public DbEleArea EleArea = null;

        /// <summary>
        /// The element's control points; the EleMove methods move, rotate and mirror them, and a
        /// Status of 1 marks a point as picked for EleMove_s.
        /// </summary>
        public List<DbPt> ConPts = new List<DbPt>();

        /// <summary>
        /// Draw paints these parts as lines, circles, hatches and then texts, while PubSave stores
        /// them after the connection points in the order lines, texts, circles, hatches.
        /// </summary>
        public List<DbLine> Lines = new List<DbLine>();

        public List<DbText> Texts = new List<DbText>();

        public List<DbCircle> Circles = new List<DbCircle>();

        public List<DbHatch> Hatchs = new List<DbHatch>();

        /// <summary>
        /// These attributes control how a PropertyGrid shows the property: category, label and
        /// description text, and ReadOnly(true) blocks editing there.
        /// </summary>
        [Category("通用参数")]
        [DisplayName("UniqueId：")]
        [Description("图元的唯一性标识")]
        [ReadOnly(true)]
        public string UniqueId
        {
            get => uniqueId;
            set => uniqueId = value;
        }

        /// <summary>
        /// Editable in the property grid; IfVisible returns false at once when this is false.
        /// </summary>
        [Category("通用参数")]
        [DisplayName("是否可见：")]
        [Description("标识图元在视图中的可见性")]
        [ReadOnly(false)]
        public bool IfShow
        {
            get => ifShow;
            set => ifShow = value;
        }

        /// <summary>
        /// Setting this from the property grid changes only the flag; it does not touch EleUserSels
        /// or call EleBeSel or EleBeUnSel.
        /// </summary>
        [Category("通用参数")]
        [DisplayName("是否选中：")]
        [Description("标识图元是否被选中")]
        [ReadOnly(false)]
        public bool IfBeSel
        {
            get => ifBeSel;
            set => ifBeSel = value;
        }

        /// <summary>
        /// Paints the element in one of three states. Unselected and unlocked parts use their own
        /// default pens. A locked element uses pen list 13, hatch brush 0 and red text. A selected
        /// element looks the same as a locked one and also shows its connection points when
        /// IfShowConPt is set. Selection takes precedence over lock.
        /// </summary>
        public void Draw(Graphics graphics, GuiView Gview, int TextScaleIndex)
        {
            if (!ifBeSel)
            {
                if (!IfBeLock)
                {
                    for (int i = 0; i < Lines.Count; i++)
                    {
                        Lines[i].Draw(graphics);
                    }
                    for (int j = 0; j < Circles.Count; j++)
                    {
                        Circles[j].Draw(graphics);
                    }
                    for (int k = 0; k < Hatchs.Count; k++)
                    {
                        Hatchs[k].Draw(graphics);
                    }
                    // At a view scale of 0.01 or below, only the text's bounding box is outlined
                    // instead of drawing glyphs; at 0.005, for example, each text shows as its
                    // box.
                    if (Gview.Scale_to > 0.01)
                    {
                        for (int l = 0; l < Texts.Count; l++)
                        {
                            Texts[l].Draw(graphics, TextScaleIndex);
                        }
                    }
                    else
                    {
                        for (int m = 0; m < Texts.Count; m++)
                        {
                            Texts[m].TextRec.DrawLine(graphics);
                        }
                    }
                }
                else
                {
                    for (int n = 0; n < Lines.Count; n++)
                    {
                        // Locked parts share the alpha-150 pen list, white hatch brush and red
                        // text with selected ones, so the two states differ only in the connection
                        // point squares.
                        Lines[n].Draw(graphics, GPens[13]);
                    }
                    for (int num = 0; num < Circles.Count; num++)
                    {
                        Circles[num].Draw(graphics, GPens[13]);
                    }
                    for (int num2 = 0; num2 < Hatchs.Count; num2++)
                    {
                        Hatchs[num2].Draw(graphics, GHatchBrushs[0]);
                    }
                    if (Gview.Scale_to > 0.01)
                    {
                        for (int num3 = 0; num3 < Texts.Count; num3++)
                        {
                            Texts[num3].Draw(graphics, TextScaleIndex, GTextColor[1]);
                        }
                    }
                    else
                    {
                        for (int num4 = 0; num4 < Texts.Count; num4++)
                        {
                            Texts[num4].TextRec.DrawLine(graphics, ifWhite: true);
                        }
                    }
                }
            }
            else
            {
                for (int num5 = 0; num5 < Lines.Count; num5++)
                {
                    Lines[num5].Draw(graphics, GPens[13]);
                }
                for (int num6 = 0; num6 < Circles.Count; num6++)
                {
                    Circles[num6].Draw(graphics, GPens[13]);
                }
                for (int num7 = 0; num7 < Hatchs.Count; num7++)
                {
                    Hatchs[num7].Draw(graphics, GHatchBrushs[0]);
                }
                if (Gview.Scale_to > 0.01)
                {
                    for (int num8 = 0; num8 < Texts.Count; num8++)
                    {
                        Texts[num8].Draw(graphics, TextScaleIndex, GTextColor[1]);
                    }
                }
                else
                {
                    for (int num9 = 0; num9 < Texts.Count; num9++)
                    {
                        Texts[num9].TextRec.DrawLine(graphics, ifWhite: true);
                    }
                }
                // Connection points are drawn last so they sit on top of the parts.
                if (IfShowConPt)
                {
                    for (int num10 = 0; num10 < ConPts.Count; num10++)
                    {
                        // Square with sides of 2 × ConPtSize centred on the point, with Y negated
                        // into drawing space. Example: point (100, 50) with ConPtSize 5 gives a 10
                        // by 10 rectangle at (95, -55), centred on (100, -50).
                        RectangleF rectangle = new RectangleF((float)(ConPts[num10].X - Gview.ConPtSize), 0f - (float)(ConPts[num10].Y + Gview.ConPtSize), (float)(2.0 * Gview.ConPtSize), (float)(2.0 * Gview.ConPtSize));
                        graphics.FillRectangle(GBrushs[1], rectangle);
                    }
                }
            }
        }

        /// <summary>
        /// The same three-state painting as the overload above; the only difference is that
        /// unselected, unlocked lines receive ifWhite, while circles, hatches and texts ignore it.
        /// </summary>
        public void Draw(Graphics graphics, GuiView Gview, int TextScaleIndex, bool ifWhite)
        {
            if (!ifBeSel)
            {
                if (!IfBeLock)
                {
                    for (int i = 0; i < Lines.Count; i++)
                    {
                        Lines[i].Draw(graphics, ifWhite);
                    }
                    for (int j = 0; j < Circles.Count; j++)
                    {
                        Circles[j].Draw(graphics);
                    }
                    for (int k = 0; k < Hatchs.Count; k++)
                    {
                        Hatchs[k].Draw(graphics);
                    }
                    if (Gview.Scale_to > 0.01)
                    {
                        for (int l = 0; l < Texts.Count; l++)
                        {
                            Texts[l].Draw(graphics, TextScaleIndex);
                        }
                    }
                    else
                    {
                        for (int m = 0; m < Texts.Count; m++)
                        {
                            Texts[m].TextRec.DrawLine(graphics);
                        }
                    }
                }
                else
                {
                    for (int n = 0; n < Lines.Count; n++)
                    {
                        Lines[n].Draw(graphics, GPens[13]);
                    }
                    for (int num = 0; num < Circles.Count; num++)
                    {
                        Circles[num].Draw(graphics, GPens[13]);
                    }
                    for (int num2 = 0; num2 < Hatchs.Count; num2++)
                    {
                        Hatchs[num2].Draw(graphics, GHatchBrushs[0]);
                    }
                    if (Gview.Scale_to > 0.01)
                    {
                        for (int num3 = 0; num3 < Texts.Count; num3++)
                        {
                            Texts[num3].Draw(graphics, TextScaleIndex, GTextColor[1]);
                        }
                    }
                    else
                    {
                        for (int num4 = 0; num4 < Texts.Count; num4++)
                        {
                            Texts[num4].TextRec.DrawLine(graphics, ifWhite: true);
                        }
                    }
                }
            }
            else
            {
                for (int num5 = 0; num5 < Lines.Count; num5++)
                {
                    Lines[num5].Draw(graphics, GPens[13]);
                }
                for (int num6 = 0; num6 < Circles.Count; num6++)
                {
                    Circles[num6].Draw(graphics, GPens[13]);
                }
                for (int num7 = 0; num7 < Hatchs.Count; num7++)
                {
                    Hatchs[num7].Draw(graphics, GHatchBrushs[0]);
                }
                if (Gview.Scale_to > 0.01)
                {
                    for (int num8 = 0; num8 < Texts.Count; num8++)
                    {
                        Texts[num8].Draw(graphics, TextScaleIndex, GTextColor[1]);
                    }
                }
                else
                {
                    for (int num9 = 0; num9 < Texts.Count; num9++)
                    {
                        Texts[num9].TextRec.DrawLine(graphics, ifWhite: true);
                    }
                }
                if (IfShowConPt)
                {
                    for (int num10 = 0; num10 < ConPts.Count; num10++)
                    {
                        RectangleF rectangle = new RectangleF((float)(ConPts[num10].X - Gview.ConPtSize), 0f - (float)(ConPts[num10].Y + Gview.ConPtSize), (float)(2.0 * Gview.ConPtSize), (float)(2.0 * Gview.ConPtSize));
                        graphics.FillRectangle(GBrushs[1], rectangle);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints the whole bitmap with every part in its default style, whatever the selection,
        /// lock or view scale. Lock holds the WriteableBitmap back buffer while GDI+ draws. Flush
        /// pushes pending drawing before the dirty rectangle of viewAreaW by viewAreaH is added.
        /// Unlock then lets WPF present the change; AddDirtyRect is only valid between Lock and
        /// Unlock.
        /// </summary>
        public void Draw_ext(Graphics graphics_ext, System.Windows.Media.Imaging.WriteableBitmap wBitmap_ext, int viewAreaW, int viewAreaH, DbRec ViewRec, int TextScaleIndex)
        {
            wBitmap_ext.Lock();
            // Clearing to black first leaves only this element in the bitmap.
            graphics_ext.Clear(Color.Black);
            for (int i = 0; i < Lines.Count; i++)
            {
                Lines[i].Draw(graphics_ext);
            }
            for (int j = 0; j < Circles.Count; j++)
            {
                Circles[j].Draw(graphics_ext);
            }
            for (int k = 0; k < Hatchs.Count; k++)
            {
                Hatchs[k].Draw(graphics_ext);
            }
            for (int l = 0; l < Texts.Count; l++)
            {
                Texts[l].Draw(graphics_ext, TextScaleIndex);
            }
            graphics_ext.Flush();
            System.Windows.Int32Rect dirtyRect = new System.Windows.Int32Rect(0, 0, viewAreaW, viewAreaH);
            wBitmap_ext.AddDirtyRect(dirtyRect);
            wBitmap_ext.Unlock();
        }

        /// <summary>
        /// Draws every part shifted by X and Y in default style, without the selection or lock
        /// branches; the text scale cutoff still applies.
        /// </summary>
        public void Draw(Graphics graphics, GuiView Gview, float X, float Y, int TextScaleIndex)
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                Lines[i].Draw(graphics, X, Y);
            }
            for (int j = 0; j < Circles.Count; j++)
            {
                Circles[j].Draw(graphics, X, Y);
            }
            for (int k = 0; k < Hatchs.Count; k++)
            {
                Hatchs[k].Draw(graphics, X, Y);
            }
            if (Gview.Scale_to > 0.01)
            {
                for (int l = 0; l < Texts.Count; l++)
                {
                    Texts[l].Draw(graphics, TextScaleIndex, X, Y);
                }
            }
            else
            {
                for (int m = 0; m < Texts.Count; m++)
                {
                    Texts[m].TextRec.DrawLine(graphics, X, Y);
                }
            }
        }

        /// <summary>
        /// Hooks for subclasses; in this class they write and read nothing. PubSave and PubLoad
        /// handle the fields common to all elements.
        /// </summary>
        public virtual void DataSave(BinaryWriter binaryWriter)
        {
        }

        public virtual void DataLoad(BinaryReader binaryWriter)
        {
        }

        /// <summary>
        /// Writes a version tag of 0, then the common fields, then each part list as a count
        /// followed by its items. PubLoad reads in exactly this order, so a field added here must
        /// be added there at the same position.
        /// </summary>
        public void PubSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(UniqueId);
            binaryWriter.Write(IfShow);
            binaryWriter.Write(IfBeSel);
            binaryWriter.Write(IfBeLock);
            binaryWriter.Write(Ang);
            binaryWriter.Write(ViewSc);
            // EleArea goes between ViewSc and the connection points, and PubLoad rebuilds it from
            // the reader at that same place.
            EleArea.DataSave(binaryWriter);
            binaryWriter.Write(ConPts.Count);
            foreach (DbPt conPt in ConPts)
            {
                conPt.DataSave(binaryWriter);
            }
            binaryWriter.Write(Lines.Count);
            foreach (DbLine line in Lines)
            {
                line.DataSave(binaryWriter);
            }
            // Texts are stored before circles, which differs from the drawing order.
            binaryWriter.Write(Texts.Count);
            foreach (DbText text in Texts)
            {
                text.DataSave(binaryWriter);
            }
            binaryWriter.Write(Circles.Count);
            foreach (DbCircle circle in Circles)
            {
                circle.DataSave(binaryWriter);
            }
            binaryWriter.Write(Hatchs.Count);
            foreach (DbHatch hatch in Hatchs)
            {
                hatch.DataSave(binaryWriter);
            }
        }

        /// <summary>
        /// Reads a record written by PubSave. Only version 0 is understood; for any other tag
        /// nothing more is read. Parts are appended to whatever the lists already hold, so loading
        /// into an element that already has parts keeps the old ones as well.
        /// </summary>
        public void PubLoad(BinaryReader binaryReader)
        {
            int num = binaryReader.ReadInt32();
            if (num == 0)
            {
                UniqueId = binaryReader.ReadString();
                IfShow = binaryReader.ReadBoolean();
                IfBeSel = binaryReader.ReadBoolean();
                IfBeLock = binaryReader.ReadBoolean();
                Ang = binaryReader.ReadDouble();
                ViewSc = binaryReader.ReadInt32();
                // Each part type is rebuilt by a constructor that takes the reader, in the order
                // PubSave wrote them.
                EleArea = new DbEleArea(binaryReader);
                int num2 = binaryReader.ReadInt32();
                for (int i = 0; i < num2; i++)
                {
                    ConPts.Add(new DbPt(binaryReader));
                }
                num2 = binaryReader.ReadInt32();
                for (int j = 0; j < num2; j++)
                {
                    Lines.Add(new DbLine(binaryReader));
                }
                num2 = binaryReader.ReadInt32();
                for (int k = 0; k < num2; k++)
                {
                    Texts.Add(new DbText(binaryReader));
                }
                num2 = binaryReader.ReadInt32();
                for (int l = 0; l < num2; l++)
                {
                    Circles.Add(new DbCircle(binaryReader));
                }
                num2 = binaryReader.ReadInt32();
                for (int m = 0; m < num2; m++)
                {
                    Hatchs.Add(new DbHatch(binaryReader));
                }
            }
        }

        /// <summary>
        /// Copies the common fields into ele and appends a copy of each part, made by that part's
        /// own EleCopy. ele's lists are not cleared first, and IfBeLock, TextScaleIndex and solid
        /// are not touched.
        /// </summary>
        public void PubCopy(DbElement ele)
        {
            ele.UniqueId = UniqueId;
            ele.IfShow = IfShow;
            ele.IfBeSel = IfBeSel;
            ele.ifBeDel = ifBeDel;
            ele.Ang = Ang;
            ele.ViewSc = ViewSc;
            ele.EleArea = EleArea.EleCopy();
            int count = ConPts.Count;
            for (int i = 0; i < count; i++)
            {
                ele.ConPts.Add(ConPts[i].EleCopy());
            }
            count = Lines.Count;
            for (int j = 0; j < count; j++)
            {
                ele.Lines.Add(Lines[j].EleCopy());
            }
            count = Texts.Count;
            for (int k = 0; k < count; k++)
            {
                ele.Texts.Add(Texts[k].EleCopy());
            }
            count = Circles.Count;
            for (int l = 0; l < count; l++)
            {
                ele.Circles.Add(Circles[l].EleCopy());
            }
            count = Hatchs.Count;
            for (int m = 0; m < count; m++)
            {
                ele.Hatchs.Add(Hatchs[m].EleCopy());
            }
        }

        public virtual void Activate()
        {
        }

        /// <summary>
        /// Builds the 3D solid for the known structural subclasses and tags it with a type code (0
        /// beam, 1 plate, 2 column, 3 wall, 4 stair, 5 detail), this element's id and a floor id;
        /// columns and walls take topFlUId. An element of any other type keeps its current solid,
        /// and a null result from To3D leaves solid null with no tags.
        /// </summary>
        public virtual void CalSolid()
        {
            if (this is GuiBeam)
            {
                solid = EB3DFunction.TDFunc.To3D(this as GuiBeam, 0.0);
                if (solid != null)
                {
                    solid.idType = 0;
                    solid.id = uniqueId;
                    solid.floorId = (this as GuiBeam).flUId;
                }
            }
            else if (this is GuiPlate)
            {
                solid = EB3DFunction.TDFunc.To3D(this as GuiPlate, 0.0, 0.8f);
                if (solid != null)
                {
                    // Only plates switch IfDrawLine off.
                    solid.IfDrawLine = false;
                    solid.idType = 1;
                    solid.id = uniqueId;
                    solid.floorId = (this as GuiPlate).flUId;
                }
            }
            else if (this is GuiColumn)
            {
                solid = EB3DFunction.TDFunc.To3D(this as GuiColumn, 0.0, 3000.0);
                if (solid != null)
                {
                    solid.idType = 2;
                    solid.id = uniqueId;
                    solid.floorId = (this as GuiColumn).topFlUId;
                }
            }
            else if (this is GuiWall)
            {
                solid = EB3DFunction.TDFunc.To3D(this as GuiWall, 0.0, 3000.0);
                if (solid != null)
                {
                    solid.idType = 3;
                    solid.id = uniqueId;
                    solid.floorId = (this as GuiWall).topFlUId;
                }
            }
            else if (this is GuiStair)
            {
                // Stairs get no floorId.
                solid = EB3DFunction.TDFunc.To3D(this as GuiStair, 0.0);
                if (solid != null)
                {
                    solid.idType = 4;
                    solid.id = uniqueId;
                }
            }
            else if (this is GuiDetail)
            {
                solid = EB3DFunction.TDFunc.To3D(this as GuiDetail, 0.0);
                if (solid != null)
                {
                    solid.idType = 5;
                    solid.id = uniqueId;
                    solid.floorId = (this as GuiDetail).flUId;
                }
            }
        }

        public virtual void EleBeSel()
        {
        }

        public virtual void EleBeUnSel()
        {
        }

        public virtual void EleBeDel()
        {
        }

        public virtual void EleBeCopy()
        {
        }

        public virtual void EleTextBeEdit()
        {
        }

        /// <summary>
        /// Box selection: adds this element only if it passes the filter, is not already selected,
        /// is unlocked and lies wholly inside rec. The EleBeSel hook runs before the flag is set.
        /// </summary>
        public virtual void IfBeBoxSele(DbRec rec)
        {
            if (!FiltersManage.EleFilter(this))
            {
                return;
            }
            // The duplicate check by UniqueId keeps an element from entering the selection twice.
            foreach (DbElement eleUserSel in EleUserSels)
            {
                if (UniqueId == eleUserSel.UniqueId)
                {
                    return;
                }
            }
            if (!IfBeLock && IfInRec(rec))
            {
                EleBeSel();
                ifBeSel = true;
                EleUserSels.Add(this);
            }
        }

        /// <summary>
        /// Undoes box selection for this element when it is still wholly inside rec. Only the first
        /// matching entry is removed, which covers it because the adding side refuses duplicates.
        /// </summary>
        public virtual void ClearBeBoxSele(DbRec rec)
        {
            for (int i = 0; i < EleUserSels.Count; i++)
            {
                if (UniqueId == EleUserSels[i].UniqueId && IfInRec(rec))
                {
                    EleBeUnSel();
                    ifBeSel = false;
                    EleUserSels.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Crossing selection: an unlocked element is selected as soon as any part touches rec, and
        /// the matching part is returned. A null result means the element was filtered out, already
        /// selected, locked or not touching.
        /// </summary>
        public virtual Db IfBeFenceSele(DbRec rec)
        {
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
            if (!IfBeLock)
            {
                Db db = IfCrossRec(rec);
                if (db != null)
                {
                    ifBeSel = true;
                    EleBeSel();
                    EleUserSels.Add(this);
                    return db;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Removes this element from the selection if it still crosses rec. Here ifBeSel is cleared
        /// before the EleBeUnSel hook runs.
        /// </summary>
        public virtual void ClearBeFenceSele(DbRec rec)
        {
            for (int i = 0; i < EleUserSels.Count; i++)
            {
                if (UniqueId == EleUserSels[i].UniqueId && IfCrossRec(rec) != null)
                {
                    ifBeSel = false;
                    EleBeUnSel();
                    EleUserSels.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Picks single connection points instead of the whole element: every point inside rec gets
        /// Status 1, and the element is added once if at least one point matched. EleMove_s then
        /// moves only those points, and SetEleConPt_Off clears the marks.
        /// </summary>
        public virtual void IfBeFenceSele_s(DbRec rec)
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
            // Quick reject: if EleArea.IfIn fails for rec, no point is examined.
            if (!EleArea.IfIn(rec))
            {
                return;
            }
            bool flag = false;
            foreach (DbPt conPt in ConPts)
            {
                if (GMath.IfIn(rec, conPt, 1))
                {
                    ifBeSel = true;
                    conPt.Status = 1;
                    flag = true;
                }
            }
            if (flag)
            {
                // Added once after the loop, however many points matched.
                EleUserSels.Add(this);
            }
        }

        public virtual void SetEleConPt_Off()
        {
            foreach (DbPt conPt in ConPts)
            {
                conPt.Status = 0;
            }
        }

        /// <summary>
        /// Translates every connection point, then calls Activate so an override can rebuild the
        /// drawn parts from the moved points; in this class Activate does nothing, so Lines, Texts,
        /// Circles and Hatchs stay where they were.
        /// </summary>
        public virtual void EleMove(double X, double Y)
        {
            foreach (DbPt conPt in ConPts)
            {
                conPt.MoveSelf(X, Y);
            }
            Activate();
        }

        /// <summary>
        /// Moves only the points that IfBeFenceSele_s marked with Status 1.
        /// </summary>
        public virtual void EleMove_s(double X, double Y)
        {
            foreach (DbPt conPt in ConPts)
            {
                if (conPt.Status == 1)
                {
                    conPt.MoveSelf(X, Y);
                }
            }
            Activate();
        }

        /// <summary>
        /// Rotates the points about Pt by ang radians and adds the same angle in degrees to Ang;
        /// ang = π/2, for example, adds 90.
        /// </summary>
        public virtual void EleMove_r(DbPt Pt, double ang)
        {
            foreach (DbPt conPt in ConPts)
            {
                conPt.RotateSelf(Pt, ang);
            }
            Ang += ang * 180.0 / Math.PI;
            Activate();
        }

        /// <summary>
        /// Mirrors the points across line; Ang is left unchanged.
        /// </summary>
        public virtual void EleMove_m(DbLine line)
        {
            foreach (DbPt conPt in ConPts)
            {
                conPt.MirrorSelf(line);
            }
            Activate();
        }

        public virtual DbElement BackDbEle_s(double X, double Y)
        {
            return null;
        }

        public virtual DbElement BackDbEle_r(DbPt pt, double ang)
        {
            return null;
        }

        public virtual DbElement BackDbEle_m(DbLine line)
        {
            return null;
        }

        /// <summary>
        /// The base version gives no tip text; both outputs are null.
        /// </summary>
        public virtual void EleTips(out string str1, out string str2)
        {
            str1 = null;
            str2 = null;
        }

        /// <summary>
        /// Clones by serializing the whole object graph to memory and reading it back, so subclass
        /// fields come along and the parts are new objects. The solid field is not serialized and
        /// comes back null. With changeUid the copy gets a fresh GUID string, so it can sit in
        /// EleUserSels beside the original.
        /// </summary>
        public virtual DbElement EleCopy(bool changeUid = false)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memoryStream, this);
            memoryStream.Position = 0L;
            object obj = binaryFormatter.Deserialize(memoryStream);
            memoryStream.Close();
            if (changeUid)
            {
                DbElement obj2 = obj as DbElement;
                obj2.UniqueId = Guid.NewGuid().ToString();
                return obj2;
            }
            return obj as DbElement;
        }

        /// <summary>
        /// True only when every part lies inside rec: the area check first, then each line, each
        /// circle, the top and bottom edges of each text box, and each hatch vertex. An element
        /// with no parts passes as soon as its area does.
        /// </summary>
        public virtual bool IfInRec(DbRec rec)
        {
            if (!EleArea.IfIn(rec))
            {
                return false;
            }
            foreach (DbLine line in Lines)
            {
                if (!GMath.IfIn(rec, line, 1))
                {
                    return false;
                }
            }
            foreach (DbCircle circle in Circles)
            {
                if (!GMath.IfIn(rec, circle, 1))
                {
                    return false;
                }
            }
            foreach (DbText text in Texts)
            {
                if (!GMath.IfIn(rec, text.TextRec.Line_U, 1) || !GMath.IfIn(rec, text.TextRec.Line_D, 1))
                {
                    return false;
                }
            }
            foreach (DbHatch hatch in Hatchs)
            {
                for (int i = 0; i < hatch.Pts.Length; i++)
                {
                    // Hatch vertices are stored with Y negated, so Y is flipped back before the
                    // test.
                    if (!GMath.IfIn(rec, new DbPt(hatch.Pts[i].X, 0f - hatch.Pts[i].Y), 1))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first part that touches rec, checking lines, texts, circles and hatches in
        /// that order, or null if none does. A text also counts when the centre of rec falls inside
        /// its box, which catches a small rectangle lying wholly within the text. A circle also
        /// counts when it lies inside rec.
        /// </summary>
        public virtual Db IfCrossRec(DbRec rec)
        {
            if (!EleArea.IfIn(rec))
            {
                return null;
            }
            foreach (DbLine line in Lines)
            {
                if (GMath.IfCross(rec, line))
                {
                    return line;
                }
            }
            foreach (DbText text in Texts)
            {
                // The centre tested is the midpoint of rec's corners: for corners (0, 10) and (4,
                // 6) it is (2, 8).
                if (GMath.IfCross(rec, text.TextRec.Line_U) || GMath.IfCross(rec, text.TextRec.Line_D) || GMath.IfCross(rec, text.TextRec.Line_L) || GMath.IfCross(rec, text.TextRec.Line_R) || GMath.IfIn(text.TextRec, new DbPt((rec.LUPt.X + rec.RDPt.X) / 2.0, (rec.LUPt.Y + rec.RDPt.Y) / 2.0)))
                {
                    return text;
                }
            }
            foreach (DbCircle circle in Circles)
            {
                if (GMath.IfCross(rec, circle) || GMath.IfIn(rec, circle, 1))
                {
                    return circle;
                }
            }
            foreach (DbHatch hatch in Hatchs)
            {
                // Tests each hatch edge from vertex i-1 to vertex i with Y flipped back; the
                // closing edge from the last vertex to the first is checked after the loop.
                for (int i = 1; i < hatch.Pts.Length; i++)
                {
                    DbLine line2 = new DbLine(new DbPt(hatch.Pts[i - 1].X, 0f - hatch.Pts[i - 1].Y), new DbPt(hatch.Pts[i].X, 0f - hatch.Pts[i].Y), 9);
                    if (GMath.IfCross(rec, line2))
                    {
                        return hatch;
                    }
                }
                DbLine line3 = new DbLine(new DbPt(hatch.Pts[0].X, 0f - hatch.Pts[0].Y), new DbPt(hatch.Pts[hatch.Pts.Length - 1].X, 0f - hatch.Pts[hatch.Pts.Length - 1].Y), 9);
                if (GMath.IfCross(rec, line3))
                {
                    return hatch;
                }
            }
            return null;
        }

        /// <summary>
        /// Visible only when IfShow is set and EleArea.IfIn passes for the view rectangle.
        /// </summary>
        public bool IfVisible(DbRec ViewRec)
        {
            if (!IfShow)
            {
                return false;
            }
            if (!EleArea.IfIn(ViewRec))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first text whose box contains pt, or null.
        /// </summary>
        public DbText IfInTextRec(DbPt pt)
        {
            foreach (DbText text in Texts)
            {
                if (GMath.IfIn(text.TextRec, pt))
                {
                    return text;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the stored Ang, in degrees, as a rotation about pt to the drawn parts. ConPts
        /// and Ang stay unchanged, so a second call rotates the parts again. Example: Ang 30 gives
        /// 30 / 180 × π ≈ 0.5236 radians.
        /// </summary>
        public void RotationSelf(DbPt pt)
        {
            double radian = Ang / 180.0 * Math.PI;
            foreach (DbLine line in Lines)
            {
                line.ptSt.RotateSelf(pt, radian);
                line.ptEnd.RotateSelf(pt, radian);
                line.ptMid.RotateSelf(pt, radian);
                if (line.ifArc)
                {
                    // An arc is recomputed from its rotated start, middle and end points.
                    line.ReCalArc();
                }
            }
            foreach (DbText text in Texts)
            {
                text.Pt.RotateSelf(pt, radian);
                text.TextRec.LUPt.RotateSelf(pt, radian);
                text.TextRec.RDPt.RotateSelf(pt, radian);
                text.TextRec.Line_L.ptSt.RotateSelf(pt, radian);
                text.TextRec.Line_L.ptEnd.RotateSelf(pt, radian);
                text.TextRec.Line_L.ptMid.RotateSelf(pt, radian);
                text.TextRec.Line_D.ptSt.RotateSelf(pt, radian);
                text.TextRec.Line_D.ptEnd.RotateSelf(pt, radian);
                text.TextRec.Line_D.ptMid.RotateSelf(pt, radian);
                text.TextRec.Line_R.ptSt.RotateSelf(pt, radian);
                text.TextRec.Line_R.ptEnd.RotateSelf(pt, radian);
                text.TextRec.Line_R.ptMid.RotateSelf(pt, radian);
                text.TextRec.Line_U.ptSt.RotateSelf(pt, radian);
                text.TextRec.Line_U.ptEnd.RotateSelf(pt, radian);
                text.TextRec.Line_U.ptMid.RotateSelf(pt, radian);
                // The text angle changes by the same amount in degrees, with the opposite sign to
                // the point rotation.
                text.Ang -= radian * 180.0 / Math.PI;
            }
            foreach (DbHatch hatch in Hatchs)
            {
                for (int i = 0; i < hatch.Pts.Length; i++)
                {
                    // Each vertex is flipped to model space, rotated, then flipped back to the
                    // stored Y-negated form.
                    DbPt dbPt = GMath.PtRotate(pt, new DbPt(hatch.Pts[i].X, 0f - hatch.Pts[i].Y), radian);
                    hatch.Pts[i].X = (float)dbPt.X;
                    hatch.Pts[i].Y = (float)(0.0 - dbPt.Y);
                }
                if (hatch.hLines.Count > 0)
                {
                    // Rebuilds the hatch path from the rotated lines. Each line adds two points
                    // typed 0 and 1, so every line starts its own figure and none joins the next.
                    PointF[] array = new PointF[hatch.hLines.Count * 2];
                    byte[] array2 = new byte[hatch.hLines.Count * 2];
                    int num = 0;
                    for (int j = 0; j < hatch.hLines.Count; j++)
                    {
                        hatch.hLines[j] = GMath.LineRotate(pt, hatch.hLines[j], radian);
                        array[num] = new PointF((float)hatch.hLines[j].ptSt.X, 0f - (float)hatch.hLines[j].ptSt.Y);
                        array[num + 1] = new PointF((float)hatch.hLines[j].ptEnd.X, 0f - (float)hatch.hLines[j].ptEnd.Y);
                        array2[num] = 0;
                        array2[num + 1] = 1;
                        num += 2;
                    }
                    hatch.GPath = new GraphicsPath(array, array2);
                }
            }
            for (int k = 0; k < Circles.Count; k++)
            {
                // Circles are rebuilt, not edited. Each centre moves by the offset from its old
                // position to its rotated one, which puts it at the rotated position. An ellipse
                // moves both centres and keeps Rad; a circle moves its centre and keeps Dia, pen
                // index and fill.
                if (Circles[k].IfEll)
                {
                    double dX = Circles[k].CPt1.Rotate(pt, radian).X - Circles[k].CPt1.X;
                    double dY = Circles[k].CPt1.Rotate(pt, radian).Y - Circles[k].CPt1.Y;
                    double dX2 = Circles[k].CPt2.Rotate(pt, radian).X - Circles[k].CPt2.X;
                    double dY2 = Circles[k].CPt2.Rotate(pt, radian).Y - Circles[k].CPt2.Y;
                    Circles[k] = new DbCircle(Circles[k].CPt1.Move(dX, dY), Circles[k].CPt2.Move(dX2, dY2), Circles[k].Rad, Circles[k].penIndex, Circles[k].IfFill);
                }
                else
                {
                    double dX3 = Circles[k].CPt.Rotate(pt, radian).X - Circles[k].CPt.X;
                    double dY3 = Circles[k].CPt.Rotate(pt, radian).Y - Circles[k].CPt.Y;
                    Circles[k] = new DbCircle(Circles[k].CPt.Move(dX3, dY3), Circles[k].Dia, Circles[k].penIndex, Circles[k].IfFill);
                }
            }
        }
    }
}
