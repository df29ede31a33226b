/*
 * Checks main-window behavior driven through the UI. It covers the application context's window
 * count and exit, the record-fields dialog's display and storage format, and the Edit text dialog
 * together with undo. Each test opens its windows, acts through menu clicks or WithDialog, and
 * closes them at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void ContextOpensWindowsAndEndsWithTheLast()
        {
            MultiMainFormAppContext context = new MultiMainFormAppContext();
            bool ended = false;
            context.ThreadExit += (s, e) => ended = true;
            // The window made by the constructor is the one most recently added to OpenForms.
            FormMain first = Application.OpenForms.OfType<FormMain>().Last();
            FormMain second = context.createNewMainForm();

            Assert.True(first.Visible && second.Visible);
            Assert.Equal(3, Ui.Get<TabControl>(second, "tabControl1").TabCount);
            first.Close();
            Application.DoEvents();
            // Closing one of two windows leaves the count at one, so the thread must not exit yet.
            Assert.False(ended);
            second.Close();
            Application.DoEvents();
            Assert.True(ended);
            // With no window active there is no current main form.
            Assert.Null(Program.GetCurrentMainFormInstance());
        }

        [Fact]
        public void RecordFieldsShowsResetsAndStoresUpperCased()
        {
            FormMain main = Ui.NewMain();
            // Each entry reads FIELD:RECORD,n. The asserts below show that n 0 displays as STRINGS
            // and n 2 as ILSTRINGS, and that saving DLSTRINGS stores n 1.
            main.setRecordFields(new List<string> { "FULL:WEAP,0", "NAM1:INFO,2" });

            Ui.WithDialog<FormFields>(main, "recordFieldsToolStripMenuItem", dialog =>
            {
                DataGridView grid = Ui.Get<DataGridView>(dialog, "dataGridView1");
                Assert.Equal(new[] { "FULL", "WEAP", "STRINGS" }, Ui.Row(grid, 0).ToArray());
                Assert.Equal(new[] { "NAM1", "INFO", "ILSTRINGS" }, Ui.Row(grid, 1).ToArray());

                Ui.Get<Button>(dialog, "btnReset").PerformClick();
                // The defaults, plus the grid's blank new row.
                Assert.Equal(52, grid.Rows.Count);
                // Row 50 is the last of the 51 default rows.
                Assert.Equal(new[] { "NAM1", "INFO", "ILSTRINGS" }, Ui.Row(grid, 50).ToArray());

                grid.Rows.Clear();
                grid.Rows.Add("desc", "book", "DLSTRINGS");
                // A type chosen with no record or field is dropped.
                grid.Rows.Add(null, null, "STRINGS");
                Ui.Get<Button>(dialog, "btnOk").PerformClick();
            });

            // Record and field come back upper-cased, DLSTRINGS maps to 1, and the row with only a
            // type is not stored.
            Assert.Equal(new List<string> { "DESC:BOOK,1" }, main.getRecordFields());
            // Sets back an empty list, the same starting list the other test classes use.
            main.setRecordFields(new List<string>());
            main.Close();
        }

        [Fact]
        public void EditTextWritesTheCellAndUndoPutsItBack()
        {
            FormMain main = Ui.NewMain();
            DataGridView grid = Ui.Grid(main, 0);
            grid.Rows.Add("00012EB7", "WEAP", "FULL", "", "Iron Sword");
            grid.CurrentCell = grid.Rows[0].Cells[4];
            // A cell left in edit mode must not put its old text back after Edit text.
            grid.BeginEdit(true);

            Ui.WithDialog<FormEdit>(main, "editTextToolStripMenuItem", dialog =>
            {
                TextBox text = Ui.Get<TextBox>(dialog, "tbString");
                Assert.Equal("Iron Sword", text.Text);
                text.Text = "Epee de fer";
                Ui.Get<Button>(dialog, "btnOk").PerformClick();
            });
            // Ending the edit after the dialog has closed is where a stale edit value would
            // overwrite the new text.
            grid.EndEdit();
            Assert.Equal("Epee de fer", grid.Rows[0].Cells[4].Value);

            // One undo step restores the text that the dialog replaced.
            Ui.Click(main, "undoToolStripMenuItem");
            Assert.Equal("Iron Sword", grid.Rows[0].Cells[4].Value);
            main.Close();
        }
    }
}
