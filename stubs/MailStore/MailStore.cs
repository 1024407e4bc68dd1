// A small replacement for the mail store server that GetMailSceneController posts e-mail addresses to
// (a fixed address that can't be reached here). It listens on localhost, takes POST /emails.json with a
// JSON body holding "email", keeps each address as a line of a file and answers 200 with the stored
// entry; any other path answers 404, a body without "email" 400.
// Port: the first argument, else MAIL_STORE_PORT, else 5080. File: MAIL_STORE_FILE, else emails.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class MailStore
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("MAIL_STORE_PORT") ?? "5080");
        string file = Path.GetFullPath(Environment.GetEnvironmentVariable("MAIL_STORE_FILE") ?? "emails.txt");
        Start(port, file);
        Console.WriteLine($"mail store listening on http://localhost:{port}/emails.json, keeping addresses in {file}");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string file)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Answer(listener.GetContext(), file); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string file)
    {
        var (status, body) = Store(context.Request, file);
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static (int, string) Store(HttpListenerRequest request, string file)
    {
        if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/emails.json") return (404, "{\"error\": \"not found\"}");
        string email;
        try { email = JsonDocument.Parse(new StreamReader(request.InputStream).ReadToEnd()).RootElement.GetProperty("email").GetString(); }
        catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
        {
            return (400, "{\"error\": \"a JSON body with \\\"email\\\" is needed\"}");
        }
        File.AppendAllText(file, email + "\n");
        int id = File.ReadAllLines(file).Length;
        Console.WriteLine($"stored {email} as entry {id}");
        return (200, JsonSerializer.Serialize(new { id, email }));
    }
}
