/*
 * Keeps the message loop alive while any window made by createNewMainForm is open. Each new window
 * raises a shared count, and closing one lowers it and calls ExitThread when the count reaches
 * zero.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    class MultiMainFormAppContext : ApplicationContext
    {
        private int openForms = 0;

        public MultiMainFormAppContext()
        {
            createNewMainForm();
        }

        public FormMain createNewMainForm()
        {
            FormMain form = new FormMain();
            openForms++;
            // The message loop ends when the last main window is closed.
            form.FormClosed += (sender, e) =>
            {
                openForms--;
                if (openForms == 0)
                {
                    ExitThread();
                }
            };
            form.Show();
            return form;
        }
    }
}
