/*
 * Starts the Windows Forms app under a context that can hold several main forms, and shows a
 * message box when an unhandled exception is about to end the process. Static helpers open a new
 * main form through that context or find the one behind the active window.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    static class Program
    {
        private static MultiMainFormAppContext appContext;

        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                if (e.IsTerminating)
                {
                    MessageBox.Show(e.ExceptionObject.ToString(), "Guru Meditation Error:", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
                
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            appContext = new MultiMainFormAppContext();
            Application.Run(appContext);
        }

        /// <summary>
        /// Creates a new main form instance.
        /// </summary>
        /// <returns></returns>
        public static FormMain createNewMainForm()
        {
           return appContext.createNewMainForm();
        }

        /// <summary>
        /// Gets the current FormMain instance.
        /// </summary>
        /// <returns></returns>
        public static FormMain GetCurrentMainFormInstance()
        {
            Form form = Form.ActiveForm;
            // Walks the owner chain up from a dialog; yields null when nothing is active or the
            // chain ends at a form that is not a FormMain.
            while (form != null && !(form is FormMain) && form.Owner != null)
            {
                form = form.Owner;
            }

            return form as FormMain;
        }
    }
}
