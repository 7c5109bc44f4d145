// Stand-in for the Unity engine (UnityEngine): WWW (jar:file and file read at once, http GET in the background), written for this project.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // "jar:file://<dataPath>!/assets/X" reads StreamingAssets/X; "file://" reads the file; http(s) is a real
    // GET, isDone when it has finished (error set on failure).
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        public readonly string url;
        volatile bool done;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                Task.Run(Download);
                return;
            }
            string path = url;
            int assets = url.IndexOf("!/assets/");
            if (url.StartsWith("jar:file://") && assets >= 0)
            {
                path = Path.Combine(Application.streamingAssetsPath, url.Substring(assets + "!/assets/".Length));
            }
            else if (url.StartsWith("file://"))
            {
                path = url.Substring("file://".Length);
            }
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            // File and jar reads finish inside the constructor, so isDone is already true when it
            // returns, unlike Unity, where these loads also run in the background.
            done = true;
        }

        async Task Download()
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public string text
        {
            get { return done ? new StreamReader(new MemoryStream(data), Encoding.UTF8).ReadToEnd() : ""; }
        }

        public static string EscapeURL(string s)
        {
            return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
        }
    }
}
