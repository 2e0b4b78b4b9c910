/*
 * Backs up and rebuilds PostgreSQL databases by running the pg_dump, dropdb, createdb and
 * pg_restore command-line tools as child processes, one after another. Host, port, user and
 * password all come from the AWS_V5 connection string, which is parsed once per instance, so every
 * tool works against the same server as the program. Success is judged only by each tool's exit
 * code.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using Npgsql;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 单机数据备份还原业务类（pg_dump / pg_restore）
    /// </summary>
    public class B_PCDataBackAndRestore
    {
        NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["AWS_V5"].ConnectionString);

        /// <summary>
        /// 获取服务器上的用户数据库
        /// </summary>
        public DataTable GetSysDataBase()
        {
            DataTable dt = new DataTable();
            // Template databases and the postgres maintenance database are left out, so the list
            // holds only user databases, sorted by name.
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter("SELECT datname AS \"DBName\" FROM pg_database WHERE NOT datistemplate AND datname <> 'postgres' ORDER BY datname", csb.ConnectionString))
            {
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 备份数据库，文件名为 库名_yyMMdd_HHmmss.BAK
        /// </summary>
        public bool DataBaseBackup(ArrayList names, string path, DateTime dtime)
        {
            bool isSuc = true;
            foreach (string name in names)
            {
                // The folder is joined by plain concatenation, so path must already end with a
                // directory separator.
                string file = path + name + "_" + dtime.ToString("yyMMdd") + "_" + dtime.ToString("HHmmss") + ".BAK";
                // Using &= rather than && keeps dumping the remaining databases after one fails.
                // The result is false if any dump failed.
                isSuc &= RunTool("pg_dump", "-Fc -f \"" + file + "\" \"" + name + "\"");
            }
            return isSuc;
        }

        /// <summary>
        /// 由备份文件重建数据库
        /// </summary>
        /// <param name="dataPath">SQL Server的数据文件夹；PostgreSQL自行管理数据文件，不使用</param>
        public bool RestoreDataBase(string file, string dbName, string dataPath)
        {
            // 释放本程序连接池中的连接，以免占用要重建的数据库
            NpgsqlConnection.ClearAllPools();
            // The && chain stops at the first failing tool: a failed dropdb means nothing is
            // recreated, and a failed createdb skips the restore.
            return RunTool("dropdb", "--if-exists --force \"" + dbName + "\"")
                && RunTool("createdb", "\"" + dbName + "\"")
                && RunTool("pg_restore", "-d \"" + dbName + "\" \"" + file + "\"");
        }

        /// <summary>
        /// 以连接字符串中的主机、端口、用户和密码运行PostgreSQL工具
        /// </summary>
        private bool RunTool(string tool, string args)
        {
            // With -w a tool never prompts for a password, so failed authentication ends with a
            // non-zero exit code instead of waiting for input.
            ProcessStartInfo psi = new ProcessStartInfo(tool, "-h " + csb.Host + " -p " + csb.Port + " -U \"" + csb.Username + "\" -w " + args);
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["PGPASSWORD"] = csb.Password;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
