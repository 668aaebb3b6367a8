/*
 * Stores menu categories in the SQLite menu table with ID, name and a short no code. The table and
 * an index on no are created the first time an instance finds the probe query failing. Inserts
 * read ID, name and NO from JSON, and rows read back become Hashtables through Conversion. Two
 * helpers turn such a Hashtable into a JQCatalogSimple or a Menu. Statements are built as text and
 * passed to SQLiteUitl, and callers supply any where fragment for delete, update and select.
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
using System.Globalization;

namespace DeviceDecode.DataBase
{
	internal class MenuManage
	{
		public MenuManage()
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
				// The probe selects no rows by design. Success means the table answers a query,
				// and any exception means it is treated as absent.
				SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select * from menu where 1=0");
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
				// The index statement's result is ignored. An exception from either statement
				// returns false.
				int result = SQLiteUitl.CmdExecuteNonQuery("create table menu(ID integer,name nvarchar(64), no char(2))");
				SQLiteUitl.CmdExecuteNonQuery("create index index_no on menu(no)");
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
			return SQLiteUitl.CmdExecuteNonQuery("drop table menu");
		}
		
		/**
		 * NameValueCollection 转 Hashtable
		 */
		public static Hashtable Conversion(NameValueCollection nvc){
			// ID is parsed and throws when missing or non-numeric. name and no are copied as
			// strings.
			return new Hashtable{
				{"ID", int.Parse(nvc.Get("ID"))},
				{"name", nvc.Get("name")},
				{"no", nvc.Get("no")}
			};
		}
		
		
		
		// 把Hashtable 转化JQCatalogSimple
		public static JQCatalogSimple HashtableToJQCatalogSimple(Hashtable table)
		{
			// The casts need the types Conversion stores, int for ID and string for name. The
			// third constructor argument is passed as null.
			return new JQCatalogSimple
			(
				(int) table["ID"],
				(string) table["name"],
				null
			);
		}

        public static Menu HashtableToMenu(Hashtable table)
        {
            // Only ID and name are copied, and the no code is dropped.
            return new Menu
            {
                id = (int)table["ID"],
                name = (string)table["name"]
            };
        }
        
        
        
		
		/**
		 * 不传条件做全表删除
		 */
		public int DeleteAll(){
			// With useWhere false the condition is ignored and the whole table is cleared.
			return DeleteOne(null, false);
		}
		
		/**
		 * 删除一条数据(条件不包含where,有默认返回End)
		 */
		public int DeleteOne(string where, bool useWhere){
			// The caller's fragment must carry its own where keyword, because it follows the table
			// name directly.
			string sql = "delete from menu ";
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
			// The JSON key read for the no column is upper-case NO, while the column is
			// lower-case. A missing NO gives an empty string.
			string sql = string.Format("insert into menu(ID, name, no) values({0},'{1}','{2}')", NumberLiteral(o["ID"]), Escape(o["name"]), Escape(o["NO"]));
			return SQLiteUitl.CmdExecuteNonQuery(sql);
		}

		private static string Escape(object o)
		{
			if (o == null) {
				return string.Empty;
			}
			return o.ToString().Replace("'", "''");
		}

		private static string NumberLiteral(object o)
		{
			if (o == null) {
				return "null";
			}
			string s = o.ToString();
			double value;
			// Values that parse as invariant-culture numbers go in bare. Others are quoted so the
			// statement still parses.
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
			// An empty array returns 0 before any SQL is built.
			if (a.Count == 0) {
				return 0;
			}
			
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("insert into menu(ID, name, no) values");
			string rowFormat = "({0},'{1}','{2}'),";
			string lastRowFormat = "({0},'{1}','{2}')";
			int i = 0;
			while (i < a.Count)
			{
				// Rows before the last get a trailing comma. For one item, only the last-row
				// format is used.
				string format = (i < (a.Count - 1)) ? rowFormat : lastRowFormat;
				builder.Append(string.Format(format, new object[] { NumberLiteral(a[i]["ID"]), Escape(a[i]["name"]), Escape(a[i]["NO"])}));
				i++;
			}
			return SQLiteUitl.CmdExecuteNonQuery(builder.ToString());
		}
		
		/**
		 * 更新数据(多条件)(set、where参数不能为空)
		 */
		public int UpdateOne(string update, string where)
		{
			// Both fragments must be non-blank, or -1 comes back with nothing run.
			if ("".Equals(update.Trim()) || where.Trim().Equals(""))
			{
				return -1;
			}
			return SQLiteUitl.CmdExecuteNonQuery(string.Format("update menu set {0} where {1}", update, where));
		}
		
		/**
		 * 查询一条数据的Map
		 */
		public Hashtable SelectOneToMap(string sql, bool useWhere){
			if (useWhere) {
				// The fragment follows the table name and needs its own where keyword. Null
				// selects every row.
				sql = string.Format("select * from menu {0}", sql ?? string.Empty);
			} else {
				sql = "select * from menu";
			}
			using (SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader(sql)) {
				// Only the first row is converted, and the reader is disposed by using on every
				// exit.
				if (reader.Read()) {
					return Conversion(reader.GetValues());
				}
			}
			return null;
		}
		
		/**
		 * 查询每一行的Map放入List
		 */
		public List<Hashtable> SelectListToMap(string sql, bool useWhere){
			if (useWhere) {
				sql = string.Format("select * from menu {0}", sql ?? string.Empty);
			} else {
				sql = "select * from menu";
			}
			// Every row is converted. An empty result returns an empty list, not null.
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
