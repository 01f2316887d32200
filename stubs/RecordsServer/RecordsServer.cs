// Stand-in for the world-records web service that the menu asks (a game's server is not rebuilt):
// GET /exec?number=N&monster1=A&monster2=B&monster3=C gives a new player (N = 0) the next number,
// keeps the best score per monster over everything sent to it, and answers
// "n = N; record1 = X; record2 = Y; record3 = Z;", or "0" for a request that it can't read.
// Listens on 127.0.0.1 only; the records live in memory.
using System;
using System.Net;
using System.Text;

public class RecordsServer
{
    readonly HttpListener listener = new HttpListener();
    readonly int[] best = new int[3];
    int players;

    public RecordsServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop() => listener.Close();

    string Answer(string path, System.Collections.Specialized.NameValueCollection query)
    {
        int[] sent = new int[3];
        if (path != "/exec" || !int.TryParse(query["number"], out int number) || number < 0)
            return "0";
        for (int i = 0; i < 3; i++)
            if (!int.TryParse(query["monster" + (i + 1)], out sent[i]))
                return "0";
        lock (best)
        {
            if (number == 0) number = ++players;
            for (int i = 0; i < 3; i++) best[i] = Math.Max(best[i], sent[i]);
            return "n = " + number + "; record1 = " + best[0] + "; record2 = " + best[1] + "; record3 = " + best[2] + ";";
        }
    }

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(Serve, null);
        }
        catch (Exception)
        {
            return;
        }
        byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath, context.Request.QueryString));
        context.Response.ContentType = "text/plain";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
        new RecordsServer(port);
        Console.WriteLine("records stand-in on http://127.0.0.1:" + port + "/exec; Enter stops it");
        if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
