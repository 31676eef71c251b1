namespace GuiDB
{
    public partial class ColumnTableRelatedDetail
    {
        //供视图按类型名创建后读取数据
        public ColumnTableRelatedDetail() { }
    }
}
