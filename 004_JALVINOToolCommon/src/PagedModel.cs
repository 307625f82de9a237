/*
 * Groups an untyped data object with an item count and a page count.
 */
namespace JALVINO.Tool.Common
{
    public class PagedModel
    {
        public object data { get; set; }
        public int dataCount { get; set; }
        public int pageCount { get; set; }
    }
}
