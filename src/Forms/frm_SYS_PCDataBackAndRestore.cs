/*
 * A two-tab WinForms dialog that backs up selected databases and, optionally, the application
 * folder, and restores a database from a .BAK file. On load, the grid is filled from
 * bm.GetSysDataBase(). A backup click stamps dtime, collects the ticked database names and
 * normalises BackupPath. It then runs DataBaseBackup and SystemExeFileBackup inside a
 * frmWaitingBox, and both read those two shared fields. A restore click derives a database name
 * from the chosen file name and passes it to bm.RestoreDataBase. Result messages are looked up in
 * dtLang by ControlName, with built-in text used when no row matches.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Common.Class;
using Common;
using AutoScale.BLL.Forms;
using AutoScale.BLL;

namespace AutoScale.Forms
{
    public class frm_SYS_PCDataBackAndRestore : AutoScale.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Business object behind all three operations: listing databases, backing them up and
        /// restoring them.
        /// </summary>
        B_PCDataBackAndRestore bm = new B_PCDataBackAndRestore();
        private TabControl tabControl1;
        private TabPage tabDataBackup;
        private TabPage tabDataRestore;
        private Button btnCancel;
        private Button btnBackup;
        private GroupBox grpData;
        private CheckBox chkBackDebug;
        private DataGridView dgvSysDataBase;
        private Label lblBackPath;
        private TextBox txtDBBackupPath;
        private Label lblDataResourceFile;
        private TextBox txtDBRestorePath;
        private Button btnDataBrowse;
        private GroupBox grpResourceFile;
        private Button btnCancel2;
        private Button btnRestore;
        private GroupBox grpDebug;
        private DataGridViewCheckBoxColumn chkChoose;
        private DataGridViewTextBoxColumn DBName;
        /// <summary>
        /// Set by GetBackupPath and always ending in a directory separator, so file names can be
        /// appended directly.
        /// </summary>
        string BackupPath = string.Empty;
        /// <summary>
        /// Captured once per backup click so every file made by that click carries the same
        /// timestamp.
        /// </summary>
        DateTime dtime = DateTime.Now;

        public frm_SYS_PCDataBackAndRestore()
        {
            InitializeComponent();
        }

        private void frm_SYS_PCDataBackAndRestore_Load(object sender, EventArgs e)
        {
            try
            {
                this.dgvBackupDataBind();
            }
            catch (Exception ex)
            {
                // A failure to list databases is only shown; the form still opens with an empty
                // grid.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            try
            {
                dtime = DateTime.Now;
                ArrayList DataBaseNameList = this.GetDataBaseBackupList();
                // Stops only when there is nothing to do: no database ticked and the
                // executable-folder box unchecked.
                if (DataBaseNameList.Count == 0 && !this.chkBackDebug.Checked)
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0794'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "未选择任何数据备份";
                    MessageBox.Show(strMsg);
                    return;
                }
                // Must run before the waiting box, because both backup helpers build their file
                // paths from BackupPath.
                this.GetBackupPath();
                // Both flags start true, so the failure message appears only if the lambda sets
                // one of them to false.
                bool isDataSuc = true, isExeSuc = true;
                frmWaitingBox waitingbox = new frmWaitingBox((a, b) =>
                {
                    isDataSuc = DataBaseBackup(DataBaseNameList);
                    isExeSuc = SystemExeFileBackup();
                });
                if (isDataSuc && isExeSuc)
                {
                    DataRow[] dr = dtLang.Select("ControlName='M025'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(strMsg);
                }
                else
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0172'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                    MessageBox.Show(strMsg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        #region private void dgvBackupDataBind()；绑定数据
        private void dgvBackupDataBind()
        {
            try
            {
                DataTable dt = bm.GetSysDataBase();
                // With auto-generation off, only the designer's two columns show; DBName binds
                // through its DataPropertyName and chkChoose stays unbound.
                this.dgvSysDataBase.AutoGenerateColumns = false;
                this.dgvSysDataBase.DataSource = dt;
            }
            catch
            {
                // Rethrows so the Load handler shows the message.
                throw;
            }


        }
        #endregion

        #region 数据备份部分方法
        private ArrayList GetDataBaseBackupList()
        {
            try
            {
                ArrayList DataBaseNameList = new ArrayList();
                foreach (DataGridViewRow dgvr in this.dgvSysDataBase.Rows)
                {
                    // An unbound checkbox cell stays null until the user clicks it, so null is
                    // treated as unticked; otherwise the text "True" or "False" is parsed.
                    if (dgvr.Cells["chkChoose"].Value != null && Convert.ToBoolean(dgvr.Cells["chkChoose"].Value.ToString()))
                    {
                        DataBaseNameList.Add(dgvr.Cells["DBName"].Value.ToString());
                    }
                }

                return DataBaseNameList;
            }
            catch
            {
                throw;
            }
        }

        private void GetBackupPath()
        {
            try
            {
                BackupPath = this.txtDBBackupPath.Text.Trim();
                // A missing folder is created first; an empty path makes CreateDirectory throw,
                // and the click handler shows that message.
                if (!System.IO.Directory.Exists(this.BackupPath))
                    System.IO.Directory.CreateDirectory(this.BackupPath);
                // Appends the separator when absent, for example "D:\Backup" becomes "D:\Backup\".
                if (BackupPath[BackupPath.Length - 1] != Path.DirectorySeparatorChar)
                    BackupPath = BackupPath + Path.DirectorySeparatorChar;
            }
            catch
            {
                throw;
            }
        }

        private bool DataBaseBackup(ArrayList DataBaseNameList)
        {
            try
            {
                // With no database ticked this returns true, so an executable-only backup still
                // counts as success.
                if (DataBaseNameList.Count > 0)
                {
                    return bm.DataBaseBackup(DataBaseNameList, BackupPath, dtime);
                }
                return true;
            }
            catch
            {
                // Any exception becomes false, which the click handler reports with the failure
                // message.
                return false;
            }

        }

        private bool SystemExeFileBackup()
        {
            try
            {
                if (this.chkBackDebug.Checked)
                {
                    string CurrentFolder = AppDomain.CurrentDomain.BaseDirectory;
                    // Stamp in the form yyMMdd_HHmmss, with the hour on a 24-hour clock, taken
                    // from the shared dtime.
                    string fileName = dtime.ToString("yyMMdd") + "_" + dtime.ToString("HHmmss");

                    string backupFile = BackupPath + "Debug_" + fileName;
                    // Compresses the whole application base directory into BackupPath plus
                    // "Debug_" plus the stamp, with the name ending in ".rar".
                    ZipHelper.ZipFileDirectory(CurrentFolder, backupFile + ".rar");

                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 数据还原部分方法
        private void btnDataBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // The dialog opens in the folder typed in the restore box, and only .BAK files are
                // listed.
                ofd.InitialDirectory = this.txtDBRestorePath.Text.Trim();
                ofd.Filter = "(*.BAK)|*.BAK";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    this.txtDBRestorePath.Text = ofd.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                bool isRestoreDataBase = false;
                string dbBackupPath = txtDBRestorePath.Text.Trim();
                // The upper-cased path must contain ".BAK" at some position after the first
                // character; the check does not require it to be at the end.
                if (dbBackupPath.ToUpper().LastIndexOf(".BAK") > 0)
                {
                    string filename = Path.GetFileName(dbBackupPath);
                    // The default target database; a file name starting with "AMMWS" is cut at its
                    // first underscore instead, so "AMMWS2_x.BAK" restores into "AMMWS2". With no
                    // underscore, Substring throws, and the catch below shows that error.
                    string dbname = "AWS_V5";
                    if (filename.StartsWith("AMMWS")) {
                        dbname = filename.Substring(0, filename.IndexOf("_"));
                    }
                    frmWaitingBox waitingbox = new frmWaitingBox((a, b) =>
                    {
                        // Passes a fixed directory as the third argument, whatever folder the
                        // backup file came from.
                        isRestoreDataBase = bm.RestoreDataBase(dbBackupPath, dbname, "D:\\Program Files\\DATA\\");
                    });
                }
                else
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0795'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "请选择数据库备份文件";
                    MessageBox.Show(strMsg);
                    return;
                }
                // The flag starts false, so the failure message is shown unless the lambda set it
                // to true.
                if (isRestoreDataBase)
                {
                    DataRow[] dr = dtLang.Select("ControlName='M025'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(strMsg);
                }
                else
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0172'");
                    string strMsg = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                    MessageBox.Show(strMsg);
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDataBackup = new System.Windows.Forms.TabPage();
            this.lblBackPath = new System.Windows.Forms.Label();
            this.txtDBBackupPath = new System.Windows.Forms.TextBox();
            this.grpDebug = new System.Windows.Forms.GroupBox();
            this.chkBackDebug = new System.Windows.Forms.CheckBox();
            this.grpData = new System.Windows.Forms.GroupBox();
            this.dgvSysDataBase = new System.Windows.Forms.DataGridView();
            this.chkChoose = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DBName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.tabDataRestore = new System.Windows.Forms.TabPage();
            this.grpResourceFile = new System.Windows.Forms.GroupBox();
            this.txtDBRestorePath = new System.Windows.Forms.TextBox();
            this.lblDataResourceFile = new System.Windows.Forms.Label();
            this.btnDataBrowse = new System.Windows.Forms.Button();
            this.btnCancel2 = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabDataBackup.SuspendLayout();
            this.grpDebug.SuspendLayout();
            this.grpData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSysDataBase)).BeginInit();
            this.tabDataRestore.SuspendLayout();
            this.grpResourceFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabDataBackup);
            this.tabControl1.Controls.Add(this.tabDataRestore);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(533, 324);
            this.tabControl1.TabIndex = 2;
            // 
            // tabDataBackup
            // 
            this.tabDataBackup.Controls.Add(this.lblBackPath);
            this.tabDataBackup.Controls.Add(this.txtDBBackupPath);
            this.tabDataBackup.Controls.Add(this.grpDebug);
            this.tabDataBackup.Controls.Add(this.grpData);
            this.tabDataBackup.Controls.Add(this.btnCancel);
            this.tabDataBackup.Controls.Add(this.btnBackup);
            this.tabDataBackup.Location = new System.Drawing.Point(4, 22);
            this.tabDataBackup.Name = "tabDataBackup";
            this.tabDataBackup.Padding = new System.Windows.Forms.Padding(3);
            this.tabDataBackup.Size = new System.Drawing.Size(525, 298);
            this.tabDataBackup.TabIndex = 3;
            this.tabDataBackup.Text = "数据备份";
            this.tabDataBackup.UseVisualStyleBackColor = true;
            // 
            // lblBackPath
            // 
            this.lblBackPath.AutoSize = true;
            this.lblBackPath.Location = new System.Drawing.Point(6, 225);
            this.lblBackPath.Name = "lblBackPath";
            this.lblBackPath.Size = new System.Drawing.Size(53, 12);
            this.lblBackPath.TabIndex = 10;
            this.lblBackPath.Text = "备份路径";
            // 
            // txtDBBackupPath
            // 
            this.txtDBBackupPath.Location = new System.Drawing.Point(107, 222);
            this.txtDBBackupPath.Name = "txtDBBackupPath";
            this.txtDBBackupPath.ReadOnly = true;
            this.txtDBBackupPath.Size = new System.Drawing.Size(404, 21);
            this.txtDBBackupPath.TabIndex = 9;
            this.txtDBBackupPath.Text = "D:\\Program Files\\DataAndDebugBackup";
            // 
            // grpDebug
            // 
            this.grpDebug.Controls.Add(this.chkBackDebug);
            this.grpDebug.Location = new System.Drawing.Point(10, 149);
            this.grpDebug.Name = "grpDebug";
            this.grpDebug.Size = new System.Drawing.Size(501, 61);
            this.grpDebug.TabIndex = 8;
            this.grpDebug.TabStop = false;
            this.grpDebug.Text = "备份系统执行文件";
            // 
            // chkBackDebug
            // 
            this.chkBackDebug.AutoSize = true;
            this.chkBackDebug.Location = new System.Drawing.Point(17, 29);
            this.chkBackDebug.Name = "chkBackDebug";
            this.chkBackDebug.Size = new System.Drawing.Size(120, 16);
            this.chkBackDebug.TabIndex = 0;
            this.chkBackDebug.Text = "备份系统执行文件";
            this.chkBackDebug.UseVisualStyleBackColor = true;
            // 
            // grpData
            // 
            this.grpData.Controls.Add(this.dgvSysDataBase);
            this.grpData.Location = new System.Drawing.Point(10, 6);
            this.grpData.Name = "grpData";
            this.grpData.Size = new System.Drawing.Size(501, 137);
            this.grpData.TabIndex = 7;
            this.grpData.TabStop = false;
            this.grpData.Text = "备份数据选择";
            // 
            // dgvSysDataBase
            // 
            this.dgvSysDataBase.AllowUserToAddRows = false;
            this.dgvSysDataBase.AllowUserToDeleteRows = false;
            this.dgvSysDataBase.AllowUserToResizeRows = false;
            this.dgvSysDataBase.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvSysDataBase.BackgroundColor = System.Drawing.Color.White;
            this.dgvSysDataBase.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSysDataBase.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.chkChoose,
            this.DBName});
            this.dgvSysDataBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSysDataBase.Location = new System.Drawing.Point(3, 17);
            this.dgvSysDataBase.MultiSelect = false;
            this.dgvSysDataBase.Name = "dgvSysDataBase";
            this.dgvSysDataBase.RowHeadersWidth = 65;
            this.dgvSysDataBase.RowTemplate.Height = 23;
            this.dgvSysDataBase.Size = new System.Drawing.Size(495, 117);
            this.dgvSysDataBase.TabIndex = 6;
            // 
            // chkChoose
            // 
            this.chkChoose.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.chkChoose.HeaderText = "选择";
            this.chkChoose.Name = "chkChoose";
            this.chkChoose.Width = 60;
            // 
            // DBName
            // 
            this.DBName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DBName.DataPropertyName = "DBName";
            this.DBName.HeaderText = "数据库";
            this.DBName.Name = "DBName";
            this.DBName.ReadOnly = true;
            this.DBName.Width = 160;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(436, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;

            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(355, 258);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(75, 23);
            this.btnBackup.TabIndex = 6;
            this.btnBackup.Text = "确定(&O)";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // tabDataRestore
            // 
            this.tabDataRestore.Controls.Add(this.grpResourceFile);
            this.tabDataRestore.Controls.Add(this.btnCancel2);
            this.tabDataRestore.Controls.Add(this.btnRestore);
            this.tabDataRestore.Location = new System.Drawing.Point(4, 22);
            this.tabDataRestore.Name = "tabDataRestore";
            this.tabDataRestore.Size = new System.Drawing.Size(525, 298);
            this.tabDataRestore.TabIndex = 4;
            this.tabDataRestore.Text = "数据还原";
            this.tabDataRestore.UseVisualStyleBackColor = true;
            // 
            // grpResourceFile
            // 
            this.grpResourceFile.Controls.Add(this.txtDBRestorePath);
            this.grpResourceFile.Controls.Add(this.lblDataResourceFile);
            this.grpResourceFile.Controls.Add(this.btnDataBrowse);
            this.grpResourceFile.Location = new System.Drawing.Point(9, 41);
            this.grpResourceFile.Name = "grpResourceFile";
            this.grpResourceFile.Size = new System.Drawing.Size(501, 128);
            this.grpResourceFile.TabIndex = 19;
            this.grpResourceFile.TabStop = false;
            this.grpResourceFile.Text = "备份文件选择";
            // 
            // txtDBRestorePath
            // 
            this.txtDBRestorePath.Location = new System.Drawing.Point(9, 49);
            this.txtDBRestorePath.Name = "txtDBRestorePath";
            this.txtDBRestorePath.ReadOnly = true;
            this.txtDBRestorePath.Size = new System.Drawing.Size(407, 21);
            this.txtDBRestorePath.TabIndex = 11;
            this.txtDBRestorePath.Text = "D:\\Program Files\\DataAndDebugBackup";
            // 
            // lblDataResourceFile
            // 
            this.lblDataResourceFile.AutoSize = true;
            this.lblDataResourceFile.Location = new System.Drawing.Point(7, 34);
            this.lblDataResourceFile.Name = "lblDataResourceFile";
            this.lblDataResourceFile.Size = new System.Drawing.Size(113, 12);
            this.lblDataResourceFile.TabIndex = 12;
            this.lblDataResourceFile.Text = "数据库备份文件选择";
            // 
            // btnDataBrowse
            // 
            this.btnDataBrowse.Location = new System.Drawing.Point(419, 49);
            this.btnDataBrowse.Name = "btnDataBrowse";
            this.btnDataBrowse.Size = new System.Drawing.Size(71, 23);
            this.btnDataBrowse.TabIndex = 15;
            this.btnDataBrowse.Text = "浏览";
            this.btnDataBrowse.UseVisualStyleBackColor = true;
            this.btnDataBrowse.Click += new System.EventHandler(this.btnDataBrowse_Click);
            // 
            // btnCancel2
            // 
            this.btnCancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel2.Location = new System.Drawing.Point(435, 202);
            this.btnCancel2.Name = "btnCancel2";
            this.btnCancel2.Size = new System.Drawing.Size(75, 23);
            this.btnCancel2.TabIndex = 17;
            this.btnCancel2.TabStop = false;
            this.btnCancel2.Text = "取消(&C)";
            this.btnCancel2.UseVisualStyleBackColor = true;

            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(350, 202);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(75, 23);
            this.btnRestore.TabIndex = 18;
            this.btnRestore.Text = "确定(&O)";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // frm_SYS_PCDataBackAndRestore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 324);
            this.Controls.Add(this.tabControl1);
            this.Name = "frm_SYS_PCDataBackAndRestore";
            this.Text = "单机数据备份还原";
            this.Load += new System.EventHandler(this.frm_SYS_PCDataBackAndRestore_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabDataBackup.ResumeLayout(false);
            this.tabDataBackup.PerformLayout();
            this.grpDebug.ResumeLayout(false);
            this.grpDebug.PerformLayout();
            this.grpData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSysDataBase)).EndInit();
            this.tabDataRestore.ResumeLayout(false);
            this.grpResourceFile.ResumeLayout(false);
            this.grpResourceFile.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion



        #endregion


    }
}
