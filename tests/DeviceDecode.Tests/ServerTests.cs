using System.Collections.Generic;
using System.Linq;
using DeviceDecode.Model;
using DeviceDecode.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// One order through the client's own request classes against the stand-in API server.
    /// </summary>
    public class ServerTests
    {
        public ServerTests()
        {
            TestEnv.ResetServer();
        }

        private static JQOrdingHandle Send(int op, string data)
        {
            JQOrdingHandle handle = new JQOrdingHandle(op, data);
            handle.StartWork((sender, e) => handle.Close());
            return handle;
        }

        [Fact]
        public void MenuNewOrderDetailAndChange()
        {
            JQCataListHandle menu = new JQCataListHandle(null, null);
            menu.StartWork((sender, e) => menu.Close());
            Assert.Equal(4, menu.CataList.Count);
            JQProductSimple fish = menu.ProductList.Single(p => p.name == "水煮鱼");
            Assert.Equal(4, fish.attrs.Count);
            Assert.Equal(4, menu.CataList.Single(c => c.ID == 2).ProductIndex);

            fish.count = 2;
            fish.attrs = fish.attrs.Where(a => a.ID == 1).ToList();
            JQRequestOrdering request = JQRequestOrdering.NewInstance(0, new List<JQProductSimple> { fish }, null, null, "少辣", 3);
            request.deskNO = "A03";
            JQOrdingHandle created = Send(80, request.ToString());
            Assert.Equal(0, created.response.errorCode);
            JQOrderInfo info = JQOrderInfo.NewFromJSON(created.response.data);
            Assert.Equal((58 + 10) * 2, info.primeMoney);

            JQOrderObj order = JQOrderObj.NewFromJSON(Send(86, new JObject { { "orderNO", info.orderNO } }.ToString()).response.data);
            JQProductSimple line = order.attached.Single();
            line.count = -1;
            JQOrdingHandle changed = Send(92, JQRequestOrdering.NewInstance(order.ID, null, null, new List<JQProductSimple> { line }, "少辣", 3).ToString());
            Assert.Equal(68, JQOrderInfo.NewFromJSON(changed.response.data).primeMoney);
        }

        [Fact]
        public void UnknownOpAndUnknownOrderAreRefused()
        {
            Assert.NotEqual(0, Send(999, "{}").response.errorCode);
            JQOrdingHandle missing = Send(86, "{\"orderNO\":\"nope\"}");
            Assert.NotEqual(0, missing.response.errorCode);
            Assert.Contains("nope", missing.response.message);
        }
    }
}
