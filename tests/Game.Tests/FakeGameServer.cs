/*
 * Runs an HTTP listener on a free loopback port and serves it from one background thread. Reply
 * bodies are given up front and handed out in order, one per request. Each request's path and body
 * are recorded in Requests under a lock. Once the replies run out, every request gets a failure
 * body with ecode 999. Dispose closes the listener, and that ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// A local HTTP listener that records each request and answers with the next reply given.
public sealed class FakeGameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Queue<string> replies = new Queue<string>();
    public readonly List<(string route, string body)> Requests = new List<(string, string)>();
    public string Url { get; }

    public FakeGameServer(params string[] replyBodies)
    {
        foreach (var r in replyBodies) replies.Enqueue(r);
        // Port 0 lets the operating system pick a free port. The probe is stopped so that
        // HttpListener can bind the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContext throws once Dispose closes the listener, and the thread then ends.
            try { ctx = listener.GetContext(); } catch { return; }
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            string reply;
            // Tests read Requests from their own thread, so the add and the dequeue happen under
            // one lock.
            lock (Requests)
            {
                Requests.Add((ctx.Request.Url.AbsolutePath, body));
                reply = replies.Count > 0 ? replies.Dequeue() : "{\"success\":false,\"ecode\":\"999\"}";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            // The listener may be closed by the test while a late request is answered.
            try
            {
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException) { return; }
        }
    }

    public static string Ok(string fields = "")
    {
        // Extra fields go after a comma inside the braces. Example: Ok("\"a\":1") ends with
        // ,"a":1}, while Ok() adds no comma.
        return "{\"success\":true,\"ecode\":\"0\",\"time\":1797000000,\"message\":\"\"" + (fields.Length > 0 ? "," + fields : "") + "}";
    }

    public void Dispose() { listener.Close(); }
}
