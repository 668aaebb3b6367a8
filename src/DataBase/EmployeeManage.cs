/*
 * Keeps the employee table in SQLite. An instance creates the table, and an index on dcjNo, when a
 * probe query fails. Its methods build insert, update, delete and select statements as text for
 * SQLiteUitl to run. JSON objects supply rows for insert, with aId formatted by NumberLiteral and
 * the text columns quoted by Escape. Selected rows come back as Hashtables built by Conversion,
 * and update, delete and select append SQL fragments written by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

using System.Data.SQLite;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using DeviceDecode.Utils;
using System.Globalization;

namespace DeviceDecode.DataBase
{
	internal class EmployeeManage
	{
		public EmployeeManage()
		{
			if(!Exist()){
				CreateTable();
			}
		}
		
		/**
		 * 判断表是否存在
		 */
		public static bool Exist()
		{
			try {
				// The where 1=0 probe returns no rows. Only an exception, read as a missing table,
				// leads to false.
				SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select * from employee where 1=0");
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
				int result = SQLiteUitl.CmdExecuteNonQuery("create table employee(aId integer, name nvarchar(20), token char(128), no char(4), pwd char(8), dcjNo char(3))");
				// The index creation's result is not checked. If it throws, CreateTable returns
				// false even though the table statement already ran.
				SQLiteUitl.CmdExecuteNonQuery("create index index_dcjNo on employee(dcjNo)");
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
			return SQLiteUitl.CmdExecuteNonQuery("drop table employee");
		}
		
		/**
		 * NameValueCollection 转 Hashtable
		 */
		public static Hashtable Conversion(NameValueCollection nvc){
			// Only aId is parsed, so a missing or non-numeric aId throws. Every other column is
			// copied as the string the reader gave, or null when it is absent.
			return new Hashtable{
				{"aId", int.Parse(nvc.Get("aId"))},
				{"name", nvc.Get("name")},
				{"token", nvc.Get("token")},
				{"no", nvc.Get("no")},
				{"pwd", nvc.Get("pwd")},
				{"dcjNo", nvc.Get("dcjNo")}
			};
		}
		
		/**
		 * 不传条件做全表删除
		 */
		public int DeleteAll(){
			// With useWhere false the fragment is ignored and every row is deleted.
			return DeleteOne(null, false);
		}
		
		/**
		 * 删除一条数据(条件不包含where,有默认返回End)
		 */
		public int DeleteOne(string where, bool useWhere){
			// The fragment is appended after the table name, so it must start with its own where
			// keyword, as in "where aId=5".
			string sql = "delete from employee ";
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
			// aId is the only column emitted unquoted. The five text columns are quoted, so a
			// missing field becomes ''.
			String sql = string.Format("insert into employee(aId, name, token, no, pwd, dcjNo) values({0},'{1}','{2}','{3}','{4}','{5}')", NumberLiteral(o["aId"]), Escape(o["name"]), Escape(o["token"]), Escape(o["no"]), Escape(o["pwd"]), Escape(o["dcjNo"]));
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
			// Forms such as 7, -3.5 or 1e3 parse under invariant culture and are written as they
			// are. Anything else is quoted as text.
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
			// An empty array returns 0 without running SQL, since an empty values list would not
			// parse.
			if (a.Count == 0) {
				return 0;
			}
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("insert into employee(aId, name, token, no, pwd, dcjNo) values");
			string rowFormat = "({0},'{1}','{2}','{3}','{4}','{5}'),";
			string lastRowFormat = "({0},'{1}','{2}','{3}','{4}','{5}')";
			int i = 0;
			while (i < a.Count)
			{
				// Only the last row omits the trailing comma. With two rows the statement ends in
				// (..),(..).
				string format = (i < (a.Count - 1)) ? rowFormat : lastRowFormat;
				builder.Append(string.Format(format, new object[] { NumberLiteral(a[i]["aId"]), Escape(a[i]["name"]), Escape(a[i]["token"]), Escape(a[i]["no"]), Escape(a[i]["pwd"]), Escape(a[i]["dcjNo"]) }));
				i++;
			}
			return SQLiteUitl.CmdExecuteNonQuery(builder.ToString());
		}
		
		/**
		 * 更新数据(多条件)(set、where参数不能为空)
		 */
		public int UpdateOne(string update, string where)
		{
			// Blank set or where text returns -1 without touching the table. A null argument makes
			// Trim throw.
			if (update.Trim().Equals("") || where.Trim().Equals(""))
			{
				return -1;
			}
			// The where keyword is added here, so the caller passes only the condition text.
			String sql = string.Format("update employee set {0} where {1}", update, where);
			return SQLiteUitl.CmdExecuteNonQuery(sql);
		}
		
		/**
		 * 查询一条数据的Map
		 */
		public Hashtable SelectOneToMap(string sql, bool useWhere){
			if (useWhere) {
				sql = string.Format("select * from employee {0}", sql ?? string.Empty);
			} else {
				sql = "select * from employee";
			}
			// The reader is disposed by using even when the first row returns early.
			using (SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader(sql)) {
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
				sql = string.Format("select * from employee {0}", sql ?? string.Empty);
			} else {
				sql = "select * from employee";
			}
			// Rows are collected in order, and no match gives an empty list.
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
