using Newtonsoft.Json.Linq;

namespace DeviceDecode.Model
{
    /// <summary>
    /// 桌台及其当前订单; the server's desk list (op 48) and order list (op 79) both come in this shape.
    /// </summary>
    public class JQDeskInfo
    {
        public int ID { get; set; }
        public string deskNO { get; set; }
        public string deskName { get; set; }
        public int deskStatus { get; set; }
        public int orderID { get; set; }
        public string orderNO { get; set; }
        public double saleMoney { get; set; }
        public int payStatus { get; set; }
        public int serviceStatus { get; set; }
        // 人数
        public int totalNum { get; set; }
        // 该桌台全部未结订单的ID
        public JArray orderIDs { get; set; }

        public static JQDeskInfo CreateFromJSON(JObject json)
        {
            return json.ToObject<JQDeskInfo>();
        }
    }
}
