/*
 * Opens frm_SystemConfig against a PlcServer listening on the first device's port, with known
 * io_config rows. It checks that register values are shown and saved scaled by ten, and that texts
 * follow the language setting. It also checks that manual-scale settings are validated and kept in
 * both Settings and XML, and that a refused connection and an error-code reply are reported. xUnit
 * builds a new instance for each test, so each test starts its own server and rows, and Dispose
 * removes them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AutoScale.Business.Common.SystemClass;
using AutoScale.Forms;
using Common;
using DeviceService;
using FatekPlc;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// frm_SystemConfig against the PLC stand-in, on the port that XML/Device.xml gives, with rows
    /// of its own in the IO table.
    /// </summary>
    public class SystemConfigTests : IDisposable
    {
        /// <summary>
        /// The port is taken from Device.xml so that the dialog, which reads the same device list,
        /// connects to this server.
        /// </summary>
        readonly int port = int.Parse(LoadDeviceXml.listDeviceServices[0].Port);
        readonly PlcServer plc = new PlcServer();

        public SystemConfigTests()
        {
            Dialogs.Messages(); // starts closing message boxes before the first one opens
            Mtd.Language = "cn";
            Mtd.FunctionType = 0;
            Mtd.MachineType = 20;
            Mtd.OnLineManualScaleType = 0;
            plc.Start(port);
            // Machine 1 gets two INCH_ON_T points, one of them a 7-character DR address, and one
            // point each in INCH_OFF_T, S_OV_T and OTHER. The four grids checked below correspond
            // to these groups.
            Db.Execute("AWS_V5", "DELETE FROM io_config; INSERT INTO io_config (machine_id, io_group, io_name, io_address, io_value) VALUES " +
                "('1','INCH_ON_T','on1','D00100',0), ('1','INCH_ON_T','on2','DR00102',0), ('1','INCH_OFF_T','off','D00200',0), " +
                "('1','S_OV_T','sot','D00300',0), ('1','OTHER','filter','D02725',0)");
        }

        public void Dispose()
        {
            plc.Stop();
            Db.Execute("AWS_V5", "DELETE FROM io_config");
        }

        static DataTable Bound(Form form, string grid)
        {
            // The cast returns null while the grid has no DataSource, and Open polls for exactly
            // that.
            return (DataTable)Dialogs.Find<DataGridView>(form, grid).DataSource;
        }

        /// <summary>Opens the dialog and pumps until the PLC's values fill all four groups.</summary>
        static frm_SystemConfig Open()
        {
            frm_SystemConfig form = new frm_SystemConfig();
            form.Show();
            Dialogs.PumpUntil(() => new[] { "dgvInchOn", "dgvInchOff", "dgvSOT", "dgvOther" }.All(g => Bound(form, g) != null));
            return form;
        }

        [Fact]
        public void OpeningFillsEachGroupFromThePlcInTenths()
        {
            plc.Registers["D00100"] = 125;
            plc.Registers["DR00102"] = 100000;
            plc.Registers["D00200"] = 30;
            plc.Registers["D00300"] = 7;
            // These are raw register values; the dialog shows each one divided by ten.
            plc.Registers["D02725"] = 150;
            using (frm_SystemConfig form = Open())
            {
                // 125 becomes 12.5, and the 8-digit DR00102 value 100000 becomes 10000, so scaling
                // applies to both widths.
                Assert.Equal(new[] { 12.5m, 10000m }, Bound(form, "dgvInchOn").Rows.Cast<DataRow>().Select(r => (decimal)r["IOValue"]));
                Assert.Equal(3m, Bound(form, "dgvInchOff").Rows[0]["IOValue"]);
                Assert.Equal(0.7m, Bound(form, "dgvSOT").Rows[0]["IOValue"]);
                Assert.Equal(1.5m, Bound(form, "dgvOther").Rows[0]["IOValue"]);
                Assert.Empty(Dialogs.Messages());
            }
        }

        [Fact]
        public void SaveWritesTheGroupToThePlcInTenths()
        {
            using (frm_SystemConfig form = Open())
            {
                DataTable inchOn = Bound(form, "dgvInchOn");
                // Values entered in the grid are multiplied by ten on save: 2.5 is written as 25,
                // and 70000 as 700000.
                inchOn.Rows[0]["IOValue"] = 2.5m;
                inchOn.Rows[1]["IOValue"] = 70000m;
                ConcurrentQueue<int> readBackThreads = new ConcurrentQueue<int>();
                // The handler is attached after the edits, so it counts only the changes made by
                // the read-back that follows the save.
                inchOn.ColumnChanged += (s, e) => readBackThreads.Enqueue(Thread.CurrentThread.ManagedThreadId);
                Save(form, "InchOn");

                Assert.Equal("执行成功", Dialogs.NextMessage());
                Assert.Equal(25, plc.Registers["D00100"]);
                Assert.Equal(700000, plc.Registers["DR00102"]);
                // The read-back changes the bound rows on the dialog's own thread.
                Dialogs.PumpUntil(() => readBackThreads.Count == 2);
                Assert.All(readBackThreads, id => Assert.Equal(Thread.CurrentThread.ManagedThreadId, id));
            }
        }

        [Fact]
        public void InEnglishTheTabsAndMessagesAreEnglish()
        {
            Mtd.Language = "en";
            using (frm_SystemConfig form = Open())
            {
                Assert.Equal("Vibrator on time", Dialogs.Find<TabPage>(form, "tabPage1").Text);
                Assert.Equal("Executed successfully", Dialogs.Field<DataTable>(form, "dtLang").Select("ControlName='W0140'").Single()["ControlText"]);
            }
        }

        [Fact]
        public void ManualScaleSaveKeepsTheNumbersAndTheTickInSettingsAndXml()
        {
            string xml = CopyManualScaleXml();
            // The manual-scale tests set type 2 before opening the dialog, and then work with its
            // manual-scale fields.
            Mtd.OnLineManualScaleType = 2;
            using (frm_SystemConfig form = Open())
            {
                Dialogs.Find<TextBox>(form, "tbZeroUpperlimit").Text = "1.5";
                Dialogs.Find<TextBox>(form, "tbZeroLowerlimit").Text = "-0.5";
                Dialogs.Find<TextBox>(form, "tbZeroStableTimes").Text = "2";
                Dialogs.Find<TextBox>(form, "tbWeightStableTimes").Text = "3";
                Dialogs.Find<CheckBox>(form, "ManualTareCheckBox").Checked = true;
                Save(form, "ManualScale");
                Assert.Empty(Dialogs.Messages());
            }
            Properties.Settings settings = Properties.Settings.Default;
            // Settings must hold typed values: decimals for the four numbers and a bool for the
            // tick.
            Assert.Equal(new object[] { 1.5m, -0.5m, 2m, 3m, true },
                new object[] { settings.ZeroUpperlimit, settings.ZeroLowerlimit, settings.ZeroStableTimes, settings.WeightStableTimes, settings.IsManualTare });
            DataSet saved = new DataSet();
            saved.ReadXml(xml);
            // The XML holds the same values as text, one row per ParamName in the
            // ManualScaleSetting table, with the tick written as "True".
            Assert.Equal(new[] { "1.5", "-0.5", "2", "3", "True" }, new[] { "ZeroUpperlimit", "ZeroLowerlimit", "ZeroStableTimes", "WeightStableTimes", "ManualTare" }
                .Select(name => saved.Tables["ManualScaleSetting"].Select("ParamName='" + name + "'").Single()["ParamValue"]));
            // Reopening the dialog must load the saved values back into the text boxes.
            using (frm_SystemConfig form = Open())
            {
                Assert.Equal("-0.5", Dialogs.Find<TextBox>(form, "tbZeroLowerlimit").Text);
            }
            File.Delete(xml);
        }

        [Fact]
        public void ManualScaleSaveStopsAtAFieldThatIsNotANumber()
        {
            string xml = CopyManualScaleXml();
            string before = File.ReadAllText(xml);
            Mtd.OnLineManualScaleType = 2;
            using (frm_SystemConfig form = Open())
            {
                // A valid value in one field must not be saved either when another field is not a
                // number.
                Dialogs.Find<TextBox>(form, "tbZeroLowerlimit").Text = "-7";
                Dialogs.Find<TextBox>(form, "tbZeroStableTimes").Text = "abc";
                Save(form, "ManualScale");
                Assert.Equal("零点稳定时间必须为数字格式！", Dialogs.NextMessage());
            }
            Assert.NotEqual(-7m, Properties.Settings.Default.ZeroLowerlimit);
            Assert.Equal(before, File.ReadAllText(xml));
            File.Delete(xml);
        }

        /// <summary>
        /// The dialog keeps ManualScale.xml under Application.StartupPath, which under dotnet test
        /// is the SDK's test host folder: the program's copy is put there for the test.
        /// </summary>
        static string CopyManualScaleXml()
        {
            string xml = Application.StartupPath + "/XML/ManualScale.xml";
            Directory.CreateDirectory(Path.GetDirectoryName(xml));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML", "ManualScale.xml"), xml, true);
            return xml;
        }

        static void Save(Form form, string group)
        {
            // Save mimics the grids' context menu: the Tag names the group, and then the save item
            // is clicked.
            ContextMenuStrip menu = Dialogs.Field<ContextMenuStrip>(form, "cms1");
            menu.Tag = group;
            menu.Items["tsmiSave"].PerformClick();
        }

        [Fact]
        public void AnUnreachablePlcIsReportedWhenTheDialogOpens()
        {
            // With the server stopped, the connection is refused on the dialog's thread. The
            // socket error text reaches a message box, and no grid gets bound.
            plc.Stop();
            using (frm_SystemConfig form = new frm_SystemConfig())
            {
                form.Show();
                Assert.Contains("refused", Dialogs.NextMessage());
                Assert.Null(Bound(form, "dgvInchOn"));
            }
        }

        [Fact]
        public void AReplyWithAnErrorCodeIsNotSuccess()
        {
            string code = null;
            FatekProtocol fp = new FatekProtocol();
            fp.WriteMixedDataComplete += (s, values) => code = values.Values.Single();
            // 0x40 is not one of the defined command codes. The reply must carry a non-zero error
            // code, and the register must stay unwritten.
            fp.WriteMixedData(LoadDeviceXml.listDeviceServices[0].IP, port, "01", (CommandCode)0x40, new[,] { { "D00100", "0001" } });
            // The event fires on Send's background thread, so the test pumps messages until code
            // is set.
            Dialogs.PumpUntil(() => code != null);
            Assert.NotEqual("0", code);
            Assert.False(plc.Registers.ContainsKey("D00100"));
        }
    }
}
