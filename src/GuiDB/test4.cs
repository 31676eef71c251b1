/*
 * Draws a rectangle from one control point and two integer parameters, width and height, kept in
 * IntParams. Activate builds the four sides from ConPts[0], so they always run parallel to the X
 * and Y axes. Drag, rotate and mirror each transform only that point and build a new element with
 * the same sizes. DataSave writes the base fields through PubSave, while DataLoad reads those
 * fields one by one before the parameter list.
 */
using CyvaZa;
using System;
using System.IO;
using System.Linq;

namespace GuiDB
{
	[Serializable]
	public class test4 : DbElement
	{
		public test4()
		{
			UniqueId = Guid.NewGuid().ToString();
		}

		public test4(DbPt pt, int width,int height)
		{
			UniqueId = Guid.NewGuid().ToString();
			ConPts.Add(new DbPt(pt.X, pt.Y));
			// Activate reads IntParams[0] as the width and IntParams[1] as the height, so this
			// order must be kept.
			IntParams.Add(new DbInt("宽度", width, this));
			IntParams.Add(new DbInt("高度", height, this));
		}

		//关联参数定义
		public System.Collections.ObjectModel.ObservableCollection<DbInt> IntParams = new System.Collections.ObjectModel.ObservableCollection<DbInt>();
		public override void DataSave(BinaryWriter binaryWriter)
		{
			binaryWriter.Write(GetType().ToString());

			binaryWriter.Write(0);

			PubSave(binaryWriter);

			// The count goes first so DataLoad knows how many DbInt entries follow.
			binaryWriter.Write(IntParams.Count);
			foreach (var v in IntParams)
				v.DataSave(binaryWriter);
		}
		public override void DataLoad(BinaryReader binaryReader)
		{
			int nVersion = binaryReader.ReadInt32();

			int n;

			if (nVersion == 0)
			{
				// Reads and discards the base-field version, then reads the base fields in a fixed
				// order that must match what PubSave writes.
				binaryReader.ReadInt32();      //PubSave 的版本
				UniqueId = binaryReader.ReadString();
				IfShow = binaryReader.ReadBoolean();
				IfBeSel = binaryReader.ReadBoolean();
				IfBeLock = binaryReader.ReadBoolean();

				Ang = binaryReader.ReadDouble();
				ViewSc = binaryReader.ReadInt32();

				EleArea = new DbEleArea(binaryReader);

				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					ConPts.Add(new DbPt(binaryReader));
				}

				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					Lines.Add(new DbLine(binaryReader));
				}

				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					Texts.Add(new DbText(binaryReader));
				}

				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					Circles.Add(new DbCircle(binaryReader));
				}

				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					Hatchs.Add(new DbHatch(binaryReader));
				}

				//关联属性
				IntParams.Clear();

				// IntParams was cleared just above, so loading replaces the parameters instead of
				// appending to them.
				n = binaryReader.ReadInt32();
				for (int i = 0; i < n; i++)
				{
					IntParams.Add(new DbInt(binaryReader, this));
				}
			}
		}

		//图形元素参数化接口
		public override void Activate()
		{
			Lines.Clear();
			Texts.Clear();
			//图形定义

			DbLine line1 = new DbLine(ConPts[0], ConPts[0].Move(IntParams[0].Value, 0));
			// The corners are (x,y), (x+w,y), (x+w,y+h) and (x,y+h). For example, w=100 and h=50
			// at (0,0) give (100,0), (100,50) and (0,50).
			DbLine line2 = new DbLine(ConPts[0].Move(IntParams[0].Value, 0), ConPts[0].Move(IntParams[0].Value, IntParams[1].Value));
			DbLine line3 = new DbLine(ConPts[0].Move(IntParams[0].Value, IntParams[1].Value), ConPts[0].Move(0, IntParams[1].Value));
			DbLine line4 = new DbLine(ConPts[0].Move(0, IntParams[1].Value), ConPts[0]);
			Lines.Add(line1);
			Lines.Add(line2);
			Lines.Add(line3);
			Lines.Add(line4);
			// The size is the diagonal length; for 100 by 50 that is about 111.8, truncated to
			// 111.
			EleArea = new DbEleArea(ConPts[0], (int)GMath.Distance(ConPts[0], ConPts[0].Move(IntParams[0].Value, IntParams[1].Value)));
		}

		//图形变位关联接口
		public override DbElement BackDbEle_s(double X, double Y)
		{
			//图元拖动产生的变化处理定义
			DbPt A = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];

			// Only ConPts[0] is checked for Status 1; width and height pass through unchanged.
			test4 ele = new test4(A, IntParams[0].Value, IntParams[1].Value);
			ele.Activate();//图元根据关联参数初始化

			return ele;
		}
		//旋转
		public override DbElement BackDbEle_r(DbPt pt, double ang)
		{
			DbPt ptA1 = ConPts[0].Rotate(pt, ang);

			test4 ele = new test4(ptA1, IntParams[0].Value, IntParams[1].Value);
			ele.Activate();//图元根据关联参数初始化

			return ele;
		}
		//镜像
		public override DbElement BackDbEle_m(DbLine line)
		{
			DbPt ptA1 = ConPts[0].Mirror(line);

			test4 ele = new test4(ptA1, IntParams[0].Value, IntParams[1].Value);
			ele.Activate();//图元根据关联参数初始化

			return ele;
		}
		public override void EleTips(out string str1, out string str2)
		{
			str1 = null;
			str2 = null;
		}
	}
}
