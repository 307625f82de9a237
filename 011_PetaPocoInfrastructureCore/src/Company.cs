/*
 * Reads the company phone number. CompanyModel is a lazily created shared instance that calls
 * CompanyRepository, which reads vch_tel from the company table. When that value is null or empty,
 * it substitutes a fixed message instead.
 */
using System.Linq;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 公司信息业务逻辑(单例模式)
    /// </summary>
    public class CompanyModel
    {
        /// <summary>
        /// One repository per model instance; the shared instance reuses its repository for every
        /// call.
        /// </summary>
        private readonly Repositories.CompanyRepository _CompanyRepository = new Repositories.CompanyRepository();

        #region 单例
        
        public CompanyModel()
        {
        }

        /// <summary>
        /// volatile ensures a thread reading the field outside the lock sees a completed object.
        /// </summary>
        private static volatile CompanyModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static CompanyModel GetInstance
        {
            get
            {
                // Double check: only the first caller to get the lock while the field is still
                // null creates the instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new CompanyModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 获取公司电话
        /// </summary>
        public string GetCompanyTel()
        {
            return _CompanyRepository.GetCompanyTel();
        }



        #region 根据条件查询相关的记录 Where 其中“:param”代表一个有名称的参数     

        #endregion

        #endregion

        #region 复合业务逻辑


        #endregion
    }
}

namespace PetaPoco.Infrastructure.Core.Repositories
{

    /// <summary>
    /// 操作POS数据的Company 类(单例类)
    /// </summary>
    public class CompanyRepository : SingleRepository<Company>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 获取公司电话
        /// </summary>
        public string GetCompanyTel()
        {
            // The query has no WHERE clause, so the whole table is read and Scalar picks the
            // value.
            var sql = Sql.Builder.Append("select vch_tel from cybr_sys_company");
            var result = base.Scalar(sql);
            // A missing row and an empty phone both fall back to the message text, so callers
            // never receive null or an empty string.
            if (string.IsNullOrEmpty(result)) return "公司未设置电话";
            return result;
        }


        #endregion
    }
}
