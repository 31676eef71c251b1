using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using EBCore;
using GuiDB;
using SyteNix;

namespace GuiDB.Example
{
    /// <summary>
    /// The host program's part (its WPF window is not here): the document, the project and the statics the classes read.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Pens by pen index: DbElement's own 16, then the project's line styles up to the highest pen the elements use (67).
        /// </summary>
        public static List<List<Pen>> Pens;
        /// <summary>
        /// Fonts by view scale index (0..7, GFunc.TextScale) and text type index.
        /// </summary>
        public static List<Font>[] Fonts;

        static System.Reflection.Assembly wpfStandIn;

        /// <summary>
        /// Mono has no WPF: DbElement.Draw_ext takes PresentationCore's WriteableBitmap, so any reflection over DbElement's
        /// methods fails there (the BinaryFormatter copy in DbElement.EleCopy that undo records use, the dynamic DataLoad
        /// calls of GuiView.DataLoad). Mono gets an empty stand-in type; .NET loads the real assembly and never asks.
        /// </summary>
        static Host()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                if (!e.Name.StartsWith("PresentationCore,")) return null;
                if (wpfStandIn == null)
                {
                    var asm = System.AppDomain.CurrentDomain.DefineDynamicAssembly(new System.Reflection.AssemblyName("PresentationCore"),
                        System.Reflection.Emit.AssemblyBuilderAccess.Run);
                    asm.DefineDynamicModule("PresentationCore").DefineType("System.Windows.Media.Imaging.WriteableBitmap",
                        System.Reflection.TypeAttributes.Public).CreateType();
                    wpfStandIn = asm;
                }
                return wpfStandIn;
            };
        }

        public static EBDB Start(GuiProject project)
        {
            EBDB db = new EBDB();
            db.GProject = project;
            DbElement.EbDb = db;
            DbElement.GProject = project;
            DbElement.FiltersManage = new GuiFiltersManage();
            GuiView.EbDb = db;
            GuiView.GProject = project;

            Pens = new List<List<Pen>>(DbElement.GPens);
            project.GLineStyleManage_user.LineStyleInfoList.Clear();
            while (Pens.Count <= 67)
            {
                // odd pens dashed (hidden and cut lines), even pens solid
                float[] dash = Pens.Count % 2 == 1 ? new float[] { 8, 4 } : null;
                project.GLineStyleManage_user.Add(Pens, new GuiLineStyle("线型" + Pens.Count, Color.LightGray, 1, dash));
            }

            GuiTextStyleManage texts = project.GTextStyleManage_user;
            texts.TextStyleInfoList = new ObservableCollection<GuiTextStyle>[8];
            Fonts = new List<Font>[8];
            for (int s = 0; s < 8; s++)
            {
                texts.TextStyleInfoList[s] = new ObservableCollection<GuiTextStyle>();
                Fonts[s] = new List<Font>();
                // DbElement's text types, then more up to the highest type the elements use (26, axis numbers) in the first type's font
                for (int t = 0; t <= 26; t++)
                {
                    Font f = DbElement.GFonts[0][t < DbElement.GFonts[0].Count ? t : 0];
                    Font font = new Font(FontFamily.GenericSansSerif, (float)(f.Size * GFunc.TextScale(s)), GraphicsUnit.Pixel);
                    texts.Add(Fonts[s], new GuiTextStyle("文字" + Fonts[s].Count, font), GFunc.TextScale(s), s);
                }
            }

            // text formats by DbText.FormatIndex: bottom, top, middle rows of left, centre, right
            List<StringFormat> formats = new List<StringFormat>();
            foreach (StringAlignment ver in new[] { StringAlignment.Far, StringAlignment.Near, StringAlignment.Center })
                foreach (StringAlignment hor in new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far })
                    formats.Add(new StringFormat { Alignment = hor, LineAlignment = ver, FormatFlags = StringFormatFlags.NoClip });

            DbLine.StaticSet(Pens, Pens);
            DbRec.StaticSet(Pens);
            DbCircle.StaticSet(Pens, DbElement.GBrushs);
            DbHatch.StaticSet(Pens, DbElement.GHatchBrushs, DbElement.GTempHatchBrushs);
            DbText.StaticSet(Fonts, DbElement.GTextColor, formats, Pens);
            return db;
        }

        /// <summary>
        /// Makes the view the active 2D view, as the window does when a view tab is opened.
        /// </summary>
        public static void Open(EBDB db, GuiView view)
        {
            db.ActivView2D = new View2D(view);
            db.GProject.ActivViewUid = view.UniqueId;
            db.ActivView2D.EleVisibleRegen();
        }

        /// <summary>
        /// Zooms the view to its extents in a width x height picture and draws its floor's and its own elements.
        /// </summary>
        public static Bitmap Draw(GuiView view, int width, int height)
        {
            view.GetViewZoom();
            double w = view.MaxX - view.MinX, h = view.MaxY - view.MinY;
            view.Scale_to = 0.9 * System.Math.Min(width / (w > 0 ? w : 1), height / (h > 0 ? h : 1));
            view.MoveX_to = width / 2.0 - (view.MinX + w / 2) * view.Scale_to;
            view.MoveY_to = height / 2.0 + (view.MinY + h / 2) * view.Scale_to;

            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.TranslateTransform((float)view.MoveX_to, (float)view.MoveY_to);
                g.ScaleTransform((float)view.Scale_to, (float)view.Scale_to);
                List<DbElement> eles = new List<DbElement>();
                eles.AddRange(view.GFloor.GBeams);
                eles.AddRange(view.GFloor.GColumns);
                eles.AddRange(view.GFloor.GWalls);
                eles.AddRange(view.GFloor.GPlates);
                eles.AddRange(view.GElements);
                foreach (DbElement ele in eles)
                {
                    if (ele.ifBeDel || !ele.IfShow) continue;
                    ele.Draw(g, view, view.ViewScaleIndex);
                }
            }
            return bmp;
        }
    }
}
