/*
 * Two support-site dialogs built in code. clMessager downloads the message text for a program and
 * shows it in History's read-only window. clSendMessage lets the user type a message and posts it
 * with the program name and version. Both build their request addresses by appending a file name
 * to the support path, so that path must end with a separator. Network errors are logged through
 * clGlobalVarGeneral.Logger and shown to the user rather than thrown.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace Evredex.Utils.Forms
{
    /// <summary>
    /// Окно сообщений, которые сайт поддержки держит для программы
    /// </summary>
    public class clMessager
    {
        private string _supportPath;
        private string _programName;

        public clMessager(string supportPath, string programName)
        {
            _supportPath = supportPath;
            _programName = programName;
        }

        public void ShowMessagerWindow()
        {
            string messages;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // The program name is escaped because it goes into the query string. The UTF-8
                    // setting makes non-Latin text in the reply decode correctly.
                    messages = client.DownloadString(_supportPath + "messages.txt?program=" + Uri.EscapeDataString(_programName));
                }
            }
            catch (Exception ex)
            {
                clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, "Не удалось получить сообщения: " + ex.Message);
                MessageBox.Show("Не удалось получить сообщения: " + ex.Message, "Сообщения", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed download opens no message window.
                return;
            }

            History.ShowText("Сообщения " + _programName, messages);
        }
    }

    /// <summary>
    /// Окно отправки сообщения на сайт поддержки
    /// </summary>
    public class clSendMessage
    {
        private string _supportPath;
        private string _programName;
        private string _programVersion;

        public clSendMessage(string supportPath, string programName, string programVersion)
        {
            _supportPath = supportPath;
            _programName = programName;
            _programVersion = programVersion;
        }

        public void ShowWindow()
        {
            using (Form form = new Form())
            {
                TextBox textMessage = new TextBox();
                textMessage.Name = "textMessage";
                textMessage.Multiline = true;
                textMessage.Dock = DockStyle.Fill;
                Button buttonSend = new Button();
                buttonSend.Name = "buttonSend";
                buttonSend.Text = "Отправить";
                buttonSend.Dock = DockStyle.Bottom;
                // Closes the form only after a successful send. On empty text or an error the
                // window stays open and the typed text is kept.
                buttonSend.Click += delegate
                {
                    if (SendMessage(textMessage.Text))
                        form.Close();
                };
                form.Controls.Add(textMessage);
                form.Controls.Add(buttonSend);
                form.Text = "Сообщение разработчикам";
                form.ClientSize = new System.Drawing.Size(500, 300);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog();
            }
        }

        private bool SendMessage(string message)
        {
            // Text that is empty or only whitespace is refused before any network call.
            if (message.Trim().Length == 0)
            {
                MessageBox.Show("Напишите сообщение", "Сообщение не отправлено", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            try
            {
                NameValueCollection values = new NameValueCollection();
                values.Add("program", _programName);
                values.Add("version", _programVersion);
                values.Add("message", message);
                using (WebClient client = new WebClient())
                {
                    // Posts the program, version and message as form fields. The reply body is
                    // ignored, so only a thrown transport or HTTP error counts as failure.
                    client.UploadValues(_supportPath + "send.php", values);
                }
            }
            catch (Exception ex)
            {
                clGlobalVarGeneral.Logger.WriteLog(TraceEventType.Error, "Не удалось отправить сообщение: " + ex.Message);
                MessageBox.Show("Не удалось отправить сообщение: " + ex.Message, "Сообщение не отправлено", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            MessageBox.Show("Сообщение отправлено", "Сообщение отправлено", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
    }
}
