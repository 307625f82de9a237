/*
 * Shared context for the third-party API link: one lazily created instance holds the database
 * helper and settings derived from client configuration. Init stores the helper, gives APIClient
 * its service and state callback, then starts it at the server address plus "/ThirdAPI" with the
 * branch number. Each connection state change is written back to ClientConfig as text.
 */
using EVMETOR.Client.Common;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using EVMETOR.Food.ThirdAPI.Client;

using Newtonsoft.Json.Linq;

namespace EVMETOR.ThirdAPI
{
    public class ThirdAPIContext
    {
        public static ThirdAPIContext Current
        {
            get
            {
                // Created on first access; later reads return the same instance.
                if (Singleton<ThirdAPIContext>.Instance == null)
                {
                    Singleton<ThirdAPIContext>.Instance = new ThirdAPIContext();
                }
                return Singleton<ThirdAPIContext>.Instance;
            }
        }

        public IDatabaseHelper DbHelper { get; set; }

        public string OperOriginal
        {
            get
            {
                return "第三方API:ThirdAPI";
            }
        }

        /// <summary>
        /// 根据分店的销售模式，返回相应的0、1模式
        /// </summary>
        public string ShopMode
        {
            get
            {
                // ToUpper makes "table" or "Table" also give "1"; any other mode gives "0".
                if (ClientConfig.Current.SaleMode.ToUpper() == "TABLE")
                    return "1";
                return "0";
            }
        }

        public string PayMode
        {
            get; set;
        }

        public void Init(IDatabaseHelper dbHelper)
        {
            this.DbHelper = dbHelper;

            APIClient.ClientService = new ThirdAPIService();
            APIClient.StateChanged = this.StateChanged;
            // TrimEnd avoids a double slash, so "base/" becomes "base/ThirdAPI".
            APIClient.Start(ClientConfig.Current.ServerWebAddr.TrimEnd('/') + "/ThirdAPI", ClientConfig.Current.BranchNo);
        }


        private void StateChanged(WebSocket4Net.WebSocketState state)
        {
            // Stores the enum member's name, for example WebSocketState.Open becomes "Open".
            ClientConfig.Current.ThirdAPIWebSocketStatus = System.Enum.GetName(typeof(WebSocket4Net.WebSocketState), state);
        }


    }
}
