/*
 * Runs the backup dialog and the service classes against a live PostgreSQL server. The dialog is
 * operated through its controls, and its message boxes are read back as text. IO config and
 * connection checks call the services directly. Each test creates or resets the data it needs and
 * removes it afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using AutoScale.Forms;
using Common;
using Npgsql;
using Xunit;

namespace AutoScale.Tests
{
    public class DatabaseTests
    {
        public DatabaseTests()
        {
            Dialogs.Messages(); // starts closing message boxes before the first one opens
            // Simplified Chinese makes the dialog's messages match the literal texts that the
            // assertions expect.
            Mtd.Language = "cn";
        }

        [Fact]
        public void BackupTwoDatabasesThenRestoreOneUnderItsOwnName()
        {
            // AMMWSTEST is rebuilt from nothing, so its single row holds 1 when the backup is
            // taken.
            Db.Execute("postgres", "DROP DATABASE IF EXISTS \"AMMWSTEST\" WITH (FORCE)");
            Db.Execute("postgres", "CREATE DATABASE \"AMMWSTEST\"");
            Db.Execute("AMMWSTEST", "CREATE TABLE t (v int); INSERT INTO t VALUES (1)");
            // A new GUID-named folder keeps the file count exact, because only this run's files
            // are in it.
            string folder = Path.Combine(Path.GetTempPath(), "AutoScaleBackup" + Guid.NewGuid().ToString("N"));
            using (frm_SYS_PCDataBackAndRestore form = new frm_SYS_PCDataBackAndRestore())
            {
                form.Show();
                foreach (DataGridViewRow row in Dialogs.Find<DataGridView>(form, "dgvSysDataBase").Rows)
                    row.Cells["chkChoose"].Value = new[] { "AWS_V5", "AMMWSTEST" }.Contains(row.Cells["DBName"].Value);
                Dialogs.Find<TextBox>(form, "txtDBBackupPath").Text = folder;
                // Ticking the debug box adds a third file, the .rar archive checked below.
                Dialogs.Find<CheckBox>(form, "chkBackDebug").Checked = true;
                Dialogs.Find<Button>(form, "btnBackup").PerformClick();

                Assert.Equal("执行成功", Dialogs.NextMessage());
                // Sorting puts AMMWSTEST before AWS_V5 and Debug last, which fixes the index each
                // pattern is checked against.
                string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                Assert.Equal(3, files.Length);
                Assert.Matches(@"^AMMWSTEST_\d{6}_\d{6}\.BAK$", files[0]);
                Assert.Matches(@"^AWS_V5_\d{6}_\d{6}\.BAK$", files[1]);
                Assert.Matches(@"^Debug_\d{6}_\d{6}\.rar$", files[2]);

                // Changing the row after the backup makes the restore visible, because the restore
                // must bring back 1.
                Db.Execute("AMMWSTEST", "UPDATE t SET v = 2");
                // Index 1 is the restore tab.
                Dialogs.Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Dialogs.Find<TextBox>(form, "txtDBRestorePath").Text = Path.Combine(folder, files[0]);
                Dialogs.Find<Button>(form, "btnRestore").PerformClick();
                Assert.Equal("执行成功", Dialogs.NextMessage());
            }
            Assert.Equal(1, Db.Execute("AMMWSTEST", "SELECT v FROM t"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void InEnglishTheBackupDialogAsksForAChoiceBeforeEitherJob()
        {
            Mtd.Language = "en";
            using (frm_SYS_PCDataBackAndRestore form = new frm_SYS_PCDataBackAndRestore())
            {
                form.Show();
                Assert.Equal("Data backup", Dialogs.Find<TabPage>(form, "tabDataBackup").Text);
                Dialogs.Find<Button>(form, "btnBackup").PerformClick();
                Assert.Equal("No backup selected", Dialogs.NextMessage());
                Dialogs.Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Dialogs.Find<Button>(form, "btnRestore").PerformClick();
                Assert.Equal("Please choose a database backup file", Dialogs.NextMessage());
            }
        }

        [Fact]
        public void GetIO_ConfigReturnsOnlyItsGroupInIdOrder()
        {
            Db.Execute("AWS_V5", "DELETE FROM io_config; INSERT INTO io_config (machine_id, io_group, io_name, io_address, io_value) VALUES " +
                "('1','OTHER','b','D00002',0), ('1','S_OV_T','x','D00009',0), ('1','OTHER','a','D00001',0), ('2','OTHER','y','D00008',0)");

            // For machine 1, group OTHER has rows with addresses D00002 and D00001, inserted in
            // that order, so id order puts D00002 first (assuming ids grow with insertion). The
            // S_OV_T row and the machine 2 row must be left out.
            DataTable dt = new B_SystemConfig().GetIO_Config("1", "OTHER");

            Assert.Equal(new[] { "D00002", "D00001" }, dt.Rows.Cast<DataRow>().Select(r => (string)r["IOAddress"]));
            // Column names are checked as well, since callers read the renamed aliases.
            Assert.Equal(new[] { "id", "IOName", "IOAddress", "IOValue" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Db.Execute("AWS_V5", "DELETE FROM io_config");
        }

        [Fact]
        public void TestDBConnThrowsWhenTheServerRefusesThePassword()
        {
            // The first call proves the connection works before the password is changed.
            new B_MainForm().TestDBConn();
            Db.Execute("postgres", "ALTER ROLE aws PASSWORD 'changed'");
            // Clearing the pools forces the next open to log in again, instead of reusing a pooled
            // connection opened before the change.
            NpgsqlConnection.ClearAllPools();
            try
            {
                Assert.ThrowsAny<Exception>(() => new B_MainForm().TestDBConn());
            }
            finally
            {
                // The finally block restores the role's password, so later tests can still connect
                // even if the assertion fails.
                NpgsqlConnection.ClearAllPools();
                Db.Execute("postgres", "ALTER ROLE aws PASSWORD 'aws'", "changed");
            }
        }
    }
}
