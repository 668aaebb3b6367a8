// Stand-in for the restaurant's API server, which can't be had here. It answers the ops the
// client sends (one JSON POST each: {seq, op, token or muuid, data as a JSON string}) with the
// client's envelope {seq, ver, errorCode, message, data as a JSON string}. The menu and desks are
// seeded from seed.json; orders, payments and pushes live in memory and every answer is computed
// from that state and the request. Usage: mono ApiServer.exe PORT [seed.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public class ApiError : Exception
    {
        public ApiError(string message) : base(message) { }
    }

    public class Line
    {
        public int ODID;
        public int isSub;
        public JObject product;
        public double count;
        public double gift;
        public string remark;
        public int flag;
        public List<JObject> attrs = new List<JObject>();
    }

    public class Order
    {
        public int ID;
        public string orderNO;
        public string deskNO;
        public int totalNum;
        public string remark;
        public int payStatus;
        public long createTime;
        public long updateTime;
        public long payTime;
        public double paidMoney;
        public double cashMoney;
        public double balanceMoney;
        public string payNO;
        public string payTypeName;
        public List<Line> lines = new List<Line>();
        public List<JObject> payments = new List<JObject>();
    }

    public class Server
    {
        private readonly List<JObject> catas, products, attrs, desks;
        private readonly JArray payTypes;
        private readonly List<Order> orders = new List<Order>();
        private readonly List<JObject> payments = new List<JObject>();
        private readonly List<string> pushes = new List<string>();
        private int nextOrderID = 1, nextODID = 1, nextProductID = 1000;

        public Server(string seedJson)
        {
            JObject seed = JObject.Parse(seedJson);
            catas = seed["catas"].Children<JObject>().ToList();
            products = seed["products"].Children<JObject>().ToList();
            attrs = seed["productAttrs"].Children<JObject>().ToList();
            desks = seed["desks"].Children<JObject>().ToList();
            payTypes = (JArray)seed["payTypes"];
        }

        public static void Main(string[] args)
        {
            string seed = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            Server server = new Server(File.ReadAllText(seed, Encoding.UTF8));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("API stand-in listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(server.Answer(body));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
        }

        public string Answer(string body)
        {
            long seq = 0;
            try
            {
                JObject req = JObject.Parse(body);
                seq = (long?)req["seq"] ?? 0;
                string text = (string)req["data"];
                JObject data = string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                JToken result;
                lock (this)
                {
                    result = Dispatch((int?)req["op"] ?? 0, data);
                }
                return Envelope(seq, 0, "", result.ToString(Formatting.None));
            }
            catch (ApiError e)
            {
                return Envelope(seq, 2, e.Message, null);
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException || e is NullReferenceException)
            {
                return Envelope(seq, 1, "请求错误: " + e.Message, null);
            }
        }

        private static string Envelope(long seq, int errorCode, string message, string data)
        {
            return new JObject { { "seq", seq }, { "ver", 1 }, { "errorCode", errorCode }, { "message", message }, { "data", data } }.ToString(Formatting.None);
        }

        private JToken Dispatch(int op, JObject data)
        {
            switch (op)
            {
                case 3: return ProductDetail(FindProduct((int)data["ID"]));
                case 4: return Menu(data);
                case 5: return NewDish(data);
                case 48: return Desks((int?)data["pageSize"] ?? int.MaxValue);
                case 78: return Merge(data);
                case 79: return new JArray(data["IDs"].Select(id => DeskShape(FindOrder((int)id))));
                case 80: return NewOrder(data);
                case 81: return new JObject { { "count", payments.Count }, { "sum", payments.Sum(p => (double)p["payMoney"]) }, { "items", new JArray(payments) } };
                case 83: return Pay(data);
                case 86: return OrderDetail(data["orderID"] != null ? FindOrder((int)data["orderID"]) : FindOrder((string)data["orderNO"]));
                case 90: return OrderList((int?)data["pageSize"] ?? int.MaxValue);
                case 92: return ChangeOrder(data);
                case 93: pushes.Add((string)data["data"]); return new JObject { { "count", pushes.Count } };
                case 501: return MoveOrder(data);
                default: throw new ApiError("未知操作: " + op);
            }
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        private JObject FindProduct(int id)
        {
            JObject p = products.FirstOrDefault(i => (int)i["ID"] == id);
            if (p == null) throw new ApiError("菜品不存在: " + id);
            return p;
        }

        private JObject FindAttr(int id)
        {
            JObject a = attrs.FirstOrDefault(i => (int)i["ID"] == id);
            if (a == null) throw new ApiError("菜品属性不存在: " + id);
            return a;
        }

        private Order FindOrder(int id)
        {
            Order o = orders.FirstOrDefault(i => i.ID == id);
            if (o == null) throw new ApiError("订单不存在: " + id);
            return o;
        }

        private Order FindOrder(string orderNO)
        {
            Order o = orders.FirstOrDefault(i => i.orderNO == orderNO);
            if (o == null) throw new ApiError("订单不存在: " + orderNO);
            return o;
        }

        private JObject FindDesk(string deskNO)
        {
            JObject d = desks.FirstOrDefault(i => (string)i["deskNO"] == deskNO);
            if (d == null) throw new ApiError("桌台不存在: " + deskNO);
            return d;
        }

        // 菜品本身的字段(不含套餐内容)
        private static JObject Plain(JObject p)
        {
            JObject j = (JObject)p.DeepClone();
            j.Remove("subItems");
            j.Remove("optionItems");
            j.Remove("vipPrice");
            return j;
        }

        private JObject ProductDetail(JObject p)
        {
            JObject j = Plain(p);
            List<JObject> own = attrs.Where(a => (int)a["productID"] == (int)p["ID"]).ToList();
            if (own.Count > 0) j["attrs"] = new JArray(own);
            // 套餐内的菜不另收费
            if (p["subItems"] != null)
                j["subItems"] = new JArray(p["subItems"].Select(s => Included(FindProduct((int)s["ID"]), (double)s["count"])));
            if (p["optionItems"] != null)
                j["optionItems"] = new JArray(p["optionItems"].Select(o => new JObject {
                    { "name", o["name"] }, { "max", o["max"] },
                    { "items", new JArray(o["items"].Select(id => Included(FindProduct((int)id), 0))) } }));
            return j;
        }

        private static JObject Included(JObject p, double count)
        {
            JObject j = Plain(p);
            j["price"] = 0;
            j["count"] = count;
            return j;
        }

        private JObject Menu(JObject data)
        {
            string search = ((string)data["search"] ?? "").ToUpper();
            int? sellStatus = (int?)data["sellStatus"];
            List<JObject> found = products.Where(p => (sellStatus == null || (int)p["sellStatus"] == sellStatus)
                && (((string)p["name"]).ToUpper().Contains(search) || ((string)p["spell"] ?? "").ToUpper().Contains(search))).ToList();
            return new JObject {
                { "count", catas.Count }, { "items", new JArray(catas) },
                { "productCount", found.Count }, { "products", new JArray(found.Select(Plain)) },
                { "productAttrs", new JArray(attrs.Where(a => found.Any(p => (int)p["ID"] == (int)a["productID"]))) },
                { "productRemarks", new JArray() } };
        }

        private JObject NewDish(JObject data)
        {
            string name = (string)data["name"];
            if (string.IsNullOrWhiteSpace(name)) throw new ApiError("菜品名称不能为空");
            int cataID = (int)data["cataID"];
            if (!catas.Any(c => (int)c["ID"] == cataID)) throw new ApiError("菜类不存在: " + cataID);
            double price = (double)data["price"];
            if (price < 0) throw new ApiError("价格必须大于等于0");
            int id = nextProductID++;
            JObject p = new JObject {
                { "ID", id }, { "NO", id.ToString() }, { "soldCount", 0 }, { "name", name }, { "spell", "" },
                { "price", price }, { "cataID", cataID }, { "sellStatus", 1 }, { "reserve", 0 }, { "reservePrice", 0 },
                { "desc", data["desc"] } };
            products.Add(p);
            return p;
        }

        private JObject Desks(int pageSize)
        {
            JArray items = new JArray();
            foreach (JObject d in desks.Take(pageSize))
            {
                JObject j = (JObject)d.DeepClone();
                List<Order> own = orders.Where(o => o.deskNO == (string)d["deskNO"]).ToList();
                j["deskStatus"] = own.Count > 0 ? 1 : 0;
                j["serviceStatus"] = 0;
                if (own.Count > 0)
                {
                    Order cur = own.Last();
                    j["orderID"] = cur.ID;
                    j["orderNO"] = cur.orderNO;
                    j["saleMoney"] = Money(cur, false);
                    j["payStatus"] = cur.payStatus;
                    j["totalNum"] = cur.totalNum;
                    j["createTime"] = cur.createTime;
                    j["orderIDs"] = new JArray(own.Select(o => o.ID));
                }
                items.Add(j);
            }
            return new JObject { { "count", items.Count }, { "items", items } };
        }

        // 菜品金额: (单价 + 属性加价) × (数量 - 赠送); vip 时用会员价
        private static double Money(Order o, bool vip)
        {
            return o.lines.Sum(l =>
            {
                double price = (double)l.product["price"];
                if (vip && l.isSub == 0 && l.product["vipPrice"] != null) price = (double)l.product["vipPrice"];
                if (l.isSub != 0) price = 0;
                return (price + l.attrs.Sum(a => (double)a["price"])) * (l.count - l.gift);
            });
        }

        private JObject DeskShape(Order o)
        {
            JObject j = new JObject {
                { "ID", o.ID }, { "orderID", o.ID }, { "orderNO", o.orderNO }, { "deskNO", o.deskNO },
                { "deskStatus", 1 }, { "saleMoney", Money(o, false) }, { "payStatus", o.payStatus }, { "totalNum", o.totalNum } };
            if (o.deskNO != null) j["deskName"] = FindDesk(o.deskNO)["deskName"];
            return j;
        }

        private JObject OrderDetail(Order o)
        {
            JObject j = DeskShape(o);
            double prime = Money(o, false), vip = Money(o, true);
            j["remark"] = o.remark;
            j["serviceStatus"] = 0;
            j["createTime"] = o.createTime;
            j["updateTime"] = o.updateTime;
            if (o.payStatus == 1) j["payTime"] = o.payTime;
            j["primeMoney"] = prime;
            j["vipMoney"] = vip;
            j["memberMoney"] = vip;
            j["canDiscountMoney"] = prime;
            j["canVipDiscountMoney"] = vip;
            j["discountMoney"] = 0;
            j["paidMoney"] = o.paidMoney;
            j["cashMoney"] = o.cashMoney;
            j["balanceMoney"] = o.balanceMoney;
            j["payNO"] = o.payNO;
            j["payTypeName"] = o.payTypeName;
            j["payments"] = new JArray(o.payments);
            j["payTypes"] = payTypes.DeepClone();
            j["peocount"] = o.totalNum.ToString();
            j["ordinal"] = o.ID;
            j["attached"] = new JArray(o.lines.Select(l =>
            {
                JObject p = Plain(l.product);
                if (l.isSub != 0) p["price"] = 0;
                p["ODID"] = l.ODID;
                p["isSub"] = l.isSub;
                p["count"] = l.count;
                p["gift"] = l.gift;
                p["remark"] = l.remark;
                p["flag"] = l.flag;
                if (l.attrs.Count > 0) p["attrs"] = new JArray(l.attrs);
                return p;
            }));
            return j;
        }

        private JObject OrderList(int pageSize)
        {
            return new JObject { { "count", orders.Count }, { "items", new JArray(orders.AsEnumerable().Reverse().Take(pageSize).Select(DeskShape)) } };
        }

        // 新加的菜: 主菜和配菜(isSub 1)共用一个 ODID
        private void AddLines(Order o, JToken attached)
        {
            if (attached == null) return;
            foreach (JToken item in attached)
            {
                double count = (double)item["count"];
                if (count <= 0) throw new ApiError("菜品数量必须大于0");
                Line line = new Line { ODID = nextODID++, product = FindProduct((int)item["ID"]), count = count,
                    gift = (double?)item["gift"] ?? 0, remark = (string)item["remark"] };
                if (item["attrs"] != null)
                    line.attrs = item["attrs"].Select(a => FindAttr((int)a["ID"])).ToList();
                o.lines.Add(line);
                if (item["subItems"] != null)
                    foreach (JToken s in item["subItems"])
                        o.lines.Add(new Line { ODID = line.ODID, isSub = 1, product = FindProduct((int)s["ID"]), count = (double)s["count"] });
                // 必选配菜由服务端加上: 客户端提交前去掉了 fixedItem 的配菜
                if (line.product["subItems"] != null)
                    foreach (JToken s in line.product["subItems"])
                        o.lines.Add(new Line { ODID = line.ODID, isSub = 1, product = FindProduct((int)s["ID"]), count = (double)s["count"] * count });
            }
        }

        private JObject NewOrder(JObject data)
        {
            if (data["attached"] == null || !data["attached"].Any()) throw new ApiError("订单中没有菜品");
            string deskNO = (string)data["deskNO"];
            if (deskNO != null) FindDesk(deskNO);
            Order o = new Order { ID = nextOrderID, deskNO = deskNO, totalNum = (int?)data["totalNum"] ?? 0,
                remark = (string)data["remark"], createTime = Now(), updateTime = Now() };
            o.orderNO = DateTime.Now.ToString("yyyyMMdd") + o.ID.ToString("D4");
            AddLines(o, data["attached"]);
            nextOrderID++;
            orders.Add(o);
            return OrderDetail(o);
        }

        private Order OpenOrder(int id)
        {
            Order o = FindOrder(id);
            if (o.payStatus == 1) throw new ApiError("订单已支付: " + o.orderNO);
            return o;
        }

        // 加减菜: updates 中的 count 和 gift 是与原来的差; 数量减到0的菜记为全退(flag -1)
        private JObject ChangeOrder(JObject data)
        {
            Order o = OpenOrder((int)data["ID"]);
            AddLines(o, data["attached"]);
            foreach (string key in new[] { "updates", "removes" })
            {
                if (data[key] == null) continue;
                foreach (JToken item in data[key])
                {
                    int odid = (int)item["ODID"];
                    Line line = o.lines.FirstOrDefault(l => l.ODID == odid && l.isSub == 0);
                    if (line == null) throw new ApiError("订单中没有该菜品: " + odid);
                    if (key == "removes")
                    {
                        line.count = 0;
                    }
                    else
                    {
                        line.count += (double)item["count"];
                        line.gift += (double?)item["gift"] ?? 0;
                        line.remark = (string)item["remark"];
                    }
                    if (line.count <= 0)
                    {
                        line.count = line.gift = 0;
                        line.flag = -1;
                        o.lines.Where(l => l.ODID == odid && l.isSub != 0).ToList().ForEach(l => l.count = 0);
                    }
                    line.gift = Math.Max(0, Math.Min(line.gift, line.count));
                }
            }
            if (data["totalNum"] != null) o.totalNum = (int)data["totalNum"];
            o.remark = (string)data["remark"];
            o.updateTime = Now();
            return OrderDetail(o);
        }

        private JObject Merge(JObject data)
        {
            Order target = OpenOrder((int)data["ID"]);
            List<Order> others = data["IDs"].Select(id => OpenOrder((int)id)).Where(o => o != target).ToList();
            foreach (Order o in others)
            {
                target.lines.AddRange(o.lines);
                target.totalNum += o.totalNum;
                orders.Remove(o);
            }
            target.updateTime = Now();
            return OrderDetail(target);
        }

        private JObject MoveOrder(JObject data)
        {
            Order o = FindOrder((int)data["ID"]);
            if (data["toDeskNO"] != null)
            {
                FindDesk((string)data["toDeskNO"]);
                o.deskNO = (string)data["toDeskNO"];
            }
            if (data["toTime"] != null) o.createTime = (long)data["toTime"];
            o.updateTime = Now();
            return OrderDetail(o);
        }

        // 支付: 金额不能少于应付, 多出的作为找零
        private JObject Pay(JObject data)
        {
            Order o = FindOrder((string)data["orderNO"]);
            if (o.payStatus == 1) throw new ApiError("订单已支付: " + o.orderNO);
            int payType = (int)data["payType"];
            JToken type = payTypes.FirstOrDefault(t => (int)t["payType"] == payType);
            if (type == null) throw new ApiError("不支持的支付方式: " + payType);
            double due = Money(o, false) - o.paidMoney;
            double payMoney = (double)data["payMoney"];
            if (payMoney < due) throw new ApiError("支付金额不足, 应付 " + due);
            o.payStatus = 1;
            o.paidMoney += due;
            o.cashMoney = payMoney;
            o.balanceMoney = payMoney - due;
            o.payNO = "P" + o.orderNO;
            o.payTypeName = (string)type["name"];
            o.payTime = o.updateTime = Now();
            JObject payment = new JObject { { "name", type["name"] }, { "payType", payType }, { "payMoney", due }, { "payNO", o.payNO }, { "orderNO", o.orderNO } };
            o.payments.Add(payment);
            payments.Add(payment);
            return OrderDetail(o);
        }
    }
}
