/*
 * Zips a whole folder into one archive. CreateFromDirectory throws if the target zip file already
 * exists.
 */
using System.IO.Compression;

namespace Common.Class
{
    /// <summary>
    /// 压缩帮助类
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// 将整个文件夹压缩为zip文件
        /// </summary>
        public static void ZipFileDirectory(string folder, string zipFile)
        {
            ZipFile.CreateFromDirectory(folder, zipFile);
        }
    }
}
