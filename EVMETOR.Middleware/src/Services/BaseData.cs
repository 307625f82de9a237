/*
 * Declares the read contracts for dishes, for a dining table looked up by number, and for the
 * warning rows of a given dish list, returning Middleware model and ServiceModel types.
 */
using System.Collections.Generic;
using EVMETOR.Middleware.Models.BaseData;
using EVMETOR.Middleware.Models.SellOff;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Middleware.Services.BaseData
{
    public interface IDishService
    {
        IList<DishModel> GetAllDishes(bool includeStop, bool includeSuit);
    }

    public interface IDiningTableService
    {
        DiningTableModel GetTableByNo(string tableno);
    }

    public interface IDishWarnService
    {
        /// <summary>所列菜品的沽清信息</summary>
        IList<DishWarnModel> GetDishWarnForDishes(IList<DishModel> dishes);
    }
}
