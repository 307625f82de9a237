/*
 * Two-value choice between a web.config file and a plain XML file.
 */
namespace EvmeTor.Setup
{
    public enum XmlType
    {
        WebConfig,
        XmlFile
    }
}
