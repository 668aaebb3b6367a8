/*
 * Caches the server's product list in the product table of the local SQLite database, with an
 * index on the product number no. The constructor creates the table when Exist reports it missing.
 * InsertList fills it from a JSON array in one transaction, and SelectListToMap reads rows back as
 * Hashtables that HashtableToJQProductSimple maps onto JQProductSimple. Every statement runs
 * through SQLiteUitl's shared connection.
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
	internal class ProductManage
	{
		public ProductManage()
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
				// The query can return no rows, so success only means the table exists; any
				// exception is taken as missing.
				SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select * from product where 1=0");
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
				SQLiteUitl.CmdExecuteNonQuery("create table product(ID integer, no varchar(16), name nvarchar(64), spell varchar(64), price double, cataID integer, sellStatus integer, choose integer)");
				SQLiteUitl.CmdExecuteNonQuery("create index index_product_no on product(no)");
				return true;
			} catch {
				return false;
			}
		}

		/**
		 * 删除表,返回受影响行数
		 */
		public static int DropTable(){
			return SQLiteUitl.CmdExecuteNonQuery("drop table product");
		}

		/**
		 * NameValueCollection 转 Hashtable
		 */
		public static Hashtable Conversion(NameValueCollection nvc){
			// Row values arrive as text. ID, cataID, sellStatus and choose are parsed as integers,
			// price is parsed with the invariant culture, and text that fails to parse throws.
			return new Hashtable{
				{"ID", int.Parse(nvc.Get("ID"))},
				{"no", nvc.Get("no")},
				{"name", nvc.Get("name")},
				{"spell", nvc.Get("spell")},
				{"price", double.Parse(nvc.Get("price"), CultureInfo.InvariantCulture)},
				{"cataID", int.Parse(nvc.Get("cataID"))},
				{"sellStatus", int.Parse(nvc.Get("sellStatus"))},
				{"choose", int.Parse(nvc.Get("choose"))}
			};
		}

		// 把Hashtable 转化JQProductSimple
		public static JQProductSimple HashtableToJQProductSimple(Hashtable table)
		{
			return new JQProductSimple
			{
				ID = (int) table["ID"],
				NO = (string) table["no"],
				name = (string) table["name"],
				spell = (string) table["spell"],
				price = (double) table["price"],
				cataID = (int) table["cataID"],
				sellStatus = (int) table["sellStatus"],
				choose = (int) table["choose"]
			};
		}

		/**
		 * 不传条件做全表删除
		 */
		public int DeleteAll(){
			return SQLiteUitl.CmdExecuteNonQuery("delete from product");
		}

		/**
		 * 批量插入
		 */
		public int InsertList(JArray a)
		{
			int count = 0;
			// Plain begin and commit statements wrap all inserts in one transaction, which works
			// because every call shares SQLiteUitl's connection. The total returned counts one per
			// inserted item.
			SQLiteUitl.CmdExecuteNonQuery("begin");
			foreach (JToken o in a) {
				count += SQLiteUitl.CmdExecuteNonQuery("insert into product(ID, no, name, spell, price, cataID, sellStatus, choose) values(@ID, @no, @name, @spell, @price, @cataID, @sellStatus, @choose)",
					new SQLiteParameter("@ID", (int) o["ID"]),
					new SQLiteParameter("@no", (string) o["NO"] ?? string.Empty),
					new SQLiteParameter("@name", (string) o["name"] ?? string.Empty),
					new SQLiteParameter("@spell", ((string) o["spell"] ?? string.Empty).ToLower()),
					new SQLiteParameter("@price", (double?) o["price"] ?? 0),
					new SQLiteParameter("@cataID", (int?) o["cataID"] ?? 0),
					new SQLiteParameter("@sellStatus", (int?) o["sellStatus"] ?? 0),
					new SQLiteParameter("@choose", (int?) o["choose"] ?? 0));
			}
			SQLiteUitl.CmdExecuteNonQuery("commit");
			return count;
		}

		/**
		 * 查询每一行的Map放入List
		 */
		public List<Hashtable> SelectListToMap(string sql, bool useWhere){
			// With useWhere, sql is appended as the tail of the query, and a null tail reads the
			// whole table; without useWhere, sql is ignored.
			if (useWhere) {
				sql = string.Format("select * from product {0}", sql ?? string.Empty);
			} else {
				sql = "select * from product";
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
