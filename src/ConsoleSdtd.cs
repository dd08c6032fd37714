/*
 * Collects every Unity log message into a list of at most 300 lines, draws it as a scrolling
 * console in the top third of the screen, and passes each line on to the telnet server and the web
 * control panel buffer. Commands typed into the window, queued with QueueCommand or run directly
 * go through ExecuteRemoteCmdInternal. It handles "clear" and "help" itself and looks other names
 * up among the registered commands by their first word. A command runs here when this is the
 * server or the caller asks for it; otherwise it is sent to the server by RPC. Run must be called
 * repeatedly: each call fires any "loop" command that is due and runs one queued command.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConsoleSdtd : GuiWindow
{
    /// <summary>
    /// Stopwatch reading, in milliseconds, of the last repeat run; Run compares the elapsed time
    /// against the repeated command's interval.
    /// </summary>
    private long startTime = 0;
    private int repeat = 0;
    /// <summary>
    /// A y of float.MaxValue puts the scroll view at the bottom of the log when it is first drawn.
    /// </summary>
    private Vector2 scrollPosition = new Vector2(0, float.MaxValue);
    private List<LogEntry> logMessages = new List<LogEntry>();

    protected System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
    public List<ConsoleCommand> commands = new List<ConsoleCommand>();
    private List<string> historyCommands = new List<string>();
    private string commandString = string.Empty;
    /// <summary>
    /// Filled by QueueCommand, possibly from another thread, and drained one entry per Run call
    /// under a lock on this same list.
    /// </summary>
    private List<string> controlCommands = new List<string>();

    /// <summary>
    /// Index into historyCommands; after a new entry it equals Count, one past the end, so the
    /// first Up arrow shows the newest command.
    /// </summary>
    private int historyCommand = 0;
    private ConsoleCommand RepeatCommand = null;

    /// <summary>
    /// Set by OnActivated and cleared by the next DrawWindow once the text field has been focused.
    /// </summary>
    private bool bFocusCommandInput;

    public NetTelnetServer telnetServer;
    public GameManager gameManager;

    private bool resume;
    public NetworkPlayer issuerOfCurrentClientCommand;

    public ConsoleSdtd(GameManager _gameManager)
        : base(ConsoleSdtd.WindowName, new Rect(0f, 0f, (float)Screen.width, (float)(Screen.height / 3)))
    {
        this.sw.Start();
        this.gameManager = _gameManager;
        // With the threaded callback, HandleLog may run on any thread, so addMessage locks the
        // list that DrawWindow reads.
        Application.RegisterLogCallbackThreaded(new Application.LogCallback(this.HandleLog));

    }
    public static string WindowName = typeof(ConsoleSdtd).Name;

    public void UnregisterLogCallback()
    {
        Application.RegisterLogCallbackThreaded(null);
    }

    public void SetTelnetServer(NetTelnetServer _listener)
    {
        this.telnetServer = _listener;
    }

    private void HandleLog(string message, string stackTrace, LogType type)
    {
        string text = string.Empty;
        // Every type keeps its message text. Only Assert and Exception also go through noteError,
        // so errors and warnings are stored but never open the window.
        switch (type)
        {
            case LogType.Assert:
                text = message;
                this.noteError(message);
                break;
            case LogType.Error:
                text = message;
                break;
            case LogType.Exception:
                text = message;
                this.noteError(message);
                break;
            case LogType.Log:
                text = message;
                break;
            case LogType.Warning:
                text = message;
                break;
        }

        this.addMessage(new LogEntry(text, stackTrace, type));
    }

    private void noteError(string _msg)
    {

        // Messages starting with either of these prefixes are stored but do not pop the console
        // open.
        if (_msg.StartsWith("Can't send RPC"))
        {
            return;
        }
        else if (_msg.StartsWith("You are trying to load data from"))
        {
            return;
        }
        else
        {
            if (!this.windowManager.IsWindowOpen(ConsoleSdtd.WindowName))
            {
                this.windowManager.Open(this, true);
            }
        }

    }

    private void addMessage(LogEntry message)
    {
        // Lines come from every thread (the log callback is the threaded one), and the window reads them on the main one.
        lock (this.logMessages)
        {
            logMessages.Add(message);
            // The oldest line is dropped once the 301st is added, so the list never holds more
            // than 300 entries.
            if (logMessages.Count > 300)
            {
                logMessages.RemoveAt(0);
            }
        }

        // Forwarding happens outside the lock, so a slow telnet write does not block other threads
        // that are logging.
        if (telnetServer != null)
        {
            telnetServer.WriteToClient(message.Text);
        }

        // Lines reach the web panel only on a dedicated server whose panel has been started;
        // ControlPanel keeps its own cap of 1000 lines.
        if (GameManager.IsDedicatedServer && ControlPanel.IsStarted())
        {
            ControlPanel.AddTextToOutputBuffer(message.Text);
        }
    }

    public override void DrawWindow(bool _inputActive)
    {
        var width = 0;
        var height = 0;
        var screenWidth = Screen.width;
        var screenHeight = Screen.height / 3;
        GUI.Box(new Rect((float)width, (float)height,(float) screenWidth, (float)screenHeight), string.Empty);
        this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, new GUILayoutOption[]
        {
            GUILayout.Width((float)screenWidth),
            GUILayout.Height((float)screenHeight)
        });
        LogEntry[] entries;
        // Copying the list under the lock lets other threads keep logging while the entries are
        // drawn.
        lock (this.logMessages)
        {
            entries = this.logMessages.ToArray();
        }
        foreach (LogEntry current in entries)
        {
            switch (current.Type)
            {
                case LogType.Assert:
                    GUI.color = Color.red;
                    break;
                case LogType.Error:
                    GUI.color = Color.red;
                    break;
                case LogType.Exception:
                    GUI.color = Color.red;
                    break;
                case LogType.Log:
                    GUI.color = Color.white;
                    break;
                case LogType.Warning:
                    GUI.color = Color.yellow;
                    break;
            }
            GUILayout.Label(current.Text, new GUILayoutOption[0]);
            GUILayout.Space(-10f);
        }
        GUILayout.Space(10f);
        GUILayout.EndScrollView();
        // Resets the colour so the text field and button are not tinted by the last log entry.
        GUI.color = Color.white;
        GUI.SetNextControlName("CommandField");
        // The input field sits just below the log area, at y equal to screenHeight, and leaves 50
        // pixels on the right for the Close button.
        this.commandString = GUI.TextField(new Rect((float)width, (float)screenHeight, (float)(screenWidth - 50), 23f), this.commandString);
        if (this.bFocusCommandInput)
        {
            this.bFocusCommandInput = false;
            GUI.FocusControl("CommandField");
        }
        if (GUI.Button(new Rect((float)(width + screenWidth - 50), (float)screenHeight, 50f, 23f), "Close"))
        {
            this.IsOpen = false;
            return;
        }
        if (Event.current.isKey)
        {
            if (Event.current.keyCode == KeyCode.Escape)
            {
                this.windowManager.Close(this);
            }
            // The command is echoed and run with the flag false, so on a client it may be
            // forwarded to the server.
            if (Event.current.keyCode == KeyCode.Return && commandString.Length > 0)
            {
                this.SendResult("> " + this.commandString);
                this.ExecuteRemoteCmdInternal(this.commandString, false);
                // A command equal to the last history entry is not stored again, and in that case
                // the history index is not reset either.
                if (historyCommands.Count == 0 || !historyCommands[historyCommands.Count - 1].Equals(this.commandString))
                {
                    this.historyCommands.Add(this.commandString);
                    this.historyCommand = this.historyCommands.Count;
                }
                this.commandString = string.Empty;
            }
            // Pressing the key held at this slot of the default input keys closes the window and
            // discards the unsent text.
            if (Event.current.keyCode == CustomInputs.Instance.default_inputKeys[17])
            {
                this.windowManager.Close(this);
                this.commandString = string.Empty;
            }
            if (Event.current.keyCode == KeyCode.UpArrow && historyCommands.Count > 0)
            {
                // Up stops at the oldest entry. With three entries and the index at 3, presses
                // give indices 2, 1, 0, 0.
                this.historyCommand = Mathf.Max(0, this.historyCommand - 1);
                this.commandString = this.historyCommands[this.historyCommand];
            }
            if (Event.current.keyCode == KeyCode.DownArrow && this.historyCommands.Count > 0)
            {
                // Down stops at the newest entry, so it never returns to an empty field.
                this.historyCommand = Mathf.Min(this.historyCommands.Count - 1, this.historyCommand + 1);
                this.commandString = this.historyCommands[this.historyCommand];
            }
        }
    }

    public virtual void Run()
    {
        // startTime is not reset when a loop begins, so the first repeat can fire on the very next
        // Run once the stopwatch is past the interval.
        if (this.RepeatCommand != null && this.sw.ElapsedMilliseconds - this.startTime > (long)this.RepeatCommand.RepeatInterval())
        {
            // Prints the incremented counter, for example "3 ===", before each repeat run.
            this.SendResult(string.Concat(new object[]
            {
                string.Empty,
                this.repeat += 1,
                " ==="
            }));
            this.startTime = this.sw.ElapsedMilliseconds;
            // A repeated command always runs with no arguments, because "loop" stores only the
            // command and drops its arguments.
            this.RepeatCommand.Run(new string[0]);
        }
        // At most one queued command runs per call, oldest first. It runs while the lock is held,
        // so callers of QueueCommand wait until it finishes.
        if (this.controlCommands.Count > 0)
        {
            lock (this.controlCommands)
            {
                string command = this.controlCommands[0];
                this.controlCommands.RemoveAt(0);
                this.ExecuteRemoteCmdInternal(command, false);
            }
        }
        ConsoleOutputSeparator.C_Run(this);
    }

    public void SendResult(string _line)
    {
        ConsoleOutputSeparator.C_SendResult(this, _line);
    }

    public void ClearLogEntries()
    {
        lock (this.logMessages)
        {
            this.logMessages.Clear();
        }
    }

    public void ShowHelp()
    {
        this.addMessage(new LogEntry("*** Commands ***", string.Empty, LogType.Log));
        foreach (ConsoleCommand current in this.commands)
        {
            current.Help(this);
        }
    }

    public void AddCommand(ConsoleCommand _cmd)
    {
        this.commands.Add(_cmd);
    }

    /// <summary>
    /// Only the first space-separated word is matched, so a whole command line or a bare name both
    /// work. The comparison is exact and case-sensitive, empty names are skipped, and the first
    /// registered command with a matching name wins.
    /// </summary>
    public ConsoleCommand getCommand(string _command)
    {
        string[] array = _command.Split(new char[]
        {
            ' '
        });
        foreach (ConsoleCommand current in this.commands)
        {
            string[] array2 = current.Names();
            for (int i = 0; i < array2.Length; i++)
            {
                string text = array2[i];
                if (text.Length > 0 && text.Equals(array[0]))
                {
                    return current;
                }
            }
        }
        return null;
    }

    //Execute from control panel
    public void QueueCommand(string _command)
    {
        // This is the same lock Run takes when it removes a queued entry.
        lock (this.controlCommands)
        {
            this.controlCommands.Add(_command);
        }
    }

    public void ExecuteImmediateCommand(string _command)
    {
        this.ExecuteRemoteCmdInternal(_command, true);
    }

    public void ExecuteCmdFromClient(NetworkPlayer _networkPlayer, string _playerID, string _command)
    {
        ConsoleOutputSeparator.C_ExecuteCmdFromClient(this, _networkPlayer, _playerID, _command);
    }

    /// <summary>
    /// Runs a command on behalf of a remote player. The player's id is passed through GetRemote,
    /// and the words after the command name become the arguments.
    /// </summary>
    public void ExecuteClientCmdInternal(string _playerID, string _command)
    {
        string[] array = _command.Split(new char[]
        {
            ' '
        });
        if (array.Length == 0)
        {
            this.SendResult("*** ERROR: empty command '" + _command + "'");
            return;
        }
        ConsoleCommand command = this.getCommand(_command);
        if (command != null)
        {
            // For example, "give bob 5" becomes the argument array ["bob", "5"].
            string[] array2 = new string[array.Length - 1];
            for (int i = 1; i < array.Length; i++)
            {
                array2[i - 1] = array[i];
            }
            command.ExecuteRemote(this.GetRemote(_playerID), array2);
            return;
        }
        this.SendResult("*** ERROR: unknown command '" + array[0] + "'");
    }

    public void ExecuteRemoteCmdInternal(string _command, bool bExecuteOnLocalhostOrClient)
    {
        if (_command.Length == 0)
        {
            return;
        }
        // Every non-empty command, including "clear" and "help", cancels a running loop and resets
        // the repeat counter.
        this.RepeatCommand = null;
        this.repeat = 0;
        bool flag = false;
        // For example, "loop listplayers" strips the prefix and marks "listplayers" to repeat; it
        // does not run at once but waits for Run.
        if (_command.StartsWith("loop "))
        {
            flag = true;
            _command = _command.Substring(5);
        }
        string[] array = _command.Split(new char[]
        {
            ' '
        });
        if (array.Length == 0)
        {
            return;
        }
        // The built-ins are checked before lookup, so a registered command named "clear" or "help"
        // is never reached from here.
        if (array[0].Equals("clear"))
        {
            this.ClearLogEntries();
            return;
        }
        if (array[0].Equals("help"))
        {
            this.ShowHelp();
            return;
        }
        ConsoleCommand command = this.getCommand(array[0]);
        // On a server an unknown name is an error. On a client it falls through to the RPC, so the
        // server decides.
        if (command == null && Network.isServer)
        {
            this.SendResult("*** ERROR: unknown command '" + array[0] + "'");
            return;
        }
        // A command that is found runs locally when the caller forces it or this is the server;
        // every other case ends in the RPC below.
        if (command != null && (bExecuteOnLocalhostOrClient || Network.isServer))
        {
            if (flag)
            {
                this.RepeatCommand = command;
            }
            else
            {
                string[] array2 = new string[array.Length - 1];
                for (int i = 1; i < array.Length; i++)
                {
                    array2[i - 1] = array[i];
                }
                command.Run(array2);
            }
            return;
        }
        // Sends the local player's entity name and the command text, with any "loop " prefix
        // already removed, to the server's RPC_ServerCommand.
        this.gameManager.GetRPCNetworkView().RPC("RPC_ServerCommand", RPCMode.Server, new object[]
        {
            this.gameManager.World.GetLocalPlayer().EntityName,
            _command
        });
    }

    private string GetRemote(string _playerID)
    {
        return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_playerID);
    }

    public override void OnActivated()
    {
        this.bFocusCommandInput = true;
    }

    /// <summary>
    /// One stored log line; DrawWindow picks its colour from Type.
    /// </summary>
    private struct LogEntry
    {
        public LogEntry(string _text, string _stackTrace, LogType _type)
        {
            this.Text = _text;
            this.Type = _type;
            this.StackTrace = _stackTrace;
        }

        public string Text;

        public LogType Type;

        public string StackTrace;
    }
}
