/*
 * Runs a password-protected line console over TCP. A listener thread accepts connections and
 * starts one thread per client, which asks for the password and then passes each cleaned input
 * line to the console's command queue until "exit", end of stream or Disconnect. Logged-in state
 * per endpoint lives in currentConnections, and open streams live in the locked clientStreams map.
 * Thread-static fields hold the calling client's stream and raw line, so WriteToClient answers
 * that client from its own thread and broadcasts from any other. SetConsole must be called before
 * a logged-in client sends a command.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections.Concurrent;

public class NetTelnetServer
{
    TcpListener tcpListener;
    // Each client is served on its own thread, with its own stream and input line.
    [ThreadStatic] static NetworkStream networkStream;
    System.Threading.Thread telnetListenThread;
    ConsoleSdtd console;
    /// <summary>
    /// Stays false while serving; every loop tests !running, so Disconnect setting it true is the
    /// stop signal.
    /// </summary>
    bool running;
    [ThreadStatic] static string line;
    /// <summary>
    /// False until the password matches and set back to false on exit or close; WriteToClient
    /// broadcasts only to endpoints mapped to true, and client threads read and write it
    /// concurrently.
    /// </summary>
    IDictionary<EndPoint, bool> currentConnections;
    /// <summary>
    /// Guarded by locking the dictionary itself; Disconnect closes every stream here, including
    /// those not yet logged in.
    /// </summary>
    Dictionary<EndPoint, NetworkStream> clientStreams = new Dictionary<EndPoint, NetworkStream>();

    public NetTelnetServer(int _port)
    {
        this.currentConnections = new ConcurrentDictionary<EndPoint, bool>();
        // An empty ServerIP binds every interface; any other text goes through IPAddress.Parse,
        // which throws on an invalid address.
        this.tcpListener = new TcpListener(GamePrefs.GetString(EnumGamePrefs.ServerIP).Length == 0 ? IPAddress.Any : IPAddress.Parse(GamePrefs.GetString(EnumGamePrefs.ServerIP)), _port);
        this.tcpListener.Start();
        this.telnetListenThread = ThreadMaster.Create("thread_TelnetListenThread", this.thread_TelnetListenThread);
        this.telnetListenThread.Start();
    }

    public void SetConsole(ConsoleSdtd _console)
    {
        this.console = _console;
    }

    private void thread_TelnetListenThread()
    {
        Log.Out("Started thread_TelnetListenThread()");
        tcpListener.Start();

        // AcceptTcpClient blocks, so the stop flag is only checked between connections.
        while (!running)
        {
            System.Threading.Thread.Sleep(10);

            TcpClient tcpClient = tcpListener.AcceptTcpClient();
            if (tcpClient == null)
            {
                continue;
            }

            // The delegate captures this tcpClient, giving each connection its own named thread.
            ThreadMaster.Create("thread_TelnetClient " + tcpClient.Client.RemoteEndPoint, delegate { this.thread_TelnetClient(tcpClient); }).Start();
        } //while

        Log.Out("Exited thread_TelnetListenThread()");
        ThreadMaster.Remove(System.Threading.Thread.CurrentThread.Name);
    }

    private void thread_TelnetClient(TcpClient tcpClient)
    {
        // Captured once so the cleanup below uses the same key even after the socket is closed.
        EndPoint endPoint = tcpClient.Client.RemoteEndPoint;
        lock (this.clientStreams)
        {
            // Registered before login, so Disconnect can close a connection still at the password
            // prompt.
            this.clientStreams[endPoint] = tcpClient.GetStream();
        }
            try
            {
                // Add throws if the endpoint is already present, and that exception goes to the
                // catch below.
                currentConnections.Add(tcpClient.Client.RemoteEndPoint, false);

                // Being thread-static, this makes WriteToClient calls on this thread reply to this
                // client only.
                networkStream = tcpClient.GetStream();
                StreamReader streamReader = new StreamReader(networkStream);

                WriteToClient("Please enter password:");

                // Ends on a correct password (flag becomes true), end of stream, or Disconnect.
                while (!running && !(currentConnections[tcpClient.Client.RemoteEndPoint]))
                {
                    line = streamReader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    string cmd = string.Empty;
                    stripInputCommand(ref cmd);
                    cmd = cmd.Trim();

                    // Exact, case-sensitive match after trimming.
                    if (cmd.Equals(GamePrefs.GetString(EnumGamePrefs.TelnetPassword)))
                    {
                        currentConnections[tcpClient.Client.RemoteEndPoint] = true;
                        WriteToClient("Logon successful.");
                        WriteToClient(string.Empty);
                        WriteToClient(string.Empty);
                        WriteToClient(string.Empty);
                    }
                    else
                    {
                        WriteToClient("Password incorrect, please enter password:");
                    }
                }

                // A client that left before giving the password gets no greeting.
                if (line != null)
                {
                    WriteToClient("*** Connected with 7DTD server.");
                    WriteToClient("*** Server version: Alpha 9.0 (b33) Compatibility Version: Alpha 9.0");
                    WriteToClient("*** Dedicated server only build");
                    WriteToClient(string.Empty);
                    WriteToClient("Server IP:   " + (GamePrefs.GetString(EnumGamePrefs.ServerIP) == null || GamePrefs.GetString(EnumGamePrefs.ServerIP).Length == 0 ? "Any" : GamePrefs.GetString(EnumGamePrefs.ServerIP)));
                    WriteToClient("Server port: " + GamePrefs.GetInt(EnumGamePrefs.ServerPort));
                    WriteToClient("Max players: " + GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount));
                    WriteToClient("Game mode:   " + GamePrefs.GetString(EnumGamePrefs.GameMode));
                    WriteToClient("World:       " + GamePrefs.GetString(EnumGamePrefs.GameWorld));
                    WriteToClient("Game name:   " + GamePrefs.GetString(EnumGamePrefs.GameName));
                    WriteToClient("Difficulty:  " + GamePrefs.GetInt(EnumGamePrefs.GameDifficulty));
                    WriteToClient(string.Empty);
                    WriteToClient("Press 'help' to get a list of all commands. Press 'exit' to end session.");
                    WriteToClient(string.Empty);
                }

                // Reads commands until "exit", end of stream or the stop flag.
                while (!running)
                {
                    line = streamReader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    string cmd = string.Empty;
                    stripInputCommand(ref cmd);
                    cmd = cmd.Trim();

                    // Clearing the flag first stops broadcasts to this client before its stream
                    // closes.
                    if (cmd.Equals("exit"))
                    {
                        currentConnections[tcpClient.Client.RemoteEndPoint] = false;
                        break;
                    }

                    // Blank lines are read but not queued.
                    if (!cmd.IsEmpty())
                    {
                        console.QueueCommand(cmd);
                        line = string.Empty;
                    }

                    // Caps this client at one processed line per 50 ms.
                    System.Threading.Thread.Sleep(50);
                }

                // Nulling the field makes the check after the catch skip a second close.
                if (networkStream != null)
                {
                    currentConnections[tcpClient.Client.RemoteEndPoint] = false;
                    networkStream.Close();
                    networkStream = null;
                }
            }
            catch (Exception e)
            {
                Log.Out("Error in telnetListenThread: " + e.Message);
                Log.Out("Stack Trace: " + e.StackTrace);
            }

            // Reached mainly after an exception; uses the endpoint captured at the start.
            if (networkStream != null)
            {
                currentConnections[endPoint] = false;
                networkStream.Close();
                networkStream = null;
            }
        lock (this.clientStreams)
        {
            this.clientStreams.Remove(endPoint);
        }
        ThreadMaster.Remove(System.Threading.Thread.CurrentThread.Name);
    }

    /// <summary>
    /// Rebuilds the command from the thread-static raw line: a backspace drops the last kept
    /// character (only if there is one), and only characters from space to '~' other than the
    /// apostrophe are kept, so "ab\bc" becomes "ac" and a tab is dropped.
    /// </summary>
    void stripInputCommand(ref string command)
    {
        if (line == null)
        {
            return;
        }

        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '\b' || line[i] == '~')
            {
                if (command.Length > 0)
                {
                    command = command.Substring(0, command.Length - 1);
                }
            }

            if (line[i] >= ' ' && line[i] != '\'' && line[i] <= '~')
            {
                command = command + line[i];
            }
        }
    }

    /// <summary>
    /// Closing the streams makes clients blocked in ReadLine return or throw, so each client thread
    /// runs its cleanup.
    /// </summary>
    public void Disconnect()
    {
        this.running = true;
        lock (this.clientStreams)
        {
            foreach (NetworkStream stream in this.clientStreams.Values)
            {
                stream.Close();
            }
        }
    }

    /// <summary>
    /// On a client's thread the line goes to that client (its prompts); otherwise (console output)
    /// to every client that gave the password.
    /// </summary>
    public void WriteToClient(string _line)
    {
        // Non-null only on a client thread that has set it, so console output from other threads
        // takes the broadcast path.
        if (networkStream != null)
        {
            this.write(networkStream, _line);
            return;
        }
        // Streams are collected under the lock and written outside it, so slow writes don't hold
        // clientStreams.
        List<NetworkStream> streams = new List<NetworkStream>();
        lock (this.clientStreams)
        {
            foreach (KeyValuePair<EndPoint, NetworkStream> client in this.clientStreams)
            {
                bool loggedIn;
                if (this.currentConnections.TryGetValue(client.Key, out loggedIn) && loggedIn)
                {
                    streams.Add(client.Value);
                }
            }
        }
        foreach (NetworkStream stream in streams)
        {
            this.write(stream, _line);
        }
    }

    private void write(NetworkStream _stream, string _line)
    {
        // Each line is UTF-8 and ends with CRLF.
        byte[] bytes = Encoding.UTF8.GetBytes(_line + "\r\n");
        // Serializes writes from all threads so lines from prompts and broadcasts don't
        // interleave.
        lock (this)
        {
            try
            {
                _stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                // A failed write closes the stream, so that client's thread fails on its next read
                // and cleans up.
                _stream.Close();
            }
        }
    }
}
