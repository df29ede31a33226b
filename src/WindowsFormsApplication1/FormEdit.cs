/*
 * Opens a window for editing the text of one grid cell. The constructor loads the given text, and
 * OK (or Ctrl+Enter) writes it into the first selected cell of the passed grid and hands it to the
 * main form's dgv_checkUndo. Window bounds and state are restored from user settings on opening
 * and saved on closing. LocationChanged tracks a maximized window moved to another monitor, so the
 * saved restore position follows it to that screen.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using WindowsFormsApplication1.Properties;

    public class FormEdit : Form
    {
        private IContainer components;
        /// <summary>
        /// Point.Empty means no adjustment. LocationChanged sets it only while maximized on a
        /// screen other than the one holding RestoreBounds, and SaveFormSizeNPosition uses it
        /// instead of RestoreBounds.Location.
        /// </summary>
        private Point newRestoredLocation = Point.Empty;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOk;
        private TextBox tbString;
        private FormMain refForm;
        private DataGridView dgvRef;

        public FormEdit(FormMain formMain, DataGridView dgv, string strEdit)
        {
            // Set before InitializeComponent so ApplyResources picks up localized resources for
            // the user's culture.
            Thread.CurrentThread.CurrentCulture = formMain.userCulture;
            Thread.CurrentThread.CurrentUICulture = formMain.userCulture;
            this.InitializeComponent();

            this.refForm = formMain;
            this.dgvRef = dgv;
            this.tbString.Text = strEdit;
            // The Activated handler also refocuses the text box each time the form is activated.
            tbString.Focus();
            this.Icon = Resources.gnome_fish_blue;
            RestoreFormSizeNPosition(this);
        }

        private void FormEdit_Resize(object sender, EventArgs e)
        {
            // Keeps the text box filling the client height left above the button panel.
            this.tbString.Height = this.ClientRectangle.Height - this.panel1.Height;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string strEditResult = this.tbString.Text;
            // With no selected cell the edited text is dropped, but the form still closes.
            if (this.dgvRef.SelectedCells.Count > 0)
            {
                this.dgvRef.SelectedCells[0].Value = strEditResult;
                // Called after the cell already holds the new value.
                this.refForm.dgv_checkUndo(this.dgvRef, strEditResult);
            }
            this.Close();
        }

        private void RestoreFormSizeNPosition(FormEdit editForm)
        {
            editForm.WindowState = FormWindowState.Normal;
            editForm.StartPosition = FormStartPosition.WindowsDefaultBounds;

            // The saved bounds are reused only if they are non-empty and overlap some screen's
            // working area. Otherwise Windows picks the location, but a saved size is still kept.
            if (Settings.Default.EditPosition != Rectangle.Empty
                && IsVisibleOnAnyScreen(Settings.Default.EditPosition))
            {
                editForm.StartPosition = FormStartPosition.Manual;
                editForm.DesktopBounds = Settings.Default.EditPosition;
                // DesktopBounds is assigned before the saved state, so a form reopened maximized
                // keeps the saved rectangle as its normal bounds.
                editForm.WindowState = Settings.Default.EditState;
            }
            else
            {
                editForm.StartPosition = FormStartPosition.WindowsDefaultLocation;
                if (Settings.Default.EditPosition != Rectangle.Empty)
                {
                    editForm.Size = Settings.Default.EditPosition.Size;
                }
            }
        }

        private void SaveFormSizeNPosition(FormEdit editForm)
        {
            // A minimized window is stored as Normal, so the form never reopens minimized.
            Settings.Default.EditState = FormWindowState.Normal;
            if (editForm.WindowState == FormWindowState.Normal || editForm.WindowState == FormWindowState.Maximized)
            {
                Settings.Default.EditState = editForm.WindowState;
            }

            if (editForm.WindowState == FormWindowState.Normal)
            {
                Settings.Default.EditPosition = editForm.DesktopBounds;
            }
            else if (newRestoredLocation == Point.Empty)
            {
                Settings.Default.EditPosition = editForm.RestoreBounds;
            }
            else
            {
                // Example: restore bounds at (100,100) on a screen at origin (0,0), maximized on a
                // screen whose Bounds start at (1920,0), gives a saved location of (2020,100) with
                // the restore size.
                Settings.Default.EditPosition = new Rectangle(newRestoredLocation, editForm.RestoreBounds.Size);
            }

            Settings.Default.Save();
        }

        private bool IsVisibleOnAnyScreen(Rectangle rect)
        {
            // IntersectsWith counts partial overlap, so a window only partly on screen is still
            // restored there.
            return Screen.AllScreens.Any(d => d.WorkingArea.IntersectsWith(rect));
        }

        private void FormEdit_LocationChanged(object sender, EventArgs e)
        {
            FormEdit formEdit = sender as FormEdit;

            // Compares the screen under the centre of the current maximized bounds with the screen
            // under the centre of the restore bounds.
            if (formEdit.WindowState == FormWindowState.Maximized)
            {
                Point desktopLocationMid = new Point(
                    formEdit.DesktopBounds.Left + (formEdit.DesktopBounds.Width / 2),
                    formEdit.DesktopBounds.Top + (formEdit.DesktopBounds.Height / 2));
                Point formLocationMid = new Point(
                    formEdit.RestoreBounds.Left + (formEdit.RestoreBounds.Width / 2),
                    formEdit.RestoreBounds.Top + (formEdit.RestoreBounds.Height / 2));

                Screen screenAtDesktopLocation = Screen.FromPoint(desktopLocationMid);
                Screen screenAtRestoreLocation = Screen.FromPoint(formLocationMid);

                if (screenAtDesktopLocation.DeviceName != screenAtRestoreLocation.DeviceName)
                {
                    this.newRestoredLocation = formEdit.RestoreBounds.Location;

                    int screenOffsetX = screenAtDesktopLocation.Bounds.Location.X - screenAtRestoreLocation.Bounds.Location.X;
                    int screenOffsetY = screenAtDesktopLocation.Bounds.Location.Y - screenAtRestoreLocation.Bounds.Location.Y;

                    this.newRestoredLocation.Offset(screenOffsetX, screenOffsetY);
                    return;
                }
            }

            // Any other move, or a maximized move within the same screen, clears the adjustment.
            this.newRestoredLocation = Point.Empty;
        }

        private void FormEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveFormSizeNPosition(this);
        }

        private void FormEdit_Activated(object sender, EventArgs e)
        {
            this.tbString.Focus();
        }

        private void tbString_KeyDown(object sender, KeyEventArgs e)
        {
            // AcceptsReturn sends plain Enter to the text box, so Ctrl+Enter is the keyboard way
            // to commit.
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.Control)
            {
                this.btnOk_Click(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEdit));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbString = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // tbString
            // 
            this.tbString.AcceptsReturn = true;
            this.tbString.AcceptsTab = true;
            resources.ApplyResources(this.tbString, "tbString");
            this.tbString.Name = "tbString";
            this.tbString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbString_KeyDown);
            // 
            // FormEdit
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tbString);
            this.Controls.Add(this.panel1);
            this.Name = "FormEdit";
            this.Activated += new System.EventHandler(this.FormEdit_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEdit_FormClosing);
            this.LocationChanged += new System.EventHandler(this.FormEdit_LocationChanged);
            this.Resize += new System.EventHandler(this.FormEdit_Resize);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
