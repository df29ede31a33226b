/*
 * Exercises the string tables. It checks that the three formats are read in the encoding the file
 * name selects. It also covers the chooser opened from the Strings menu item: its filter, search,
 * sorting, double-click and copy into the main grids, added languages, hex or decimal IDs and
 * locked tabs. Tables writes a Polish set of three tables. OpenChooser sets
 * Settings.Default.SearchCheckBox to true, loads the tables, opens a plugin and shows the chooser,
 * whose private fields the tests then reach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class StringsTests
    {
        /// <summary>
        /// This text lies outside ASCII but fits code page 1250, so reading it back with another
        /// language's encoding gives different text.
        /// </summary>
        const string Polish = "Za\u017c\u00f3\u0142\u0107 g\u0119\u015bl\u0105 ja\u017a\u0144";

        // Test_Polish.STRINGS, .DLSTRINGS and .ILSTRINGS in code page 1250.
        static string Tables(string dir)
        {
            Encoding cp1250 = Encoding.GetEncoding(1250);
            string file = Path.Combine(dir, "Test_Polish.STRINGS");
            // The .STRINGS table holds two entries and the other tables one each, which fixes the
            // chooser lists' row counts below.
            Files.Strings(file, cp1250, new Dictionary<uint, string> { { 0x1A, Polish }, { 0x1B, "Miecz" } });
            Files.Strings(Path.Combine(dir, "Test_Polish.DLSTRINGS"), cp1250, new Dictionary<uint, string> { { 0x2A, "Opis" } });
            Files.Strings(Path.Combine(dir, "Test_Polish.ILSTRINGS"), cp1250, new Dictionary<uint, string> { { 0x3A, "G\u0142os" } });
            return file;
        }

        // A main window with the test plugin open and the chooser opened from the Strings item.
        static frmChooseString OpenChooser(out FormMain main, string dir, bool localized = false, string tables = null)
        {
            Properties.Settings.Default.SearchCheckBox = true;
            main = Ui.NewMain();
            main.setRecordFields(new List<string>());
            string plugin = Files.TestPlugin(dir, "test.esp");
            if (localized)
            {
                // This FULL holds the 4-byte string ID 0x1B instead of text.
                plugin = Files.Plugin(dir, "loc.esp", true, Files.Group("WEAP", Files.Record("WEAP", 0x5, false, Files.Field("FULL", BitConverter.GetBytes(0x1Bu)))));
            }
            main.loadStrings(tables ?? Tables(dir));
            main.openPlugin(plugin);
            Ui.Click(main, "stringsToolStripMenuItem");
            // The Strings item opens the chooser without blocking, so it is read from main's
            // chooser field after the click returns.
            return Ui.Get<frmChooseString>(main, "chooser");
        }

        static DataGridView List(frmChooseString chooser, string name)
        {
            return Ui.Get<DataGridView>(chooser, name);
        }

        static void ClickHeader(DataGridView list, int column)
        {
            // Row index -1 marks a header cell. Calling the protected override runs the same
            // handling as a left click on that header.
            Ui.Call(list, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
        }

        static string[] Column(DataGridView list, int column)
        {
            return Enumerable.Range(0, list.Rows.Count).Select(r => Ui.Row(list, r)[column]).ToArray();
        }

        [Fact]
        public void ReadStringsReadsEachFormatInTheLanguagesEncoding()
        {
            string dir = Files.TempDir();
            string file = Tables(dir);
            FormMain main = Ui.NewMain();
            // getEncoding picks the encoding from the file name it is given, and later readStrings
            // calls use it.
            main.getEncoding(file);

            Assert.Equal(Polish, main.readStrings(file)[0x1Au]);
            Assert.Equal("Miecz", main.readStrings(file)[0x1Bu]);
            Assert.Equal("Opis", main.readStrings(Path.ChangeExtension(file, ".DLSTRINGS"))[0x2Au]);
            Assert.Equal("G\u0142os", main.readStrings(Path.ChangeExtension(file, ".ILSTRINGS"))[0x3Au]);
            // A file that does not exist gives an empty dictionary rather than an exception.
            Assert.Empty(main.readStrings(Path.Combine(dir, "Test_Polish.missing")));

            // Switching to an English name changes the encoding, so the Polish bytes decode to
            // different text.
            main.getEncoding(Path.Combine(dir, "Test_English.STRINGS"));
            Assert.NotEqual(Polish, main.readStrings(file)[0x1Au]);
            main.Close();
        }

        [Fact]
        public void ChooserShowsTheTablesAndFilters()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir());
            DataGridView sList = List(chooser, "dgvSlist");

            // While the chooser is open its menu item is disabled, and closing the chooser enables
            // it again.
            Assert.False(Ui.Get<ToolStripMenuItem>(main, "stringsToolStripMenuItem").Enabled);
            // IDs show in hex without leading zeros.
            Assert.Equal(new[] { "1A", Polish }, Ui.Row(sList, 0));
            Assert.Equal(new[] { "1B", "Miecz" }, Ui.Row(sList, 1));
            Assert.Equal(new[] { "2A", "Opis" }, Ui.Row(List(chooser, "dgvDlist"), 0));
            Assert.Equal(new[] { "3A", "G\u0142os" }, Ui.Row(List(chooser, "dgvIlist"), 0));

            TextBox search = Ui.Get<TextBox>(chooser, "tbSearch");
            // The filter matches the ID column as well as the text.
            search.Text = "1B";
            Assert.Equal(new[] { "1B", "Miecz" }, Ui.Row(sList, 0));
            Assert.Equal(1, sList.Rows.Count);
            search.Text = "g\u0119\u015bl";
            Assert.Equal("1A", Ui.Row(sList, 0)[0]);
            Assert.Equal(1, sList.Rows.Count);
            // A filter that matches nothing still leaves 1A as the first row shown.
            search.Text = "no such text";
            Assert.Equal("1A", Ui.Row(sList, 0)[0]);
            search.Text = "";
            Assert.Equal(2, sList.Rows.Count);

            chooser.Close();
            Application.DoEvents();
            Assert.True(Ui.Get<ToolStripMenuItem>(main, "stringsToolStripMenuItem").Enabled);
            main.Close();
        }

        [Fact]
        public void SearchIsOffWhileFilteringAndStepsInTheOrderShown()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir());
            DataGridView sList = List(chooser, "dgvSlist");
            Button search = Ui.Get<Button>(chooser, "btnSearch");
            // With filtering on, the Search button is disabled, and unchecking the filter enables
            // it.
            Assert.False(search.Enabled);

            Ui.Get<CheckBox>(chooser, "chkFilter").Checked = false;
            Assert.True(search.Enabled);
            // By Text: Miecz (1B), then the Polish text (1A).
            ClickHeader(sList, 1);
            // Lower-case 1a still finds ID 1A.
            Ui.Get<TextBox>(chooser, "tbSearch").Text = "1a";
            sList.CurrentCell = sList.Rows[0].Cells[0];
            // Starting from the first shown row, 1B, the search moves to 1A, the next row in the
            // text-sorted order.
            search.PerformClick();
            Assert.Equal("1A", sList.CurrentRow.Cells[0].Value);
            main.Close();
        }

        [Fact]
        public void HeaderClickSortsIDsByNumberAndTheNextClickTurnsTheOrder()
        {
            string dir = Files.TempDir();
            string tables = Path.Combine(dir, "Sort_English.STRINGS");
            // 0x10 and 0xF sort one way as numbers and the other way as hex text, which lets the
            // test tell the two apart.
            Files.Strings(tables, Encoding.GetEncoding(1252), new Dictionary<uint, string> { { 0x10, "Axe" }, { 0xF, "Bow" } });
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, dir, false, tables);
            DataGridView sList = List(chooser, "dgvSlist");

            ClickHeader(sList, 1);
            // Sorted by text, Axe (10) comes before Bow (F).
            Assert.Equal(new[] { "10", "F" }, Column(sList, 0));
            ClickHeader(sList, 0);
            // The first ID click sorts ascending by number, 15 before 16.
            Assert.Equal(new[] { "F", "10" }, Column(sList, 0));
            ClickHeader(sList, 0);
            // A second click on the same header reverses the order.
            Assert.Equal(new[] { "10", "F" }, Column(sList, 0));
            main.Close();
        }

        [Fact]
        public void DoubleClickFillsTheCurrentRowAndUndoTakesItBack()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir());
            DataGridView grid = Ui.Grid(main, 0);

            // Row 1 of the list is 1B Miecz, and the double-click fills row 0, the main grid's
            // current row.
            Ui.Call(chooser, "dgvSlist_CellMouseDoubleClick", List(chooser, "dgvSlist"),
                new DataGridViewCellMouseEventArgs(1, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
            Assert.Equal(new[] { "00012EB7", "WEAP", "FULL", "1B", "Miecz" }, Ui.Row(grid, 0));

            // Undo takes the change back in two steps, first the text and then the ID.
            Ui.Click(main, "undoToolStripMenuItem");
            Assert.Equal("Iron Sword", grid.Rows[0].Cells[4].Value);
            Ui.Click(main, "undoToolStripMenuItem");
            Assert.Equal("", grid.Rows[0].Cells[3].Value);

            // A double-click anywhere in a DLSTRINGS cell, on the DLSTRINGS tab.
            Ui.Get<TabControl>(main, "tabControl1").SelectedIndex = 1;
            Ui.Grid(main, 1).CurrentCell = Ui.Grid(main, 1).Rows[1].Cells[0];
            // Column 1 of row 0 is the DLSTRINGS entry 2A Opis, which goes into the BOOK DESC row
            // made current above.
            Ui.Call(List(chooser, "dgvDlist"), "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));
            Assert.Equal(new[] { "0001ACB4", "BOOK", "DESC", "2A", "Opis" }, Ui.Row(Ui.Grid(main, 1), 1));
            main.Close();
        }

        [Fact]
        public void CopyInTheChooserPastesFromTheCurrentRow()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir());
            DataGridView sList = List(chooser, "dgvSlist");
            Ui.Get<TextBox>(chooser, "tbSearch").Text = "";
            DataGridView grid = Ui.Grid(main, 0);
            grid.CurrentCell = grid.Rows[0].Cells[0];

            // Selects the Text cells of both rows and copies them with Ctrl+C through the list's
            // key handler.
            sList.ClearSelection();
            sList.Rows[0].Cells[1].Selected = true;
            sList.Rows[1].Cells[1].Selected = true;
            Ui.Call(chooser, "dgvlist_KeyDown", sList, new KeyEventArgs(Keys.Control | Keys.C));
            // Pasting at row 0 puts the copied cells into the text column of rows 0 and 1, in
            // their order.
            Ui.Click(main, "pasteToolStripMenuItem");
            Assert.Equal(Polish, grid.Rows[0].Cells[4].Value);
            Assert.Equal("Miecz", grid.Rows[1].Cells[4].Value);

            // An added language's column lies past Text and goes into Text.
            main.copyBuffer = new[] { new CopyData { row = 7, column = 5, data = "Epee" } };
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Ui.Click(main, "pasteToolStripMenuItem");
            Assert.Equal("Epee", grid.Rows[1].Cells[4].Value);
            main.Close();
        }

        [Fact]
        public void AddLanguageFillsItsColumnByIDOnce()
        {
            string dir = Files.TempDir();
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, dir);
            string french = Path.Combine(dir, "Test_French.STRINGS");
            // 0x1B is in the Polish table and 0x99 is not, and the French DLSTRINGS table is
            // empty.
            Files.Strings(french, Encoding.GetEncoding(1252), new Dictionary<uint, string> { { 0x1B, "\u00c9p\u00e9e" }, { 0x99, "Autre" } });
            Files.Strings(Path.ChangeExtension(french, ".DLSTRINGS"), Encoding.GetEncoding(1252), new Dictionary<uint, string>());

            // Picking another of the language's files again adds no second column.
            foreach (string picked in new[] { french, Path.ChangeExtension(french, ".DLSTRINGS") })
            {
                // btnAddLang opens a modal dialog whose editable combo box takes the file path and
                // whose accept button confirms it.
                Ui.WithDialog<Form>(() => Ui.Get<Button>(chooser, "btnAddLang").PerformClick(), dialog =>
                {
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = picked;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
            }

            DataTable table = Ui.Get<DataTable>(chooser, "sDataSource");
            // The table has ID, Text and one French column, so picking the French DLSTRINGS after
            // the French STRINGS added no fourth column.
            Assert.Equal(3, table.Columns.Count);
            // Row 0 is ID 1A, which the French table lacks, so its French cell stays DBNull. Row
            // 1, ID 1B, gets the French text.
            Assert.Equal(DBNull.Value, table.Rows[0][2]);
            Assert.Equal("\u00c9p\u00e9e", table.Rows[1][2]);
            main.Close();
        }

        [Fact]
        public void HexDecimalTurnsTheIDsInBothWindows()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir(), true);
            // The plugin's FULL holds ID 0x1B, shown as 1B with the text Miecz from the loaded
            // table.
            Assert.Equal(new[] { "00000005", "WEAP", "FULL", "1B", "Miecz" }, Ui.Row(Ui.Grid(main, 0), 0));

            // The chooser opens filtered to the current row's text, Miecz.
            Ui.Click(main, "hexDecimalToolStripMenuItem");
            // 0x1B is 27 in decimal, and the chooser's list switches as well.
            Assert.Equal("27", Ui.Grid(main, 0).Rows[0].Cells[3].Value);
            Assert.Equal(new[] { "27" }, Column(List(chooser, "dgvSlist"), 0));
            // getIDFormat returns the format string now in use, and the menu item's text names the
            // current display.
            Assert.Equal("d", main.getIDFormat());
            Assert.Equal("Decimal Display", Ui.Get<ToolStripMenuItem>(main, "hexDecimalToolStripMenuItem").Text);
            Ui.Get<TextBox>(chooser, "tbSearch").Text = "";
            // With the filter cleared both IDs show, 0x1A as 26 and 0x1B as 27.
            Assert.Equal(new[] { "26", "27" }, Column(List(chooser, "dgvSlist"), 0));

            Ui.Click(main, "hexDecimalToolStripMenuItem");
            // A second click turns both windows back to hex.
            Assert.Equal("1B", Ui.Grid(main, 0).Rows[0].Cells[3].Value);
            Assert.Equal(new[] { "1A", "1B" }, Column(List(chooser, "dgvSlist"), 0));
            main.Close();
        }

        [Fact]
        public void LockedTabsFollowEachOther()
        {
            FormMain main;
            frmChooseString chooser = OpenChooser(out main, Files.TempDir());
            TabControl mainTabs = Ui.Get<TabControl>(main, "tabControl1");
            TabControl chooserTabs = Ui.Get<TabControl>(chooser, "tabControl1");

            mainTabs.SelectedIndex = 1;
            // While unlocked, the chooser keeps its own tab.
            Assert.Equal(0, chooserTabs.SelectedIndex);

            // Once locked, a tab change in either window selects the same tab in the other.
            Ui.Click(main, "lockTabsToolStripMenuItem");
            mainTabs.SelectedIndex = 2;
            Assert.Equal(2, chooserTabs.SelectedIndex);
            chooserTabs.SelectedIndex = 0;
            Assert.Equal(0, mainTabs.SelectedIndex);
            main.Close();
        }
    }
}
