/*
 * Runs every SQL statement of the local cache on one lazily opened SQLite connection, reopening it
 * when JQSettingInfo.JQCurrentDir changes.
 */
using System.Data.SQLite;
using System.IO;

using DeviceDecode.Utils;

namespace DeviceDecode.DataBase
{
	/**
	 * 本地缓存数据库: JQSettingInfo.JQCurrentDir 下的一个 SQLite 文件, 全程共用一个连接
	 */
	internal class SQLiteUitl
	{
		private static SQLiteConnection connection;
		private static string connectedFile;

		private static SQLiteConnection Connection()
		{
			string file = Path.Combine(JQSettingInfo.JQCurrentDir, "JQData.db");
			// Because the file path is compared, a changed JQCurrentDir closes the old connection
			// and opens JQData.db in the new directory on the next call.
			if (connection == null || connectedFile != file)
			{
				if (connection != null) {
					connection.Close();
				}
				JQSysInfo.InitDir();
				connection = new SQLiteConnection("Data Source=" + file);
				connection.Open();
				connectedFile = file;
			}
			return connection;
		}

		/**
		 * 查询, 返回 reader
		 */
		public static SQLiteDataReader CmdExecuteReader(string sql, params SQLiteParameter[] parameters)
		{
			SQLiteCommand cmd = new SQLiteCommand(sql, Connection());
			cmd.Parameters.AddRange(parameters);
			// The caller owns the returned reader and must close it, as the managers here do after
			// their read loops.
			return cmd.ExecuteReader();
		}

		/**
		 * 执行, 返回受影响行数
		 */
		public static int CmdExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
		{
			using (SQLiteCommand cmd = new SQLiteCommand(sql, Connection())) {
				cmd.Parameters.AddRange(parameters);
				return cmd.ExecuteNonQuery();
			}
		}
	}
}
