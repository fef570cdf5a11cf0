/*
 * Runs SQL text against one MySQL connection shared statically by every instance. Each method
 * opens the connection if it is not open, executes one command, reads or counts the result, and
 * closes the connection again. A MySqlException is caught and sorted by error number into DebugOut
 * messages, and each query method then returns a fallback (-1, false or a default struct); other
 * exception types are not caught. Connection settings live in static fields, which C# initialises
 * in textual order, so connString must stay below the fields it joins and connection below
 * connString.
 */
using System;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;
using CollectorPro;

namespace CollectorPro.Code
{
    class MySQL
    {
        /// <summary>
        /// Shared by every instance for error output.
        /// </summary>
        private static Message message = new Message();//界面控件  

        //连接信息
        private static string server = "db.example";
        private static string port = "10137";
        private static string userid = "root";
        private static string password = "YOUR_DB_PASSWORD";
        private static string database = "Selranix";
        //设置mysql数据库的 连接账号和密码
        private static string connString = "server=" + server + ";port=" + port + ";user id=" + userid + ";password=" + password + ";database=" + database;
        // 创建 connection 对象
        private static MySqlConnection connection = new MySqlConnection(connString);

        /// <summary>
        /// Executes SqlText and reads each row's IP and User columns as strings. A result without
        /// those columns throws an exception that is not caught here.
        /// </summary>
        public void SelectSQL(string SqlText)
        {
            try
            {
                // 建立连接
                if (connection.State != ConnectionState.Open)
                {
                    // Opening only when the connection is not open lets a connection left open by
                    // an earlier call be reused.
                    connection.Open();
                }
                // 代码部分 插入/修改/删除等操作
                MySqlCommand cmd = new MySqlCommand(SqlText, connection);
                MySqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read()) // Read方法从查询结果中读取一行数据
                {
                    message.DebugOut(" IP:" + reader.GetString("IP") + " User:" + reader.GetString("User")); //根据表结构与查询结果修改参数
                }
                reader.Close();  // 关闭 Reader
                // The connection is closed here and again in finally; Close on an already closed
                // connection does nothing.
                connection.Close();// 关闭连接
            }
            catch (MySqlException e)
            {
                // This check runs before the switch, so an unknown-database error can produce two
                // messages.
                if (e.ToString().Contains("Unknown database"))
                {
                    message.DebugOut("database错误,请检查...");
                }
                // Error 1042 is the server code for a host that cannot be reached and 1045 for
                // denied access; any other number falls to the generic message.
                switch (e.Number)
                {
                    case 0:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password/database错误,请检查...");
                        break;
                    case 1042:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("IP/Port错误,请检查...");
                        break;
                    case 1045:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password错误,请检查...");
                        break;
                    default:
                        message.DebugOut("连接失败");
                        break;
                }
            }
            finally
            {
                connection.Close();// 关闭连接
            }
        }

        /// <summary>
        /// Returns the Count column of the last row read, 0 when no rows come back, or -1 after a
        /// MySqlException. SqlText must name its count column Count, e.g. SELECT COUNT(*) AS Count.
        /// </summary>
        public int SelectCount(string SqlText)
        {
            try
            {
                // 建立连接
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // 代码部分 插入/修改/删除等操作
                MySqlCommand cmd = new MySqlCommand(SqlText, connection);
                MySqlDataReader reader = cmd.ExecuteReader();
                int count = 0;
                while (reader.Read()) // Read方法从查询结果中读取一行数据
                {
                    count = reader.GetInt32("Count"); //根据表结构与查询结果修改参数
                }
                reader.Close();  // 关闭 Reader
                connection.Close();// 关闭连接
                return count;

            }
            catch (MySqlException e)
            {
                if (e.ToString().Contains("Unknown database"))
                {
                    message.DebugOut("database错误,请检查...");
                }
                switch (e.Number)
                {
                    case 0:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password/database错误,请检查...");
                        break;
                    case 1042:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("IP/Port错误,请检查...");
                        break;
                    case 1045:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password错误,请检查...");
                        break;
                    default:
                        message.DebugOut("连接失败");
                        break;
                }
                return -1;
            }
            finally
            {
                connection.Close();// 关闭连接
            }


        }

