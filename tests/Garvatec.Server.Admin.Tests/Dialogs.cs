using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Garvatec.Server.Admin.Tests
{
    /// <summary>
    /// Answers the dialogs a view shows while one of its actions runs.
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Runs the action and hands each dialog of this thread that it shows to the answer, once,
        /// which must close it.
        /// </summary>
        public static void Answer(Action action, Action<Form> answer)
        {
            List<Form> handled = Application.OpenForms.Cast<Form>().ToList();
            EventHandler idle = (sender, e) =>
            {
                // The idle event is raised on every thread's message loop, so forms of another
                // thread's tests are left alone.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Visible && !form.InvokeRequired && !handled.Contains(form)).ToList())
                {
                    handled.Add(dialog);
                    answer(dialog);
                }
            };

            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= idle;
            }
        }
    }
}
