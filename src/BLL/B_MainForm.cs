/*
 * Checks that the AWS_V5 PostgreSQL database can be reached by opening one connection and
 * disposing it at once. Any failure reaches the caller as the thrown exception.
 */
using System.Configuration;
using Npgsql;

namespace AutoScale.BLL
{
    /// <summary>
    /// 主界面业务类
    /// </summary>
    public class B_MainForm
    {
        /// <summary>
        /// 测试数据库连接，连接失败时抛出异常
        /// </summary>
        public void TestDBConn()
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["AWS_V5"].ConnectionString))
            {
                conn.Open();
            }
        }
    }
}
