// Stands in for SuperSocket.ProtoBase (not served): the empty IPackageInfo marker interface of a decoded package.
namespace SuperSocket.ProtoBase
{
    public interface IPackageInfo
    {
    }
}
