/*
 * Declares a public enum of five named values; nothing in this file uses them.
 */
namespace ImprtCy.Dal
{
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Windows.Forms;

    public enum EffentNextType
    {
        None,
        WhenHaveContine,
        WhenNoHaveContine,
        ExcuteEffectRows,
        SolicitationEvent
    }
}
