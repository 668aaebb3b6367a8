/*
 * Models product attributes, selectable side dishes and an empty remark item type; attributes
 * carry a per-item checked flag.
 */
using System.Collections.Generic;

namespace DeviceDecode.Model
{
    /// <summary>
    /// 菜品属性: type 1 规格, 2 口味
    /// </summary>
    public class JQProductAttrItem
    {
        public int ID { get; set; }
        public int productID { get; set; }
        public string name { get; set; }
        public string text { get; set; }
        public double price { get; set; }
        public int type { get; set; }

        // 是否选中
        public bool ISChecked { get; set; }

        public JQProductAttrItem Clone()
        {
            // MemberwiseClone copies every property, and all of them are values or strings, so the
            // copy's ISChecked can change without touching the original.
            return (JQProductAttrItem)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// 可选配菜: items 中最多选 max 份
    /// </summary>
    public class JQProductSub
    {
        public string name { get; set; }
        public int max { get; set; }
        public List<JQProductSimple> items { get; set; }
    }

    public class JQProductRemarkItem
    {
    }
}
