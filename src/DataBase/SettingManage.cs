/*
 * Stores local settings as name/value text pairs in a setting table, which each new SettingManage
 * creates if it is missing.
 */
using System.Data.SQLite;

using Newtonsoft.Json.Linq;

namespace DeviceDecode.DataBase
{
	/**
	 * 本地设置, 以 name/value 保存 (DeskIconSize, DataBaseVersion)
	 */
	internal class SettingManage
	{
		public SettingManage()
		{
			SQLiteUitl.CmdExecuteNonQuery("create table if not exists setting(name varchar(64) primary key, value nvarchar(256))");
		}

		/**
		 * 全部设置放入一个 JObject
		 */
		public JObject SelectOneToJObject()
		{
			JObject json = new JObject();
			SQLiteDataReader reader = SQLiteUitl.CmdExecuteReader("select name, value from setting");
			while (reader.Read()) {
				// Each row becomes one property, so a row DeskIconSize/"80" gives
				// {"DeskIconSize":"80"}; a NULL value becomes a JSON null.
				json[reader.GetString(0)] = reader.IsDBNull(1) ? null : reader.GetString(1);
			}
			reader.Close();
			return json;
		}

		/**
		 * 更新(没有则添加)一项设置
		 */
		public int UpdateByJObject(string name, string value)
		{
			// Because name is the primary key, insert or replace overwrites an existing setting.
			return SQLiteUitl.CmdExecuteNonQuery("insert or replace into setting(name, value) values(@name, @value)",
				new SQLiteParameter("@name", name), new SQLiteParameter("@value", value));
		}
	}
}
