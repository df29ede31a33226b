/*
 * Shows three string tables in a tabbed dialog owned by FormMain, and lets the user filter,
 * step-search, sort, copy cells, send a row back to the main form by double-click, and add columns
 * from other language files. setGridData builds the tables from the index arrays; each grid is
 * then bound to a view of its table. Sorting replaces a table with a sorted copy, and filtering
 * binds a fresh DataView, so the grids never hold rows of their own. The static editFlag is shared
 * by every instance and blocks double-clicks while a cell is being edited. Closing saves window
 * geometry and the filter setting, then disposes the grids and tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.IO;

namespace WindowsFormsApplication1
{
    public partial class frmChooseString : Form
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the form.
        /// </summary>
        private static DateTime lastTime = DateTime.Now;
        /// <summary>
        /// Set by dgv_CellBeginEdit and cleared by dgv_CellEndEdit. While it is true, the
        /// double-click handlers send nothing to the main form.
        /// </summary>
        private static Boolean editFlag = false;

        /// <summary>
        /// One table per tab: s for .STRINGS, d for .DLSTRINGS and i for .ILSTRINGS, matching the
        /// files btnAddLang_Click loads. Sorting swaps these fields for new tables, so always read
        /// them from the field and never keep a reference.
        /// </summary>
        DataTable sDataSource = new DataTable();
        BindingSource sBindSource = new BindingSource();
        DataTable dDataSource = new DataTable();
        BindingSource dBindSource = new BindingSource();
        DataTable iDataSource = new DataTable();
        BindingSource iBindSource = new BindingSource();
        
        /// <summary>
        /// A fixed culture for parsing IDs, independent of the user culture placed on the thread.
        /// </summary>
        public static CultureInfo skyCulture = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// The main form supplies the culture, the ID format, the string file reader, the copy
        /// buffer and the tab lock.
        /// </summary>
        private FormMain refForm;
        /// <summary>
        /// Written by frmChooseString_LocationChanged and read by SaveFormSizeNPosition.
        /// Point.Empty means the saved restore location needs no shift.
        /// </summary>
        Point newRestoredLocation = Point.Empty;
        
        /// <summary>
        /// The culture must be set before InitializeComponent, because ApplyResources picks its
        /// localized texts from CurrentUICulture. The grids stay empty until setGridData is called.
        /// </summary>
        public frmChooseString(FormMain form)
        {
            this.refForm = form;
            Thread.CurrentThread.CurrentCulture = refForm.userCulture;
            Thread.CurrentThread.CurrentUICulture = refForm.userCulture;
            InitializeComponent();
            chkFilter.Checked = Properties.Settings.Default.SearchCheckBox;
            // chkFilter_CheckedChanged does not run when the stored value equals the designer's.
            btnSearch.Enabled = !chkFilter.Checked;
            RestoreFormSizeNPosition(this);
        }

        /// <summary>
        /// Same as the other constructor, but opens on the given tab. A tabIndex other than 0
        /// raises tabControl1_SelectedIndexChanged, which runs before any data is loaded.
        /// </summary>
        public frmChooseString(FormMain form, int tabIndex)
        {
            this.refForm = form;
            Thread.CurrentThread.CurrentCulture = refForm.userCulture;
            Thread.CurrentThread.CurrentUICulture = refForm.userCulture;
            InitializeComponent();
            this.tabControl1.SelectedIndex = tabIndex;
            chkFilter.Checked = Properties.Settings.Default.SearchCheckBox;
            // chkFilter_CheckedChanged does not run when the stored value equals the designer's.
            btnSearch.Enabled = !chkFilter.Checked;
            RestoreFormSizeNPosition(this);
        }

        /// <summary>
        /// Setting Text raises tbSearch_TextChanged, so with the filter box checked the grid is
        /// filtered at once.
        /// </summary>
        public void setSearchString(string searchString)
        {
            tbSearch.Text = searchString;
        }

        /// <summary>
        /// Sorts the current tab's table by the clicked column only. Repeated clicks go None to
        /// Ascending, then alternate between Descending and Ascending. The ID column is compared as
        /// a number in the current ID base. For example, the hex IDs "A" and "1F" sort as 10 before
        /// 31, whereas a string comparison would put "1F" first.
        /// </summary>
        void dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Set an appropriate comparer for the string or number columns
            NumberStyles nStyle = NumberStyles.HexNumber;
            if ("d" == refForm.getIDFormat())
            {
                nStyle = NumberStyles.Integer;
            }

            // Which DataGridView column did user click on?
            DataGridView dgv = ((DataGridView)sender);

            // Toggle the sort column between ascending and descending
            SortOrder so = SortOrder.None;
            // The glyph left on the header is the only record of the column's current sort
            // direction.
            if (dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.None)
            {
                so = SortOrder.Ascending;
            } else {
                so = (dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            }

            // Which index and order do we have to sort for the selected column of the grid?
            var sortColumns = new Dictionary<int, SortOrder>();
            sortColumns.Add(e.ColumnIndex, so);

            // Create our custom comparer
            RowComparer rComparer = new RowComparer(nStyle, skyCulture);
            rComparer.SortColumns = sortColumns;


            // The switch uses the selected tab rather than the sender. Only the grid on the
            // visible tab can be clicked, so the two agree.
            int index = this.tabControl1.SelectedIndex;
            switch (index)
            {
                case 0:
                    var sOrderedRows = sDataSource.AsEnumerable()
                                    .OrderBy(q => q, rComparer);
                    // The table becomes its sorted copy, as AsDataView is not implemented in Mono.
                    DataTable sSortedDT = sDataSource.Clone();
                    sOrderedRows.CopyToDataTable(sSortedDT, LoadOption.OverwriteChanges);
                    sDataSource = sSortedDT;
                    // Binding the new table's DefaultView drops any search filter. The glyph is
                    // set after rebinding so it lands on the column the grid shows now.
                    dgvSlist.DataSource = sDataSource.DefaultView;
                    dgvSlist.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = so;
                    break;
                case 1:
                    var dOrderedRows = dDataSource.AsEnumerable()
                                    .OrderBy(q => q, rComparer);
                    DataTable dSortedDT = dDataSource.Clone();
                    dOrderedRows.CopyToDataTable(dSortedDT, LoadOption.OverwriteChanges);
                    dDataSource = dSortedDT;
                    dgvDlist.DataSource = dDataSource.DefaultView;
                    dgvDlist.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = so;
                    break;
                case 2:
                    var iOrderedRows = iDataSource.AsEnumerable()
                                    .OrderBy(q => q, rComparer);
                    DataTable iSortedDT = iDataSource.Clone();
                    iOrderedRows.CopyToDataTable(iSortedDT, LoadOption.OverwriteChanges);
                    iDataSource = iSortedDT;
                    dgvIlist.DataSource = iDataSource.DefaultView;
                    dgvIlist.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = so;
                    break;
            }
        }

        /// <summary>
        /// Runs after every DataSource change, including those made by sorting, searching and
        /// adding a language.
        /// </summary>
        private void dgv_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Mono makes new columns that sort by themselves on every rebinding; only
            // dgv_ColumnHeaderMouseClick is to sort.
            foreach (DataGridViewColumn column in ((DataGridView)sender).Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
        }

        /// <summary>
        /// Call this only once per form. A second call would throw, because the tables already have
        /// the ID and Text columns. IDs are formatted with the main form's idFormat, and a null
        /// text becomes an empty string. Column settings are applied after binding, because the
        /// grid creates its columns only when DataSource is assigned.
        /// </summary>
        public void setGridData(SkyrimStringIndex[] sIdx, SkyrimStringIndex[] dIdx, SkyrimStringIndex[] iIdx)
        {
            sDataSource.Columns.Add("ID", typeof(String));
            sDataSource.Columns.Add("Text", typeof(String));
            
            foreach (SkyrimStringIndex cStr in sIdx)
            {
                string text = "";
                if (cStr.textData != null)
                {
                    text = cStr.textData;
                }
                sDataSource.Rows.Add(cStr.indexNumber.ToString(refForm.idFormat), text);
            }
            dgvSlist.DataSource = sDataSource.DefaultView;
            dgvSlist.Columns[0].Width = 50;
            dgvSlist.Columns[0].SortMode = DataGridViewColumnSortMode.Programmatic;

            dgvSlist.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvSlist.Columns[1].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvSlist.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            // Together with EditOnF2 from the designer, this lets the text be edited in place.
            dgvSlist.Columns[1].ReadOnly = false;

            dDataSource.Columns.Add("ID", typeof(String));
            dDataSource.Columns.Add("Text", typeof(String));

            foreach (SkyrimStringIndex cStr in dIdx)
            {
                string text = "";
                if (cStr.textData != null)
                {
                    text = cStr.textData;
                }
                dDataSource.Rows.Add(cStr.indexNumber.ToString(refForm.idFormat), text);
            }
            dgvDlist.DataSource = dDataSource.DefaultView;
            dgvDlist.Columns[0].Width = 50;
            dgvDlist.Columns[0].SortMode = DataGridViewColumnSortMode.Programmatic;

            dgvDlist.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvDlist.Columns[1].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvDlist.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            dgvDlist.Columns[1].ReadOnly = false;

            iDataSource.Columns.Add("ID", typeof(String));
            iDataSource.Columns.Add("Text", typeof(String));

            foreach (SkyrimStringIndex cStr in iIdx)
            {
                string text = "";
                if (cStr.textData != null)
                {
                    text = cStr.textData;
                }
                iDataSource.Rows.Add(cStr.indexNumber.ToString(refForm.idFormat), text);
            }
            dgvIlist.DataSource = iDataSource.DefaultView;
            dgvIlist.Columns[0].Width = 50;
            dgvIlist.Columns[0].SortMode = DataGridViewColumnSortMode.Programmatic;

            dgvIlist.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvIlist.Columns[1].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgvIlist.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            dgvIlist.Columns[1].ReadOnly = false;
        }

        private void frmChooseString_Load(object sender, EventArgs e)
        {
            this.Icon = Properties.Resources.gnome_fish_blue;
        }

        /// <summary>
        /// Keeps the tab control's side margins equal to the search box's left offset. For example,
        /// a client width of 800 with tbSearch.Left of 12 gives a width of 776. The button panel is
        /// pinned to the bottom-right corner.
        /// </summary>
        private void frmChooseString_Resize(object sender, EventArgs e)
        {
            int iLeft = tbSearch.Left;
            tabControl1.Width = this.ClientRectangle.Width - (iLeft * 2);
            tabControl1.Height = this.ClientRectangle.Height - tabControl1.Top - panel1.Height;
            panel1.Top = this.ClientRectangle.Height - panel1.Height;
            panel1.Left = this.ClientRectangle.Width - panel1.Width;
        }

        /// <summary>
        /// When the main form's tabs are locked together, this tab's choice is mirrored there.
        /// Every grid is rebound to its unfiltered view. Clearing the search text raises
        /// tbSearch_TextChanged, which with the filter on runs searchDGV with "" and so shows all
        /// rows.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refForm.lockTabsStatus())
            {
                refForm.setTab(tabControl1.SelectedIndex);
            }
            dgvSlist.DataSource = sDataSource.DefaultView;
            dgvDlist.DataSource = dDataSource.DefaultView;
            dgvIlist.DataSource = iDataSource.DefaultView;
            tbSearch.Text = "";
        }

        /// <summary>
        /// Row index -1 is the header row. The check against the row count rejects clicks outside
        /// the rows. The ID and the first text column are handed to the main form.
        /// </summary>
        private void dgvSlist_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((!editFlag) && (e.RowIndex >= 0) && (e.RowIndex < dgvSlist.Rows.Count))
            {
                refForm.setGridText(dgvSlist.Rows[e.RowIndex].Cells[0].Value.ToString(), dgvSlist.Rows[e.RowIndex].Cells[1].Value.ToString());
            }
        }

        /// <summary>
        /// Same as dgvSlist_CellMouseDoubleClick, but wired to CellDoubleClick.
        /// </summary>
        private void dgvDlist_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((!editFlag) && (e.RowIndex >= 0) && (e.RowIndex < dgvDlist.Rows.Count))
            {
                refForm.setGridText(dgvDlist.Rows[e.RowIndex].Cells[0].Value.ToString(), dgvDlist.Rows[e.RowIndex].Cells[1].Value.ToString());
            }
        }

        private void dgvIlist_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((!editFlag) && (e.RowIndex >= 0) && (e.RowIndex < dgvIlist.Rows.Count))
            {
                refForm.setGridText(dgvIlist.Rows[e.RowIndex].Cells[0].Value.ToString(), dgvIlist.Rows[e.RowIndex].Cells[1].Value.ToString());
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Window geometry is saved before anything is disposed. Grids are unbound before their
        /// tables are disposed. The main form's strings button is enabled again, since this form
        /// then disposes itself.
        /// </summary>
        private void frmChooseString_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveFormSizeNPosition(this);

            dgvSlist.DataSource = null;
            dgvDlist.DataSource = null;
            dgvIlist.DataSource = null;
            
            dgvSlist.Dispose();
            dgvDlist.Dispose();
            dgvIlist.Dispose();
            sDataSource.Dispose();
            sBindSource.Dispose();
            dDataSource.Dispose();
            dBindSource.Dispose();
            iDataSource.Dispose();
            iBindSource.Dispose();

            Properties.Settings.Default.SearchCheckBox = chkFilter.Checked;
            Properties.Settings.Default.Save();
            refForm.enableStringButton(true);
            System.GC.Collect();
            this.Dispose();
        }

        /// <summary>
        /// Each ID is read as a uint in the old base and rewritten with newFormat. An ID that does
        /// not parse in the old base makes uint.Parse throw.
        /// </summary>
        public void changeFormat(String newFormat)
        {
            // newFormat is the format being switched to, so the IDs are parsed in the other
            // base. For example, switching to "d" turns the hex text "1A" into "26". The tables'
            // rows are converted, not the grids', so rows a filter hides change too.
            NumberStyles nStyle = NumberStyles.Integer;
            if ("d" == newFormat)
            {
                nStyle = NumberStyles.HexNumber;
            }

            for (int i = 0; i < sDataSource.Rows.Count; i++)
            {
                sDataSource.Rows[i][0] = uint.Parse(sDataSource.Rows[i][0].ToString(), nStyle).ToString(newFormat);
            }
            for (int i = 0; i < dDataSource.Rows.Count; i++)
            {
                dDataSource.Rows[i][0] = uint.Parse(dDataSource.Rows[i][0].ToString(), nStyle).ToString(newFormat);
            }
            for (int i = 0; i < iDataSource.Rows.Count; i++)
            {
                iDataSource.Rows[i][0] = uint.Parse(iDataSource.Rows[i][0].ToString(), nStyle).ToString(newFormat);
            }
        }

        /// <summary>
        /// Indexes outside the tab range are ignored, so no SelectedIndexChanged event is raised
        /// for them.
        /// </summary>
        public void setTab(int iTabIndex)
        {
            if ((iTabIndex >= 0) && (iTabIndex < tabControl1.TabCount))
            {
                tabControl1.SelectedIndex = iTabIndex;
            }
        }

        /// <summary>
        /// With the filter off, typing does nothing. The search then runs only from the button or
        /// the Enter key.
        /// </summary>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            if (chkFilter.Checked)
            {
                searchDGV(tbSearch.Text);
            }
        }

        /// <summary>
        /// Prepares text for a single-quoted DataView LIKE expression. The wildcards * and % and
        /// the brackets are wrapped in brackets so they match literally, and a single quote is
        /// doubled. For example, "50%" becomes "50[%]" and "it's" becomes "it''s".
        /// </summary>
        public string EscapeLikeValue(string valueWithoutWildcards)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < valueWithoutWildcards.Length; i++)
            {
                char c = valueWithoutWildcards[i];
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append("[").Append(c).Append("]");
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// First tries the escaped text as a prefix of the ID. If no ID matches, it looks for the
        /// text anywhere in the Text column. If neither matches, the grid keeps whatever view it
        /// had. For example, "1A" shows the IDs starting with 1A, while "sword" matches no ID and
        /// falls through to the text match. An empty string matches every row.
        /// </summary>
        private void searchDGV(string searchString)
        {
            string filterSearch = EscapeLikeValue(searchString);

            int tabIndex = tabControl1.SelectedIndex;
            switch (tabIndex)
            {
                case 0:
                    // A new view over the current table keeps the table's present order, including
                    // the order from the last sort.
                    DataView sDV = new DataView(sDataSource);
                    sDV.RowFilter = string.Format("[ID] LIKE '{0}*'", filterSearch);
                    if (sDV.Count != 0)
                    {
                        dgvSlist.DataSource = sDV;
                    }
                    else
                    {
                        sDV.RowFilter = string.Format("[Text] LIKE '*{0}*'", filterSearch);
                        if (sDV.Count != 0)
                        {
                            dgvSlist.DataSource = sDV;
                        }
                    }
                    break;
                case 1:
                    DataView dDV = new DataView(dDataSource);
                    dDV.RowFilter = string.Format("[ID] LIKE '{0}*'", filterSearch);
                    if (dDV.Count != 0)
                    {
                        dgvDlist.DataSource = dDV;
                    }
                    else
                    {
                        dDV.RowFilter = string.Format("[Text] LIKE '*{0}*'", filterSearch);
                        if (dDV.Count != 0)
                        {
                            dgvDlist.DataSource = dDV;
                        }
                    }
                    break;
                case 2:
                    DataView iDV = new DataView(iDataSource);
                    iDV.RowFilter = string.Format("[ID] LIKE '{0}*'", filterSearch);
                    if (iDV.Count != 0)
                    {
                        dgvIlist.DataSource = iDV;
                    }
                    else
                    {
                        iDV.RowFilter = string.Format("[Text] LIKE '*{0}*'", filterSearch);
                        if (iDV.Count != 0)
                        {
                            dgvIlist.DataSource = iDV;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// On Ctrl+C, replaces the main form's copy buffer with one entry per selected cell. The
        /// column index is stored shifted by three, and the row is the grid row index.
        /// </summary>
        private void dgvlist_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dgView = (DataGridView)sender;
            if ((e.Control) && (e.KeyCode == Keys.C) && (dgView.SelectedCells.Count > 0))
            {
                refForm.copyBuffer = new CopyData[dgView.SelectedCells.Count];
                for (int i = 0; i < dgView.SelectedCells.Count; i++)
                {
                    refForm.copyBuffer[i].row = dgView.SelectedCells[i].RowIndex;
                    refForm.copyBuffer[i].column = dgView.SelectedCells[i].ColumnIndex + 3;
                    refForm.copyBuffer[i].data = dgView.SelectedCells[i].Value.ToString();
                }
            }
        }

        /// <summary>
        /// Searches for the text in any column, ignoring case, starting at the row after the first
        /// selected cell. A start past the last row wraps to row 0, but a search that reaches the
        /// end without a hit does not wrap. For example, with 10 rows and row 9 selected, the
        /// search starts at 10 and is reset to 0. Table row i is selected as grid row i. The two
        /// match while the grid shows the table's whole default view.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            String searchFor = tbSearch.Text.ToLower();
            int iSearchRow = 0;
            bool found = false;

            int tabIndex = tabControl1.SelectedIndex;
            switch (tabIndex)
            {
                case 0:
                    if (dgvSlist.SelectedCells.Count > 0)
                    {
                        iSearchRow = dgvSlist.SelectedCells[0].RowIndex + 1;
                    }

                    if (iSearchRow >= sDataSource.Rows.Count)
                    {
                        iSearchRow = 0;
                    }
                    
                    for (int i = iSearchRow; i < sDataSource.Rows.Count; i++)
                    {
                        for (int j = 0; j < sDataSource.Columns.Count; j++)
                        {
                            // An unfilled language cell holds DBNull, whose ToString gives "".
                            // Such a cell matches only an empty search text.
                            if (sDataSource.Rows[i].ItemArray[j].ToString().ToLower().Contains(searchFor))
                            {
                                dgvSlist.Rows[i].Selected = true;
                                dgvSlist.CurrentCell = dgvSlist.Rows[i].Cells[j];
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    break;
                case 1:
                    if (dgvDlist.SelectedCells.Count > 0)
                    {
                        iSearchRow = dgvDlist.SelectedCells[0].RowIndex + 1;
                    }

                    if (iSearchRow >= dDataSource.Rows.Count)
                    {
                        iSearchRow = 0;
                    }

                    for (int i = iSearchRow; i < dDataSource.Rows.Count; i++)
                    {
                        for (int j = 0; j < dDataSource.Columns.Count; j++)
                        {
                            if (dDataSource.Rows[i].ItemArray[j].ToString().ToLower().Contains(searchFor))
                            {
                                dgvDlist.Rows[i].Selected = true;
                                dgvDlist.CurrentCell = dgvDlist.Rows[i].Cells[j];
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    break;
                case 2:
                    if (dgvIlist.SelectedCells.Count > 0)
                    {
                        iSearchRow = dgvIlist.SelectedCells[0].RowIndex + 1;
                    }

                    if (iSearchRow >= iDataSource.Rows.Count)
                    {
                        iSearchRow = 0;
                    }

                    for (int i = iSearchRow; i < iDataSource.Rows.Count; i++)
                    {
                        for (int j = 0; j < iDataSource.Columns.Count; j++)
                        {
                            if (iDataSource.Rows[i].ItemArray[j].ToString().ToLower().Contains(searchFor))
                            {
                                dgvIlist.Rows[i].Selected = true;
                                dgvIlist.CurrentCell = dgvIlist.Rows[i].Cells[j];
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the cursor in the search box each time the form is activated.
        /// </summary>
        private void frmChooseString_Activated(object sender, EventArgs e)
        {
            tbSearch.Focus();
        }

        private void tbSearch_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The grids edit on F2. Mono also starts an edit on a click on the current cell, which
            // would swallow the double-click, so an edit begun with a mouse button down is refused.
            if (Control.MouseButtons != MouseButtons.None)
            {
                e.Cancel = true;
                return;
            }
            // Stays set until dgv_CellEndEdit. Because the field is static, an edit in one open
            // form also blocks double-clicks in another.
            editFlag = true;
        }

        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            editFlag = false;
        }

        /// <summary>
        /// Called from the constructors before the form is shown. A saved rectangle is used only if
        /// it overlaps some screen's working area. Otherwise the system picks the location, and
        /// only the saved size is kept.
        /// </summary>
        private void RestoreFormSizeNPosition(frmChooseString stringForm)
        {
            stringForm.WindowState = FormWindowState.Normal; //start with normal window state so the form can resize itself
            stringForm.StartPosition = FormStartPosition.WindowsDefaultBounds; //start with default position at least (not default location)
            if (Properties.Settings.Default.StringsPosition != Rectangle.Empty && IsVisibleOnAnyScreen(Properties.Settings.Default.StringsPosition)) //if previous window position is known and fits on one of the screens...
            {
                stringForm.StartPosition = FormStartPosition.Manual; //start from manual position/size
                stringForm.DesktopBounds = Properties.Settings.Default.StringsPosition; //set saved position and size
                stringForm.WindowState = Properties.Settings.Default.StringsState; //and set saved window state
            }
            else
            {
                stringForm.StartPosition = FormStartPosition.WindowsDefaultLocation; //start from window default position (but it keeps last size)
                if (Properties.Settings.Default.StringsPosition != Rectangle.Empty)
                {
                    stringForm.Size = Properties.Settings.Default.StringsPosition.Size; //give known window size
                }
            }
        }

        /// <summary>
        /// Saves a minimized window as Normal. For a window that is not Normal, the restore bounds
        /// are saved instead of the current bounds. Their location is shifted to
        /// newRestoredLocation when the window was maximized on a different screen.
        /// </summary>
        private void SaveFormSizeNPosition(frmChooseString stringForm) //have to track if window is maximized/normal/minimized, cannot save minimized
        {
            if (stringForm.WindowState != FormWindowState.Minimized)
            {
                Properties.Settings.Default.StringsState = stringForm.WindowState; //if not minimized, save window state (normal/maximized)
            }
            else
            {
                Properties.Settings.Default.StringsState = FormWindowState.Normal; //because minimized window will start next time, save a normal state
            }
            if (stringForm.WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.StringsPosition = stringForm.DesktopBounds; //if normal, save this size/location
            }
            else if (newRestoredLocation == Point.Empty) //if maximized, minimized or something else
            {
                Properties.Settings.Default.StringsPosition = stringForm.RestoreBounds; //save restored size and location if new location is unknown
            }
            else
            {
                Properties.Settings.Default.StringsPosition = new Rectangle(newRestoredLocation, stringForm.RestoreBounds.Size); //save restored size and adjusted location
            }
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Returns true if the rectangle overlaps any screen's working area, even by a single
        /// pixel.
        /// </summary>
        private bool IsVisibleOnAnyScreen(Rectangle rect)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For a window maximized on a screen other than the one holding its restore bounds, moves
        /// the restore location by the offset between the two screens' origins. For example,
        /// restore bounds at (100,100) on a screen at (0,0), with the window maximized on a screen
        /// at (1920,0), give (2020,100).
        /// </summary>
        private void frmChooseString_LocationChanged(object sender, EventArgs e)
        {
            var stringForm = sender as frmChooseString;
            if (stringForm.WindowState == FormWindowState.Maximized) //if maximized...
            {
                Point maxFormCenter = new Point(stringForm.DesktopBounds.Left + (stringForm.DesktopBounds.Width / 2), stringForm.DesktopBounds.Top + (stringForm.DesktopBounds.Height / 2)); //...find center of screen where window maximized...
                Point restFormCenter = new Point(stringForm.RestoreBounds.Left + (stringForm.RestoreBounds.Width / 2), stringForm.RestoreBounds.Top + (stringForm.RestoreBounds.Height / 2)); //...and center of screen where window will be restored
                Screen maxScreen = Screen.FromPoint(maxFormCenter);
                Screen restScreen = Screen.FromPoint(restFormCenter);
                if (maxScreen.DeviceName != restScreen.DeviceName) //if window restores on a different screen...
                {
                    newRestoredLocation = stringForm.RestoreBounds.Location; //...remember the restored location...
                    newRestoredLocation.Offset(maxScreen.Bounds.Location.X - restScreen.Bounds.Location.X, maxScreen.Bounds.Location.Y - restScreen.Bounds.Location.Y); //...and calculate adjusted location for that new screen
                    return;
                }
            }
            newRestoredLocation = Point.Empty; //otherwise don't bother - will save normal window location
        }

        /// <summary>
        /// Escape clears the box. That raises TextChanged, which removes the filter when the filter
        /// box is checked.
        /// </summary>
        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                tbSearch.Clear();
            }
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true; //suppress DIN DONG sound on Enter key
                if (!chkFilter.Checked)
                {
                    btnSearch_Click(sender, e); //auto search only when not searching for everything
                }
            }
        }

        /// <summary>
        /// Adds the chosen language as a new column in all three tables. The column is named after
        /// the file without its extension; for example, mod_french.STRINGS gives the column
        /// "mod_french", and the .STRINGS, .DLSTRINGS and .ILSTRINGS files of that name fill the
        /// three tables. Only the .STRINGS table is checked for an existing column. Cancelling the
        /// dialog changes nothing.
        /// </summary>
        private void btnAddLang_Click(object sender, EventArgs e)
        {
            string newLang = "";
            OpenFileDialog fD = new OpenFileDialog();
            fD.InitialDirectory = Path.Combine(refForm.SkryimInstallDir, "Data\\Strings");
            fD.Filter = Properties.Resources.FileSTRINGSFiles + ";*.STRINGS;*.DLSTRINGS;*.ILSTRINGS|" + Properties.Resources.FileAllFiles;
            fD.RestoreDirectory = true;
            
            if (fD.ShowDialog() == DialogResult.OK)
            {
                // A language already shown keeps the column it has.
                if (sDataSource.Columns.Contains(Path.GetFileNameWithoutExtension(fD.FileName)))
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                // The encoding step runs on the chosen file before any of the three fillStrings
                // reads.
                refForm.getEncoding(fD.FileName);
                newLang = Path.Combine(Path.GetDirectoryName(fD.FileName), Path.GetFileNameWithoutExtension(fD.FileName));
                sDataSource.Columns.Add(Path.GetFileNameWithoutExtension(newLang), typeof(String));
                dDataSource.Columns.Add(Path.GetFileNameWithoutExtension(newLang), typeof(String));
                iDataSource.Columns.Add(Path.GetFileNameWithoutExtension(newLang), typeof(String));
                // A new view shows the added column in grids that do not take it from the bound table (Mono).
                dgvSlist.DataSource = new DataView(sDataSource);
                dgvDlist.DataSource = new DataView(dDataSource);
                dgvIlist.DataSource = new DataView(iDataSource);
                // All three tables gain the same columns in the same order, so the last column
                // index of dgvSlist is valid for the other two grids as well.
                fillStrings(sDataSource, dgvSlist.ColumnCount - 1, newLang + ".STRINGS");
                fillStrings(dDataSource, dgvSlist.ColumnCount - 1, newLang + ".DLSTRINGS");
                fillStrings(iDataSource, dgvSlist.ColumnCount - 1, newLang + ".ILSTRINGS");

                int index = (dgvSlist.ColumnCount - 1);
                dgvSlist.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvSlist.Columns[index].SortMode = DataGridViewColumnSortMode.Programmatic;
                dgvSlist.Columns[index].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                dgvSlist.Columns[index].ReadOnly = false;

                dgvDlist.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvDlist.Columns[index].SortMode = DataGridViewColumnSortMode.Programmatic;
                dgvDlist.Columns[index].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                dgvDlist.Columns[index].ReadOnly = false;

                dgvIlist.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvIlist.Columns[index].SortMode = DataGridViewColumnSortMode.Programmatic;
                dgvIlist.Columns[index].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                dgvIlist.Columns[index].ReadOnly = false;

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Looks up each row's ID in the hashtable returned by refForm.readStrings and writes any
        /// non-empty match into the given column. Rows without a match keep DBNull. IDs are parsed
        /// in the current base, so hex "1A" becomes the key 26. The boxed uint key only finds
        /// entries stored as uint, because a boxed uint never equals a boxed int.
        /// </summary>
        public void fillStrings(DataTable dTable, int column, string strFile)
        {
            NumberStyles nStyle = NumberStyles.HexNumber;
            if ("d" == refForm.getIDFormat())
            {
                nStyle = NumberStyles.Integer;
            }

            Hashtable tempStrs = refForm.readStrings(strFile);

            foreach (DataRow dRow in dTable.Rows)
            {
                String tstring = "";
                uint tempKey = uint.Parse(dRow.ItemArray[0].ToString(), nStyle, skyCulture);
                if ((dRow.ItemArray[1] != null) || ("" != dRow.ItemArray[1].ToString()))
                {
                    if (tempStrs.ContainsKey(tempKey))
                    {
                        tstring = (String)tempStrs[tempKey];
                    }
                }
                if ("" != tstring)
                {
                    dRow.SetField<string>(column, tstring);
                }
            }
        }

        /// <summary>
        /// Before setGridData runs, the tables have no columns, so the search is skipped. This
        /// covers the call made by the constructor. Unchecking shows all rows, because
        /// searchDGV("") matches everything. The step-search button is usable only while the filter
        /// is off.
        /// </summary>
        private void chkFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (sDataSource.Columns.Count > 1)
            {
                if (chkFilter.Checked)
                {
                    searchDGV(tbSearch.Text);
                }
                else
                {
                    searchDGV("");
                }
            }
            btnSearch.Enabled = !chkFilter.Checked;
        }

        /// <summary>
        /// Compares rows by the columns in SortColumns, in the dictionary's enumeration order. The
        /// first column that differs decides the result, and it is negated for descending order.
        /// OrderBy is stable, so rows that compare equal keep their previous order.
        /// </summary>
        private class RowComparer : IComparer<DataRow>
        {
            /// <summary>
            /// These fields are static, so constructing a comparer sets the number style and
            /// culture for every instance.
            /// </summary>
            private static NumberStyles numStyle;
            private static CultureInfo numCulture;

            public Dictionary<int, SortOrder> SortColumns { get; set; }

            public RowComparer(NumberStyles nStyle, CultureInfo cInfo)
            {
                numStyle = nStyle;
                numCulture = cInfo;
            }

            /// <summary>
            /// DBNull sorts before any value in ascending order. Column 0 is parsed as a uint in
            /// the stored base. The other string columns use string.Compare, which follows the
            /// thread's current culture.
            /// </summary>
            public int Compare(DataRow x, DataRow y)
            {
                int comparison = 0;
                foreach (int colIndex in SortColumns.Keys)
                {
                    int cellComparison;
                    if (x.ItemArray[colIndex] == DBNull.Value && y.ItemArray[colIndex] == DBNull.Value)
                    {
                        cellComparison = 0;
                    }
                    else if (x.ItemArray[colIndex] == DBNull.Value)
                    {
                        cellComparison = -1;
                    }
                    else if (y.ItemArray[colIndex] == DBNull.Value)
                    {
                        cellComparison = 1;
                    }
                    else if (x.Table.Columns[colIndex].DataType.Name == typeof(decimal).Name)
                    {
                        cellComparison = decimal.Compare((decimal)x.ItemArray[colIndex], (decimal)y.ItemArray[colIndex]);
                    }
                    else if (x.Table.Columns[colIndex].DataType.Name == typeof(DateTime).Name)
                    {
                        cellComparison = DateTime.Compare((DateTime)x.ItemArray[colIndex], (DateTime)y.ItemArray[colIndex]);
                    }
                    else if (colIndex == 0)
                    {
                        uint iRow1 = uint.Parse(x.ItemArray[colIndex].ToString(), numStyle, numCulture);
                        uint iRow2 = uint.Parse(y.ItemArray[colIndex].ToString(), numStyle, numCulture);
                        cellComparison = iRow1.CompareTo(iRow2);
                    }
                    else
                    {
                        cellComparison = string.Compare(x.ItemArray[colIndex].ToString(), y.ItemArray[colIndex].ToString());
                    }

                    if (cellComparison != 0)
                    {
                        comparison = SortColumns[colIndex] == SortOrder.Ascending ? cellComparison : -cellComparison;
                        break;
                    }
                }

                return comparison;
            }
        }
    }
}
