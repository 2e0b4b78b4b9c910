using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Npgsql;
using Xunit;

// The dialogs share Common.Mtd, the PLC port and the database, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoScale.Tests
{
    /// <summary>
    /// Drives the dialogs under Mono: closes the message boxes they show (Mono's MessageBoxForm),
    /// keeping their texts, and pumps the test thread's messages while the PLC replies arrive.
    /// </summary>
    static class Dialogs
    {
        static readonly Type boxType = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        static readonly FieldInfo boxText = boxType.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly List<string> messages = new List<string>();
        static readonly HashSet<Form> closed = new HashSet<Form>();
        static readonly System.Threading.Timer closer = new System.Threading.Timer(_ => CloseMessageBoxes(), null, 100, 100);

        static void CloseMessageBoxes()
        {
            Form[] forms;
            try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return; }
            lock (messages)
            {
                foreach (Form box in forms.Where(f => f.GetType() == boxType && closed.Add(f)))
                {
                    messages.Add((string)boxText.GetValue(box));
                    box.BeginInvoke(new Action(box.Close));
                }
            }
        }

        /// <summary>The texts of the message boxes shown since the last call.</summary>
        public static string[] Messages()
        {
            lock (messages)
            {
                string[] shown = messages.ToArray();
                messages.Clear();
                return shown;
            }
        }

        /// <summary>Pumps until a message box has been shown and closed; gives its text.</summary>
        public static string NextMessage()
        {
            List<string> shown = new List<string>();
            PumpUntil(() => { shown.AddRange(Messages()); return shown.Count > 0; });
            return shown.Single();
        }

        public static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }

    /// <summary>Statements of the tests' own against the server that src/App.config names.</summary>
    static class Db
    {
        public static object Execute(string database, string sql, string password = null)
        {
            NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["AWS_V5"].ConnectionString) { Database = database };
            csb.Password = password ?? csb.Password;
            using (NpgsqlConnection conn = new NpgsqlConnection(csb.ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
