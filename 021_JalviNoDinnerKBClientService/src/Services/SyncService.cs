/*
 * Records the ids that the KB side returns for local records, and tracks KB orders, in the store
 * database through Dapper calls on the inherited Conn. Every dish, SKU, series, spec, cook and
 * package update goes through SaveMap. SaveMap keys each kb_sync_map row by map type, local number
 * and sub-key. Every order-state change goes through SetOrderState. NewOrderAction inserts an
 * order once with state PUSH; later calls only rewrite order_state and, on receipt, take_no.
 */
using Dapper;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;

namespace JalviNo.Dinner.KB.ClientService.Services
{
    /// <summary>
    /// 把口碑端返回的ID写回门店数据库(kb_sync_map)，口碑订单记入 kb_order(order_id, order_content, order_state, take_no, oper_date)
    /// </summary>
    public class SyncService : BaseService, ISyncService
    {
        /// <summary>
        /// An actionType of "del" deletes every row with this type and local number, whatever
        /// localSub and kbId are: for a "sku" call that removes all SKU rows of the dish. The
        /// delete returns true for any row count, zero included. Any other actionType, null
        /// included, upserts instead: it updates kb_id where (type, localNo, localSub) exists and
        /// inserts otherwise, returning true when a row was touched. A null localSub is written and
        /// looked up as "", so null and "" address the same row.
        /// </summary>
        private bool SaveMap(string type, string localNo, string localSub, string kbId, string actionType = null)
        {
            if (actionType == "del")
            {
                return Conn.Execute("delete from kb_sync_map where map_type = @type and local_no = @localNo", new { type, localNo }) >= 0;
            }
            return Conn.Execute(@"if exists(select 1 from kb_sync_map where map_type = @type and local_no = @localNo and local_sub = @localSub)
 update kb_sync_map set kb_id = @kbId where map_type = @type and local_no = @localNo and local_sub = @localSub
else
 insert into kb_sync_map(map_type, local_no, local_sub, kb_id) values(@type, @localNo, @localSub, @kbId)",
                new { type, localNo, localSub = localSub ?? "", kbId }) > 0;
        }

        private void SetOrderState(string orderId, string state, string takeNo = null)
        {
            // isnull(@takeNo, take_no) keeps the stored take number when takeNo is null; only
            // ShopReceipt passes one. An unknown orderId updates nothing and raises no error.
            Conn.Execute("update kb_order set order_state = @state, take_no = isnull(@takeNo, take_no) where order_id = @orderId", new { orderId, state, takeNo });
        }

        public bool UpdateKbDish(string OutDishId, string DishId, string actionType)
        {
            return SaveMap("dish", OutDishId, "", DishId, actionType);
        }

        public bool UpdateKbDishSku(string OutDishId, string DishId, string GoodsSkuId, string MemberPrice, string SellPrice, string SkuId, string SkuSort, string SpecCode01, string actionType)
        {
            // The row is keyed by dish number plus SpecCode01 and stores SkuId as kb_id.
            return SaveMap("sku", OutDishId, SpecCode01, SkuId, actionType);
        }

        public bool UpdateKbDishSeries(string seriesNo, string DictionaryId)
        {
            return SaveMap("series", seriesNo, "", DictionaryId);
        }

        public bool UpdateKbDishSpec(string Name, string DictionaryId)
        {
            return SaveMap("spec", Name, "", DictionaryId);
        }

        public bool UpdateCtetoryCook(string seriesNo, string DictionaryId)
        {
            return SaveMap("cook_series", seriesNo, "", DictionaryId);
        }

        public bool UpdateDishCook(string CookId, string CookName)
        {
            // All cook rows share local_no "cook" and are told apart only by CookName in
            // local_sub, so two cooks with the same name overwrite each other.
            return SaveMap("cook", "cook", CookName, CookId);
        }

        public bool UpdateDishCookDetail(string CookId, string DishId)
        {
            // Keyed by DishId alone, so each dish holds one cook id per map type; a second call
            // for the same dish replaces it. The same holds for cook_price below.
            return SaveMap("cook_detail", DishId, "", CookId);
        }

        public bool UpdateKbCookSkuPrice(string CookId, string DishId)
        {
            return SaveMap("cook_price", DishId, "", CookId);
        }

        public void UpdateKbDishPackage(string outDishId, string suitskuId, string packageGroupSkuID)
        {
            // Keyed by dish and suit SKU; the SaveMap result is discarded.
            SaveMap("package", outDishId, suitskuId, packageGroupSkuID);
        }

        public void NewOrderAction(string orderId, string orderContent)
        {
            // There is no existence check, so each call inserts a row. The state starts as PUSH
            // and oper_date takes the database server's clock.
            Conn.Execute("insert into kb_order(order_id, order_content, order_state, oper_date) values(@orderId, @orderContent, 'PUSH', getdate())", new { orderId, orderContent });
        }

        /// <summary>
        /// The caller's type string is stored verbatim as order_state.
        /// </summary>
        public void CancelOrder(string orderId, string type) { SetOrderState(orderId, type); }

        public void ShopReceipt(string orderId, string goodsNo) { SetOrderState(orderId, "RECEIPT", goodsNo); }

        public void ReturnComplete(string orderId) { SetOrderState(orderId, "REFUND"); }

        public void ApplyReturn(string orderId) { SetOrderState(orderId, "APPLY_REFUND"); }

        public void ShopAgreeReturn(string orderId) { SetOrderState(orderId, "REFUNDED"); }

        public void ShopRegectReturn(string orderId) { SetOrderState(orderId, "REJECT_REFUND"); }

        public void OrderComplete(string orderId) { SetOrderState(orderId, "FINISH"); }

        public void OldDeliver(string orderId) { SetOrderState(orderId, "DELIVER"); }
    }
}
