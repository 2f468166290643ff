// Stand-in for the game's stats server: listens on 127.0.0.1 (port 8080, or the first argument),
// prints each request's path and form fields, and answers 200.
using System;
using System.IO;
using System.Net;
using System.Web;

namespace StatsServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8080";
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("stats server listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                var fields = HttpUtility.ParseQueryString(body);
                var line = context.Request.Url.AbsolutePath.TrimStart('/');
                foreach (string key in fields.AllKeys)
                {
                    line += " " + key + "=" + fields[key];
                }
                Console.WriteLine(line);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
