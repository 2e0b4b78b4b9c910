/*
 * Starts the WPF application as a single instance, using a named mutex to detect a second copy. It
 * copies appSettings values into static fields of Common.Mtd, filling in defaults for blank
 * values. It then picks the first window from FunctionType, CommType, MachineType and MachineNum,
 * loads the language resource dictionary, clears logs and tests the database connection. The
 * settings must be read before the switch, because the switch only looks at the Common.Mtd fields.
 * Any exception raised along the way is shown in a message box, and the application then shuts
 * down.
 */
using System;
using System.Configuration;
using System.Windows;
using AutoScale.BLL;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Globalization;


namespace AutoScale
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 应用程序互斥变量。
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// Hooks App_Startup so it runs when the application raises Startup, before WPF opens the
        /// window named by StartupUri.
        /// </summary>
        public App()
        {
            this.Startup += new StartupEventHandler(App_Startup);
        }

        /// <summary>
        /// 程序启动时，判断是否为重复启动。
        /// </summary>
        /// <param name="sender">触发事件对象</param>
        /// <param name="e">事件参数</param>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                bool createNew;
                // The process asks for initial ownership of the mutex named "AutoScale", and
                // createNew reports false when that mutex already exists. Keeping the object in a
                // field keeps it reachable for as long as the app runs.
                mutex = new Mutex(true, "AutoScale", out createNew);
                if (!createNew)
                {
                    //app已经存在！
                    MessageBox.Show("程序已打开", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Environment.Exit ends the process at once with code 0, so the second copy
                    // never reaches the setting reads or opens a window.
                    Environment.Exit(0);
                }
                //读取配置参数
                Common.Mtd.BU_Code = string.IsNullOrWhiteSpace(app_config("BU_Code")) ? "A1" : app_config("BU_Code");  //BU码取配置文件
                Common.Mtd.MachineID = string.IsNullOrWhiteSpace(app_config("MachineID")) ? "1" : app_config("MachineID");
                // decimal.Parse and int.Parse use the thread's CurrentCulture, which this method
                // never changes. A non-numeric value throws FormatException into the catch.
                Common.Mtd.BucketLowGaugeValue =string.IsNullOrWhiteSpace(app_config("BucketLowGaugeValue")) ?0:decimal.Parse(app_config("BucketLowGaugeValue"));  //配方下称低限差值
                Common.Mtd.MachineType =string.IsNullOrWhiteSpace(app_config("MachineType")) ?20:int.Parse(app_config("MachineType"));  
                Common.Mtd.FunctionType = string.IsNullOrWhiteSpace(app_config("FunctionType")) ? 0 : int.Parse(app_config("FunctionType"));  
                Common.Mtd.Language = string.IsNullOrWhiteSpace(app_config("Language")) ? "cn" : app_config("Language");
                Common.Mtd.BarcodeCheckingType =string.IsNullOrWhiteSpace(app_config("BarcodeCheckingType")) ?"1":app_config("BarcodeCheckingType");
                // Only an exact "Y" turns a flag on, so "y", "Yes" or a blank value all give
                // false.
                Common.Mtd.MESExist = app_config("MESExist") == "Y";
                Common.Mtd.FormulaNeedVerify = app_config("FormulaNeedVerify") == "Y";
                Common.Mtd.AllowDeleteFormula = app_config("AllowDeleteFormula") == "Y";
                Common.Mtd.FoolProofing = app_config("FoolProofing") == "Y";
                Common.Mtd.CompletionBarcodeUpload = app_config("CompletionBarcodeUpload") == "Y";
                // CommType and OnLineManualScaleType have no default, so a blank value makes
                // int.Parse throw and startup stops in the catch.
                Common.Mtd.CommType =  int.Parse(app_config("CommType"));
                Common.Mtd.OnLineManualScaleType = int.Parse(app_config("OnLineManualScaleType"));
                // The || short-circuits on a missing key, so app_config is never called for it. A
                // missing or blank ImportPath gives D:\File, and any other value is trimmed.
                Common.Mtd.ImportPath = (System.Configuration.ConfigurationManager.AppSettings["ImportPath"] == null || string.IsNullOrWhiteSpace(app_config("ImportPath"))) ? @"D:\File" : app_config("ImportPath").Trim();

                Common.Mtd.IntegratedDbMode = (app_config("IntegratedDbMode") == "Y");



                //根据功能类型与机型选择启动界面
                Application app = Application.Current;
                // A FunctionType not listed here leaves StartupUri unset and is handled by the
                // null check after the switch.
                switch (Common.Mtd.FunctionType)
                {
                    case 0://机内秤
                        //开启串口（机内秤+线外）
                        if (Common.Mtd.CommType == 0)
                        {
                            //线外秤
                            if (Common.Mtd.OnLineManualScaleType == 0)
                            { 
                                // For example, FunctionType 0, CommType 0, OnLineManualScaleType 0
                                // and MachineType 24 open M2412.xaml, while every other
                                // MachineType opens FT0CT0MT0.xaml.
                                if (Common.Mtd.MachineType == 24)
                                { app.StartupUri = new Uri(@"M2412.xaml", UriKind.RelativeOrAbsolute); }
                                else
                                { app.StartupUri = new Uri("FT0CT0MT0.xaml", UriKind.RelativeOrAbsolute); }
                            }
                            else
                            {
                                // Any non-zero OnLineManualScaleType opens this window, whatever
                                // the MachineType.
                                app.StartupUri = new Uri(@"AotoManualScale.xaml", UriKind.RelativeOrAbsolute); 
                            }
                        }
                        else if (Common.Mtd.CommType == 1)
                        {
                            //启用TCP/IP秤接口：一拖一、一拖二界面
                            if (AutoScale.Business.Common.SystemClass.SysteSetting.MachineNum == 1)
                            {
                                // MachineNum comes from SysteSetting, not from appSettings. Any
                                // value other than 1 or 2 leaves StartupUri unset.
                                app.StartupUri = new Uri(@"AutoSingleMachine.xaml", UriKind.RelativeOrAbsolute);
                            }
                            else if (AutoScale.Business.Common.SystemClass.SysteSetting.MachineNum == 2)
                            {
                                app.StartupUri = new Uri(@"AutoDoubleMachine.xaml", UriKind.RelativeOrAbsolute);
                            }
                        }
                        break;
                    case 1://自动机
                        if (Common.Mtd.CommType == 0)
                        {
                            //开启串口（自动机）
                            switch (Common.Mtd.MachineType)
                            {
                                // Machine types 4, 6, 8, 9 and 10 share the M1010.xaml window; any
                                // other type exits without showing a message.
                                case 4:
                                case 6:
                                case 8:
                                case 9:
                                case 10:
                                    app.StartupUri = new Uri("M1010.xaml", UriKind.RelativeOrAbsolute);
                                    break;

                                default:
                                    Environment.Exit(0);
                                    return;
                            }
                        }
                        else if (Common.Mtd.CommType == 1)
                        {
                            //启用TCP/IP秤接口：一拖一、一拖二界面
                            if (AutoScale.Business.Common.SystemClass.SysteSetting.MachineNum==1)
                            {
                                app.StartupUri = new Uri(@"AutoSingleMachine.xaml", UriKind.RelativeOrAbsolute);
                            }
                            else if(AutoScale.Business.Common.SystemClass.SysteSetting.MachineNum == 2)
                            {
                                app.StartupUri = new Uri(@"AutoDoubleMachine.xaml", UriKind.RelativeOrAbsolute);
                            }
                        }
                        break;
                    // Function type 2 accepts only MachineType 8. FunctionType 3 also maps
                    // MachineType 8 to ManualScaleSWS.xaml.
                    case 2://手工秤001-004
                        switch (Common.Mtd.MachineType)
                        {
                            case 8:
                                app.StartupUri = new Uri("ManualScaleSWS.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            default:
                                Environment.Exit(0);
                                return;
                        }
                        break;
                    case 3://手工秤005-007
                        switch (Common.Mtd.MachineType)
                        {
                            // For example, FunctionType 3 with MachineType 99 opens
                            // ManualScalePC01.xaml, and MachineType 100 opens
                            // ManualScalePowder.xaml.
                            case 0:
                                app.StartupUri = new Uri("ManualScaleEPLA.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            case 8:
                                app.StartupUri = new Uri("ManualScaleSWS.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            case 99:
                                app.StartupUri = new Uri("ManualScalePC01.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            case 100:
                                app.StartupUri = new Uri("ManualScalePowder.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            default:
                                Environment.Exit(0);
                                return;
                        }
                        break;
                    case 9://模拟
                        switch (Common.Mtd.MachineType)
                        {
                            // Function type 9 maps MachineType 999 to ManualScaleSWS_test.xaml, 42
                            // to M0402_test.xaml and 8 to M0804.xaml.
                            case 999:
                                app.StartupUri = new Uri("ManualScaleSWS_test.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            case 42:
                                app.StartupUri = new Uri("M0402_test.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            case 8:
                                app.StartupUri = new Uri("M0804.xaml", UriKind.RelativeOrAbsolute);
                                break;
                            default:
                                Environment.Exit(0);
                                return;
                        }
                        break;
                }
                // Like an unlisted MachineType, a FunctionType, CommType or MachineNum with no screen
                // above exits with code 0, so no windowless copy keeps holding the mutex.
                if (app.StartupUri == null)
                {
                    Environment.Exit(0);
                    return;
                }
                //语言:tw(台湾繁体)；cn(中国简体)；en(英语)；vn(越南)
                if (!string.IsNullOrEmpty(Common.Mtd.Language))
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(Common.Mtd.Language);

                // With Language "cn" the path becomes Resources/Resources.cn.xaml. It is merged
                // after any existing dictionaries, so its keys take precedence over same-named
                // keys in those earlier dictionaries.
                string newMenuFileName = string.Format(@"Resources/Resources.{0}.xaml", Common.Mtd.Language);
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(newMenuFileName, UriKind.RelativeOrAbsolute) });

                //调用清除日志方法
                var common = new Common.Mtd();
                // Logs are cleared after the window is chosen but before it opens, because WPF
                // navigates to StartupUri only after the Startup handlers finish.
                common.ClearLogs();

                //测试数据库连接
                new B_MainForm().TestDBConn();
            }
            catch (Exception ex)
            {
                // Every failure above, such as a missing key, a bad number, a culture or resource
                // error, or a failed connection test, ends here. Exits through Environment.Exit
                // skip this handler.
                MessageBox.Show(ex.Message);
                Application.Current.Shutdown();
            };
        }

        /// <summary>
        /// 获取配置对象
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string app_config(string item)
        {
            // AppSettings returns null for an unknown key, and calling ToString on null throws
            // NullReferenceException. Every read through this method therefore needs the key to
            // exist, including the Y/N flags.
            return System.Configuration.ConfigurationManager.AppSettings[item].ToString();
        }
    }
}
