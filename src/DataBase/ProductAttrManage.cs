/*
 * Keeps product attributes in the productattr table of the local SQLite cache, and the first
 * construction creates the table and a productID index. InsertList writes a JSON array inside one
 * transaction. SelectListToMap returns rows as Hashtables, which Conversion types and
 * HashtableToJQProductAttrItem turns into model objects. Every statement goes through SQLiteUitl's
 * shared connection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Globalization;

using Newtonsoft.Json.Linq;

using DeviceDecode.Model;

namespace DeviceDecode.DataBase
{
	internal class ProductAttrManage
	{
		public ProductAttrManage()
		{
			if (!Exist())
			{
				CreateTable();
			}
		}

		/**
		 * 判断表是否存在
		 */
		public static bool Exist()
		{
			try {
				// The where 1=0 clause returns no rows, so this only checks that the table can be
				// queried; any error, such as a missing table, counts as absent.
				SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select * from productattr where 1=0");
				reader.Close();
				return true;
			} catch {
				return false;
			}
		}

		/**
		 * 创建表
		 */
		public static bool CreateTable()
		{
			try {
				SQLiteUitl.CmdExecuteNonQuery("create table productattr(ID integer, productID integer, name nvarchar(64), text nvarchar(64), price double, type integer)");
				SQLiteUitl.CmdExecuteNonQuery("create index index_productattr_productID on productattr(productID)");
				return true;
			} catch {
				return false;
			}
		}

		/**
		 * 删除表,返回受影响行数
		 */
		public static int DropTable(){
			return SQLiteUitl.CmdExecuteNonQuery("drop table productattr");
		}

		/**
		 * NameValueCollection 转 Hashtable
		 */
		public static Hashtable Conversion(NameValueCollection nvc){
			// The reader hands values back as text, so the numeric columns are parsed here, and a
			// value that does not parse as a number throws.
			return new Hashtable{
				{"ID", int.Parse(nvc.Get("ID"))},
				{"productID", int.Parse(nvc.Get("productID"))},
				{"name", nvc.Get("name")},
				{"text", nvc.Get("text")},
				{"price", double.Parse(nvc.Get("price"), CultureInfo.InvariantCulture)},
				{"type", int.Parse(nvc.Get("type"))}
			};
		}

		// 把Hashtable 转化JQProductAttrItem
		public static JQProductAttrItem HashtableToJQProductAttrItem(Hashtable table)
		{
			return new JQProductAttrItem
			{
				ID = (int) table["ID"],
				productID = (int) table["productID"],
				name = (string) table["name"],
				text = (string) table["text"],
				price = (double) table["price"],
				type = (int) table["type"]
			};
		}

		/**
		 * 不传条件做全表删除
		 */
		public int DeleteAll(){
			return SQLiteUitl.CmdExecuteNonQuery("delete from productattr");
		}

		/**
		 * 批量插入
		 */
		public int InsertList(JArray a)
		{
			int count = 0;
			// Begin and commit only group the inserts because SQLiteUitl runs every command on one
			// connection. ID is required, so an item without it throws. Missing name or text
			// become empty strings, and missing price or type become 0. Each insert adds its
			// affected-row count, so three items return 3.
			SQLiteUitl.CmdExecuteNonQuery("begin");
			foreach (JToken o in a) {
				count += SQLiteUitl.CmdExecuteNonQuery("insert into productattr(ID, productID, name, text, price, type) values(@ID, @productID, @name, @text, @price, @type)",
					new SQLiteParameter("@ID", (int) o["ID"]),
					new SQLiteParameter("@productID", (int) o["productID"]),
					new SQLiteParameter("@name", (string) o["name"] ?? string.Empty),
					new SQLiteParameter("@text", (string) o["text"] ?? string.Empty),
					new SQLiteParameter("@price", (double?) o["price"] ?? 0),
					new SQLiteParameter("@type", (int?) o["type"] ?? 0));
			}
			SQLiteUitl.CmdExecuteNonQuery("commit");
			return count;
		}

		/**
		 * 查询每一行的Map放入List
		 */
		public List<Hashtable> SelectListToMap(string sql, bool useWhere){
			// With useWhere the caller's text follows the table name, e.g. "where productID = 5";
			// otherwise it is ignored and every row is read.
			if (useWhere) {
				sql = string.Format("select * from productattr {0}", sql ?? string.Empty);
			} else {
				sql = "select * from productattr";
			}
			SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader(sql);
			List<Hashtable> list = new List<Hashtable>();
			while (reader.Read()) {
				list.Add(Conversion(reader.GetValues()));
			}
			reader.Close();
			return list;
		}
	}
}
