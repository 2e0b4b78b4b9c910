/*
 * Holds program-wide settings as static fields that every form reads; the tests assign them
 * directly before opening a dialog. ClearLogs removes old files from the Log folder beside the
 * executable.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// 全局配置参数，App启动时从配置文件读取。
    /// </summary>
    public class Mtd
    {
        public static string BU_Code;
        public static string MachineID;
        public static decimal BucketLowGaugeValue;
        public static int MachineType;
        public static int FunctionType;
        /// <summary>
        /// 语言:tw(台湾繁体)；cn(中国简体)；en(英语)；vn(越南)
        /// </summary>
        public static string Language;
        public static string BarcodeCheckingType;
        public static bool MESExist;
        public static bool FormulaNeedVerify;
        public static bool AllowDeleteFormula;
        public static bool FoolProofing;
        public static bool CompletionBarcodeUpload;
        public static int CommType;
        public static int OnLineManualScaleType;
        public static string ImportPath;
        public static bool IntegratedDbMode;

        /// <summary>
        /// 清除程序目录下Log文件夹中30天前的日志
        /// </summary>
        public void ClearLogs()
        {
            // Only files directly inside Log are examined; subfolders are left alone. A missing
            // folder is not treated as an error.
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            if (!Directory.Exists(logPath))
                return;
            foreach (string file in Directory.GetFiles(logPath))
            {
                // The cutoff is the local time now minus 30 days. A file last written 31 days ago
                // is deleted, and one written today is kept.
                if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-30))
                    File.Delete(file);
            }
        }
    }
}
