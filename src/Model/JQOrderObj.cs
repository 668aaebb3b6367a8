/*
 * Holds the order detail reply read from JSON: its ID, head count, remark, desk number and the
 * ordered products in attached.
 */
using System.Collections.Generic;

namespace DeviceDecode.Model
{
    /// <summary>
    /// 订单详情(op 86): attached 为订单中的菜品, 配菜以 isSub 标记并与主菜共用 ODID
    /// </summary>
    public class JQOrderObj
    {
        public int ID { get; set; }
        public int totalNum { get; set; }
        public string remark { get; set; }
        public string deskNO { get; set; }
        public List<JQProductSimple> attached { get; set; }

        /// <summary>
        /// Missing keys keep their defaults, so attached is null when the reply has no products.
        /// </summary>
        public static JQOrderObj NewFromJSON(string json)
        {
            return JQJSONConvert<JQOrderObj>.FromJSON<JQOrderObj>(json);
        }
    }
}