        public bool SelectExists(string SqlText)
        {
            try
            {
                // 建立连接
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // 代码部分 插入/修改/删除等操作
                MySqlCommand mycmd = new MySqlCommand(SqlText, connection);
                MySqlDataReader mysReader;
                mysReader = mycmd.ExecuteReader();
                // HasRows reports whether any row came back without reading one. An error also
                // returns false, so callers cannot tell it apart from an empty result.
                bool Exists = mysReader.HasRows;

                mysReader.Close();

                connection.Close();   //结束连接
                return Exists;
            }
            catch (MySqlException e)
            {
                if (e.ToString().Contains("Unknown database"))
                {
                    message.DebugOut("database错误,请检查...");
                }
                switch (e.Number)
                {
                    case 0:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password/database错误,请检查...");
                        break;
                    case 1042:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("IP/Port错误,请检查...");
                        break;
                    case 1045:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password错误,请检查...");
                        break;
                    default:
                        message.DebugOut("连接失败");
                        break;
                }
                return false;
            }
            finally
            {
                connection.Close();// 关闭连接
            }
        }

        public Struct.UpdateInfo SelectUpdateInfo(string SqlText)
        {
            // Filled from the last row read. With no rows, or after a MySqlException, the caller
            // gets the default value.
            Struct.UpdateInfo updateInfo = default;
            try
            {
                // 建立连接
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // 代码部分 插入/修改/删除等操作
                MySqlCommand mycmd = new MySqlCommand(SqlText, connection);
                MySqlDataReader reader = mycmd.ExecuteReader();

                while (reader.Read()) // Read方法从查询结果中读取一行数据
                {
                    updateInfo.DownUrl = reader.GetString("DownUrl");
                    updateInfo.Necessary = reader.GetBoolean("Necessary");
                    updateInfo.Version = reader.GetString("Version");
                    updateInfo.Data = reader.GetString("Data");
                    updateInfo.Info = reader.GetString("Info");
                }

                reader.Close();  // 关闭 Reader
                connection.Close();// 关闭连接
                return updateInfo;
            }
            catch (MySqlException e)
            {
                if (e.ToString().Contains("Unknown database"))
                {
                    message.DebugOut("database错误,请检查...");
                }
                switch (e.Number)
                {
                    case 0:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password/database错误,请检查...");
                        break;
                    case 1042:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("IP/Port错误,请检查...");
                        break;
                    case 1045:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password错误,请检查...");
                        break;
                    default:
                        message.DebugOut("连接失败");
                        break;
                }
                return default(Struct.UpdateInfo);
            }
            finally
            {
                connection.Close();// 关闭连接
            }
        }



        /// <summary>
        /// Runs a non-query with the given parameters and sends the affected-row count to DebugOut.
        /// Calling it with no parameters passes an empty array.
        /// </summary>
        public void Add_Delete_Revise(string SqlText, params MySqlParameter[] parameters)
        {
            try
            {
                // 建立连接
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                // 代码部分 插入/修改/删除等操作
                MySqlCommand mycmd = new MySqlCommand(SqlText, connection);
                // Parameter names such as @id in SqlText must match the names of the
                // MySqlParameter objects, and the values travel separately from the SQL text.
                mycmd.Parameters.AddRange(parameters);

                int sum = mycmd.ExecuteNonQuery();
                message.DebugOut("受影响行数:" + sum);

                connection.Close();   //结束连接
            }
            catch (MySqlException e)
            {
                if (e.ToString().Contains("Unknown database"))
                {
                    message.DebugOut("database错误,请检查...");
                }
                switch (e.Number)
                {
                    case 0:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password/database错误,请检查...");
                        break;
                    case 1042:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("IP/Port错误,请检查...");
                        break;
                    case 1045:
                        message.DebugOut(e.Number.ToString());
                        message.DebugOut("User Id/Password错误,请检查...");
                        break;
                    default:
                        message.DebugOut("连接失败" + e.Message);
                        break;
                }
            }
        }

        #region 返回AppSettings配置  
        /// <summary>  
        /// 返回AppSettings配置  
        /// </summary>  
        /// <param name="settingName">key</param>  
        /// <returns>AppSettings配置</returns>  
        public static string GetSettingString(string settingName)
        {
            try
            {
                // Returns null both for a missing key and when the configuration cannot be read.
                return ConfigurationManager.AppSettings[settingName];
            }
            catch
            {
                return null;
            }
        }
        #endregion

    }
}
