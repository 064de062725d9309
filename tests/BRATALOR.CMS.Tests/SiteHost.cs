/*
 * Runs the example web site inside the test process so tests can request pages and post them back.
 * On first use it copies the example files, the test pages and the test assemblies into a new
 * temporary folder, then starts an ASP.NET application there in its own application domain. Static
 * helpers call Request on the proxy of the hosted SiteHost, so each page runs inside the site's
 * domain. A worker request feeds a POST body to the runtime, records the status and signals when
 * the response has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace BRATALOR.CMS.Tests
{
    /// <summary>
    /// Hosts the example site, with the test pages of Pages/, in an ASP.NET application domain of
    /// the test process, and answers GET and POST requests with the status and the HTML.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// Lazy builds the site once per process, on the first Get or Post, and its default mode
        /// lets only one thread do so.
        /// </summary>
        private static readonly Lazy<SiteHost> instance = new Lazy<SiteHost>(Create);

        public static SiteHost Instance { get { return instance.Value; } }

        /// <summary>
        /// A null lease keeps the remoting proxy from expiring, so the hosted object stays
        /// reachable for the whole test run.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        private static SiteHost Create()
        {
            // The test process reads its own settings first: under Mono, once the hosted site has
            // served a POST, this process's configuration has lost its connection strings.
            BRATALOR.SystemBase.XFWebApplication.Instance.ToString();
            BRATALOR.SystemWebComponent.XFMainApplication.Instance.ToString();
            // Starts from the test binaries and climbs one folder at a time until a folder holds
            // example. TrimEnd makes GetDirectoryName drop a whole segment, not just the trailing
            // slash. If no ancestor has that folder, the climb reaches null and Path.Combine
            // throws.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "example"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            // A new folder name for each process keeps parallel or repeated runs apart.
            string site = Path.Combine(Path.GetTempPath(), "cms-site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            // Both sources are copied flat into the site root. File.Copy does not overwrite, so a
            // name found in both folders makes it throw.
            foreach (string file in Directory.GetFiles(Path.Combine(repo, "example")).Concat(Directory.GetFiles(Path.Combine(repo, "tests/BRATALOR.CMS.Tests/Pages"))))
                File.Copy(file, Path.Combine(site, Path.GetFileName(file)));
            // The hosted domain loads its assemblies from bin, and SiteHost itself must be among
            // them for CreateApplicationHost to create it there.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
            // The runtime creates a SiteHost inside the new domain, and the returned object is a
            // proxy to that instance.
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);
        }

        /// <summary>The status code, a new line, then the page; a POST where form is not null.</summary>
        public string Request(string page, string query, string form)
        {
            StringWriter output = new StringWriter();
            // A null form makes the request a GET. Otherwise the form text becomes the UTF-8 body
            // of a POST.
            WorkerRequest request = new WorkerRequest(page, query, output, form == null ? null : Encoding.UTF8.GetBytes(form));
            HttpRuntime.ProcessRequest(request);
            // Processing can finish on another thread, so this waits for EndOfRequest. After 60
            // seconds it goes on with whatever output has been written.
            request.Done.WaitOne(TimeSpan.FromSeconds(60));
            return request.Status + "\n" + output;
        }

        public static string Get(string page, string query = "", int status = 200)
        {
            return Answer(page, query, null, status);
        }

        /// <summary>The page, once its status is asserted.</summary>
        private static string Answer(string page, string query, string form, int status)
        {
            // Splits only at the first newline, so any newlines inside the page stay in the second
            // part.
            string[] answer = Instance.Request(page, query, form).Split(new[] { '\n' }, 2);
            // The page text is the failure message, so a wrong status shows what the site
            // returned.
            Xunit.Assert.True(answer[0] == status.ToString(), answer[1]);
            return answer[1];
        }

        /// <summary>Posts the page's hidden fields with the given names and values.</summary>
        public static string Post(string page, string query, string html, params string[] namesAndValues)
        {
            // Replays hidden fields such as the page state. The pattern expects the attributes in
            // the order type, name, id, value, and a field written any other way is not posted.
            // Each value is HTML-decoded and then URL-encoded.
            List<string> fields = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => m.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value))).ToList();
            // The arguments are read in pairs, so an odd count throws when it reaches the missing
            // value.
            for (int i = 0; i < namesAndValues.Length; i += 2)
                fields.Add(HttpUtility.UrlEncode(namesAndValues[i]) + "=" + HttpUtility.UrlEncode(namesAndValues[i + 1]));
            return Answer(page, query, string.Join("&", fields), 200);
        }

        /// <summary>The first match of pattern's group 1 after the text marker.</summary>
        public static string After(string html, string marker, string pattern = "name=\"([^\"]+)\"")
        {
            // If the marker is missing, IndexOf gives -1 and Substring throws. A missing match
            // returns an empty string.
            return Regex.Match(html.Substring(html.IndexOf(marker, StringComparison.Ordinal)), pattern).Groups[1].Value;
        }

        private class WorkerRequest : SimpleWorkerRequest
        {
            private readonly byte[] body;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public int Status = 200;

            public WorkerRequest(string page, string query, TextWriter output, byte[] body)
                : base(page, query, output)
            {
                this.body = body;
            }

            /// <summary>
            /// The verb follows the body alone, so any non-null body, even an empty one, is sent as
            /// a POST.
            /// </summary>
            public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                // Content headers are only supplied for a POST. Other header requests go to the
                // base class.
                if (body != null && index == HeaderContentType) return "application/x-www-form-urlencoded; charset=utf-8";
                if (body != null && index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }

            public override int GetPreloadedEntityBodyLength() { return body == null ? 0 : body.Length; }

            public override int GetTotalEntityBodyLength() { return GetPreloadedEntityBodyLength(); }

            /// <summary>
            /// The whole body is offered up front, so the runtime never asks to read more of it.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                // Keeps the code that Request sends back as the first line.
                Status = statusCode;
                base.SendStatus(statusCode, statusDescription);
            }

            public override void EndOfRequest()
            {
                base.EndOfRequest();
                // Signals only after the base class has finished the response, so Request reads
                // complete output.
                Done.Set();
            }
        }
    }
}
