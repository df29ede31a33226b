using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
	public partial class FormFields: Form
	{
		private IContainer components;
		private Panel panel1;
		private Button btnReset;
		private Button btnCancel;
		private Button btnOk;
		private DataGridViewComboBoxColumn dgv;
		private DataGridViewTextBoxColumn rName;
		private DataGridViewTextBoxColumn fName;
		private DataGridView dataGridView1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}

			base.Dispose (disposing);
		}

		void InitializeComponent ()
		{
			ComponentResourceManager resources = new ComponentResourceManager (typeof(FormFields));
			dataGridView1 = new DataGridView ();
			fName = new DataGridViewTextBoxColumn ();
			rName = new DataGridViewTextBoxColumn ();
			dgv = new DataGridViewComboBoxColumn ();
			panel1 = new Panel ();
			btnReset = new Button ();
			btnCancel = new Button ();
			btnOk = new Button ();
			((ISupportInitialize)(dataGridView1)).BeginInit ();
			panel1.SuspendLayout ();
			SuspendLayout ();
			// 
			// dataGridView1
			// 
			resources.ApplyResources (dataGridView1, "dataGridView1");
			dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView1.Columns.AddRange (new DataGridViewColumn[] {
				fName,
				rName,
				dgv
			});
			dataGridView1.Name = "dataGridView1";
			dataGridView1.CellContentClick += new DataGridViewCellEventHandler (dataGridView1_CellContentClick);
			// 
			// fName
			// 
			resources.ApplyResources (fName, "fName");
			fName.Name = "fName";
			// 
			// rName
			// 
			resources.ApplyResources (rName, "rName");
			rName.Name = "rName";
			// 
			// dgv
			// 
			dgv.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources (dgv, "dgv");
			dgv.Items.AddRange (new object[] {
				"STRINGS",
				"DLSTRINGS",
				"ILSTRINGS"
			});
			dgv.Name = "dgv";
			// 
			// panel1
			// 
			resources.ApplyResources (panel1, "panel1");
			panel1.Controls.Add (btnReset);
			panel1.Controls.Add (btnCancel);
			panel1.Controls.Add (btnOk);
			panel1.Name = "panel1";
			// 
			// btnReset
			// 
			resources.ApplyResources (btnReset, "btnReset");
			btnReset.Name = "btnReset";
			btnReset.UseVisualStyleBackColor = true;
			btnReset.Click += new EventHandler (btnReset_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources (btnCancel, "btnCancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler (btnCancel_Click);
			// 
			// btnOk
			// 
			resources.ApplyResources (btnOk, "btnOk");
			btnOk.Name = "btnOk";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new EventHandler (btnOk_Click);
			// 
			// FormFields
			// 
			AcceptButton = btnOk;
			resources.ApplyResources (this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			Controls.Add (panel1);
			Controls.Add (dataGridView1);
			Name = "FormFields";
			FormClosing += new FormClosingEventHandler (FormFields_FormClosing);
			LocationChanged += new EventHandler (FormFields_LocationChanged);
			Resize += new EventHandler (FormFields_Resize);
			((ISupportInitialize)(dataGridView1)).EndInit ();
			panel1.ResumeLayout (false);
			ResumeLayout (false);
		}
	}
}
