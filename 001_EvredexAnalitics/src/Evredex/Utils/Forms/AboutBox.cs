using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Evredex.Utils.Forms
{
    /// <summary>
    /// О программе: название, версия, описание и авторские права сборки
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox(Assembly assembly)
        {
            // The product name is read once and used both in the label and in the window title.
            string product = Attribute<AssemblyProductAttribute>(assembly, a => a.Product);
            Label labelAbout = new Label();
            labelAbout.Name = "labelAbout";
            labelAbout.Dock = DockStyle.Fill;
            labelAbout.Padding = new Padding(12);
            labelAbout.Text = product + Environment.NewLine +
                "Версия " + assembly.GetName().Version + Environment.NewLine + Environment.NewLine +
                Attribute<AssemblyDescriptionAttribute>(assembly, a => a.Description) + Environment.NewLine + Environment.NewLine +
                Attribute<AssemblyCopyrightAttribute>(assembly, a => a.Copyright);
            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            buttonOk.Dock = DockStyle.Bottom;
            buttonOk.DialogResult = DialogResult.OK;

            // WinForms docks the last added control first. So the button takes the bottom edge and
            // the Fill label takes the space that is left.
            Controls.Add(labelAbout);
            Controls.Add(buttonOk);
            AcceptButton = buttonOk;
            ClientSize = new Size(360, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "О программе " + product;
        }

        /// <summary>
        /// Gives an empty string when the assembly lacks the attribute, so a missing attribute
        /// shows up as a blank line instead of an error.
        /// </summary>
        private static string Attribute<T>(Assembly assembly, Func<T, string> value) where T : Attribute
        {
            T attribute = (T)System.Attribute.GetCustomAttribute(assembly, typeof(T));
            return attribute == null ? "" : value(attribute);
        }
    }

    /// <summary>
    /// Окно истории версий
    /// </summary>
    public static class History
    {
        public static void ShowHistory(string title, string fileName)
        {
            // Turns backslashes into the platform separator, so a Windows-style relative path also
            // resolves on systems that use '/'.
            fileName = fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            // A missing file shows a notice naming the path instead of throwing.
            ShowText(title, System.IO.File.Exists(fileName)
                ? System.IO.File.ReadAllText(fileName)
                : "Нет файла " + fileName);
        }

        /// <summary>
        /// Окно с текстом только для чтения
        /// </summary>
        internal static void ShowText(string title, string text)
        {
            using (Form form = new Form())
            {
                TextBox textBoxText = new TextBox();
                textBoxText.Name = "textBoxText";
                textBoxText.Multiline = true;
                textBoxText.ReadOnly = true;
                textBoxText.ScrollBars = ScrollBars.Vertical;
                textBoxText.Dock = DockStyle.Fill;
                // Converts CRLF to LF first so those breaks are not doubled. Each LF then becomes
                // Environment.NewLine, which a multiline TextBox needs to break lines.
                textBoxText.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                form.Controls.Add(textBoxText);
                form.Text = title;
                form.ClientSize = new Size(500, 350);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }
    }
}
