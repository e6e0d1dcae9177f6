using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ReitaisaiCheckTool.Tests
{
    /// <summary>
    /// Reaches the program's private controls and handlers, and answers the modal dialogs that
    /// they open.
    /// </summary>
    static class Ui
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, all).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, all).Invoke(owner, args);
        }

        public static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("ReitaisaiCheckTool.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        /// <summary>
        /// The main window as Program starts it, with no remembered checklist unless one is given.
        /// </summary>
        public static MainForm Start(string check_list_path = null)
        {
            Settings["DefaultCheckListFilePath"] = check_list_path;
            var form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// Answers the next modal form whose type name is type_name: answer gets it once it is
        /// shown, and closes it.
        /// </summary>
        public static void Answer(string type_name, Action<Form> answer)
        {
            var timer = new Timer() { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == type_name && f.Visible);
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next open or save dialog as a user does: types the path into its file name
        /// box and presses its accept button.
        /// </summary>
        public static void AnswerFile(string file_path)
        {
            Answer("DialogForm", dialog =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file_path;
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        public static void AnswerMessage(DialogResult result)
        {
            Answer("MessageBoxForm", message => message.DialogResult = result);
        }
    }
}
