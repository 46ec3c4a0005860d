/*
 * Loopback servers that tests point the program's HTTP, SMTP and FTP code at. Each binds port 0 so
 * the system picks a free port, and a background thread accepts a single client and hands its
 * stream to the subclass's Serve. Lines are recorded under a lock because that thread writes while
 * the test thread reads Text. Any exception on the thread is swallowed, including the one
 * Listener.Stop in Dispose causes in a still-waiting accept.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Minimal servers on 127.0.0.1 at a free port, each taking one client in the background and
/// recording what it received.
/// </summary>
public abstract class LocalServer : IDisposable
{
    public readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
    public readonly StringBuilder Received = new StringBuilder();
    public int Port => ((IPEndPoint)Listener.LocalEndpoint).Port;

    protected LocalServer()
    {
        Listener.Start();
        // Serve runs from the base constructor, but derived field initializers such as
        // FtpServer.Stored run before it, so they are ready.
        new Thread(() =>
        {
            try
            {
                using (TcpClient client = Listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                    Serve(new StreamReader(stream, Encoding.GetEncoding("ISO-8859-1")), new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" });
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
    }

    protected abstract void Serve(StreamReader reader, StreamWriter writer);

    protected void Record(string line)
    {
        lock (Received)
            Received.AppendLine(line);
    }

    public string Text
    {
        get { lock (Received) return Received.ToString(); }
    }

    public void Dispose() => Listener.Stop();

    public static int ClosedPort()
    {
        // Gives a port that had no listener when checked, for tests that need a refused
        // connection.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>
/// Answers one HTTP request with 200, recording its head and body.
/// </summary>
public class HttpServer : LocalServer
{
    protected override void Serve(StreamReader reader, StreamWriter writer)
    {
        int length = 0;
        // Reads header lines up to the blank line ending the head; "Content-Length: 42" gives 42
        // after skipping its 15-character name.
        for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine())
        {
            Record(line);
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                length = int.Parse(line.Substring(15).Trim());
        }
        char[] body = new char[length];
        // Read may return fewer chars than asked, so the loop continues until the whole body is
        // in.
        for (int read = 0; read < length; )
            read += reader.Read(body, read, length - read);
        Record(new string(body));
        writer.Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
    }
}

/// <summary>
/// Takes one message over SMTP, recording the commands and the message.
/// </summary>
public class SmtpServer : LocalServer
{
    protected override void Serve(StreamReader reader, StreamWriter writer)
    {
        // SMTP clients wait for this greeting before sending their first command.
        writer.WriteLine("220 localhost ready");
        for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            Record(line);
            string command = line.Split(' ')[0].ToUpperInvariant();
            if (command == "DATA")
            {
                writer.WriteLine("354 go ahead");
                // Message lines are recorded up to the lone "." that ends the data.
                for (string data = reader.ReadLine(); data != "."; data = reader.ReadLine())
                    Record(data);
                writer.WriteLine("250 queued");
            }
            else if (command == "QUIT")
            {
                writer.WriteLine("221 bye");
                return;
            }
            else
                writer.WriteLine(command == "EHLO" || command == "HELO" ? "250 localhost" : "250 OK");
        }
    }
}

/// <summary>
/// Takes uploads over FTP in passive mode, keeping each stored file's bytes.
/// </summary>
public class FtpServer : LocalServer
{
    public readonly System.Collections.Generic.Dictionary<string, byte[]> Stored = new System.Collections.Generic.Dictionary<string, byte[]>();
    TcpListener data;

    protected override void Serve(StreamReader reader, StreamWriter writer)
    {
        writer.WriteLine("220 ready");
        for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            Record(line);
            string command = line.Split(' ')[0].ToUpperInvariant();
            // The text after the command and one space: "STOR /job.mp3" gives "/job.mp3", stored
            // under "job.mp3".
            string argument = line.Length > command.Length ? line.Substring(command.Length + 1) : "";
            switch (command)
            {
                case "USER": writer.WriteLine("331 password please"); break;
                case "PASS": writer.WriteLine("230 logged in"); break;
                case "PWD": writer.WriteLine("257 \"/\""); break;
                case "PASV":
                    data = new TcpListener(IPAddress.Loopback, 0);
                    data.Start();
                    int port = ((IPEndPoint)data.LocalEndpoint).Port;
                    // The port is sent as high and low bytes: 50123 gives 195,203, since 195 × 256
                    // + 203 = 50123.
                    writer.WriteLine("227 Entering Passive Mode (127,0,0,1," + port / 256 + "," + port % 256 + ")");
                    break;
                case "STOR":
                    writer.WriteLine("150 sending");
                    // Uses the listener from the latest PASV and reads until the client closes the
                    // data connection.
                    using (TcpClient client = data.AcceptTcpClient())
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        client.GetStream().CopyTo(bytes);
                        lock (Received)
                            Stored[argument.TrimStart('/')] = bytes.ToArray();
                    }
                    // The data listener is stopped after each file, so every upload needs its own
                    // PASV.
                    data.Stop();
                    writer.WriteLine("226 stored");
                    break;
                case "QUIT": writer.WriteLine("221 bye"); return;
                // Commands such as TYPE or CWD simply get 200 OK.
                default: writer.WriteLine("200 OK"); break;
            }
        }
    }
}
