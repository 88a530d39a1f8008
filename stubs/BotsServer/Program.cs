// Stand-in for the bots web service: answers GET …/api/getAllBots on 127.0.0.1 with the JSON array
// in bots.json. `dotnet run --project stubs/BotsServer [port]`, 5080 by default.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class BotsServer
{
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        Start(port);
        Console.WriteLine($"Serving bots on http://127.0.0.1:{port}; set BOTS_SITE_URL to that address.");
        Task.Delay(-1).Wait();
    }

    public static HttpListener Start(int port)
    {
        var bots = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "bots.json")));
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.EndsWith("/api/getAllBots");
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.ContentType = "application/json";
                if (found) { await context.Response.OutputStream.WriteAsync(bots); }
                context.Response.Close();
            }
        });
        return listener;
    }
}
