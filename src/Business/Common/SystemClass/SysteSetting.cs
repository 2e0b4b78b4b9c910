using System.Configuration;

namespace AutoScale.Business.Common.SystemClass
{
    /// <summary>
    /// 系统设定
    /// </summary>
    public class SysteSetting
    {
        /// <summary>
        /// TCP/IP秤接口的机台数：1为一拖一，2为一拖二
        /// </summary>
        public static int MachineNum = int.Parse(ConfigurationManager.AppSettings["MachineNum"]);
    }
}
