/*
 * Displays chat messages and reads the chat input. AddLine appends a message, scrolls to the
 * bottom and keeps the text fully visible for five seconds. While the panel is hidden, LateUpdate
 * eases the scrollbar back to the bottom and then fades the text out. ShowAll and HideAllButText
 * switch between the full panel with input and a text-only view. OnChatInput sends what was typed
 * and closes the chat window.
 */
using UnityEngine;

public class NGuiWindowChat : MonoBehaviour
{
	public UITextList chatOutput;

	public UIInput chatInput;

	public UILabel chatOutputLabel;

	public GameManager gameManager;

	private bool isShown;

	private float timeVisible = 5f;

	private float timeToVisible;

	private int lines;

	public Transform chatOutputBG;

	public Transform chatChannel;

	public Transform chatOutputScrollbar;

	public void Awake()
	{
		gameManager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		// The output keeps at most 50 paragraphs.
		chatOutput.paragraphHistory = 50;
		isShown = false;
	}

	public void AddLine(string _playerName, string _message)
	{
		// A message with a player name shows as "name: message"; an empty name gives a single line
		// in a different colour. Line breaks become spaces.
		if (_playerName.Length > 0)
		{
			_playerName += ": ";
			chatOutput.Add($"[{"ffffff"}]{_playerName}[-] [{"ffffff"}]{_message.Replace('\n', ' ')}[-]");
			lines++;
		}
		else
		{
			chatOutput.Add($"[{"ffffaa"}]{_message.Replace('\n', ' ')}[-]");
			lines++;
		}
		chatOutputScrollbar.GetComponent<UIScrollBar>().value = 1f;
		chatOutputLabel.color = Color.white;
		chatOutputLabel.width = 630;
		timeToVisible = timeVisible;
	}

	public void LateUpdate()
	{
		if (!isShown)
		{
			UIScrollBar component = chatOutputScrollbar.GetComponent<UIScrollBar>();
			if (component.value < 1f)
			{
				// Each frame moves half the remaining distance, so 0.5 becomes 0.75 and then
				// 0.875.
				component.value = Mathf.Lerp(component.value, 1f, 0.5f);
			}
			if (timeToVisible <= 0f && chatOutputLabel.color.a > 0f)
			{
				// Once the five seconds run out, alpha moves a tenth of the way toward alpha minus
				// 0.1, which is 0.01 per frame. From 1, it reaches 0 after about 100 frames.
				chatOutputLabel.color = new Color(chatOutputLabel.color.r, chatOutputLabel.color.g, chatOutputLabel.color.b, Mathf.Lerp(chatOutputLabel.color.a, (!(chatOutputLabel.color.a <= 0f)) ? (chatOutputLabel.color.a - 0.1f) : 0f, 0.1f));
			}
			timeToVisible -= Time.deltaTime;
		}
	}

	public void OnChatInput()
	{
		string value = UIInput.current.value;
		// Empty input and a single space are not sent, but the window closes either way.
		if (value.Length > 0 && !(value == " "))
		{
			gameManager.SendChatMessage(value.Replace('\n', ' '), -1, gameManager.World.GetLocalPlayer().EntityName);
		}
		gameManager.windowManager.Close(ChatWindow.WindowName);
	}

	public void ShowAll()
	{
		chatInput.gameObject.SetActive(value: true);
		chatInput.defaultText = string.Empty;
		chatInput.value = string.Empty;
		chatInput.label.text = string.Empty;
		chatOutputLabel.color = Color.white;
		chatChannel.gameObject.SetActive(value: true);
		chatOutputBG.gameObject.SetActive(value: true);
		chatOutputScrollbar.gameObject.SetActive(value: true);
		isShown = true;
	}

	public void HideAllButText()
	{
		chatChannel.gameObject.SetActive(value: false);
		chatOutputBG.gameObject.SetActive(value: false);
		chatOutputScrollbar.gameObject.SetActive(value: false);
		chatInput.gameObject.SetActive(value: false);
		isShown = false;
		timeToVisible = timeVisible;
	}
}
