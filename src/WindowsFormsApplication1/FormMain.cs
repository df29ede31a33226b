/*
 * Loads a game plugin through TES4esp and walks its record tree. For each record field listed in
 * the settings, it adds a row to one of three grids, one grid per string-table type. The user
 * edits IDs and text in those grids, with undo, paste, an edit dialog and a chooser fed from
 * loaded string tables. savePlugin writes each row back through wrField and then writes the file.
 * The shared state is esp, espFields, stringTables, SkyrimEncoding, idFormat and the undo pair
 * undoStack/undoText. A plugin must be opened before Save plugin is enabled, and the chooser needs
 * loadStrings to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AzazelDev.Collections.Trees;
using Microsoft.Win32;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
    public partial class FormMain : Form
    {
        // "FIELD:RECORD,type" with type 0 STRINGS, 1 DLSTRINGS, 2 ILSTRINGS.
        private static readonly string[] defaultRecordFields = new string[] {
            "FULL:ACTI,0", "FULL:ALCH,0", "FULL:AMMO,0", "FULL:APPA,0", "FULL:ARMO,0", "FULL:BOOK,0",
            "FULL:CELL,0", "FULL:CLAS,0", "FULL:CONT,0", "FULL:DIAL,0", "FULL:DOOR,0", "FULL:ENCH,0",
            "FULL:FACT,0", "FULL:FLOR,0", "FULL:FURN,0", "FULL:INGR,0", "FULL:KEYM,0", "FULL:LCTN,0",
            "FULL:LIGH,0", "FULL:MESG,0", "FULL:MGEF,0", "FULL:MISC,0", "FULL:NPC_,0", "FULL:PERK,0",
            "FULL:QUST,0", "FULL:RACE,0", "FULL:SCRL,0", "FULL:SHOU,0", "FULL:SLGM,0", "FULL:SPEL,0",
            "FULL:TREE,0", "FULL:WEAP,0", "FULL:WRLD,0", "SHRT:NPC_,0", "RNAM:INFO,0", "ITXT:MESG,0",
            "DESC:AMMO,1", "DESC:ARMO,1", "DESC:BOOK,1", "DESC:CLAS,1", "DESC:LSCR,1", "DESC:MESG,1",
            "DESC:PERK,1", "DESC:RACE,1", "DESC:SCRL,1", "DESC:SHOU,1", "DESC:SPEL,1", "DESC:WEAP,1",
            "DNAM:MGEF,1", "CNAM:QUST,1",
            "NAM1:INFO,2"
        };

        public CultureInfo userCulture = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// Either "X" (uppercase hex) or "d" (decimal); it is used to show IDs in column 3 and to
        /// parse them back, so string ID 418 shows as "1A2" in hex mode and "418" in decimal mode.
        /// </summary>
        public string idFormat = "X";
        /// <summary>
        /// Set from outside this class; pasting places its cells relative to the smallest row among
        /// them.
        /// </summary>
        public CopyData[] copyBuffer = null;
        /// <summary>
        /// Read once per window from the registry; it is empty when the key is absent.
        /// </summary>
        public string SkryimInstallDir = readInstallDir();

        /// <summary>
        /// Starts as code page 1252 and is replaced by getEncoding when a strings file is picked;
        /// it decodes both plugin field text and string tables, so plugin text uses whatever
        /// encoding was in force when the plugin was opened.
        /// </summary>
        private Encoding SkyrimEncoding = Encoding.GetEncoding(1252);
        /// <summary>
        /// Replaced only after readESP succeeds, so a failed open keeps the previous plugin.
        /// </summary>
        private TES4esp esp = null;
        /// <summary>
        /// Snapshot of the field list taken at open time; save passes this same list to wrField
        /// even if the settings change meanwhile.
        /// </summary>
        private List<string> espFields = null;
        /// <summary>
        /// Index 0 STRINGS, 1 DLSTRINGS, 2 ILSTRINGS, matching the type number in the field entries
        /// and the grid order; null until loadStrings.
        /// </summary>
        private Hashtable[] stringTables = null;
        private frmChooseString chooser = null;
        private DataGridView[] grids;
        /// <summary>
        /// Each entry pairs a cell with the text it held before a change.
        /// </summary>
        private Stack<KeyValuePair<DataGridViewCell, string>> undoStack = new Stack<KeyValuePair<DataGridViewCell, string>>();
        // Text of the current cell before its last change, for dgv_checkUndo.
        private string undoText = "";

        public FormMain()
        {
            InitializeComponent();
            this.Icon = Resources.gnome_fish_blue;

            // Order must match the tab order and the type numbers 0, 1, 2, because currentGrid and
            // addRecordRows index this array directly.
            grids = new DataGridView[] { dgvStrings, dgvDLStrings, dgvILStrings };
            foreach (DataGridView dgv in grids)
            {
                // Other code addresses these columns by position: 2 is the field name, 3 is the ID
                // and 4 is the text.
                dgv.Columns.Add("FormID", "Form ID");
                dgv.Columns.Add("Record", "Record");
                dgv.Columns.Add("Field", "Field");
                dgv.Columns.Add("ID", "ID");
                dgv.Columns.Add("Text", "Text");
                // Form ID, record and field identify where savePlugin writes the row, so they are
                // not editable in the grid.
                dgv.Columns[0].ReadOnly = true;
                dgv.Columns[1].ReadOnly = true;
                dgv.Columns[2].ReadOnly = true;
                dgv.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        /// <summary>
        /// Returns the install path, or an empty string when either the key or the value is
        /// missing.
        /// </summary>
        private static string readInstallDir()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Bethesda Softworks\\Skyrim");
            if (key == null)
            {
                return "";
            }
            string path = Convert.ToString(key.GetValue("Installed Path", ""));
            key.Close();
            return path;
        }

        private DataGridView currentGrid()
        {
            // Tab index doubles as the grid index.
            return grids[tabControl1.SelectedIndex];
        }

        private bool chooserOpen()
        {
            // A chooser the user has closed is disposed but still referenced, so a null check
            // alone would not be enough.
            return (chooser != null) && !chooser.IsDisposed;
        }

        #region Record fields

        /// <summary>
        /// Copies the stored list so callers can change the result freely; a missing or empty
        /// setting yields the built-in defaults.
        /// </summary>
        public List<string> getRecordFields()
        {
            List<string> fields = new List<string>();
            if (Settings.Default.RecordFields != null)
            {
                foreach (string field in Settings.Default.RecordFields)
                {
                    fields.Add(field);
                }
            }
            // Nothing stored means the defaults.
            if (fields.Count == 0)
            {
                fields.AddRange(defaultRecordFields);
            }
            return fields;
        }

        /// <summary>
        /// Persists the list at once, but it only takes effect at the next openPlugin, which
        /// re-reads it into espFields.
        /// </summary>
        public void setRecordFields(List<string> fields)
        {
            StringCollection stored = new StringCollection();
            stored.AddRange(fields.ToArray());
            Settings.Default.RecordFields = stored;
            Settings.Default.Save();
        }

        #endregion

        #region Grid editing and undo

        /// <summary>
        /// Records the text before any edit, so dgv_checkUndo has the old value to push.
        /// </summary>
        private void dgv_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            undoText = Convert.ToString(dgv[e.ColumnIndex, e.RowIndex].Value);
        }

        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            dgv_checkUndo(dgv, Convert.ToString(dgv[e.ColumnIndex, e.RowIndex].Value));
        }

        // Called after the current cell of dgv got text: keeps its text from before for Undo.
        public void dgv_checkUndo(DataGridView dgv, string text)
        {
            // Pushes only on a real change. For example, entering "Iron" and editing it to "Steel"
            // pushes (cell, "Iron"); ending an edit with the text unchanged pushes nothing.
            if ((dgv.CurrentCell != null) && (text != undoText))
            {
                undoStack.Push(new KeyValuePair<DataGridViewCell, string>(dgv.CurrentCell, undoText));
            }
            // Once the cell's new text becomes the baseline, the next change to the same cell
            // records it as the previous value.
            undoText = text;
        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty stack makes Undo do nothing.
            if (undoStack.Count > 0)
            {
                KeyValuePair<DataGridViewCell, string> last = undoStack.Pop();
                // The old text is written straight to the cell without dgv_checkUndo, so an undo
                // does not add a new entry.
                last.Key.Value = last.Value;
                // Re-syncs the baseline when the restored cell is current; otherwise the next edit
                // would push stale text.
                if (last.Key.DataGridView.CurrentCell == last.Key)
                {
                    undoText = last.Value;
                }
            }
        }

        private void setCellText(DataGridView dgv, int row, int column, string text)
        {
            // A cell still being edited would put its old text back when the edit ends.
            dgv.EndEdit();
            // dgv_checkUndo records dgv.CurrentCell, so the target must become current first.
            // Moving the current cell also raises CellEnter, which captures the cell's old text as
            // undoText.
            dgv.CurrentCell = dgv.Rows[row].Cells[column];
            dgv.CurrentCell.Value = text;
            dgv_checkUndo(dgv, text);
        }

        /// <summary>
        /// Writes ID and text into the current row as two separate undo entries, so two undos are
        /// needed to revert both.
        /// </summary>
        public void setGridText(string id, string text)
        {
            DataGridView dgv = currentGrid();
            if (dgv.CurrentRow != null)
            {
                int row = dgv.CurrentRow.Index;
                setCellText(dgv, row, 3, id);
                setCellText(dgv, row, 4, text);
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dgv = currentGrid();
            if ((copyBuffer != null) && (dgv.CurrentRow != null))
            {
                int currentRow = dgv.CurrentRow.Index;
                // Keeps the buffer's row layout. With buffer rows 5 and 7 pasted at row 10, the
                // cells land on rows 10 and 12. Min needs at least one cell in the buffer.
                int firstRow = copyBuffer.Min(c => c.row);
                foreach (CopyData cell in copyBuffer)
                {
                    int row = currentRow + cell.row - firstRow;
                    // Cells that would fall past the last row are dropped; offsets are never
                    // negative because each row is at least firstRow.
                    if (row < dgv.Rows.Count)
                    {
                        // Added language columns lie past Text and go into Text.
                        setCellText(dgv, row, Math.Min(cell.column, 4), cell.data);
                    }
                }
            }
        }

        private void editTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dgv = currentGrid();
            // Commits any open edit so the dialog receives the committed text; with no current
            // cell it gets an empty string.
            dgv.EndEdit();
            string text = (dgv.CurrentCell == null) ? "" : Convert.ToString(dgv.CurrentCell.Value);
            new FormEdit(this, dgv, text).ShowDialog(this);
        }

        private void recordFieldsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FormFields(this).ShowDialog(this);
        }

        private void newWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.createNewMainForm();
        }

        #endregion

        #region ID format and tabs

        public string getIDFormat()
        {
            return idFormat;
        }

        /// <summary>
        /// Converts every non-empty ID in all three grids from the current base to the other. For
        /// example, "1A2" in hex becomes "418". It then tells an open chooser and relabels the menu
        /// item to the new mode.
        /// </summary>
        private void hexDecimalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NumberStyles nStyle = ("d" == idFormat) ? NumberStyles.Integer : NumberStyles.HexNumber;
            string newFormat = ("d" == idFormat) ? "X" : "d";

            foreach (DataGridView dgv in grids)
            {
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    string id = Convert.ToString(row.Cells[3].Value);
                    if ("" != id)
                    {
                        // An ID edited into something that does not parse in the current style
                        // throws here, and the exception leaves the handler.
                        row.Cells[3].Value = uint.Parse(id, nStyle).ToString(newFormat);
                    }
                }
            }
            idFormat = newFormat;
            if (chooserOpen())
            {
                chooser.changeFormat(newFormat);
            }
            hexDecimalToolStripMenuItem.Text = ("d" == idFormat) ? Resources.NumModeDecimal : Resources.NumModeHex;
        }

        public bool lockTabsStatus()
        {
            return lockTabsToolStripMenuItem.Checked;
        }

        public void setTab(int iTabIndex)
        {
            // Out-of-range indexes are ignored.
            if ((iTabIndex >= 0) && (iTabIndex < tabControl1.TabCount))
            {
                tabControl1.SelectedIndex = iTabIndex;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With Lock tabs checked, an open chooser follows this window's tab.
            if (lockTabsStatus() && chooserOpen())
            {
                chooser.setTab(tabControl1.SelectedIndex);
            }
        }

        #endregion

        #region Plugins

        private string pluginFilter()
        {
            return Resources.FileESPFiles + "|" + Resources.FileESMFiles + "|" + Resources.FileAllFiles;
        }

        private void openPluginToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog fD = new OpenFileDialog();
            fD.Filter = pluginFilter();
            if (fD.ShowDialog(this) == DialogResult.OK)
            {
                openPlugin(fD.FileName);
            }
        }

        internal void openPlugin(string fileName)
        {
            // Reading into a fresh object means a failure leaves esp untouched.
            TES4esp newEsp = new TES4esp(SkyrimEncoding);
            try
            {
                newEsp.readESP(fileName);
            }
            catch (Exception ex)
            {
                // A damaged or non-plugin file: the window keeps the plugin it had.
                MessageBox.Show(this, ex.Message, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            esp = newEsp;
            TES4esp.espHEDR header = new TES4esp.espHEDR();
            // getESP returns the root of the record tree and fills header by reference.
            Node<TES4esp.espNode> root = esp.getESP(ref header);
            // The plugin's strings flag decides whether fields are read as string IDs or as inline
            // text.
            localizedToolStripMenuItem.Checked = esp.getStringsBit();

            // Old undo entries point at cells that the following clears remove.
            undoStack.Clear();
            foreach (DataGridView dgv in grids)
            {
                dgv.Rows.Clear();
            }
            // The list in force now is the one Save plugin writes the fields back with.
            espFields = getRecordFields();
            addRecordRows(root);
            savePluginToolStripMenuItem.Enabled = true;
        }

        // Walks the GRUPs and gives a row for each occurrence of a listed field of a record.
        private void addRecordRows(Node<TES4esp.espNode> parent)
        {
            // GRUP nodes only group records, so they are walked recursively instead of matched.
            foreach (Node<TES4esp.espNode> node in parent.Children)
            {
                string record = SkyrimEncoding.GetString(node.Data.type);
                if ("GRUP" == record)
                {
                    addRecordRows(node);
                    continue;
                }

                foreach (string fields in espFields)
                {
                    // An entry such as "DESC:BOOK,1" gives field DESC, record BOOK and type 1, the
                    // DLSTRINGS grid. An entry without both separators throws.
                    string[] ss = fields.Split(',');
                    string[] s1 = ss[0].Split(':');
                    int typeIndex = int.Parse(ss[1]);
                    if (s1[1] != record)
                    {
                        continue;
                    }

                    // Counted separately for each list entry, so repeated subrecords get distinct
                    // names for save.
                    int occurrence = 0;
                    foreach (TES4esp.espFieldRec rec in node.Data.RECS)
                    {
                        if (rec.type != s1[0])
                        {
                            continue;
                        }
                        occurrence++;
                        // The second NNAM is "NNAM:2", the form wrField takes.
                        string field = (occurrence == 1) ? rec.type : rec.type + ":" + occurrence;
                        string id = "";
                        string text = "";
                        if (localizedToolStripMenuItem.Checked)
                        {
                            // The first four bytes are read as the string ID. Text stays empty
                            // when no tables are loaded or the ID is absent from its table.
                            uint stringID = BitConverter.ToUInt32(rec.data, 0);
                            id = stringID.ToString(idFormat);
                            if ((stringTables != null) && stringTables[typeIndex].ContainsKey(stringID))
                            {
                                text = (string)stringTables[typeIndex][stringID];
                            }
                        }
                        else
                        {
                            // Inline text runs to the first zero byte, or the whole subrecord if
                            // there is none.
                            int length = Array.IndexOf(rec.data, (byte)0);
                            text = SkyrimEncoding.GetString(rec.data, 0, (length < 0) ? rec.data.Length : length);
                        }
                        // The node in Tag lets savePlugin find the record again; the Form ID is
                        // shown as eight hex digits regardless of idFormat.
                        int row = grids[typeIndex].Rows.Add(node.Data.recID.ToString("X8"), record, field, id, text);
                        grids[typeIndex].Rows[row].Tag = node;
                    }
                }
            }
        }

        private void savePluginToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog fD = new SaveFileDialog();
            fD.Filter = pluginFilter();
            if (fD.ShowDialog(this) == DialogResult.OK)
            {
                savePlugin(fD.FileName);
            }
        }

        internal void savePlugin(string fileName)
        {
            // IDs are parsed in the base currently shown, which hexDecimalToolStripMenuItem_Click
            // keeps consistent across all rows.
            NumberStyles nStyle = ("d" == idFormat) ? NumberStyles.Integer : NumberStyles.HexNumber;
            foreach (DataGridView dgv in grids)
            {
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    Node<TES4esp.espNode> node = (Node<TES4esp.espNode>)row.Tag;
                    // Passes names such as "NNAM:2" so wrField can pick the matching occurrence.
                    string field = row.Cells[2].Value.ToString();
                    string id = Convert.ToString(row.Cells[3].Value);
                    // In localized mode a row with an empty ID falls back to writing its text.
                    if (localizedToolStripMenuItem.Checked && ("" != id))
                    {
                        esp.wrField(node, field, espFields, uint.Parse(id, nStyle));
                    }
                    else
                    {
                        esp.wrField(node, field, espFields, Convert.ToString(row.Cells[4].Value));
                    }
                }
            }
            // The strings flag follows the menu state, so toggling Localized before saving changes
            // how the plugin is marked.
            esp.setStringsBit(localizedToolStripMenuItem.Checked);
            esp.writeESP(fileName, compressToolStripMenuItem.Checked);
        }

        #endregion

        #region String tables and the chooser

        public void getEncoding(string fileName)
        {
            // The language is the last part of the name, e.g. Skyrim_Polish.STRINGS.
            string name = Path.GetFileNameWithoutExtension(fileName);
            // With no underscore, LastIndexOf gives -1 and the whole name is used. For example,
            // "Skyrim_Russian" yields "russian" and code page 1251.
            switch (name.Substring(name.LastIndexOf('_') + 1).ToLower())
            {
                case "polish":
                case "czech":
                    SkyrimEncoding = Encoding.GetEncoding(1250);
                    break;
                case "russian":
                    SkyrimEncoding = Encoding.GetEncoding(1251);
                    break;
                case "japanese":
                    SkyrimEncoding = Encoding.UTF8;
                    break;
                default:
                    // english, french, german, italian, spanish and the rest
                    SkyrimEncoding = Encoding.GetEncoding(1252);
                    break;
            }
        }

        // uint32 count, uint32 data size, count (uint32 ID, uint32 offset) entries, then the data.
        public Hashtable readStrings(string file)
        {
            // A missing file yields an empty table, so a lookup simply finds nothing.
            Hashtable strings = new Hashtable();
            if (!File.Exists(file))
            {
                return strings;
            }

            byte[] data = File.ReadAllBytes(file);
            int count = (int)BitConverter.ToUInt32(data, 0);
            // Skips the 8-byte header and 8 bytes per directory entry; with 2 entries the data
            // starts at byte 24.
            int dataStart = 8 + (8 * count);
            // Any extension other than .STRINGS is treated as length-prefixed.
            bool lengthFirst = ".STRINGS" != Path.GetExtension(file).ToUpperInvariant();

            for (int i = 0; i < count; i++)
            {
                uint id = BitConverter.ToUInt32(data, 8 + (8 * i));
                // Offsets in the directory count from dataStart, not from the file start.
                int pos = dataStart + (int)BitConverter.ToUInt32(data, 12 + (8 * i));
                int length;
                if (lengthFirst)
                {
                    // .DLSTRINGS and .ILSTRINGS: the length includes the terminator.
                    length = (int)BitConverter.ToUInt32(data, pos) - 1;
                    pos += 4;
                }
                else
                {
                    // A missing terminator makes the length negative, and GetString then throws.
                    length = Array.IndexOf(data, (byte)0, pos) - pos;
                }
                // A repeated ID keeps the last string read.
                strings[id] = SkyrimEncoding.GetString(data, pos, length);
            }
            return strings;
        }

        private void stringsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A file is asked for only once; after that the loaded tables are reused and the
            // chooser opens directly.
            if (stringTables == null)
            {
                OpenFileDialog fD = new OpenFileDialog();
                fD.InitialDirectory = Path.Combine(SkryimInstallDir, "Data\\Strings");
                fD.Filter = Resources.FileSTRINGSFiles + ";*.STRINGS|" + Resources.FileAllFiles;
                fD.RestoreDirectory = true;
                if (fD.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                loadStrings(fD.FileName);
            }
            openChooser();
        }

        internal void loadStrings(string fileName)
        {
            // Sets the encoding from the picked file's name before any of the three tables is
            // decoded.
            getEncoding(fileName);
            // Whichever of the three files is picked, all siblings with the same base name are
            // loaded. For example, picking Skyrim_English.DLSTRINGS also reads the .STRINGS and
            // .ILSTRINGS files.
            string baseName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            stringTables = new Hashtable[] {
                readStrings(baseName + ".STRINGS"),
                readStrings(baseName + ".DLSTRINGS"),
                readStrings(baseName + ".ILSTRINGS")
            };
        }

        private SkyrimStringIndex[] stringIndex(Hashtable table)
        {
            // Gives the chooser each table's entries sorted by ascending ID.
            return table.Keys.Cast<uint>().OrderBy(id => id)
                .Select(id => new SkyrimStringIndex { indexNumber = id, textData = (string)table[id] })
                .ToArray();
        }

        internal void openChooser()
        {
            // Requires stringTables to be loaded, since all three are indexed below.
            chooser = new frmChooseString(this, tabControl1.SelectedIndex);
            chooser.setGridData(stringIndex(stringTables[0]), stringIndex(stringTables[1]), stringIndex(stringTables[2]));
            DataGridView dgv = currentGrid();
            // Seeds the search with the current row's text when it has any.
            if ((dgv.CurrentRow != null) && ("" != Convert.ToString(dgv.CurrentRow.Cells[4].Value)))
            {
                chooser.setSearchString(dgv.CurrentRow.Cells[4].Value.ToString());
            }
            // The Strings item stays disabled until enableStringButton(true) is called.
            enableStringButton(false);
            chooser.Show(this);
        }

        public void enableStringButton(bool enable)
        {
            stringsToolStripMenuItem.Enabled = enable;
        }

        #endregion
    }
}
