/*
 * Class-level attribute that tags a class with a ProductCodes value, which is fixed at
 * construction.
 */
using System;

namespace JALVINO.MobilePOS.Common
{
    /// <summary>
    /// 标记服务实现所属的产品
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProductFlagAttribute : Attribute
    {
        public ProductFlagAttribute(ProductCodes product)
        {
            Product = product;
        }

        public ProductCodes Product { get; private set; }
    }
}
