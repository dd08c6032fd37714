// Stand-in for the UI plug-in: UITextList, a label's history of paragraphs; it keeps the newest lines up to paragraphHistory.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 50;

	public List<string> paragraphs = new List<string>();

	public void Add(string _text)
	{
		this.paragraphs.Add(_text);
		while (this.paragraphs.Count > this.paragraphHistory)
		{
			this.paragraphs.RemoveAt(0);
		}
	}
}
