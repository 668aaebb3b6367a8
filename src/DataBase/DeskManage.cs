/*
 * Maps the SQLite desk table to and from JSON input, Hashtables and JQDeskInfo objects. Each SQL
 * statement is built as text and run through SQLiteUitl. Constructing an instance creates the
 * table, and an index on the no column, when a probe query fails. Inserts format numeric fields
 * through NumberLiteral and text fields through Escape, and they derive the no column from deskNO.
 * Reads turn each row's values into a Hashtable via Conversion, which HashtableToJQDeskInfo can
 * then turn into a model. Delete, update and select take SQL fragments from the caller and append
 * them after the table name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

using System.Data.SQLite;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


using DeviceDecode.Model;
using DeviceDecode.Utils;

using System.Text;
using System.Globalization;

namespace DeviceDecode.DataBase
{
	internal class DeskManage
	{
		public DeskManage()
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
				// The where 1=0 clause returns no rows, so the query only checks that the
				// statement runs against the table. Any exception, such as one for a missing
				// table, is read as the table not existing.
				SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select * from desk where 1=0");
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
				// The result of the index creation is not checked. An exception from either
				// statement lands in the catch and returns false.
				int result = SQLiteUitl.CmdExecuteNonQuery("create table desk(ID integer, deskNO nvarchar(20), deskName nvarchar(64), deskStatus integer, orderID integer, orderNO varchar(64), saleMoney double, payStatus integer, serviceStatus integer, totalNum integer, createTime bigint, no char(4))");
				// The index on no serves lookups by the short code that InsertOne and InsertList
				// cut from deskNO.
				SQLiteUitl.CmdExecuteNonQuery("create index index_no on desk(no)");
				if (result >= 0) {
					return true;
				} else {
					return false;
				}
			} catch {
				return false;
			}
		}
		
		/**
		 * 删除表,返回受影响行数
		 */
		public static int DropTable(){
			return SQLiteUitl.CmdExecuteNonQuery("drop table desk");
		}
		
		/**
		 * NameValueCollection 转 Hashtable
		 */
		public static Hashtable Conversion(NameValueCollection nvc){
			// ID and deskStatus are required. int.Parse throws on a missing or non-numeric value,
			// and that exception reaches the caller.
			Hashtable table = new Hashtable{
				{"ID", int.Parse(nvc.Get("ID"))},
				{"deskNO", nvc.Get("deskNO")},
				{"deskName", nvc.Get("deskName")},
				{"deskStatus", int.Parse(nvc.Get("deskStatus"))},
				{"no", nvc.Get("no")}
			};
			// The order fields are optional. The first one that fails to parse stops the block, so
			// fields added before it stay and later ones are absent. For example, if orderNO is
			// present but saleMoney is missing, the table holds orderID and orderNO only.
			try {
				table.Add("orderID", int.Parse(nvc.Get("orderID")));
				table.Add("orderNO", nvc.Get("orderNO"));
				table.Add("saleMoney", double.Parse(nvc.Get("saleMoney")));
				table.Add("payStatus", int.Parse(nvc.Get("payStatus")));
				table.Add("serviceStatus", int.Parse(nvc.Get("serviceStatus")));
				table.Add("totalNum", int.Parse(nvc.Get("totalNum")));
				table.Add("createTime", long.Parse(nvc.Get("createTime")));
			} catch {
			}
			return table;
		}

		public static JQDeskInfo HashtableToJQDeskInfo(Hashtable table)
		{
			// Unboxing casts need exact types, so the table must hold int for ID and deskStatus
			// and strings for the text fields, as Conversion stores them. A missing int key gives
			// null, and the cast then throws.
			JQDeskInfo info = new JQDeskInfo
			{
				ID = (int) table["ID"],
				deskNO = (string) table["deskNO"],
				deskName = (string) table["deskName"],
				deskStatus = (int) table["deskStatus"],
			};
			// Keys missing from a partial Conversion result make a cast throw, and the catch keeps
			// whatever was copied before that point. createTime and no are never carried into the
			// model.
			try {
				info.orderID = (int) table["orderID"];
				info.orderNO = (string) table["orderNO"];
				info.saleMoney = (double) table["saleMoney"];
				info.payStatus = (int) table["payStatus"];
				info.serviceStatus = (int) table["serviceStatus"];
				info.totalNum = (int) table["totalNum"];
			} catch {
			}
			return info;
		}
		
		
		
		/**
		 * 不传条件做全表删除
		 */
		public int DeleteAll(){
			// With useWhere false the condition is ignored, so the statement is a bare delete from
			// desk that removes every row.
			return DeleteOne(null, false);
		}
		
		/**
		 * 删除一条数据(条件不包含where,有默认返回End)
		 */
		public int DeleteOne(string where, bool useWhere){
			// The caller's fragment is appended right after the trailing space, so it must carry
			// its own where keyword. For example, "where ID=3" gives "delete from desk where
			// ID=3".
			string sql = "delete from desk ";
			if (useWhere) {
				sql = sql + (where ?? string.Empty);
			}
			return SQLiteUitl.CmdExecuteNonQuery(sql);
		}
		
		/**
		 * 指定的table添加一行数据
		 */
		public int InsertOne(JObject o)
		{
			// Numbers that parse go in unquoted. Text goes inside quotes with any single quotes
			// doubled. The no column takes JQDcbDataUtil.InterceptString of deskNO with 4 and
			// false, and a missing deskNO makes the ToString call throw.
			string sql = string.Format("insert into desk(ID, deskNO, deskName, deskStatus, orderID, orderNO, saleMoney, payStatus, serviceStatus, totalNum, createTime, no) values({0},'{1}','{2}',{3},{4},'{5}',{6},{7},{8},{9},{10},'{11}')", NumberLiteral(o["ID"]), Escape(o["deskNO"]), Escape(o["deskName"]), NumberLiteral(o["deskStatus"]), NumberLiteral(o["orderID"]), Escape(toString(o["orderNO"])), NumberLiteral(o["saleMoney"]), NumberLiteral(o["payStatus"]), NumberLiteral(o["serviceStatus"]), NumberLiteral(o["totalNum"]), NumberLiteral(o["createTime"]), Escape(JQDcbDataUtil.InterceptString(o["deskNO"].ToString(), 4, false)));
			return SQLiteUitl.CmdExecuteNonQuery(sql);
		}
		
		/// <summary>
		/// A null reference becomes the literal text null, so a missing orderNO is stored as that
		/// four-letter string inside quotes.
		/// </summary>
		public string toString(Object o){
			if (o != null) {
				return o.ToString();
			} else {
				return "null";
			}
		}

		private static string Escape(object o)
		{
			// Null becomes an empty string, which the quotes in the format turn into ''.
			if (o == null) {
				return string.Empty;
			}
			// Doubling single quotes keeps a value inside one SQL string literal: it's becomes
			// 'it''s'.
			return o.ToString().Replace("'", "''");
		}

		private static string NumberLiteral(object o)
		{
			if (o == null) {
				// Unquoted null is written into the statement as SQL NULL.
				return "null";
			}
			string s = o.ToString();
			double value;
			// Under invariant culture the decimal mark must be a point. "12.5" passes through
			// unchanged, while "12,5" or "abc" fails the parse and is emitted as a quoted, escaped
			// string.
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
				return s;
			}
			return "'" + Escape(s) + "'";
		}
		
		/**
		 * 批量插入
		 */
		public int InsertList(JArray a)
		{
			// An empty array returns 0 without touching the database, since a values clause with
			// no rows would not parse.
			if (a.Count == 0) {
				return 0;
			}
			StringBuilder builder = new StringBuilder();
			builder.Append("insert into desk(ID, deskNO, deskName, deskStatus, orderID, orderNO, saleMoney, payStatus, serviceStatus, totalNum, createTime, no) values");
			string rowFormat = "({0},'{1}','{2}',{3},{4},'{5}',{6},{7},{8},{9},{10},'{11}'),";
			string lastRowFormat = "({0},'{1}','{2}',{3},{4},'{5}',{6},{7},{8},{9},{10},'{11}')";
			int i = 0;
			while (i < a.Count)
			{
				// Every row except the last ends with a comma. For example, three rows give
				// (..),(..),(..).
				string format = (i < (a.Count - 1)) ? rowFormat : lastRowFormat;
				builder.Append(string.Format(format, new object[] { NumberLiteral(a[i]["ID"]), Escape(a[i]["deskNO"]), Escape(a[i]["deskName"]), NumberLiteral(a[i]["deskStatus"]), NumberLiteral(a[i]["orderID"]), Escape(toString(a[i]["orderNO"])), NumberLiteral(a[i]["saleMoney"]), NumberLiteral(a[i]["payStatus"]), NumberLiteral(a[i]["serviceStatus"]), NumberLiteral(a[i]["totalNum"]), NumberLiteral(a[i]["createTime"]), Escape(JQDcbDataUtil.InterceptString(a[i]["deskNO"].ToString(), 4, false)) }));
				i++;
			}
			// All rows go in one statement, and the count from CmdExecuteNonQuery is returned.
			return SQLiteUitl.CmdExecuteNonQuery(builder.ToString());
		}
		
		/**
		 * 更新数据(多条件)(set、where参数不能为空)
		 */
		public int UpdateOne(string update, string where)
		{
			// Both fragments must be non-blank, and -1 signals that no SQL was run. A null
			// argument makes Trim throw.
			if ("".Equals(update.Trim()) || where.Trim().Equals(""))
			{
				return -1;
			}
			// Unlike DeleteOne, this method supplies the where keyword, so the caller passes only
			// the condition. For example, update "deskStatus=1" with where "ID=3".
			return SQLiteUitl.CmdExecuteNonQuery(string.Format("update desk set {0} where {1}", update, where));
		}

		/**
		 * 查询一条数据的Map
		 */
		public Hashtable SelectOneToMap(string sql, bool useWhere){
			if (useWhere) {
				// The fragment, including its own where keyword, follows the table name. A null
				// fragment becomes empty and selects every row.
				sql = string.Format("select * from desk {0}", sql ?? string.Empty);
			} else {
				sql = "select * from desk";
			}
			// The using block disposes the reader even on the early return from inside it.
			using (SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader(sql)) {
				if (reader.Read()) {
					// Only the first row is read. Its column-name-keyed values go to Conversion,
					// which may throw on a bad ID or deskStatus.
					return Conversion(reader.GetValues());
				}
			}
			// Null means no row matched.
			return null;
		}
		
		/**
		 * 查询每一行的Map放入List
		 */
		public List<Hashtable> SelectListToMap(string sql, bool useWhere){
			if (useWhere) {
				sql = string.Format("select * from desk {0}", sql ?? string.Empty);
			} else {
				sql = "select * from desk";
			}
			SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader(sql);
			List<Hashtable> list = new List<Hashtable>();
			// Each row becomes its own Hashtable, and an empty result gives an empty list rather
			// than null.
			while (reader.Read()) {
				list.Add(Conversion(reader.GetValues()));
			}
			reader.Close();
			return list;
		}
    }
}
