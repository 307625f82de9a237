/*
 * One row of a table list: an id, a name, a selection flag and NameE.
 */
namespace ImprtCy.Model
{
    /// <summary>
    /// 数据表列表中的一行
    /// </summary>
    public class TableFile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
        public string NameE { get; set; }
    }
}
