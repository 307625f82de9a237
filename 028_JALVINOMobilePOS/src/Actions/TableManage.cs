using JALVINO.MobilePOS.Actions;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Common;

namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// 台位管理
    /// </summary>
    public class TableManage : ActionBase
    {
        /// <summary>
        /// One DinnerTableBLL serves every table action on this instance; each method below only
        /// forwards the request to it and returns its string.
        /// </summary>
        private DinnerTableBLL _dinnerTableBLL;

        /// <summary>
        /// construct
        /// </summary>
        public TableManage()
        {
            // The field is set here and nowhere else, so each TableManage owns its own
            // business-logic object.
            _dinnerTableBLL = new DinnerTableBLL();
        }

        /// <summary>
        /// 台位锁定/解锁
        /// </summary>
        public string TableLock<T>(T request)
            where T : Request<TableManageTableLock>
        {
            // Lock and unlock share this one entry point; which of the two happens depends on the
            // request contents read by DinnerTableBLL.
            return _dinnerTableBLL.TableLock(request);
        }

        /// <summary>
        /// 开台检查:
        /// When UNUSUAL
        /// Code: 230
        /// </summary>
        /// <param name="request">
        /// Content:
        /// {
        ///     DinnerTableICCode: 选中的台位,
        ///     MemberCardId: 会员卡号,
        ///     OperaterCode: 员工Id,
        ///     ConsumeWay: 
        ///     CashVip: 会员Id
        /// }
        /// </param>
        /// <returns>
        /// When SUCCESS
        /// Code: 200
        /// Content:
        /// {
        ///     CashVipId: 会员Id,
        ///     CashVipFavourTypeId: 会员折扣类型ID;
        ///     CashVipBalance：会员卡金额;
        ///     CashVipPoint: 会员积分
        /// }
        /// 
        /// When FAILED
        /// Code: 201
        /// Message: Error message
        /// </returns>
        public string OpenTableCheck<T>(T request)
            where T : Request<TableManageOpenTableCheck>
        {
            // Member lookup and the 200 or 201 result described above come from DinnerTableBLL,
            // not from this class.
            return _dinnerTableBLL.OpenTableCheck(request);
        }

        /// <summary>
        /// 开台:
        /// When UNUSUAL
        /// Code: 224
        /// </summary>
        /// <returns>
        /// When SUCCESS
        /// Code: 200
        /// Content:
        /// {
        ///     res: [{
        ///         ComputerNo: 分屏终端号,
        ///         OrderId: 点菜单号,
        ///         TableId: 台位号
        ///     }, ...],
        ///     TableCode: 台位号,
        ///     TableName: 台位名称
        /// }
        /// When FAILED
        /// Code: 201
        /// Message: Error message
        /// </returns>
        public string OpenTable<T>(T request)
            where T : Request<TableManageOpenTable>
        {
            // The list of orders per split-screen terminal in the reply is built by
            // DinnerTableBLL.
            return _dinnerTableBLL.OpenTable(request);
        }

        /// <summary>
        /// 修改开台
        /// </summary>
        public string ModifyOpenedTable<T>(T request)
                                where T : Request<TableManageModifyOpenedTable>
        {
            // The request goes through unchanged; any check that the table is already open is left
            // to DinnerTableBLL.
            return _dinnerTableBLL.ModifyOpenedTable(request);
        }

        /// <summary>
        /// 取消开台
        /// </summary>
        public string CancelOpenedTable<T>(T request)
                                where T : Request<TableManageCancelOpenedTable>
        {
            // Forwarded as is; this layer catches no exception, so errors thrown by DinnerTableBLL
            // reach the caller.
            return _dinnerTableBLL.CancelOpenedTable(request);
        }

        /// <summary>
        /// 并台
        /// </summary>
        public string MergeTable<T>(T request)
            where T : Request<TableManageMergeTable>
        {
            // Merging is done entirely by DinnerTableBLL; this method adds nothing.
            return _dinnerTableBLL.MergeTable(request);
        }

        /// <summary>
        /// 转台
        /// </summary>
        public string ChangeTable<T>(T request)
            where T : Request<TableManageChangeTable>
        {
            // Table change is forwarded unchanged to DinnerTableBLL.
            return _dinnerTableBLL.ChangeTable(request);
        }
    }
}
