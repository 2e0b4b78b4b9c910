// Stands in for the WPF start (App.xaml.cs and the start window's menu), which runs only on
// Windows: it sets Common.Mtd from src/App.config as App does, then opens one settings dialog.
// Run under Mono: mono SettingsForms.exe config   (系统参数设置)
//                 mono SettingsForms.exe backup   (单机数据备份还原)
using System;
using System.Configuration;
using System.Windows.Forms;
using AutoScale.Forms;

namespace SettingsForms
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Common.Mtd.Language = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["Language"]) ? "cn" : ConfigurationManager.AppSettings["Language"];
            Common.Mtd.FunctionType = int.Parse(ConfigurationManager.AppSettings["FunctionType"]);
            Common.Mtd.MachineType = int.Parse(ConfigurationManager.AppSettings["MachineType"]);
            Common.Mtd.OnLineManualScaleType = int.Parse(ConfigurationManager.AppSettings["OnLineManualScaleType"]);
            Form form = args.Length > 0 && args[0] == "backup" ? (Form)new frm_SYS_PCDataBackAndRestore() : new frm_SystemConfig();
            form.ShowDialog();
        }
    }
}
