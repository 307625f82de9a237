/*
 * Declares an empty internal class in the setup namespace, with no members.
 */
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Configuration.Install;

namespace EvmeTor.Setup
{
    class SIInstHelper
    {

    }
}
