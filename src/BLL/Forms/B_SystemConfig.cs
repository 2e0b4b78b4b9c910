/*
 * Reads the IO points of one machine and one group from io_config, in id order. Columns are
 * renamed so that callers see id, IOName, IOAddress and IOValue.
 */
using System.Configuration;
using System.Data;
using Npgsql;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 系统参数设置业务类
    /// </summary>
    public class B_SystemConfig
    {
        /// <summary>
        /// 获取某机台某分组的IO配置，按id排序
        /// </summary>
        public DataTable GetIO_Config(string machineId, string ioGroup)
        {
            DataTable dt = new DataTable();
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter("SELECT id, io_name AS \"IOName\", io_address AS \"IOAddress\", io_value AS \"IOValue\" FROM io_config WHERE machine_id = @machine_id AND io_group = @io_group ORDER BY id",
                ConfigurationManager.ConnectionStrings["AWS_V5"].ConnectionString))
            {
                // Both filters are bound as parameters rather than written into the SQL text. An
                // unknown machine or group returns an empty table that still has the four columns.
                da.SelectCommand.Parameters.AddWithValue("machine_id", machineId);
                da.SelectCommand.Parameters.AddWithValue("io_group", ioGroup);
                da.Fill(dt);
            }
            return dt;
        }
    }
}
