/*
 * Fetches the catalog list as background work, optionally filtered by a search term and a sell
 * status. When the response's errorCode is 0, it links each catalog to its first product, attaches
 * attribute records to their products, and exposes the results through CataList, ProductList and
 * Remarks. A nonzero errorCode leaves those three properties untouched.
 */
using DeviceDecode.Model;
using DeviceDecode.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;

namespace DeviceDecode.Services
{
    class JQCataListHandle : DeviceDecode.Network.JQBackgroundHandle
    {
        private string Search;
        private string Isall;
        public List<JQCatalogSimple> CataList { get; set; }
        public List<JQProductSimple> ProductList { get; set; }
        public List<JQProductRemarkItem> Remarks { get; set; }
        /// <summary>
        /// Null, empty or whitespace-only arguments are stored as null, so Do_Work leaves the
        /// matching key out of the request. Other values are kept untrimmed.
        /// </summary>
        public JQCataListHandle(string search, string isall) : base(null)
        {
            if (search == null || search.Trim().Length <= 0)
            {
                Search = null;
            }
            else
            {
                Search = search;
            }
            if (isall == null || isall.Trim().Length <= 0)
            {
                Isall = null;
            }
            else
            {
                Isall = isall;
            }
        }

        protected override void Do_Work(object sender, DoWorkEventArgs e)
        {
            JQCataListHandle worker = (sender as JQCataListHandle);
            var data = new JObject();
            // cataIndex is sent as -1 on every call, while search and sellStatus are added only
            // when their fields are set.
            data.Add("cataIndex", -1);
            if (Search != null)
            {
                data.Add("search", Search);
            }
            if (Isall != null)
            {
                // Isall must parse as an integer, so a value such as "yes" makes int.Parse throw a
                // FormatException inside the work.
                data.Add("sellStatus", int.Parse(Isall));
            }
            string json = new DeviceDecode.Model.JQRequest(JQSettingInfo.userInfo.token, (JQSettingInfo.userInfo.muuid), 4, data.ToString()).ToString();
            worker.result = DeviceDecode.Network.JQNetwork.HttpPostData(json);
            worker.response = DeviceDecode.Model.JQResponse.NewFromJSON(worker.result.result);
            
            if (worker.response.errorCode == 0)
            {
                DeviceDecode.Model.JQResponseCataList reply = DeviceDecode.Model.JQResponseCataList.NewFromJSON(worker.response.data);
                CataList = new List<JQCatalogSimple>();
                for (int i = 0; i < reply.count; i++)
                {
                    CataList.Add(reply.items[i]);
                    // ProductIndex becomes the index of the first product whose cataID matches.
                    // For example, products with cataIDs [5,7,7] give catalog 7 a ProductIndex of
                    // 1. A catalog with no product keeps its existing ProductIndex.
                    for (int k = 0; k < reply.productCount; k++)
                    {
                        if (reply.products[k].cataID == reply.items[i].ID)
                        {
                            reply.items[i].ProductIndex = k;
                            break;
                        }
                    }
                }
                ProductList = new List<JQProductSimple>();
                Remarks = reply.productRemarks;
                for (int j = 0; j < reply.productCount; j++)
                {
                    ProductList.Add(reply.products[j]);
                    if(reply.productAttrs!=null && reply.productAttrs.Count > 0)
                    {
                        // Walking backwards lets RemoveAt drop matched attributes without skipping
                        // unvisited ones. Each attribute goes to the first product in order with
                        // its productID, and later products scan a shorter list. Attributes are
                        // added in reverse list order.
                        for (int k = reply.productAttrs.Count - 1; k >= 0; k--)
                        {
                            if (reply.products[j].ID == reply.productAttrs[k].productID)
                            {
                                reply.products[j].AddAttrItem(reply.productAttrs[k]);
                                reply.productAttrs.RemoveAt(k);
                            }
                        }
                    }
                }
            }
        }
    }
}
