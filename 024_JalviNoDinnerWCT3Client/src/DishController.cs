/*
 * Web API controller for the dish catalogue: DishList fetches every item record from the upload
 * service held in ClientServiceContainer and maps each record onto a DishModel for the caller.
 */
using JalviNo.Dinner.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.ClientMiddleWare.Model;
using JALVINO.BCP;
using System.Collections.Generic;
using System.Web.Http;

namespace JalviNo.Dinner.WCT3.Client
{
    public class DishController : ApiController
    {
        [HttpGet]
        public List<DishModel> DishList()
        {
            // The service is looked up on each request rather than injected, so the container must
            // already hold an IUploadDataService when a call arrives.
            IUploadDataService uploadService = ClientServiceContainer.Instance.GetService<IUploadDataService>();
            var itemInfos = uploadService.GetItemInfo_ALl();
            var list = new List<DishModel>();
            itemInfos.ForEach(x =>
              {
                  // Fields are copied one to one from the item record; ZFCount has no source field
                  // and is always 0.
                  var item = new DishModel
                  {
                      ItemName = x.item_name,
                      ItemNo = x.item_no,
                      TypeName = x.typename,
                      TypeNo = x.typeno,
                      Unit = x.item_unit,
                      Spec = x.item_spec,
                      Price = x.item_price,
                      Mprice = x.item_m_price,
                      OldPrice = x.item_oldprice,
                      ZFCount = 0,
                      ChTime1 = x.ch_time1,
                      ChTime2 = x.ch_time2
                  };
                  list.Add(item);
              });

            return list;
        }

        [HttpPost]
        public string UploadDishes(List<DishModel> dishes)
        {
            return "1";
        }
    }
}
