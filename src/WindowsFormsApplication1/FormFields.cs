/*
 * Lets the user edit a list of field, record and type rows held by the main form, and keeps the
 * window's bounds between sessions. The constructor parses each entry from
 * FormMain.getRecordFields into a grid row. Ok writes the filled rows back through setRecordFields
 * in the same text form. Reset passes an empty list to setRecordFields and reloads the grid from
 * getRecordFields. Bounds are restored from application settings when the form is built and saved
 * on closing, while LocationChanged tracks where a maximized window's restored bounds belong after
 * it moves to another screen.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace WindowsFormsApplication1
{
	public partial class FormFields
	{
		FormMain refForm;

		public FormFields(FormMain form)
		{
			refForm = form;
			// The culture is set before InitializeComponent, so the resource manager applies the
			// user's culture to captions and layout.
			Thread.CurrentThread.CurrentCulture = refForm.userCulture;
			Thread.CurrentThread.CurrentUICulture = refForm.userCulture;
			InitializeComponent ();
			RestoreFormSizeNPosition (this);
			List<string> fieldsList = refForm.getRecordFields ();
			foreach (string fields in fieldsList) {

				// Each entry must look like "FIELD:RECORD,index". A missing comma or colon, or a
				// non-numeric index, throws here or below.
				string[] ss = fields.Split(new char[]{','});
				string s = ss[0];
				int typeIndex = int.Parse(ss[1]);
				string [] s1 = s.Split(new char[] {':'});
				string typeName = "";
				// Indexes 0, 1 and 2 map to the three combo items; any other index leaves typeName
				// as an empty string.
				switch (typeIndex) {
				case 0:
					typeName = "STRINGS";
					break;
				case 1:
					typeName = "DLSTRINGS";
					break;
				case 2:
					typeName = "ILSTRINGS";
					break;
				}

				// Example: "ABC:XYZ,1" gives the cells ABC, XYZ and DLSTRINGS.
				string[] row = new string[] { s1[0], s1[1], typeName };
				dataGridView1.Rows.Add (row);
			}
		}

		void btnReset_Click(object sender, EventArgs e)
		{
			List<string> defaultFieldList = new List<string>();
			
			// Whatever getRecordFields returns after an empty list is set becomes the new grid
			// content.
			refForm.setRecordFields(defaultFieldList);
			defaultFieldList = refForm.getRecordFields();
			
			// The grid is cleared only after the new list is fetched, so a throw from either
			// main-form call leaves the old rows in place.
			dataGridView1.Rows.Clear();
			foreach (string fields in defaultFieldList)
			{
				string[] ss = fields.Split(new char[]{','});
				string s = ss[0];
				int typeIndex = int.Parse(ss[1]);
				string [] s1 = s.Split(new char[] {':'});
				string typeName = "";
				switch (typeIndex) {
				case 0:
					typeName = "STRINGS";
					break;
				case 1:
					typeName = "DLSTRINGS";
					break;
				case 2:
					typeName = "ILSTRINGS";
					break;
				}
				
				string[] row = new string[] { s1[0], s1[1], typeName };
				dataGridView1.Rows.Add(row);
			}
		}
		
		void btnOk_Click(object sender, EventArgs e)
		{
			
			List<string> filteredList = new List<string>();
			
			foreach (DataGridViewRow row in dataGridView1.Rows)
			{
				// Rows with no record, field or type are dropped, including the blank new-row
				// line at the bottom.
				if (row.Cells[0].Value != null && row.Cells[1].Value != null && row.Cells[2].Value != null)
				{
					// Type text that is not one of the three items keeps index 0.
					int typeIndex = 0;
					switch (row.Cells[2].Value.ToString())
					{
						case "STRINGS":
							typeIndex = 0;
							break;
						case "DLSTRINGS":
							typeIndex = 1;
							break;
						case "ILSTRINGS":
							typeIndex = 2;
							break;
					}
					// Upper-cased and written in the same "FIELD:RECORD,index" form that the
					// constructor parses.
					string recordField = row.Cells[0].Value.ToString().ToUpper() + ":" + row.Cells[1].Value.ToString().ToUpper() + "," + typeIndex.ToString();
					filteredList.Add(recordField);
				}
			}
			
			// The main form's list is replaced even when every row was dropped; an empty list is
			// then passed.
			refForm.setRecordFields(filteredList);
			
			Close();
		}
		
		// Cancel subForm.
		void btnCancel_Click(object sender, EventArgs e) {
			Close();
		}
		
		void FormFields_Resize(object sender, EventArgs e)
		{
			// The grid keeps its left margin on both sides and stops at the button panel. Example:
			// with a client width of 500 and Left 12, the width is 476; with a client height of
			// 400, a panel height of 40 and Top 12, the height is 348.
			dataGridView1.Width = ClientRectangle.Width - dataGridView1.Left * 2;
			dataGridView1.Height = ClientRectangle.Height - panel1.Height - dataGridView1.Top;
			
			// The panel sits in the bottom-right corner of the client area.
			panel1.Top = ClientRectangle.Height - panel1.Height;
			panel1.Left = ClientRectangle.Width - panel1.Width;
		}

		void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			
		}
		
		#region Save/Restore Size&Position
		
		// Restore natural size/position.
		void RestoreFormSizeNPosition(FormFields fieldsForm) {
			fieldsForm.WindowState = FormWindowState.Normal;
			fieldsForm.StartPosition = FormStartPosition.WindowsDefaultBounds;
			// Saved bounds are used only when they are set and overlap some screen's working area.
			if (Properties.Settings.Default.FieldsPosition != Rectangle.Empty && IsVisibleOnAnyScreen(Properties.Settings.Default.FieldsPosition)) {
				fieldsForm.StartPosition = FormStartPosition.Manual;
				fieldsForm.DesktopBounds = Properties.Settings.Default.FieldsPosition;
				fieldsForm.WindowState = Properties.Settings.Default.FieldsState;
			} else {
				// Otherwise Windows picks the location, but a saved size is still kept.
				fieldsForm.StartPosition = FormStartPosition.WindowsDefaultLocation;
				if (Properties.Settings.Default.FieldsPosition != Rectangle.Empty) {
					fieldsForm.Size = Properties.Settings.Default.FieldsPosition.Size;
				}
			}
		}
		
		// Save natural size/position.
		void SaveFormSizeNPosition(FormFields fieldsForm) {
			Properties.Settings.Default.FieldsState = FormWindowState.Normal;
			// A minimized window is stored as Normal, so the form never reopens minimized.
			if (fieldsForm.WindowState == FormWindowState.Normal || fieldsForm.WindowState == FormWindowState.Maximized) {
				Properties.Settings.Default.FieldsState = fieldsForm.WindowState;
			}
			if (fieldsForm.WindowState == FormWindowState.Normal) {
				Properties.Settings.Default.FieldsPosition = fieldsForm.DesktopBounds;
			} else if (newRestoredLocation == Point.Empty) {
				Properties.Settings.Default.FieldsPosition = fieldsForm.RestoreBounds;
			} else {
				Properties.Settings.Default.FieldsPosition = new Rectangle(newRestoredLocation, fieldsForm.RestoreBounds.Size);
			}
			
			Properties.Settings.Default.Save();
		}
		
		// Checks if current/natural size/position is visible on currently available display.
		bool IsVisibleOnAnyScreen(Rectangle rect) {
			foreach (Screen screen in Screen.AllScreens) {
				if (screen.WorkingArea.IntersectsWith(rect)) {
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// This is Point.Empty unless the form is maximized on a screen other than the one holding
		/// its restored bounds.
		/// </summary>
		Point newRestoredLocation = Point.Empty;
		
		// Keeps the restored location when a maximized form is moved to another screen.
		void FormFields_LocationChanged(object sender, EventArgs e)
		{
			FormFields thisForm = (sender as FormFields);
			if (thisForm.WindowState == FormWindowState.Maximized) {
				Point maximizedCenter = new Point(thisForm.DesktopBounds.Left + thisForm.DesktopBounds.Width / 2, thisForm.DesktopBounds.Top + thisForm.DesktopBounds.Height / 2);
				Point restoredCenter = new Point(thisForm.RestoreBounds.Left + thisForm.RestoreBounds.Width / 2, thisForm.RestoreBounds.Top + thisForm.RestoreBounds.Height / 2);
				Screen maximizedScreen = Screen.FromPoint(maximizedCenter);
				Screen restoredScreen = Screen.FromPoint(restoredCenter);
				// Example: restored bounds at x 100 on a screen starting at x 0, then maximized on
				// a screen starting at x 1920, give a new restored x of 2020.
				if (maximizedScreen.DeviceName != restoredScreen.DeviceName) {
					newRestoredLocation = thisForm.RestoreBounds.Location;
					newRestoredLocation.Offset(maximizedScreen.Bounds.Location.X - restoredScreen.Bounds.Location.X,
					                           maximizedScreen.Bounds.Location.Y - restoredScreen.Bounds.Location.Y);
				} else {
					newRestoredLocation = Point.Empty;
				}
			} else {
				newRestoredLocation = Point.Empty;
			}
		}
		
		// Save sate before close
		void FormFields_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveFormSizeNPosition (this);
		}

		#endregion
	}
}
