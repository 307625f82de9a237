/*
 * Answers every request in this class with the same failure. Each method creates an empty
 * Response<DefaultResponse> and returns the string produced by its ToFailed, with a message saying
 * the function is not supported yet. No method reads its request, touches a database or keeps
 * state. The class therefore has no fields and needs no call order, and any request, null
 * included, gets the same reply.
 */
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// This class does not derive from ActionBase, unlike TableManage and Upgrade in this
    /// namespace, so DisplayException is not available to its methods.
    /// </summary>
    public class WXOrder
    {
        /// <summary>
        /// 查询订单详情
        /// </summary>
        public string TogoQuery<T>(T request)
            where T : Request<WXOrderTogoQuery>
        {
            // Nothing is put into the response, so only the ToFailed message reaches a caller of
            // TogoQuery.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查询订单详情V2
        /// </summary>
        public string TogoQueryEx<T>(T request)
            where T : Request<WXOrderTogoQueryEx>
        {
            // TogoQueryEx is tied to its own request type, WXOrderTogoQueryEx, but ignores that
            // request just as TogoQuery does.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 更新订单状态:拒绝接单或者取消
        /// </summary>
        public string TogoReturn1<T>(T request)
            where T : Request<WXOrderTogoReturn1>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 更新订单状态:拒绝接单或者取消V2
        /// </summary>
        public string TogoReturn2<T>(T request)
            where T : Request<WXOrderTogoReturn2>
        {
            // TogoReturn1 and TogoReturn2 take different request types, yet both change nothing
            // and return the identical failure string.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 更新订单状态:微信外卖点菜写数据库
        /// </summary>
        public string TogoSave<T>(T request)
            where T : Request<WXOrderTogoSave>
        {
            // Nothing is written here, so a TogoSave call leaves all stored state unchanged.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查询扫码点单订单详情
        /// </summary>
        public string ScanCodeQuery<T>(T request)
            where T : Request<WXOrderScanCodeQuery>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 更新扫码点单订单状态:拒绝接单或者取消
        /// </summary>
        public string ScanCodeCancel<T>(T request)
            where T : Request<WXOrderScanCodeCancel>
        {
            // A cancel request has no effect, so whatever the caller asked to cancel stays as it
            // was.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 更新订单状态:微信扫码点菜写数据库
        /// </summary>
        public string ScanCodeSave<T>(T request)
            where T : Request<WXOrderScanCodeSave>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 查询订位订单详情
        /// </summary>
        public string BookQuery<T>(T request)
            where T : Request<WXOrderBookQuery>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查询订位订单详情V2
        /// </summary>
        public string BookQueryEx<T>(T request)
            where T : Request<DefaultRequest>
        {
            // BookQueryEx is constrained to Request<DefaultRequest> rather than a type of its own,
            // as are BookDishQuery and CntQuery. Any request built on DefaultRequest therefore
            // satisfies it.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 更新订位订单状态:拒绝接单或者取消
        /// </summary>
        public string BookCancel<T>(T request)
            where T : Request<WXOrderBookCancel>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 更新订位订单状态:微信订位写数据库
        /// </summary>
        public string BookSave<T>(T request)
            where T : Request<WXOrderBookSave>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 微信订位下单
        /// </summary>
        public string BookOrder<T>(T request)
            where T : Request<WXOrderBookOrder>
        {
            // BookOrder creates nothing, so after the failure reply no new record exists.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查询已点的菜品
        /// </summary>
        public string DishQuery<T>(T request)
            where T : Request<WXOrderDishQuery>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查询已点的菜品V2
        /// </summary>
        public string DishQueryEx<T>(T request)
            where T : Request<WXOrderDishQueryEx>
        {
            // DishQueryEx returns no dish data, only the failure message.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 外卖更新状态进度
        /// </summary>
        public string TogoSendOut<T>(T request)
            where T : Request<WXOrderTogoSendOut>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 查找微信外卖最新日结日期
        /// </summary>
        public string BillClear<T>(T request)
            where T : Request<WXOrderBillClear>
        {
            // BillClear returns no date or other content, only the failure message.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 预定点菜
        /// </summary>
        public string BookDishQuery<T>(T request)
            where T : Request<DefaultRequest>
        {
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }

        /// <summary>
        /// 撤销预定账单
        /// </summary>
        public string BookReturn<T>(T request)
            where T : Request<WXOrderBookReturn>
        {
            // BookReturn, like the other update methods here, leaves any stored booking untouched.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
        /// <summary>
        /// 查询微信队列，提供队列睡眠时间和队列数量
        /// </summary>
        public string CntQuery<T>(T request)
            where T : Request<DefaultRequest>
        {
            // CntQuery, the last method, also returns only the failure string, with none of the
            // values its summary describes.
            var response = new Response<DefaultResponse>();

            return response.ToFailed("暂不支持此功能!");
        }
    }
}
