/*
 * A text and value pair, such as one entry in a selection list.
 */
namespace JALVINO.Screen.Install.Model
{
    public class ItemModel
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
