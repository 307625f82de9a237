/*
 * Pairs a value string with a display text string.
 */
namespace JALVINO.Tool.Common
{
    public class ItemModel
    {
        public string Value { get; set; }
        public string Text { get; set; }
    }
}
