/*
 * Three message levels; Info comes first, so it is the default value.
 */
namespace JALVINO.MobilePOS
{
    public enum MsgType
    {
        Info,
        Warning,
        Error
    }
}
