// Stand-in for the program's support site (/support/ on 127.0.0.1, the setting SupportPath): the latest version of a
// program with its download address (Data/support-version.txt), the messages it holds (Data/support-messages.txt),
// and messages posted to it, which are appended to that file.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Evredex.Stubs.Sites
{
    public class SupportSite
    {
        private readonly string _VersionFile;
        private readonly string _MessagesFile;

        public SupportSite(string dataFolder)
        {
            _VersionFile = Path.Combine(dataFolder, "support-version.txt");
            _MessagesFile = Path.Combine(dataFolder, "support-messages.txt");
        }

        public SiteResponse Answer(SiteRequest request)
        {
            switch (request.Url.AbsolutePath.ToLowerInvariant())
            {
                case "/support/version.txt":
                    return SiteResponse.Text("text/plain; charset=utf-8", File.ReadAllText(_VersionFile, Encoding.UTF8), Encoding.UTF8);
                case "/support/messages.txt":
                    // A line of the file: yyyy-MM-dd HH:mm:ss;program;version;message
                    var messages = File.ReadAllLines(_MessagesFile, Encoding.UTF8).Select(l => l.Split(new[] { ';' }, 4))
                        .Where(f => f.Length == 4 && f[1] == request.Query["program"])
                        .Select(f => string.Format("{0} ({1}): {2}", f[0], f[2], f[3]));
                    return SiteResponse.Text("text/plain; charset=utf-8", string.Join("\n", messages), Encoding.UTF8);
                case "/support/send.php":
                    string line = string.Format("{0:yyyy-MM-dd HH:mm:ss};{1};{2};{3}\n", DateTime.Now, request.Form["program"],
                        request.Form["version"], (request.Form["message"] ?? "").Replace("\r", "").Replace("\n", " "));
                    lock (this) File.AppendAllText(_MessagesFile, line, Encoding.UTF8);
                    return SiteResponse.Text("text/plain; charset=utf-8", "OK", Encoding.UTF8);
            }
            SiteResponse notFound = SiteResponse.Text("text/plain", "Not found", Encoding.ASCII);
            notFound.Status = 404;
            return notFound;
        }
    }
}
