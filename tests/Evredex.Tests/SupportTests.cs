/*
 * Tests the update check, the message form and the message list by letting Windows.Answer answer
 * and close the modal windows they open, then comparing the captions seen. Answer starts a 50 ms
 * WinForms timer before running the action. A modal window runs its own message loop, so the timer
 * keeps ticking while the action is blocked. Each newly shown modal form is recorded once and
 * handled later from the queue. Every test runs while a SitesProxy opened on the support port is
 * alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Evredex.Utils;
using Evredex.Utils.Forms;
using Xunit;

namespace Evredex.Tests
{
    /// <summary>
    /// Runs an action that opens windows: each window, when it shows, is handed to answer, then closed; gives their captions.
    /// </summary>
    internal static class Windows
    {
        /// <summary>
        /// The seen set makes a form count once though it stays open over several ticks. Captions
        /// are kept in the order their windows were found, and the timer is disposed only after the
        /// action returns.
        /// </summary>
        public static List<string> Answer(Action action, Action<Form> answer = null)
        {
            List<string> captions = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && seen.Add(f)).ToList())
                    {
                        captions.Add(form.Text);
                        // Answered from the window's queue: a window the answer opens needs the timer's next ticks.
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            if (answer != null) answer(form);
                            if (!form.IsDisposed && form.Visible) form.Close();
                        });
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }

        public static string Text(Form form, string name)
        {
            // Searches nested controls too; Single throws unless exactly one control has that
            // name.
            return form.Controls.Find(name, true).Single().Text;
        }
    }

    public class SupportTests
    {
        // The program's setting SupportPath: the support site's stand-in, asked directly (Mono sends no loopback request through a proxy).
        internal const string Support = "http://127.0.0.1:8118/support/";

        [Fact]
        public void UpdateCheckReportsANewerVersionAndTheCurrentOne()
        {
            using (new SitesProxy(new Uri(Support).Port))
            {
                // Version 1.0.0 is expected to bring up the first caption and 1.1.0 the second.
                Assert.Equal(new[] { "Доступна новая версия" },
                    Windows.Answer(() => clUtils.UpdateProgram(Support, "1.0.0", "Загрузить версию {0}?", true)));
                Assert.Equal(new[] { "Обновление не требуется" },
                    Windows.Answer(() => clUtils.UpdateProgram(Support, "1.1.0", "Загрузить версию {0}?", true)));
                // With the last argument false and the version current, no window is expected at
                // all.
                Assert.Empty(Windows.Answer(() => clUtils.UpdateProgram(Support, "1.1.0", "Загрузить версию {0}?", false)));
            }
        }

        [Fact]
        public void SentMessageIsListedAndAnEmptyOneIsNotSent()
        {
            using (new SitesProxy(new Uri(Support).Port))
            {
                clSendMessage send = new clSendMessage(Support, "Evredex Analytics", "1.0.0");
                // The message of two spaces is expected not to be sent. The second caption is the
                // notice that follows the button press, which is closed without being answered.
                Assert.Equal(new[] { "Сообщение разработчикам", "Сообщение не отправлено" }, Windows.Answer(send.ShowWindow, Write("  ")));
                Assert.Equal(new[] { "Сообщение разработчикам", "Сообщение отправлено" }, Windows.Answer(send.ShowWindow, Write("Нужен экспорт в Excel")));

                string listed = null;
                // The list's text box is read inside the answer, while the window is still open.
                Windows.Answer(new clMessager(Support, "Evredex Analytics").ShowMessagerWindow, f => listed = Windows.Text(f, "textBoxText"));
                Assert.Contains("Вышла версия 1.1.0", listed);
                Assert.Contains("(1.0.0): Нужен экспорт в Excel", listed);
                // Exactly two lines are expected: the site's own entry and the message sent above
                // with its 1.0.0 prefix, so the blank message was not stored.
                Assert.Equal(2, listed.Split('\n').Length);
            }
        }

        private static Action<Form> Write(string message)
        {
            return form =>
            {
                // Only the message form is filled in; every other window, such as the result
                // notice, is closed unanswered by Answer.
                if (form.Text != "Сообщение разработчикам") return;
                form.Controls.Find("textMessage", true).Single().Text = message;
                ((Button)form.Controls.Find("buttonSend", true).Single()).PerformClick();
            };
        }
    }
}
