// Stands in for the game's leaderboard server: keeps the best score per (mode, name) in memory and
// answers the top 11 rows of the posted mode, wrapped as "(" + json + ")\n".
// Usage: dotnet run --project stubs/LeaderboardServer -- [port]   (default 5080)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

class Program
{
    const int MaxRows = 11;

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        Dictionary<string, Dictionary<string, int>> best = new Dictionary<string, Dictionary<string, int>>();

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/leaderboard/");
        listener.Start();
        Console.WriteLine("Leaderboard server on http://127.0.0.1:" + port + "/leaderboard/");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                NameValueCollection fields = context.Request.QueryString;
                if (context.Request.HasEntityBody)
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    }
                }
                string name = fields["name"];
                string mode = fields["mode"];
                int score = int.Parse(fields["score"]);

                if (!best.TryGetValue(mode, out Dictionary<string, int> board))
                {
                    board = new Dictionary<string, int>();
                    best[mode] = board;
                }
                if (!board.TryGetValue(name, out int old) || score > old)
                {
                    board[name] = score;
                }

                var rows = board.OrderByDescending(p => p.Value).Take(MaxRows)
                    .Select((p, i) => new { stt = i + 1, name = p.Key, score = p.Value, me = p.Key == name });
                string json = JsonSerializer.Serialize(new { data = rows });
                Console.WriteLine("mode " + mode + " " + name + " " + score + " -> " + json);

                byte[] answer = Encoding.UTF8.GetBytes("(" + json + ")\n");
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("bad request: " + e.Message);
                context.Response.Abort();
            }
        }
    }
}
