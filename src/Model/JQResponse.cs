/*
 * Holds the server reply envelope, with sequence, version, error code, message and a data string.
 * It also holds the catalogue payload of categories, products, product attributes and remark
 * items. Each type's NewFromJSON takes a JSON string and returns the object that JQJSONConvert
 * deserializes from it.
 */
using DeviceDecode.Utils;
using System.Collections.Generic;

namespace DeviceDecode.Model
{ 
    class JQResponse
    {
        public long seq { get; set; }

        public int ver { get; set; }

        public int errorCode {
            get;
            set;
        }
        public string message { get; set; }
 
        /// <summary>
        /// data stays a string, so any payload inside needs its own parse.
        /// </summary>
        public string data
        {
            get;
            set;
        }

        public static JQResponse NewFromJSON(string json)
        {
            return JQJSONConvert<JQResponse>.FromJSON<JQResponse>(json);
        }

        public JQResponse(long seq, int ver, int errorCode, string message ,string data)
        {
            this.seq = seq;
            this.ver = ver;
            this.errorCode = errorCode;
            this.message = message;
            this.data = data;
        }
    }

    class JQResponseCataList
    {
        public int count { get; set; }
        public List<JQCatalogSimple> items { get; set; }

        public int productCount { get; set; }
        public List<JQProductSimple> products { get; set; }

        public List<JQProductAttrItem> productAttrs { get; set; }
        public List<JQProductRemarkItem> productRemarks { get; set; }


        /// <summary>
        /// The productItems argument is stored in products, and remarks is stored in
        /// productRemarks. The other arguments keep their own names.
        /// </summary>
        public JQResponseCataList(int count, List<JQCatalogSimple> items,int productCount,List<JQProductSimple> productItems,List<JQProductAttrItem> productAttrs,List<JQProductRemarkItem> remarks)
        {
            this.count = count;
            this.items = items;
            this.productCount = productCount;
            this.products = productItems;
            this.productAttrs = productAttrs;
            this.productRemarks = remarks;
        }

        public static JQResponseCataList NewFromJSON(string json)
        {
            // Deserializes the catalogue payload from JSON through JQJSONConvert.
            return JQJSONConvert<JQResponseCataList>.FromJSON<JQResponseCataList>(json);
        }
    }
}
