/*
 * Declares a delegate type for methods that take one string and return a string.
 */
using System.Xml.Serialization;
using System.Net.Sockets;

using System.Windows.Forms;
using System.Security.Cryptography;

namespace PelneRix
{
    public delegate string deletegateClientRequest(string str);

}
