using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The start program run as its users run it: a child process with --seed and a data folder, typed
/// commands on standard input, what it prints read back one screen at a time.
/// </summary>
sealed class Game : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public readonly string Data;
    public string Screen;

    /// <summary>Online runs point the program's HTTP at a responder on this machine, which answers every request.</summary>
    public Game(int seed = 1, string data = null, bool online = false)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "pyramid-test-" + Guid.NewGuid());
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "play.dll"), "--seed", seed.ToString(), "--data", Data })
            start.ArgumentList.Add(arg);
        start.Environment["HTTP_PROXY"] = online ? "http://127.0.0.1:" + Internet.Port : "http://127.0.0.1:9";
        process = Process.Start(start);
        Task.Run(() =>
        {
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        Screen = Read();
        // The ad network answers in real time: an online player has a video by the time one is asked for.
        var text = Screen;
        for (int i = 0; online && i < 100 && !text.Contains("Found rewarded video"); i++)
        {
            Thread.Sleep(50);
            text += Send("show");
        }
    }

    /// <summary>Everything printed up to the end of the next screen (its buttons line, or the usage line).</summary>
    string Read()
    {
        var text = new StringBuilder();
        while (lines.TryTake(out var line, TimeSpan.FromSeconds(30)))
        {
            text.AppendLine(line);
            if (line.StartsWith("Buttons:") || line.StartsWith("Commands:"))
                return text.ToString();
        }
        return text.ToString();
    }

    public string Send(string command)
    {
        process.StandardInput.WriteLine(command);
        return Screen = Read();
    }

    public string Run(params string[] commands)
    {
        var text = new StringBuilder();
        foreach (var command in commands)
            text.Append(Send(command));
        return text.ToString();
    }

    /// <summary>The status line of the last screen.</summary>
    public string Status
    {
        get { return Array.Find(Screen.Split('\n'), l => l.StartsWith("[")); }
    }

    public string Quit()
    {
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        var rest = new StringBuilder();
        foreach (var line in lines.GetConsumingEnumerable())
            rest.AppendLine(line);
        Assert.True(process.WaitForExit(30000));
        return rest.ToString();
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }

    /// <summary>The internet as the game's connection check sees it: any HTTP request gets 200.</summary>
    static class Internet
    {
        public static readonly int Port = Start();

        static int Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() =>
                    {
                        using (client)
                        {
                            var stream = client.GetStream();
                            var reader = new StreamReader(stream);
                            while (!string.IsNullOrEmpty(reader.ReadLine()))
                            {
                            }
                            var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            stream.Write(answer, 0, answer.Length);
                        }
                    });
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
