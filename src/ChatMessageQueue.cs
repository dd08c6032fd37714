/*
 * Queues chat lines until the chat window can show them. Messages come in through QueueMessage or
 * QueueTeamMessage, and both feed AddChatLine, which stores a ChatEntry and keeps at most maxLines
 * pending entries by dropping the oldest. FlushToChatWindow later passes each pending entry's
 * player name and text to the NGUI chat window and empties the queue. The chat window is looked up
 * once, when the queue is constructed.
 */
using System;
using System.Collections.Generic;

public class ChatMessageQueue
{
    private const int maxLines = 16;
    private const int TIMEOUT = 15;
    private const int info_len = 12;

    private NGuiWindowChat chat_window;

    private UnityEngine.Color color_gen_server = new UnityEngine.Color(0.8f, 0.8f, 0.8f);

    protected List<ChatEntry> sContent = new List<ChatEntry>();
    protected List<ChatEntry> sContentToRemove = new List<ChatEntry>();

    public ChatMessageQueue(GameManager _gm)
    {
        // If no NGuiWindowChat exists at construction, this stays null and every later flush
        // returns early.
        chat_window = UnityEngine.Object.FindObjectOfType(typeof(NGuiWindowChat)) as NGuiWindowChat;
    }

    public static string ChatMessageQueueId = typeof(ChatMessageQueue).Name;


    public void FlushToChatWindow()
    {
        foreach (ChatEntry current in this.sContent)
        {
            // A null window makes the flush return before anything is marked for removal, so
            // entries stay queued.
            if (chat_window == null)
            {
                Log.Out("chat window is null");
                return;
            }
            this.chat_window.AddLine(current.PlayerName, current.Text);
            this.sContentToRemove.Add(current);
        }
        // Removal runs in a second loop because removing from sContent while enumerating it would
        // invalidate the foreach.
        foreach (ChatEntry current in this.sContentToRemove)
        {
            this.sContent.Remove(current);
        }
        this.sContentToRemove.Clear();
    }

    private void AddChatLine(string par0001, UnityEngine.Color par0002, string par0003)
    {
        this.sContent.Add(new ChatEntry(par0001, par0002, par0003));
        // For example, adding a 17th entry drops index 0, so at most 16 entries wait for a flush.
        if (this.sContent.Count > maxLines)
        {
            this.sContent.RemoveAt(0);
        }
    }

    public void QueueTeamMessage(string _msg, int _teamNo, string _playerName)
    {
        // A team number of -1 picks the server grey; any other value indexes
        // BlockConstants.TeamColors.
        AddChatLine(_msg, (_teamNo == -1) ? this.color_gen_server : BlockConstants.TeamColors[_teamNo], _playerName);
    }

    public void QueueMessage(string _msg)
    {
        AddChatLine(_msg, this.color_gen_server, string.Empty);
    }

    protected struct ChatEntry
    {
        public float ExpireTime;
        public string Text;
        public string PlayerName;
        public UnityEngine.Color TextColor;

        public ChatEntry(string _sText, UnityEngine.Color _color, string _playerName)
        {
            TextColor = _color;
            Text = _sText;
            PlayerName = _playerName;
            // ExpireTime is info_len seconds after creation, for example 100 becomes 112.
            ExpireTime = UnityEngine.Time.time + info_len;
        }
    }
}
