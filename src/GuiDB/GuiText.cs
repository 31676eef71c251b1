/*
 * Models a single line of text anchored at ConPts[0], with a font type index, a colour index and
 * horizontal and vertical alignment. Activate rebuilds the one DbText in Texts and sizes the
 * element area from the text box. Every property setter calls Activate, so the drawing follows
 * each edit. The move, rotate and mirror variants each build a new text, copy the colour and
 * activate it. Saving writes the type name, a version 0 and the fields in the order DataLoad reads
 * them back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace GuiDB
{
	[Serializable]
	public class GuiText : DbElement
	{
		/// <summary>
		/// Font type handed to DbText: 7 for the default constructor, while the parameterised
		/// constructor defaults to 1.
		/// </summary>
		private int TypeIndex = 7;

		private string textStr = "xxxx";

		/// <summary>
		/// Index into EbDb.GTextColor; TextColor reads its colour through it.
		/// </summary>
		private int colorIndex = 0;

		private HorAlignType horAlign = HorAlignType.AlignCenter;

		private VerAlignType verAlign = VerAlignType.AlignCenter;

		[Category("几何数据")]
		[DisplayName("文字内容:")]
		[Description("文字内容")]
		[ReadOnly(false)]
		public string TextStr
		{
			get
			{
				return textStr;
			}
			set
			{
				textStr = value;
				Activate();
			}
		}

		[Category("几何数据")]
		[DisplayName("文字颜色:")]
		[Description("文字的颜色")]
		[ReadOnly(false)]
		public Color TextColor
		{
			get
			{
				return EbDb.GTextColor[colorIndex].Color;
			}
			set
			{
				// Stores the index returned for the RGB value. Texts[0] must already exist, so
				// Activate has to have run before this setter is used.
				colorIndex = EbDb.SetTextColor(value.R, value.G, value.B);
				Texts[0].ColorIndex = colorIndex;
				Activate();
			}
		}

		[Category("几何数据")]
		[DisplayName("水平对齐:")]
		[Description("文字的水平对齐方式")]
		[ReadOnly(false)]
		[TypeConverter(typeof(EnumTypeConverter))]
		public HorAlignType HorAlign
		{
			get
			{
				return horAlign;
			}
			set
			{
				horAlign = value;
				Activate();
			}
		}

		[Category("几何数据")]
		[DisplayName("垂直对齐:")]
		[Description("文字的垂直对齐方式")]
		[ReadOnly(false)]
		[TypeConverter(typeof(EnumTypeConverter))]
		public VerAlignType VerAlign
		{
			get
			{
				return verAlign;
			}
			set
			{
				verAlign = value;
				Activate();
			}
		}

		public GuiText()
		{
			UniqueId = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Does not call Activate; every caller in this class activates the new text afterwards.
		/// </summary>
		public GuiText(string tStr, DbPt pt, double ang, int typeIndex = 1, int horAli = 0, int verAli = 0, int TextScaleIndex = 3)
		{
			UniqueId = Guid.NewGuid().ToString();
			ConPts.Add(pt);
			Ang = ang;
			TypeIndex = typeIndex;
			horAlign = (HorAlignType)horAli;
			verAlign = (VerAlignType)verAli;
			textStr = tStr;
		}

		public override void DataSave(BinaryWriter binaryWriter)
		{
			// The type name comes before the version number, and DataLoad starts reading at that
			// version number.
			binaryWriter.Write(GetType().ToString());
			binaryWriter.Write(0);
			PubSave(binaryWriter);
			binaryWriter.Write(TypeIndex);
			binaryWriter.Write(textStr);
			binaryWriter.Write(colorIndex);
			binaryWriter.Write((int)horAlign);
			binaryWriter.Write((int)verAlign);
		}

		public override void DataLoad(BinaryReader binaryReader)
		{
			int num = binaryReader.ReadInt32();
			// Only version 0 is read; any other value leaves the fields unchanged.
			if (num == 0)
			{
				PubLoad(binaryReader);
				TypeIndex = binaryReader.ReadInt32();
				textStr = binaryReader.ReadString();
				colorIndex = binaryReader.ReadInt32();
				horAlign = (HorAlignType)binaryReader.ReadInt32();
				verAlign = (VerAlignType)binaryReader.ReadInt32();
			}
		}

		public override DbElement EleCopy(bool changeUid = false)
		{
			GuiText guiText = new GuiText();
			PubCopy(guiText);
			guiText.TypeIndex = TypeIndex;
			guiText.textStr = textStr;
			guiText.colorIndex = colorIndex;
			guiText.horAlign = horAlign;
			guiText.verAlign = verAlign;
			if (changeUid)
			{
				guiText.UniqueId = Guid.NewGuid().ToString();
			}
			return guiText;
		}

		public override void Activate()
		{
			Texts.Clear();
			// The angle is negated before being passed to DbText. The element area is centred on
			// the anchor, with a size from the length of the text box's upper edge.
			DbText dbText = new DbText(ConPts[0], 0.0 - Ang, TypeIndex, textStr, (int)horAlign, (int)verAlign, true, 0, false);
			dbText.ColorIndex = colorIndex;
			dbText.CalOutRec(graphics_font, TextScaleIndex);
			Texts.Add(dbText);
			EleArea = new DbEleArea(ConPts[0], (int)Texts[0].TextRec.Line_U.GetLong());
		}

		public override DbElement BackDbEle_s(double X, double Y)
		{
			// The anchor moves only when its Status is 1.
			DbPt dbPt = (ConPts[0].Status == 1) ? ConPts[0].Move(X, Y) : ConPts[0];
			GuiText guiText = new GuiText(textStr, dbPt, Ang, TypeIndex, (int)horAlign, (int)verAlign);
			guiText.colorIndex = colorIndex;
			guiText.Activate();
			return guiText;
		}

		public override DbElement BackDbEle_r(DbPt pt, double ang)
		{
			DbPt ptRoot = ConPts[0].Rotate(pt, ang);
			// ang is taken in radians and added to Ang in degrees: ang = π/2 adds 90.
			GuiText guiText = new GuiText(textStr, ptRoot, Ang + ang * 180.0 / Math.PI, TypeIndex, (int)horAlign, (int)verAlign);
			guiText.colorIndex = colorIndex;
			guiText.Activate();
			return guiText;
		}

		public override DbElement BackDbEle_m(DbLine line)
		{
			DbPt ptRoot = ConPts[0].Mirror(line);
			// Mirroring moves the anchor across the line and negates the angle.
			GuiText guiText = new GuiText(textStr, ptRoot, 0.0 - Ang, TypeIndex, (int)horAlign, (int)verAlign);
			guiText.colorIndex = colorIndex;
			guiText.Activate();
			return guiText;
		}

		public override void EleTextBeEdit()
		{
			if (Texts.Count > 0)
			{
				// Pulls the edited string back from the first DbText without calling Activate.
				textStr = Texts[0].TextStr;
			}
		}

		public override void EleTips(out string str1, out string str2)
		{
			str1 = "单行文字";
			str2 = null;
		}
	}
}
