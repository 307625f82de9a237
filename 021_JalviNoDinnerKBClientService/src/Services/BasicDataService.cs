/*
 * Reads the shop's dish data from the store database with Dapper over Conn and maps it into the KB
 * models. Each local item is joined to its KB id in kb_sync_map; the joins are mostly left joins,
 * so items not yet synced come back with null ids. Categories, specs and units come from single
 * queries. Dishes and skus come from SkuSql, one row per dish and spec, and are grouped in memory
 * by dish number. The account is kept as one row in kb_helper_cfg and returned as JSON.
 */
using Aop.Api.Domain;
using Dapper;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JalviNo.Dinner.KB.ClientService.Services
{
    /// <summary>
    /// 本地菜品数据（门店数据库）。口碑端的ID记在 kb_sync_map(map_type, local_no, local_sub, kb_id)，
    /// 由 SyncService 写入；账户在 kb_helper_cfg。
    /// </summary>
    public class BasicDataService : BaseService, IBasicData
    {
        private const string SeriesSql = @"select s.vch_seriesname as Name, LTrim(RTrim(s.ch_seriesno)) as ExtInfo, m.kb_id as DictionaryId
from cybr_bt_dish_series s left join kb_sync_map m on m.map_type = @type and m.local_no = LTrim(RTrim(s.ch_seriesno))";

        /// <summary>
        /// Gives one row per spec, or one row for a dish without specs. A stop flag of 'Y' gives
        /// 'stop' and null or anything else gives 'open'; a suit flag of 'Y' gives 'packages'. A
        /// missing spec price falls back to the dish price, and the sku map is matched on dish
        /// number plus spec, with '' for no spec. For example, dish 001 with two specs gives two
        /// rows, each with its own SkuId.
        /// </summary>
        private const string SkuSql = @"select LTrim(RTrim(d.ch_dishno)) as OutDishId, d.vch_dishname as DishName, md.kb_id as DishId, ms.kb_id as CatetoryBigId,
 case when isnull(d.ch_stopflag,'N') = 'Y' then 'stop' else 'open' end as Status,
 case when d.ch_suitflag = 'Y' then 'packages' else 'single' end as TypeBig,
 isnull(p.vch_spec, '') as SpecCode01, mk.kb_id as SkuId, cast(isnull(p.num_price1, d.num_price1) as varchar(20)) as SellPrice,
 cast(isnull(p.num_m_price1, d.num_m_price1) as varchar(20)) as MemberPrice
from cybr_bt_dish d
 left join cybr_bt_dish_spec p on LTrim(RTrim(p.ch_dishno)) = LTrim(RTrim(d.ch_dishno))
 left join kb_sync_map md on md.map_type = 'dish' and md.local_no = LTrim(RTrim(d.ch_dishno))
 left join kb_sync_map ms on ms.map_type = 'series' and ms.local_no = LTrim(RTrim(d.ch_seriesno))
 left join kb_sync_map mk on mk.map_type = 'sku' and mk.local_no = LTrim(RTrim(d.ch_dishno)) and mk.local_sub = isnull(p.vch_spec, '')";

        public List<DishUnit> GetDishUnit()
        {
            // NumType and NumDefault are always '1'; the aliases match the DishUnit property names
            // as they are spelled.
            return Conn.Query<DishUnit>("select LTrim(RTrim(ch_unitno)) as UninNo, vch_unitname as UninName, '1' as NumType, '1' as NumDefault from cybr_bt_dish_unit").ToList();
        }

        public List<KbdishDictionary> GetCatetory()
        {
            return Conn.Query<KbdishDictionary>(SeriesSql, new { type = "series" }).ToList();
        }

        public List<KbdishDictionary> GetCatetoryCook()
        {
            return Conn.Query<KbdishDictionary>(SeriesSql, new { type = "cook_series" }).ToList();
        }

        /// <summary>
        /// Returns distinct non-empty spec names; the spec map is matched on the untrimmed
        /// vch_spec.
        /// </summary>
        public List<KbdishDictionary> GetDishSpec()
        {
            return Conn.Query<KbdishDictionary>(@"select distinct p.vch_spec as Name, m.kb_id as DictionaryId from cybr_bt_dish_spec p
 left join kb_sync_map m on m.map_type = 'spec' and m.local_no = p.vch_spec where isnull(p.vch_spec, '') <> ''").ToList();
        }

        /// <summary>菜品：每个菜品一行，第一个规格作为它的 sku</summary>
        public List<KbdishInfo> GetKbdishInfos()
        {
            // Keeps only the first sku of each dish, so a dish with three specs ends up with a
            // one-item DishSkuList. The query has no order by, so which spec comes first is up to
            // the database.
            return GetKbdishSkuInfos().Select(d => { d.DishSkuList = d.DishSkuList.Take(1).ToList(); return d; }).ToList();
        }

        /// <summary>菜品及其全部规格 sku</summary>
        public List<KbdishInfo> GetKbdishSkuInfos()
        {
            var rows = Conn.Query<SkuRow>(SkuSql).ToList();
            // Dish-level fields come from each group's first row. SkuSort numbers the rows within
            // a dish from "1", and a dish without specs gets one sku with SpecCode01 "".
            return rows.GroupBy(r => r.OutDishId).Select(g =>
            {
                var f = g.First();
                return new KbdishInfo
                {
                    OutDishId = f.OutDishId, DishName = f.DishName, DishId = f.DishId, CatetoryBigId = f.CatetoryBigId,
                    Status = f.Status, TypeBig = f.TypeBig,
                    DishSkuList = g.Select((r, i) => new KbdishSkuInfo
                    {
                        SkuId = r.SkuId, SpecCode01 = r.SpecCode01, SellPrice = r.SellPrice, MemberPrice = r.MemberPrice,
                        SkuSort = (i + 1).ToString(), DishPackagesDetailList = new List<KbdishPackagesDetail>()
                    }).ToList()
                };
            }).ToList();
        }

        /// <summary>菜谱明细：已同步的菜品及其 sku 价格</summary>
        public List<KbdishCookDetailInfo> GetDishCook()
        {
            // Starts from the synced dishes (map_type 'dish') with an inner join, so map rows
            // whose local dish no longer exists are dropped; a dish with specs gives one row per
            // spec.
            var rows = Conn.Query<SkuRow>(@"select md.kb_id as DishId, mk.kb_id as SkuId, cast(isnull(p.num_price1, d.num_price1) as varchar(20)) as SellPrice
from kb_sync_map md join cybr_bt_dish d on LTrim(RTrim(d.ch_dishno)) = md.local_no
 left join cybr_bt_dish_spec p on LTrim(RTrim(p.ch_dishno)) = md.local_no
 left join kb_sync_map mk on mk.map_type = 'sku' and mk.local_no = md.local_no and mk.local_sub = isnull(p.vch_spec, '')
where md.map_type = 'dish'").ToList();
            // Groups by KB dish id and leaves out rows without a sku mapping, so a dish can end up
            // with an empty price list.
            return rows.GroupBy(r => r.DishId).Select(g => new KbdishCookDetailInfo
            {
                DishId = g.Key,
                KbCookSkuPriceList = g.Where(r => r.SkuId != null).Select(r => new KbdishCookPriceInfo { SkuId = r.SkuId, SellPrice = r.SellPrice }).ToList()
            }).ToList();
        }

        public List<KbdishEstimatedInfo> GetDishWarn()
        {
            // Only warn rows with ch_state '1' whose sku is mapped are returned, each as
            // 'soldout'.
            return Conn.Query<KbdishEstimatedInfo>(@"select m.kb_id as SkuId, 'soldout' as EstimatedStatus from cybr_u_dish_warn a
 join kb_sync_map m on m.map_type = 'sku' and m.local_no = LTrim(RTrim(a.ch_dishno)) and m.local_sub = isnull(a.vch_spec, '')
where a.ch_state = '1'").ToList();
        }

        public string GetKBConfig()
        {
            // top 1 has no order by; an empty table gives the JSON text "null".
            return JsonConvert.SerializeObject(Conn.QueryFirstOrDefault<KBConfig>("select top 1 AliUserId, UserName, Pass from kb_helper_cfg"));
        }

        public bool SaveKBConfigToDB(string aliUserId, string userName, string pass)
        {
            // Both statements run as one command, so the table keeps only the latest account. The
            // method returns true whenever Execute does not throw.
            Conn.Execute("delete from kb_helper_cfg; insert into kb_helper_cfg(AliUserId, UserName, Pass) values(@aliUserId, @userName, @pass)",
                new { aliUserId, userName, pass });
            return true;
        }

        public string GetWCTAccount()
        {
            // Two scalar subqueries read the account and password from the parameter table; a
            // missing parameter gives a null field in the JSON.
            return JsonConvert.SerializeObject(Conn.QueryFirstOrDefault<WCTAccount>(@"select
 (select vch_value from cybr_sys_parameter where vch_parameter = 'wx_account_wct') as wx_account_wct,
 (select vch_value from cybr_sys_parameter where vch_parameter = 'wx_password_wct') as wx_password_wct"));
        }

        public string GetTempCookId()
        {
            // Returns the kb_id of the first 'cook' map row, or null when there is none.
            return Conn.ExecuteScalar<string>("select top 1 kb_id from kb_sync_map where map_type = 'cook'");
        }

        /// <summary>
        /// Row shape shared by SkuSql and the GetDishCook query; Dapper leaves any column a query
        /// does not select as null.
        /// </summary>
        private class SkuRow
        {
            public string OutDishId { get; set; }
            public string DishName { get; set; }
            public string DishId { get; set; }
            public string CatetoryBigId { get; set; }
            public string Status { get; set; }
            public string TypeBig { get; set; }
            public string SpecCode01 { get; set; }
            public string SkuId { get; set; }
            public string SellPrice { get; set; }
            public string MemberPrice { get; set; }
        }
    }
}
