/*
 * Keeps a column table linked to a column detail drawing. The first Activate clears old details,
 * searches for a matching one and relates it. Every later drag moves the control points, redraws
 * the table and then re-runs the clear-and-search step, activating any detail found.
 */
using GuiDB;
using System;

namespace GuiDB
{
	[Serializable]
	public class ColumnTableRelatedDetail : ColumnTable
	{
		/// <summary>
		/// Set false on the first Activate, so the relate step runs only once for each instance.
		/// </summary>
		private bool ifNew = true;
		public PolyColumnDetail detail = null;

		public event EventHandler ToUpdateDetailRelated;

		//供视图按类型名创建后读取数据
		public ColumnTableRelatedDetail() { }
		public ColumnTableRelatedDetail(DbPt pt, int B0 = 7000, int H0 = 8000, double ScaleNum = 1) : base(pt, B0, H0, ScaleNum) {
			
		}

		public void UpdateRelatedDetail()
		{
			// Clears first, so the search below never leaves a stale detail attached to this
			// table.
			SyteNix.GFunc.ColDetailClear(this);

			//根据匹配属性查找详图
			PolyColumnDetail sDetail = SyteNix.GFunc.SearchDetailRelatedColumnTable(this, EbDb);

			if (sDetail != null)
			{
				sDetail.Activate();
			}
		}

		//图元拖动响应函数
		public override void EleMove(double X, double Y)
		{
			// Moves the first four control points by the same offset; ConPts must hold at least
			// four.
			ConPts[0].MoveSelf(X, Y);
			ConPts[1].MoveSelf(X, Y);
			ConPts[2].MoveSelf(X, Y);
			ConPts[3].MoveSelf(X, Y);
			Activate();

			UpdateRelatedDetail();
		}

		//首次激活时关联对应的详图
		public override void Activate()
		{
			base.Activate();
			if (ifNew)
			{
				ifNew = false;

				//清空被关联总图下的所有详图
				SyteNix.GFunc.ColDetailClear(this);

				//根据匹配属性查找详图
				PolyColumnDetail sDetail = SyteNix.GFunc.SearchDetailRelatedColumnTable(this, EbDb);

				if (sDetail != null)
				{
					SyteNix.GFunc.RelateColumnDetailAndTable(sDetail, this);
					// Redraws a second time, only when a detail was found and related.
					base.Activate();
				}
			}
		}
	}
}
