/*
 * Drives the client's request handles against a freshly reset local API server and checks what
 * each leaves in its result, response and MainForm's static fields. The constructor gives every
 * test a new server and a new order at desk A04, so counts such as one listed order and one pushed
 * item hold. Run starts a handle with a callback that closes it and returns the same handle, and
 * the assertions read its fields as soon as it returns.
 */
using System;
using System.Linq;
using DeviceDecode.Model;
using DeviceDecode.Network;
using DeviceDecode.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// The service requests, each started with StartWork as the program starts its handles.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Order number made by the constructor; every test in this class works against this one
        /// order.
        /// </summary>
        private readonly string orderNO;

        public ServiceTests()
        {
            // ResetServer must come before NewOrder: it starts a new server, so the order is
            // created on a server holding only seed data.
            TestEnv.ResetServer();
            orderNO = BoardTests.NewOrder("A04", 201, 2);
        }

        /// <summary>
        /// Returns the handle it was given so a test can chain the run and the inspection in one
        /// expression.
        /// </summary>
        private static T Run<T>(T handle) where T : JQBackgroundHandle
        {
            handle.StartWork((sender, e) => handle.Close());
            return handle;
        }

        [Fact]
        public void ListsDetailsPushAndProductDetail()
        {
            // Records a payment of 24 on the order first, so the pay list below sums to exactly
            // 24.0.
            JObject payments = JObject.Parse(JQRequest.SendToString(83, new JObject { { "orderNO", orderNO }, { "payType", 2 }, { "payMoney", 24 } }.ToString()));
            Assert.Equal(0, (int)payments["errorCode"]);

            Assert.Equal(orderNO, (string)Run(new JQOrderListHandle()).result.dataObj["items"][0]["orderNO"]);
            Assert.Equal(24.0, (double)Run(new JQPayListHandle()).result.dataObj["sum"]);
            JQShowDeskDetailHandle desk = Run(new JQShowDeskDetailHandle(new JQDeskInfo { orderNO = orderNO }));
            Assert.Equal("A04", (string)JObject.Parse(desk.response.data)["deskNO"]);

            PanelChild pane = new PanelChild { orderNO = orderNO, ID = 1, payNO = "P" + orderNO, paidMoney = 24, payStatus = 1 };
            JQShowDetailHandle detail = Run(new JQShowDetailHandle(pane));
            Assert.Equal(0, detail.response.errorCode);
            // ShowDetail copies the pane's order number, ID, pay number, paid money and pay status
            // into MainForm's static fields, with the paid money read back as a double.
            Assert.Equal(new object[] { orderNO, 1, "P" + orderNO, 24.0, 1 }, new object[] { MainForm.orderNo, MainForm.orderId, MainForm.payNo, MainForm.payPrice, MainForm.sellState });

            Assert.Equal(1, (int)Run(new JQPushHandle("{\"data\":\"新订单\"}")).result.dataObj["count"]);
            JQProductDetail product = Run(new JQProductDetail(3, "{\"ID\":401}"));
            Assert.Equal("米饭", JQProductSimple.NewFromJSON(product.response.data).subItems.Single().name);
        }

        [Fact]
        public void UpdateOrderPreparesByIDOrNumberThenMovesTheOrder()
        {
            // An ID of 0 makes the handle find the order by orderNO, which fills in orderID (1
            // here), deskName and the 12 items.
            JQUpdateOrderHandle byNumber = new JQUpdateOrderHandle(0);
            byNumber.orderNO = orderNO;
            Run(byNumber);
            Assert.Equal(new object[] { 1, "大厅4" }, new object[] { byNumber.orderID, byNumber.deskName });
            Assert.Equal(12, byNumber.result.dataObj["items"].Count());

            // A nonzero ID is used in place of orderNO, so the wrong number still resolves the
            // same desk.
            JQUpdateOrderHandle byID = new JQUpdateOrderHandle(1);
            byID.orderNO = "wrong";
            Run(byID);
            Assert.Equal("大厅4", byID.deskName);
            Assert.True(byID.orderTime > DateTime.Now.AddMinutes(-5));

            // Switching the prepared handle to eUpdate and setting deskNO moves the order;
            // afterwards desk B02 reports this order.
            byID.indicator = OpValue.eUpdate;
            byID.deskNO = "B02";
            JQUpdateOrderHandle moved = Run(byID);
            Assert.Equal(0, moved.response.errorCode);
            Assert.Equal(orderNO, (string)OrderingTests.Desk("B02")["orderNO"]);

            // An update for an ID with no order must come back with a nonzero error code.
            JQUpdateOrderHandle missing = new JQUpdateOrderHandle(0);
            missing.indicator = OpValue.eUpdate;
            missing.orderID = 99;
            Assert.NotEqual(0, Run(missing).response.errorCode);
        }

        [Fact]
        public void ErrorRepliesCarryTheServersMessage()
        {
            // An error reply leaves dataObj null and puts the server's message, with its prefix,
            // into error.
            JQHTTPResult result = JQRequest.SendToJQHTTPResult(86, "{\"orderNO\":\"none\"}");
            Assert.Null(result.dataObj);
            Assert.Equal("解析错误:订单不存在: none", result.error);

            // Nothing listens on loopback port 1, so the request fails at the connection and error
            // carries the server-exception prefix.
            JQNetwork.APIUrl = "http://127.0.0.1:1/";
            JQHTTPResult down = JQRequest.SendToJQHTTPResult(86, "{}");
            Assert.StartsWith("服务器异常", down.error);
            // The https URL takes the same failure path, and the test expects the process-wide
            // security protocol to be TLS 1.2 afterwards.
            JQNetwork.APIUrl = "https://127.0.0.1:1/";
            Assert.StartsWith("服务器异常", JQRequest.SendToJQHTTPResult(86, "{}").error);
            Assert.Equal(System.Net.SecurityProtocolType.Tls12, System.Net.ServicePointManager.SecurityProtocol);
            // APIUrl is static, so it is pointed at a working server again or later tests would
            // hit the dead port.
            TestEnv.ResetServer();
        }
    }
}
