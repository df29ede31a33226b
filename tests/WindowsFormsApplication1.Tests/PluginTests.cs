/*
 * Opens generated plugins in a FormMain, edits grid cells and saves. The result is checked against
 * Files.Dump of a file that Files builds directly, then by reopening the saved file. OpenMain sets
 * an empty record-field list before openPlugin, so each test starts from the same list. The tests
 * cover which tab each field lands on, repeated fields, compressed and XXXX-sized fields, the
 * localized flag with string IDs, refusal of a damaged file, and two windows kept apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class PluginTests
    {
        static FormMain OpenMain(string plugin)
        {
            FormMain main = Ui.NewMain();
            main.setRecordFields(new List<string>());
            main.openPlugin(plugin);
            return main;
        }

        [Fact]
        public void OpenListsEachFieldOnItsTab()
        {
            string dir = Files.TempDir();
            FormMain main = OpenMain(Files.TestPlugin(dir, "test.esp"));

            DataGridView strings = Ui.Grid(main, 0);
            DataGridView dlstrings = Ui.Grid(main, 1);
            // There are two FULL fields, the weapon's and then the book's, in file order; record
            // IDs show as eight hex digits.
            Assert.Equal(2, strings.Rows.Count);
            Assert.Equal(new[] { "00012EB7", "WEAP", "FULL", "", "Iron Sword" }, Ui.Row(strings, 0));
            Assert.Equal(new[] { "0001ACB4", "BOOK", "FULL", "", "Old Book" }, Ui.Row(strings, 1));
            Assert.Equal(2, dlstrings.Rows.Count);
            Assert.Equal("A plain blade.", dlstrings.Rows[0].Cells[4].Value);
            // The compressed record's DESC, read with the length its XXXX field gives.
            Assert.Equal(Files.BigDesc, dlstrings.Rows[1].Cells[4].Value);
            // No field of this plugin lands on the ILSTRINGS tab.
            Assert.Equal(0, Ui.Grid(main, 2).Rows.Count);
            // The plugin was written with TES4 flags 0, so the localized item starts unchecked.
            Assert.False(Ui.Get<ToolStripMenuItem>(main, "localizedToolStripMenuItem").Checked);
            main.Close();
        }

        [Fact]
        public void SecondOccurrenceOfAFieldIsNamedWithItsPosition()
        {
            string dir = Files.TempDir();
            string plugin = Files.Plugin(dir, "npc.esp", false, Files.Group("NPC_", Files.Record("NPC_", 0x10, false,
                Files.Field("FULL", Files.Text("Guard")), Files.Field("SHRT", Files.Text("Bob")), Files.Field("SHRT", Files.Text("Rob")))));
            FormMain main = OpenMain(plugin);
            DataGridView strings = Ui.Grid(main, 0);
            // This edits the third row, which is the second SHRT.
            strings.Rows[2].Cells[4].Value = "Robert";
            main.savePlugin(Path.Combine(dir, "out.esp"));

            Assert.Equal(new[] { "FULL", "SHRT", "SHRT:2" }, strings.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
            FormMain reopened = OpenMain(Path.Combine(dir, "out.esp"));
            // Bob stays and Robert reaches the second SHRT, so the suffixed name picks that
            // occurrence on save.
            Assert.Equal(new[] { "Guard", "Bob", "Robert" }, Ui.Grid(reopened, 0).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[4].Value));
            main.Close();
            reopened.Close();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavedTextReadsBackWithOtherFieldsUnchanged(bool compress)
        {
            string dir = Files.TempDir();
            string plugin = Files.TestPlugin(dir, "test.esp");
            // This file is built with the edited texts, so the saved file should dump to it. "A
            // short tale." is 14 bytes with its zero, so its XXXX holds 0E-00-00-00.
            string expected = Files.TestPlugin(dir, "expected.esp", "Epee de fer", "A short tale.");
            FormMain main = OpenMain(plugin);
            Ui.Grid(main, 0).Rows[0].Cells[4].Value = "Epee de fer";
            // The big field after XXXX gets another length.
            Ui.Grid(main, 1).Rows[1].Cells[4].Value = "A short tale.";
            // Checked is set directly, without a click, to choose the compression setting that
            // savePlugin uses.
            Ui.Get<ToolStripMenuItem>(main, "compressToolStripMenuItem").Checked = compress;
            string saved = Path.Combine(dir, "saved.esp");
            main.savePlugin(saved);

            Assert.Equal(Files.Dump(expected), Files.Dump(saved));
            FormMain reopened = OpenMain(saved);
            Assert.Equal("Epee de fer", Ui.Grid(reopened, 0).Rows[0].Cells[4].Value);
            Assert.Equal("A short tale.", Ui.Grid(reopened, 1).Rows[1].Cells[4].Value);
            // Saved again the other way, the records' compressed flag follows.
            Ui.Get<ToolStripMenuItem>(main, "compressToolStripMenuItem").Checked = !compress;
            // Overwrites the same file, so saving over an existing plugin is checked as well.
            main.savePlugin(saved);
            Assert.Equal(Files.Dump(expected), Files.Dump(saved));
            main.Close();
            reopened.Close();
        }

        [Fact]
        public void LocalizedSaveWritesTheIDAndSetsTheBit()
        {
            string dir = Files.TempDir();
            FormMain main = OpenMain(Files.TestPlugin(dir, "test.esp"));
            Ui.Click(main, "localizedToolStripMenuItem");
            // IDs are typed in hex: 1A2B is saved as bytes 2B-1A-00-00 and 15 as 15-00-00-00.
            Ui.Grid(main, 0).Rows[0].Cells[3].Value = "1A2B";
            Ui.Grid(main, 1).Rows[1].Cells[3].Value = "15";
            string saved = Path.Combine(dir, "localized.esp");
            main.savePlugin(saved);

            // Byte 8 is the first byte of the TES4 flags, after four type bytes and four size
            // bytes.
            Assert.Equal(0x80, File.ReadAllBytes(saved)[8] & 0x80);
            List<string> fields = Files.Dump(saved);
            Assert.Contains("00012EB7 WEAP FULL " + BitConverter.ToString(BitConverter.GetBytes(0x1A2Bu)), fields);
            // The XXXX before the big field holds the new length of its data.
            Assert.Contains("0001ACB4 BOOK XXXX 04-00-00-00", fields);
            Assert.Contains("0001ACB4 BOOK DESC 15-00-00-00", fields);
            // Fields that were not edited keep their bytes.
            Assert.Contains("0001ACB4 BOOK DATA 01-02-03-04", fields);
            FormMain reopened = OpenMain(saved);
            Assert.True(Ui.Get<ToolStripMenuItem>(reopened, "localizedToolStripMenuItem").Checked);
            Assert.Equal(new[] { "00012EB7", "WEAP", "FULL", "1A2B", "" }, Ui.Row(Ui.Grid(reopened, 0), 0));
            // After reopening, the ID column shows the saved IDs and the text column is empty.
            Assert.Equal(new[] { "0001ACB4", "BOOK", "DESC", "15", "" }, Ui.Row(Ui.Grid(reopened, 1), 1));
            main.Close();
            reopened.Close();
        }

        [Fact]
        public void DamagedPluginIsRefusedAndTheOpenOneKept()
        {
            string dir = Files.TempDir();
            string plugin = Files.TestPlugin(dir, "test.esp");
            string damaged = Path.Combine(dir, "damaged.esp");
            byte[] data = File.ReadAllBytes(plugin);
            // Dropping the last 10 bytes cuts the compressed BOOK record, the file's last record,
            // short.
            File.WriteAllBytes(damaged, data.Take(data.Length - 10).ToArray());
            FormMain main = OpenMain(plugin);

            string title = null;
            // The error appears as a modal form, so WithDialog<Form> catches whichever box appears
            // and reads its title.
            Ui.WithDialog<Form>(() => main.openPlugin(damaged), box =>
            {
                title = box.Text;
                box.Close();
            });
            Assert.Equal(Properties.Resources.ErrorTitle, title);
            Assert.Equal(2, Ui.Grid(main, 0).Rows.Count);
            string saved = Path.Combine(dir, "saved.esp");
            main.savePlugin(saved);
            // Saving reproduces the first plugin, so the failed read left its records in place.
            Assert.Equal(Files.Dump(plugin), Files.Dump(saved));
            main.Close();
        }

        [Fact]
        public void TwoWindowsSaveTheirOwnRecords()
        {
            string dir = Files.TempDir();
            string first = Files.TestPlugin(dir, "first.esp", "First Sword");
            string second = Files.Plugin(dir, "second.esp", false, Files.Group("ARMO", Files.Record("ARMO", 0x22, false, Files.Field("FULL", Files.Text("Helmet")))));
            FormMain a = OpenMain(first);
            FormMain b = OpenMain(second);
            a.savePlugin(Path.Combine(dir, "a.esp"));
            b.savePlugin(Path.Combine(dir, "b.esp"));

            // Each save reproduces its own window's plugin, so records read by one window do not
            // reach the other's save.
            Assert.Equal(Files.Dump(first), Files.Dump(Path.Combine(dir, "a.esp")));
            Assert.Equal(Files.Dump(second), Files.Dump(Path.Combine(dir, "b.esp")));
            a.Close();
            b.Close();
        }
    }
}
