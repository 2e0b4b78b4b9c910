/*
 * Reads four groups of PLC parameters through FatekProtocol and shows them in editable grids, one
 * grid per tab. It also edits the online manual-scale settings on the fifth tab. Load picks the
 * device entry from the Mtd flags and fills the four DataTables through bindDgv. It then starts
 * one read per group, and each read's completion handler scales the values into its table through
 * bindPLCValues. Right-clicking a grid stores that group's name in cms1.Tag. Choosing Save copies
 * it into IOGroup, writes the edited values back, and on success re-reads only that group.
 * Manual-scale values go to application settings and ManualScale.xml, whose per-language rows also
 * supply label and message texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DeviceService;
using Common;
using AutoScale.Business.Common.SystemClass;
using System.IO;

namespace AutoScale.Forms
{
    public class frm_SystemConfig : AutoScale.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Filled from ManualScale.xml in the constructor. Its ManualScaleSetting table holds one
        /// row per ParamName, with a text column per language and a ParamValue column. It stays
        /// empty when the file is missing, and every reader then falls back to built-in texts.
        /// </summary>
        DataSet dSet = new DataSet();
        /// <summary>
        /// One table per parameter group, each holding the IOAddress, IOName and IOValue columns
        /// that the grids and the PLC reads and writes use. They are replaced by bindDgv and keep
        /// their own row objects while values are refreshed.
        /// </summary>
        DataTable dtInchOn = new DataTable();
        DataTable dtInchOff = new DataTable();
        DataTable dtSOT = new DataTable();
        DataTable dtOther = new DataTable();
        DataTable dtManualScale = new DataTable();
        /// <summary>
        /// Used only for the re-read that follows a successful save. Its completion goes to
        /// fpLoad_ReadMixedDataComplete, which decides by IOGroup which table to refresh.
        /// </summary>
        DeviceService.FatekProtocol fpLoad;
        DeviceService.FatekProtocol fpWrite;//IO写入
        DeviceService.FatekProtocol fpMSLoad;
        DeviceService.FatekProtocol fpMSWrite;
        /// <summary>
        /// Used by btnGetEmptyBucketWt_Click for a single flag write.
        /// </summary>
        DeviceService.FatekProtocol fp;//IO
        /// <summary>
        /// Starts out as the MMicroScale01 entry and is replaced in the Load handler. If no entry
        /// matches it is null, and every PLC call then throws inside a try block and ends in a
        /// message box.
        /// </summary>
        AutoScale.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "MMicroScale01").FirstOrDefault();
        /// <summary>
        /// Holds the group whose values are in flight: "ALL" during Load, then the name saved last.
        /// bindDgv, fpLoad_ReadMixedDataComplete and fpWrite_WriteMixedDataComplete all read it, so
        /// it must be set before they run.
        /// </summary>
        string IOGroup = string.Empty;
        /// <summary>
        /// Each group gets its own protocol object and completion handler, so the four reads
        /// started at Load can finish in any order and each fills only its own table.
        /// </summary>
        DeviceService.FatekProtocol fpLoad_InchOn = null;
        DeviceService.FatekProtocol fpLoad_InchOff = null;
        DeviceService.FatekProtocol fpLoad_SOT = null;
        DeviceService.FatekProtocol fpLoad_Other = null;
        public frm_SystemConfig()
        {
            InitializeComponent();

            // Read here, before Load, so msLoadValue and SaveManualParam can already look up rows.
            // The path is relative to the executable's folder.
            if (File.Exists(Application.StartupPath + "/XML/ManualScale.xml"))
            {
                dSet.ReadXml(Application.StartupPath + "/XML/ManualScale.xml");
            }
        }
        #region 界面初始化
        private void frm_SystemConfig_Load(object sender, EventArgs e)
        {
            try
            {
                // Tab index 4 is tabPage5, the fifth page added in InitializeComponent. It is
                // shown only when OnLineManualScaleType is 2 or more, the same condition that
                // guards msLoadValue below.
                if (Common.Mtd.OnLineManualScaleType < 2)
                {
                    tabControl1.TabPages.RemoveAt(4);
                }

                // FunctionType 1 selects SMicroScale01. FunctionType 0 with MachineType 24 selects
                // MMicroScale2412, and every other combination selects MMicroScale01. For example,
                // FunctionType 0 with MachineType 12 gets MMicroScale01.
                if (Mtd.FunctionType == 1)
                {
                    ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "SMicroScale01").FirstOrDefault();
                }
                else if (Mtd.FunctionType == 0 && Mtd.MachineType == 24)
                {
                    ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "MMicroScale2412").FirstOrDefault();
                }
                else
                {
                    ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "MMicroScale01").FirstOrDefault();
                }

                SetLanguage();

                List<string> ltIO = new List<string>();
                // "ALL" makes bindDgv load all four tables, and the address lists below are built
                // from them. bindDgv must therefore run before any read is started.
                IOGroup = "ALL";
                bindDgv();
                foreach (DataRow dr in dtInchOn.Rows)
                {
                    ltIO.Add(dr["IOAddress"].ToString());
                }
                // The reads are started one after another. If one throws, for example on a
                // non-numeric port, the rest are never started and the catch below shows the
                // message.
                LoadPLCValue_InchOn(ltIO);

                ltIO = new List<string>();
                foreach (DataRow dr in dtInchOff.Rows)
                {
                    ltIO.Add(dr["IOAddress"].ToString());
                }
                LoadPLCValue_InchOff(ltIO);

                ltIO = new List<string>();
                foreach (DataRow dr in dtSOT.Rows)
                {
                    ltIO.Add(dr["IOAddress"].ToString());
                }
                LoadPLCValue_SOT(ltIO);

                ltIO = new List<string>();
                foreach (DataRow dr in dtOther.Rows)
                {
                    ltIO.Add(dr["IOAddress"].ToString());
                }
                LoadPLCValue_Other(ltIO);
                if (Common.Mtd.OnLineManualScaleType >= 2)
                    msLoadValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Reloads from the business layer only the table or tables named by IOGroup, each by the
        /// fixed first argument "1" and a group code. Any other IOGroup value changes nothing. On
        /// error the message is shown and the tables keep their old content.
        /// </summary>
        private void bindDgv()
        {
            try
            {
                AutoScale.BLL.Forms.B_SystemConfig bll = new AutoScale.BLL.Forms.B_SystemConfig();
                switch (IOGroup)
                {
                    case "InchOn":
                        dtInchOn = bll.GetIO_Config("1", "INCH_ON_T");
                        break;
                    case "InchOff":
                        dtInchOff = bll.GetIO_Config("1", "INCH_OFF_T");
                        break;
                    case "SOT":
                        dtSOT = bll.GetIO_Config("1", "S_OV_T");
                        break;
                    case "Other":
                        dtOther = bll.GetIO_Config("1", "OTHER");
                        break;
                    case "ALL":
                        dtInchOn = bll.GetIO_Config("1", "INCH_ON_T");
                        dtInchOff = bll.GetIO_Config("1", "INCH_OFF_T");
                        dtSOT = bll.GetIO_Config("1", "S_OV_T");
                        dtOther = bll.GetIO_Config("1", "OTHER");
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region 获取IO值
        /// <summary>
        /// Used after a save to re-read one group. A new FatekProtocol is created on each call,
        /// with fpLoad_ReadMixedDataComplete attached before the request is sent. int.Parse on
        /// ds.Port throws FormatException when the port text is not a whole number, and the bare
        /// throw passes it on unchanged to the caller.
        /// </summary>
        private void LoadPLCValue(List<string> ltIO)
        {
            try
            {
                fpLoad = new FatekProtocol();
                fpLoad.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoad_ReadMixedDataComplete);
                fpLoad.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, ltIO.ToArray());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// When IOGroup is "ALL" the same result is applied to all four tables. Any row whose
        /// address is missing from that result is then set to 0.
        /// </summary>
        private void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (IOGroup != "ALL")
                {
                    bindPLCValues(pointValue, IOGroup/*IO所在的分组*/);
                }
                else
                {
                    bindPLCValues(pointValue, "InchOn");
                    bindPLCValues(pointValue, "InchOff");
                    bindPLCValues(pointValue, "SOT");
                    bindPLCValues(pointValue, "Other");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 为各分组表格赋值
        /// </summary>
        /// <param name="IOValues">IO对应的值的集合，IO地址-值</param>
        /// <param name="strGroup">分组名称</param>
        private void bindPLCValues(Dictionary<string, string> IOValues, string strGroup)
        {
            // Rows whose address is in IOValues get the converted value divided by 10. Rows with
            // no entry are set to 0, so a short or empty reply zeroes rows instead of leaving old
            // values. Any strGroup not listed below changes nothing.
            try
            {
                // The rows may be bound to a grid already (after a save), so they change on the
                // UI thread only.
                if (InvokeRequired)
                {
                    Invoke(new Action(() => bindPLCValues(IOValues, strGroup)));
                    return;
                }
                switch (strGroup)
                {
                    case "InchOn":
                        foreach (DataRow dr in dtInchOn.Rows)
                        {
                            if (IOValues.Keys.Contains(dr["IOAddress"].ToString()))
                            {
                                // Worked example: if Convert16To10 returns 125, the decimal
                                // division gives 12.5 in the cell. A return of 7 gives 0.7.
                                dr["IOValue"] = (decimal)new Common.Function().Convert16To10(IOValues[dr["IOAddress"].ToString()]) / 10;
                            }
                            else
                            {
                                dr["IOValue"] = 0;
                            }
                        }
                        // AutoGenerateColumns is turned off so that only the designer columns
                        // appear, bound through their DataPropertyName: id, which is hidden, then
                        // IOName and IOValue.
                        dgvInchOn.Invoke(new Action(() => 
                        {
                            dgvInchOn.AutoGenerateColumns = false;
                            dgvInchOn.DataSource = dtInchOn;
                        }));
                        break;
                    case "InchOff":
                        foreach (DataRow dr in dtInchOff.Rows)
                        {
                            if (IOValues.Keys.Contains(dr["IOAddress"].ToString()))
                            {
                                dr["IOValue"] = (decimal)new Common.Function().Convert16To10(IOValues[dr["IOAddress"].ToString()]) / 10;
                            }
                            else
                            {
                                dr["IOValue"] = 0;
                            }
                        }
                        dgvInchOff.Invoke(new Action(() => 
                        {
                            dgvInchOff.AutoGenerateColumns = false;
                            dgvInchOff.DataSource = dtInchOff;
                        }));
                        break;
                    case "SOT":
                        foreach (DataRow dr in dtSOT.Rows)
                        {
                            if (IOValues.Keys.Contains(dr["IOAddress"].ToString()))
                            {
                                dr["IOValue"] = (decimal)new Common.Function().Convert16To10(IOValues[dr["IOAddress"].ToString()]) / 10;
                            }
                            else
                            {
                                dr["IOValue"] = 0;
                            }
                        }
                        dgvSOT.Invoke(new Action(() => 
                        {
                            dgvSOT.AutoGenerateColumns = false;
                            dgvSOT.DataSource = dtSOT;
                        }));
                        break;
                    case "Other":
                        foreach (DataRow dr in dtOther.Rows)
                        {
                            if (IOValues.Keys.Contains(dr["IOAddress"].ToString()))
                            {
                                dr["IOValue"] = (decimal)new Common.Function().Convert16To10(IOValues[dr["IOAddress"].ToString()]) / 10;
                                // For this one address the value is divided by 10 a second time,
                                // so a raw 125 is shown as 1.25. WriteIOValue multiplies by 10
                                // twice to match.
                                if (dr["IOAddress"].ToString() == "D02725") //滤波条数为小数显示
                                    dr["IOValue"] = decimal.Parse(dr["IOValue"].ToString()) / 10;
                            }
                            else
                            {
                                // Missing addresses read as 0 here too. A save right after a
                                // failed read will therefore write 0 for those rows.
                                dr["IOValue"] = 0;
                            }
                        }
                        dgvOther.Invoke(new Action(() => 
                        {
                            dgvOther.AutoGenerateColumns = false;
                            dgvOther.DataSource = dtOther;
                        }));
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// One of four identical starters, one per group. Each keeps its own protocol field and
        /// handler, and like LoadPLCValue it passes exceptions up to the Load handler.
        /// </summary>
        private void LoadPLCValue_InchOn(List<string> ltIO)
        {
            try
            {
                fpLoad_InchOn = new FatekProtocol();
                fpLoad_InchOn.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoadInchOn_ReadMixedDataComplete);
                fpLoad_InchOn.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, ltIO.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as LoadPLCValue_InchOn, for the InchOff table and its handler.
        /// </summary>
        private void LoadPLCValue_InchOff(List<string> ltIO)
        {
            try
            {
                fpLoad_InchOff = new FatekProtocol();
                fpLoad_InchOff.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoadInchOff_ReadMixedDataComplete);
                fpLoad_InchOff.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, ltIO.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as LoadPLCValue_InchOn, for the SOT table and its handler.
        /// </summary>
        private void LoadPLCValue_SOT(List<string> ltIO)
        {
            try
            {
                fpLoad_SOT = new FatekProtocol();
                fpLoad_SOT.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoadSOT_ReadMixedDataComplete);
                fpLoad_SOT.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, ltIO.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as LoadPLCValue_InchOn, for the Other table, whose D02725 row gets the extra
        /// scaling in bindPLCValues.
        /// </summary>
        private void LoadPLCValue_Other(List<string> ltIO)
        {
            try
            {
                fpLoad_Other = new FatekProtocol();
                fpLoad_Other.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoadOther_ReadMixedDataComplete);
                fpLoad_Other.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, ltIO.ToArray());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Each per-group handler passes a fixed group name, so IOGroup plays no part in the reads
        /// started at Load.
        /// </summary>
        private void fpLoadInchOn_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                bindPLCValues(pointValue, "InchOn");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpLoadInchOff_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                bindPLCValues(pointValue, "InchOff");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpLoadSOT_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                bindPLCValues(pointValue, "SOT");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpLoadOther_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                bindPLCValues(pointValue, "Other");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Label texts come from ManualScaleSetting rows by ParamName, in the column named by
        /// Mtd.Language. A missing row keeps the built-in text. If that language column does not
        /// exist, the indexer throws and the catch shows the message before the text boxes are
        /// filled.
        /// </summary>
        private void msLoadValue()
        {
            try
            {
                if (dSet.Tables.Count > 0 && dSet.Tables.Contains("ManualScaleSetting") && dSet.Tables["ManualScaleSetting"].Rows.Count > 0)
                {
                    DataRow[] dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='ZeroUpperlimit'");
                    lbZeroUpper.Text = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : "零点上限(kg):";
                    dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='ZeroLowerlimit'");
                    lbZeroLower.Text = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : "零点下限(kg):";
                    dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='ZeroStableTimes'");
                    lbZeroStableTimes.Text = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : "零点稳定时间(s):";
                    dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='WeightStableTimes'");
                    lbWeightStableTimes.Text = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : "称重稳定时间(s):";
                    dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='ManualTare'");
                    ManualTareCheckBox.Text = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : "手工去皮";
                }

                // The numbers shown come from application settings, not from the ParamValue column
                // of the XML, so the two stores can differ until the next save.
                tbZeroUpperlimit.Text = Properties.Settings.Default.ZeroUpperlimit.ToString();
                tbZeroLowerlimit.Text = Properties.Settings.Default.ZeroLowerlimit.ToString();
                tbZeroStableTimes.Text = Properties.Settings.Default.ZeroStableTimes.ToString();
                tbWeightStableTimes.Text = Properties.Settings.Default.WeightStableTimes.ToString();
                ManualTareCheckBox.Checked = Properties.Settings.Default.IsManualTare;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 保存
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits a cell still being edited into its DataTable, so the value just
                // typed is the one that gets written.
                this.Validate();
                // If the menu is opened without one of the MouseDown handlers, Tag is null.
                // ToString then throws and the catch shows the message.
                IOGroup = cms1.Tag.ToString();//右击菜单的Tag为“InchOn”等分组的名称
                switch (cms1.Tag.ToString())
                {
                    case "InchOn":
                        WriteIOValue(dtInchOn);
                        break;
                    case "InchOff":
                        WriteIOValue(dtInchOff);
                        break;
                    case "SOT":
                        WriteIOValue(dtSOT);
                        break;
                    case "Other":
                        WriteIOValue(dtOther);
                        break;
                    // The manual-scale tab has no PLC write here. Its values go to settings and
                    // XML only.
                    case "ManualScale":
                        SaveManualParam();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The four fields are checked in screen order, and the first invalid one stops the save
        /// with nothing stored. Its message comes from rows A242 to A245 in the current language,
        /// with the Chinese text as fallback. TryParse uses the current culture, so "1,5" may parse
        /// differently by locale.
        /// </summary>
        private void SaveManualParam()
        {
            try
            {
                decimal ZeroUpperlimit = 0;
                decimal ZeroLowerlimit = 0;
                decimal ZeroStableTimes = 0;
                decimal WeightStableTimes = 0;
                string strAlert = string.Empty;
                if (string.IsNullOrWhiteSpace(tbZeroUpperlimit.Text) || !decimal.TryParse(tbZeroUpperlimit.Text, out ZeroUpperlimit))
                {
                    strAlert = "零点上限必须为数字格式！";
                    if (dSet.Tables.Count > 0 && dSet.Tables.Contains("ManualScaleSetting") && dSet.Tables["ManualScaleSetting"].Rows.Count > 0)
                    {
                        DataRow[] dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='A242'");
                        strAlert = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : strAlert;
                    }
                    MessageBox.Show(strAlert);
                    tbZeroUpperlimit.SelectAll();
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbZeroLowerlimit.Text) || !decimal.TryParse(tbZeroLowerlimit.Text, out ZeroLowerlimit))
                {
                    strAlert = "零点下限必须为数字格式！";
                    if (dSet.Tables.Count > 0 && dSet.Tables.Contains("ManualScaleSetting") && dSet.Tables["ManualScaleSetting"].Rows.Count > 0)
                    {
                        DataRow[] dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='A243'");
                        strAlert = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : strAlert;
                    }
                    MessageBox.Show(strAlert);
                    tbZeroLowerlimit.SelectAll();
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbZeroStableTimes.Text) || !decimal.TryParse(tbZeroStableTimes.Text, out ZeroStableTimes))
                {
                    strAlert = "零点稳定时间必须为数字格式！";
                    if (dSet.Tables.Count > 0 && dSet.Tables.Contains("ManualScaleSetting") && dSet.Tables["ManualScaleSetting"].Rows.Count > 0)
                    {
                        DataRow[] dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='A244'");
                        strAlert = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : strAlert;
                    }
                    MessageBox.Show(strAlert);
                    tbZeroStableTimes.SelectAll();
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbWeightStableTimes.Text) || !decimal.TryParse(tbWeightStableTimes.Text, out WeightStableTimes))
                {
                    strAlert = "称重稳定时间必须为数字格式！";
                    if (dSet.Tables.Count > 0 && dSet.Tables.Contains("ManualScaleSetting") && dSet.Tables["ManualScaleSetting"].Rows.Count > 0)
                    {
                        DataRow[] dr = dSet.Tables["ManualScaleSetting"].Select("ParamName='A245'");
                        strAlert = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : strAlert;
                    }
                    MessageBox.Show(strAlert);
                    tbWeightStableTimes.SelectAll();
                    return;
                }

                // Settings are saved before the XML is written. If WriteXml then fails, the two
                // stores disagree until the next save.
                Properties.Settings.Default.ZeroLowerlimit = ZeroLowerlimit;
                Properties.Settings.Default.ZeroUpperlimit = ZeroUpperlimit;
                Properties.Settings.Default.ZeroStableTimes = ZeroStableTimes;
                Properties.Settings.Default.WeightStableTimes = WeightStableTimes;
                Properties.Settings.Default.IsManualTare = ManualTareCheckBox.Checked;
                Properties.Settings.Default.Save();

                // Only rows whose ParamName matches are updated. Other rows, including label
                // texts, are written back unchanged. Without ManualScale.xml there are no rows.
                if (dSet.Tables.Contains("ManualScaleSetting"))
                foreach (DataRow dr in dSet.Tables["ManualScaleSetting"].Rows)
                {
                    if (dr["ParamName"].ToString() == "ZeroUpperlimit")
                        dr["ParamValue"] = ZeroUpperlimit;
                    else if (dr["ParamName"].ToString() == "ZeroLowerlimit")
                        dr["ParamValue"] = ZeroLowerlimit;
                    else if (dr["ParamName"].ToString() == "ZeroStableTimes")
                        dr["ParamValue"] = ZeroStableTimes;
                    else if (dr["ParamName"].ToString() == "WeightStableTimes")
                        dr["ParamValue"] = WeightStableTimes;
                    else if (dr["ParamName"].ToString() == "ManualTare")
                        dr["ParamValue"] = ManualTareCheckBox.Checked;
                }

                // Overwrites the whole file with every table in dSet. If the XML folder does not
                // exist, WriteXml throws and the catch shows the message, although the settings
                // are already saved.
                dSet.WriteXml(Application.StartupPath + "/XML/ManualScale.xml");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the whole address-and-value array before sending anything. A parse or overflow
        /// error in any row therefore aborts the write with no partial update. A table with zero
        /// rows still sends an empty array.
        /// </summary>
        private void WriteIOValue(DataTable dt)
        {
            try
            {
                string[,] strIO = new string[dt.Rows.Count, 2];
                int len = 4;//字符串长度
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strIO[i, 0] = dt.Rows[i]["IOAddress"].ToString();
                    // A seven-character address gets an 8-character value, and any other length
                    // gets 4. So a 6-character address such as D02725 is sent with 4 characters.
                    len = strIO[i, 0].Length == 7 ? 8 : 4;//TR型PLC的IO地址长度为8，通用型PLC的IO地址长度为4
                    // Both null and DBNull, whose ToString is empty, become "0". A non-numeric
                    // text makes decimal.Parse below throw FormatException.
                    string strVal = !((dt.Rows[i]["IOValue"] != null) && !string.IsNullOrEmpty(dt.Rows[i]["IOValue"].ToString())) ? "0" : dt.Rows[i]["IOValue"].ToString();
                    // Reverses the extra division in bindPLCValues: 1.25 becomes 12.5 here, and
                    // 125 after the general factor below.
                    if (dt.Rows[i]["IOAddress"].ToString() == "D02725") //滤波条数为小数传输
                        strVal = (decimal.Parse(strVal) * 10).ToString();
                    // The cast to int truncates toward zero: 12.57 becomes 125.7, then 125, so
                    // digits past one decimal place are lost. Values beyond the int range throw
                    // OverflowException.
                    strIO[i, 1] = new Function().Convert10To16((int)(decimal.Parse(strVal) * 10), len);
                }
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWrite_WriteMixedDataComplete);
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, strIO);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Success is taken to be "0" in the first entry of the reply. An empty reply makes
                // First throw, and that ends in the catch message.
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    // Rebuilds the address list of the saved group from IOGroup and reads it
                    // again, so the grid shows what the PLC now holds. The re-read's completion
                    // also binds by IOGroup, so it refreshes only this group.
                    List<string> ltIO = new List<string>();
                    switch (IOGroup)
                    {
                        case "InchOn":
                            foreach (DataRow dr in dtInchOn.Rows)
                            {
                                ltIO.Add(dr["IOAddress"].ToString());
                            }
                            break;
                        case "InchOff":
                            foreach (DataRow dr in dtInchOff.Rows)
                            {
                                ltIO.Add(dr["IOAddress"].ToString());
                            }
                            break;
                        case "SOT":
                            foreach (DataRow dr in dtSOT.Rows)
                            {
                                ltIO.Add(dr["IOAddress"].ToString());
                            }
                            break;
                        case "Other":
                            foreach (DataRow dr in dtOther.Rows)
                            {
                                ltIO.Add(dr["IOAddress"].ToString());
                            }
                            break;
                    }
                    LoadPLCValue(ltIO);
                    // Success and failure texts come from dtLang by ControlName, with a Chinese
                    // default when no row is found.
                    DataRow[] dr2 = dtLang.Select("ControlName='W0140'");
                    string strMessage = dr2.Length > 0 ? dr2[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(strMessage);
                }
                else
                {
                    DataRow[] dr2 = dtLang.Select("ControlName='W0172'");
                    string strMessage = dr2.Length > 0 ? dr2[0]["ControlText"].ToString() : "执行失败";
                    MessageBox.Show(strMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void WriteMSIOValue(DataTable dt)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void fpMSWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        /// <summary>
        /// Right-click records the group on the shared menu and opens it at the cursor.
        /// Control.MousePosition is in screen coordinates, which is what ContextMenuStrip.Show(int,
        /// int) expects.
        /// </summary>
        private void dgvInchOn_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "InchOn";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        private void dgvInchOff_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "InchOff";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        private void dgvSOT_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "SOT";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        private void dgvOther_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "Other";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        /// <summary>
        /// The manual-scale grid is hidden, so tabPage5_MouseDown below is the handler that
        /// actually opens the menu for this group.
        /// </summary>
        private void dgvManualScale_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "ManualScale";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        /// <summary>
        /// Right-clicking empty space on the fifth tab saves the manual-scale text boxes and check
        /// box through SaveManualParam.
        /// </summary>
        private void tabPage5_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cms1.Tag = "ManualScale";
                cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        /// <summary>
        /// Handling DataError stops the grid from showing its own error dialog and shows the
        /// exception message instead. The same applies to the four DataError handlers below.
        /// </summary>
        private void dgvInchOn_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvInchOff_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvSOT_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvOther_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvManualScale_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvOther_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            dgvOther.Rows[e.RowIndex].Cells["UpdateTime4"].Value = DateTime.Now;
        }

        private void dgvSOT_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            dgvSOT.Rows[e.RowIndex].Cells["UpdateTime3"].Value = DateTime.Now;
        }

        private void dgvInchOff_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            dgvInchOff.Rows[e.RowIndex].Cells["UpdateTime2"].Value = DateTime.Now;
        }

        private void dgvInchOn_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            dgvInchOn.Rows[e.RowIndex].Cells["UpdateTime"].Value = DateTime.Now;
        }

        /// <summary>
        /// Looks up the OtherParametersSetting group and its NextMeasurementFlag device in ds, then
        /// writes the value 10 to that address, formatted by Convert10To16 to 4 characters. If the
        /// group or device is missing, the lookup yields null and the catch shows the exception.
        /// </summary>
        private void btnGetEmptyBucketWt_Click(object sender, EventArgs e)
        {
            try
            {
                fp = new FatekProtocol();
                fp.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fp_ReadSeriesDataComplete);
                fp.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fp_WriteMixedDataComplete);
                Group g = ds.listGroups.Where(d => d.Name == "OtherParametersSetting").FirstOrDefault();
                Device infoDevice1 = g.listDevices.Where(p => p.Title == "NextMeasurementFlag").FirstOrDefault();

                fp.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { infoDevice1.IO_Address, new Function().Convert10To16(10, 4) } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void fp_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        private void fp_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Holds designer components that need disposing, including cms1, which is created with
        /// this container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container before the base form, as the designer pattern does.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order of the tabControl1.Controls.Add calls fixes the tab indices
        /// that Load relies on when it removes index 4. Each grid's columns bind to the id, IOName
        /// and IOValue columns through DataPropertyName.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dgvInchOn = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dgvInchOff = new System.Windows.Forms.DataGridView();
            this.id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgvSOT = new System.Windows.Forms.DataGridView();
            this.id3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.dgvOther = new System.Windows.Forms.DataGridView();
            this.id4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tbWeightStableTimes = new System.Windows.Forms.TextBox();
            this.tbZeroStableTimes = new System.Windows.Forms.TextBox();
            this.tbZeroLowerlimit = new System.Windows.Forms.TextBox();
            this.tbZeroUpperlimit = new System.Windows.Forms.TextBox();
            this.lbWeightStableTimes = new System.Windows.Forms.Label();
            this.lbZeroStableTimes = new System.Windows.Forms.Label();
            this.lbZeroLower = new System.Windows.Forms.Label();
            this.lbZeroUpper = new System.Windows.Forms.Label();
            this.ManualTareCheckBox = new System.Windows.Forms.CheckBox();
            this.dgvManualScale = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOName5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInchOn)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInchOff)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSOT)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOther)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvManualScale)).BeginInit();
            this.cms1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(613, 588);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvInchOn);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(605, 562);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "气锤振动开时间";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvInchOn
            // 
            this.dgvInchOn.AllowUserToAddRows = false;
            this.dgvInchOn.AllowUserToDeleteRows = false;
            this.dgvInchOn.AllowUserToResizeRows = false;
            this.dgvInchOn.BackgroundColor = System.Drawing.Color.White;
            this.dgvInchOn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInchOn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.IOName,
            this.IOValue});
            this.dgvInchOn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvInchOn.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvInchOn.Location = new System.Drawing.Point(3, 3);
            this.dgvInchOn.Name = "dgvInchOn";
            this.dgvInchOn.RowTemplate.Height = 23;
            this.dgvInchOn.Size = new System.Drawing.Size(599, 556);
            this.dgvInchOn.TabIndex = 0;
            this.dgvInchOn.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvInchOn_DataError);
            this.dgvInchOn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvInchOn_MouseDown);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.Frozen = true;
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // IOName
            // 
            this.IOName.DataPropertyName = "IOName";
            this.IOName.Frozen = true;
            this.IOName.HeaderText = "参数名称";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 400;
            // 
            // IOValue
            // 
            this.IOValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue.DataPropertyName = "IOValue";
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle1;
            this.IOValue.HeaderText = "参数值";
            this.IOValue.Name = "IOValue";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvInchOff);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(605, 562);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "气锤振动关时间";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvInchOff
            // 
            this.dgvInchOff.AllowUserToAddRows = false;
            this.dgvInchOff.AllowUserToDeleteRows = false;
            this.dgvInchOff.AllowUserToResizeRows = false;
            this.dgvInchOff.BackgroundColor = System.Drawing.Color.White;
            this.dgvInchOff.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInchOff.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id2,
            this.IOName2,
            this.IOValue2});
            this.dgvInchOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvInchOff.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvInchOff.Location = new System.Drawing.Point(3, 3);
            this.dgvInchOff.Name = "dgvInchOff";
            this.dgvInchOff.RowTemplate.Height = 23;
            this.dgvInchOff.Size = new System.Drawing.Size(599, 556);
            this.dgvInchOff.TabIndex = 1;
            this.dgvInchOff.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvInchOff_DataError);
            this.dgvInchOff.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvInchOff_MouseDown);
            // 
            // id2
            // 
            this.id2.DataPropertyName = "id";
            this.id2.Frozen = true;
            this.id2.HeaderText = "id";
            this.id2.Name = "id2";
            this.id2.ReadOnly = true;
            this.id2.Visible = false;
            // 
            // IOName2
            // 
            this.IOName2.DataPropertyName = "IOName";
            this.IOName2.Frozen = true;
            this.IOName2.HeaderText = "参数名称";
            this.IOName2.Name = "IOName2";
            this.IOName2.ReadOnly = true;
            this.IOName2.Width = 400;
            // 
            // IOValue2
            // 
            this.IOValue2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue2.DataPropertyName = "IOValue";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue2.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValue2.HeaderText = "参数值";
            this.IOValue2.Name = "IOValue2";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgvSOT);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(605, 562);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "计量逾时时间";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgvSOT
            // 
            this.dgvSOT.AllowUserToAddRows = false;
            this.dgvSOT.AllowUserToDeleteRows = false;
            this.dgvSOT.AllowUserToResizeRows = false;
            this.dgvSOT.BackgroundColor = System.Drawing.Color.White;
            this.dgvSOT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSOT.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id3,
            this.IOName3,
            this.IOValue3});
            this.dgvSOT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSOT.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvSOT.Location = new System.Drawing.Point(3, 3);
            this.dgvSOT.Name = "dgvSOT";
            this.dgvSOT.RowTemplate.Height = 23;
            this.dgvSOT.Size = new System.Drawing.Size(599, 556);
            this.dgvSOT.TabIndex = 1;
            this.dgvSOT.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvSOT_DataError);
            this.dgvSOT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvSOT_MouseDown);
            // 
            // id3
            // 
            this.id3.DataPropertyName = "id";
            this.id3.Frozen = true;
            this.id3.HeaderText = "id";
            this.id3.Name = "id3";
            this.id3.ReadOnly = true;
            this.id3.Visible = false;
            // 
            // IOName3
            // 
            this.IOName3.DataPropertyName = "IOName";
            this.IOName3.Frozen = true;
            this.IOName3.HeaderText = "参数名称";
            this.IOName3.Name = "IOName3";
            this.IOName3.ReadOnly = true;
            this.IOName3.Width = 400;
            // 
            // IOValue3
            // 
            this.IOValue3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue3.DataPropertyName = "IOValue";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue3.DefaultCellStyle = dataGridViewCellStyle3;
            this.IOValue3.HeaderText = "参数值";
            this.IOValue3.Name = "IOValue3";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgvOther);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(605, 562);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "其他参数";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // dgvOther
            // 
            this.dgvOther.AllowUserToAddRows = false;
            this.dgvOther.AllowUserToDeleteRows = false;
            this.dgvOther.AllowUserToResizeRows = false;
            this.dgvOther.BackgroundColor = System.Drawing.Color.White;
            this.dgvOther.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOther.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id4,
            this.IOName4,
            this.IOValue4});
            this.dgvOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOther.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvOther.Location = new System.Drawing.Point(3, 3);
            this.dgvOther.Name = "dgvOther";
            this.dgvOther.RowTemplate.Height = 23;
            this.dgvOther.Size = new System.Drawing.Size(599, 556);
            this.dgvOther.TabIndex = 1;
            this.dgvOther.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvOther_DataError);
            this.dgvOther.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvOther_MouseDown);
            // 
            // id4
            // 
            this.id4.DataPropertyName = "id";
            this.id4.Frozen = true;
            this.id4.HeaderText = "id";
            this.id4.Name = "id4";
            this.id4.ReadOnly = true;
            this.id4.Visible = false;
            // 
            // IOName4
            // 
            this.IOName4.DataPropertyName = "IOName";
            this.IOName4.Frozen = true;
            this.IOName4.HeaderText = "参数名称";
            this.IOName4.Name = "IOName4";
            this.IOName4.ReadOnly = true;
            this.IOName4.Width = 400;
            // 
            // IOValue4
            // 
            this.IOValue4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue4.DataPropertyName = "IOValue";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue4.DefaultCellStyle = dataGridViewCellStyle4;
            this.IOValue4.HeaderText = "参数值";
            this.IOValue4.Name = "IOValue4";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.tbWeightStableTimes);
            this.tabPage5.Controls.Add(this.tbZeroStableTimes);
            this.tabPage5.Controls.Add(this.tbZeroLowerlimit);
            this.tabPage5.Controls.Add(this.tbZeroUpperlimit);
            this.tabPage5.Controls.Add(this.lbWeightStableTimes);
            this.tabPage5.Controls.Add(this.lbZeroStableTimes);
            this.tabPage5.Controls.Add(this.lbZeroLower);
            this.tabPage5.Controls.Add(this.lbZeroUpper);
            this.tabPage5.Controls.Add(this.ManualTareCheckBox);
            this.tabPage5.Controls.Add(this.dgvManualScale);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(605, 562);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "在线手工磅";
            this.tabPage5.UseVisualStyleBackColor = true;
            this.tabPage5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabPage5_MouseDown);
            // 
            // tbWeightStableTimes
            // 
            this.tbWeightStableTimes.Location = new System.Drawing.Point(245, 146);
            this.tbWeightStableTimes.Name = "tbWeightStableTimes";
            this.tbWeightStableTimes.Size = new System.Drawing.Size(100, 21);
            this.tbWeightStableTimes.TabIndex = 5;
            // 
            // tbZeroStableTimes
            // 
            this.tbZeroStableTimes.Location = new System.Drawing.Point(245, 115);
            this.tbZeroStableTimes.Name = "tbZeroStableTimes";
            this.tbZeroStableTimes.Size = new System.Drawing.Size(100, 21);
            this.tbZeroStableTimes.TabIndex = 5;
            // 
            // tbZeroLowerlimit
            // 
            this.tbZeroLowerlimit.Location = new System.Drawing.Point(245, 84);
            this.tbZeroLowerlimit.Name = "tbZeroLowerlimit";
            this.tbZeroLowerlimit.Size = new System.Drawing.Size(100, 21);
            this.tbZeroLowerlimit.TabIndex = 5;
            // 
            // tbZeroUpperlimit
            // 
            this.tbZeroUpperlimit.Location = new System.Drawing.Point(245, 53);
            this.tbZeroUpperlimit.Name = "tbZeroUpperlimit";
            this.tbZeroUpperlimit.Size = new System.Drawing.Size(100, 21);
            this.tbZeroUpperlimit.TabIndex = 5;
            // 
            // lbWeightStableTimes
            // 
            this.lbWeightStableTimes.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbWeightStableTimes.Location = new System.Drawing.Point(8, 144);
            this.lbWeightStableTimes.Name = "lbWeightStableTimes";
            this.lbWeightStableTimes.Size = new System.Drawing.Size(231, 24);
            this.lbWeightStableTimes.TabIndex = 4;
            this.lbWeightStableTimes.Text = "称重稳定时间(s):";
            this.lbWeightStableTimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroStableTimes
            // 
            this.lbZeroStableTimes.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroStableTimes.Location = new System.Drawing.Point(8, 113);
            this.lbZeroStableTimes.Name = "lbZeroStableTimes";
            this.lbZeroStableTimes.Size = new System.Drawing.Size(231, 24);
            this.lbZeroStableTimes.TabIndex = 4;
            this.lbZeroStableTimes.Text = "零点稳定时间(s):";
            this.lbZeroStableTimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroLower
            // 
            this.lbZeroLower.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroLower.Location = new System.Drawing.Point(8, 82);
            this.lbZeroLower.Name = "lbZeroLower";
            this.lbZeroLower.Size = new System.Drawing.Size(231, 24);
            this.lbZeroLower.TabIndex = 4;
            this.lbZeroLower.Text = "零点下限(kg):";
            this.lbZeroLower.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroUpper
            // 
            this.lbZeroUpper.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroUpper.Location = new System.Drawing.Point(8, 51);
            this.lbZeroUpper.Name = "lbZeroUpper";
            this.lbZeroUpper.Size = new System.Drawing.Size(231, 24);
            this.lbZeroUpper.TabIndex = 4;
            this.lbZeroUpper.Text = "零点上限(kg):";
            this.lbZeroUpper.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ManualTareCheckBox
            // 
            this.ManualTareCheckBox.AutoSize = true;
            this.ManualTareCheckBox.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ManualTareCheckBox.Location = new System.Drawing.Point(433, 52);
            this.ManualTareCheckBox.Name = "ManualTareCheckBox";
            this.ManualTareCheckBox.Size = new System.Drawing.Size(104, 23);
            this.ManualTareCheckBox.TabIndex = 3;
            this.ManualTareCheckBox.Text = "手工去皮";
            this.ManualTareCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ManualTareCheckBox.UseVisualStyleBackColor = true;
            // 
            // dgvManualScale
            // 
            this.dgvManualScale.AllowUserToAddRows = false;
            this.dgvManualScale.AllowUserToDeleteRows = false;
            this.dgvManualScale.AllowUserToResizeRows = false;
            this.dgvManualScale.BackgroundColor = System.Drawing.Color.White;
            this.dgvManualScale.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvManualScale.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.IOName5,
            this.IOValue5});
            this.dgvManualScale.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvManualScale.Location = new System.Drawing.Point(3, 531);
            this.dgvManualScale.Name = "dgvManualScale";
            this.dgvManualScale.RowTemplate.Height = 23;
            this.dgvManualScale.Size = new System.Drawing.Size(599, 34);
            this.dgvManualScale.TabIndex = 2;
            this.dgvManualScale.Visible = false;
            this.dgvManualScale.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvManualScale_DataError);
            this.dgvManualScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvManualScale_MouseDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "id";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // IOName5
            // 
            this.IOName5.DataPropertyName = "IOName";
            this.IOName5.Frozen = true;
            this.IOName5.HeaderText = "参数名称";
            this.IOName5.Name = "IOName5";
            this.IOName5.ReadOnly = true;
            this.IOName5.Width = 400;
            // 
            // IOValue5
            // 
            this.IOValue5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue5.DataPropertyName = "IOValue";
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.IOValue5.DefaultCellStyle = dataGridViewCellStyle5;
            this.IOValue5.HeaderText = "参数值";
            this.IOValue5.Name = "IOValue5";
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // frm_SystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 588);
            this.Controls.Add(this.tabControl1);
            this.Name = "frm_SystemConfig";
            this.Text = "系统参数设置";
            this.Load += new System.EventHandler(this.frm_SystemConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInchOn)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInchOff)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSOT)).EndInit();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvOther)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvManualScale)).EndInit();
            this.cms1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls. The four group grids each sit alone on a tab with Fill
        /// docking and editable, tinted IOValue columns.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dgvInchOn;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView dgvInchOff;
        private System.Windows.Forms.DataGridView dgvSOT;
        private System.Windows.Forms.DataGridView dgvOther;
        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn id2;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName2;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValue2;
        private System.Windows.Forms.DataGridViewTextBoxColumn id3;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName3;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValue3;
        private System.Windows.Forms.DataGridViewTextBoxColumn id4;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName4;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValue4;
        /// <summary>
        /// The fifth tab carries the manual-scale text boxes, labels and check box. Load removes it
        /// from the tab control when OnLineManualScaleType is below 2.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage5;
        /// <summary>
        /// Created with Visible set to false, at the bottom of tabPage5. It is bound to no table in
        /// this form.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvManualScale;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName5;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValue5;
        /// <summary>
        /// Its Checked state is stored in the IsManualTare setting and in the ManualTare row's
        /// ParamValue when saved. Its text can be replaced from the XML by msLoadValue.
        /// </summary>
        private System.Windows.Forms.CheckBox ManualTareCheckBox;
        private System.Windows.Forms.Label lbZeroUpper;
        private System.Windows.Forms.Label lbWeightStableTimes;
        private System.Windows.Forms.Label lbZeroStableTimes;
        private System.Windows.Forms.Label lbZeroLower;
        private System.Windows.Forms.TextBox tbWeightStableTimes;
        private System.Windows.Forms.TextBox tbZeroStableTimes;
        private System.Windows.Forms.TextBox tbZeroLowerlimit;
        private System.Windows.Forms.TextBox tbZeroUpperlimit;
        #endregion
    }
}
