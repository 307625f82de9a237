/*
 * Extends IDatabaseHelper with a CreateParameter overload that can also fix the parameter's
 * DbType.
 */
using System.Data;
using System.Data.Common;
using EVMETOR.Core.Data;

namespace EVMETOR.Core
{
    public static class DatabaseHelperExtensions
    {
        /// <summary>
        /// 创建参数并指定类型（为 null 时按值推断）
        /// </summary>
        public static DbParameter CreateParameter(this IDatabaseHelper helper, string name, object value, ParameterDirection direction, DbType? dbType)
        {
            var parameter = helper.CreateParameter(name, value, direction);
            // Without a dbType, the type the provider picked from the value stays in place.
            if (dbType.HasValue) parameter.DbType = dbType.Value;
            return parameter;
        }
    }
}
