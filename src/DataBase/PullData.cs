/*
 * Refreshes the local menu cache from a single server call (op 4) that returns categories,
 * products and product attributes together.
 */
using Newtonsoft.Json.Linq;

using DeviceDecode.Model;
using DeviceDecode.Network;

namespace DeviceDecode.DataBase
{
	internal class PullData
	{
		/**
		 * 启动时拉取菜类、菜品、菜品属性(op 4)存入本地缓存; 取不到时保留原缓存
		 */
		public static void PullMenuProductProductAttr()
		{
			JObject data = new JObject();
			data.Add("cataIndex", -1);
			JObject productsInfo = JQRequest.SendToJQHTTPResult(4, data.ToString()).dataObj;
			// With no data object the whole cache stays as it was. Otherwise each list in the
			// reply replaces its table, which is cleared first, and a missing key leaves that
			// table untouched.
			if (productsInfo == null)
			{
				return;
			}
			if (productsInfo["items"] != null)
			{
				MenuManage menuManage = new MenuManage();
				menuManage.DeleteAll();
				menuManage.InsertList((JArray)productsInfo["items"]);
			}
			if (productsInfo["products"] != null)
			{
				ProductManage productManage = new ProductManage();
				productManage.DeleteAll();
				productManage.InsertList((JArray)productsInfo["products"]);
			}
			if (productsInfo["productAttrs"] != null)
			{
				ProductAttrManage attrManage = new ProductAttrManage();
				attrManage.DeleteAll();
				attrManage.InsertList((JArray)productsInfo["productAttrs"]);
			}
		}
	}
}
