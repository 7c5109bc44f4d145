// Stand-in for the game's redeem-code server (GET /api/redeemCode/redeem?appId=..&cdk=..), a small HTTP
// server on 127.0.0.1, written for this project.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Answers redeem requests from the codes it was given: a valid unused code gives
    /// {"code":0,"msg":"ok","award":"..."} and is then used up; a used code gives code 2, an unknown one code 1.
    /// </summary>
    public class RedeemServer
    {
        readonly Dictionary<string, string> awards;
        readonly HashSet<string> used = new HashSet<string>();
        HttpListener listener;
        Thread thread;

        /// <param name="codes">redeem code -> award text</param>
        public RedeemServer(IDictionary<string, string> codes)
        {
            awards = new Dictionary<string, string>(codes);
        }

        /// <summary>Starts listening on http://127.0.0.1:port/.</summary>
        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            HttpListener serving = listener;
            thread = new Thread(() => Serve(serving));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            thread.Join();
            listener = null;
        }

        void Serve(HttpListener serving)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = serving.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string body;
                if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/api/redeemCode/redeem")
                {
                    body = Redeem(context.Request.QueryString["cdk"]);
                }
                else
                {
                    status = 404;
                    body = "{\"code\":404,\"msg\":\"not found\"}";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        string Redeem(string cdk)
        {
            lock (used)
            {
                string award;
                if (cdk == null || !awards.TryGetValue(cdk, out award))
                {
                    return "{\"code\":1,\"msg\":\"invalid code\"}";
                }
                if (!used.Add(cdk))
                {
                    return "{\"code\":2,\"msg\":\"code already used\"}";
                }
                return "{\"code\":0,\"msg\":\"ok\",\"award\":\"" + award.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
            }
        }
    }
}
