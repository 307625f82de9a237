/*
 * Holds one dish row as the upload service returns it: number, name, type, unit, spec, three
 * decimal prices and two time strings. UploadDialog binds a list of these to a DataGridView with
 * generated columns, so the property names become the column headers.
 */
namespace JalviNo.Dinner.SocketMiddleware.Model
{
    /// <summary>
    /// 门店菜品（含规格价）
    /// </summary>
    public class ItemInfo
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string typeno { get; set; }
        public string typename { get; set; }
        public string item_unit { get; set; }
        public string item_spec { get; set; }
        public decimal item_price { get; set; }
        public decimal item_m_price { get; set; }
        public decimal item_oldprice { get; set; }
        public string ch_time1 { get; set; }
        public string ch_time2 { get; set; }
    }
}
