/*
 * Declares a single operation, ClearAllFormat, which takes no arguments and returns nothing.
 */
namespace JALVINO.MobilePOS.Business
{
    public interface ICookbookFormatService
    {
        void ClearAllFormat();
    }
}
