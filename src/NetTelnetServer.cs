using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class NetTelnetServer
{
    TcpListener tcpListener;
    NetworkStream networkStream;
    System.Threading.Thread telnetListenThread;
    ConsoleSdtd console;
    bool running;
    string line = string.Empty;
    Dictionary<EndPoint, bool> currentConnections;

    public NetTelnetServer(int _port)
    {
        this.currentConnections = new Dictionary<EndPoint, bool>();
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

        while (!running)
        {
            System.Threading.Thread.Sleep(10);

            TcpClient tcpClient = tcpListener.AcceptTcpClient();
            if (tcpClient == null)
            {
                continue;
            }

            try
            {
                currentConnections.Add(tcpClient.Client.RemoteEndPoint, false);

                networkStream = tcpClient.GetStream();
                StreamReader streamReader = new StreamReader(networkStream);

                WriteToClient("Please enter password:");

                while (!running && !(currentConnections[tcpClient.Client.RemoteEndPoint]))
                {
                    line = streamReader.ReadLine();
                    string cmd = string.Empty;
                    stripInputCommand(ref cmd);
                    cmd = cmd.Trim();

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

                    if (cmd.Equals("exit"))
                    {
                        currentConnections[tcpClient.Client.RemoteEndPoint] = false;
                        break;
                    }

                    if (!cmd.IsEmpty())
                    {
                        console.QueueCommand(cmd);
                        line = string.Empty;
                    }

                    System.Threading.Thread.Sleep(50);
                }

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

            if (networkStream != null)
            {
                currentConnections[tcpClient.Client.RemoteEndPoint] = false;
                networkStream.Close();
                networkStream = null;
            }
        } //while

        Log.Out("Exited thread_TelnetListenThread()");
        ThreadMaster.Remove(System.Threading.Thread.CurrentThread.Name);
    }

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

    public void Disconnect()
    {
        this.running = true;
        if (this.networkStream != null)
        {
            this.networkStream.Close();
        }
    }

    public void WriteToClient(string _line)
    {
        // Before the password is given only the listener's own prompts go out, no console output.
        NetworkStream stream = this.networkStream;
        if (stream == null || (System.Threading.Thread.CurrentThread != this.telnetListenThread && !this.currentConnections.ContainsValue(true)))
        {
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(_line + "\r\n");
        lock (this)
        {
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                stream.Close();
            }
        }
    }
}
