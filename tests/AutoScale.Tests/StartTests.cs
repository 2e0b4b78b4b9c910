/*
 * Checks two start-up concerns. Log cleanup must remove only files older than the cutoff, and the
 * program assembly must carry every compiled start window and every language dictionary as BAML
 * resources.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using Common;
using Xunit;

namespace AutoScale.Tests
{
    public class StartTests
    {
        [Fact]
        public void ClearLogsRemovesLogsOlderThanThirtyDaysOnly()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            string oldLog = Path.Combine(folder, "old.log"), newLog = Path.Combine(folder, "new.log");
            File.WriteAllText(oldLog, "");
            File.WriteAllText(newLog, "");
            // 31 days is just past the 30-day cutoff; the other file keeps its current write time.
            File.SetLastWriteTime(oldLog, DateTime.Now.AddDays(-31));

            new Mtd().ClearLogs();

            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(newLog));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ProgramHoldsEveryStartWindowAndLanguageDictionary()
        {
            string[] names;
            // WPF stores compiled XAML in the assembly's AutoScale.g.resources under lowercase
            // .baml keys, so the keys are read straight from that resource.
            using (Stream stream = typeof(Mtd).Assembly.GetManifestResourceStream("AutoScale.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
                names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();

            foreach (string window in new[] { "M2412", "FT0CT0MT0", "AotoManualScale", "AutoSingleMachine", "AutoDoubleMachine", "M1010", "ManualScaleSWS",
                "ManualScaleEPLA", "ManualScalePC01", "ManualScalePowder", "ManualScaleSWS_test", "M0402_test", "M0804" })
                Assert.Contains(window.ToLowerInvariant() + ".baml", names);
            foreach (string language in new[] { "cn", "tw", "en", "vn" })
                Assert.Contains("resources/resources." + language + ".baml", names);
        }
    }
}
