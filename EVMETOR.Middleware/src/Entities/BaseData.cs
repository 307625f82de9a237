/*
 * Column attributes map cybr_bt_way's columns onto WayNo and WayName, and Extensions.ToList also
 * accepts these names when matching.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.Middleware.Entities.BaseData
{
    /// <summary>
    /// 搭台 cybr_bt_way
    /// </summary>
    [Table("cybr_bt_way")]
    public class TableWay
    {
        [Column("ch_wayno")] public string WayNo { get; set; }
        [Column("vch_wayname")] public string WayName { get; set; }
    }
}
