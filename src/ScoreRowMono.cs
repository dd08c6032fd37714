/*
 * Shows one player's scoreboard line across seven child labels found by name in Awake. SetData
 * always updates the ping, rewrites the other labels only when a hash of all its inputs differs
 * from the one stored at the last rewrite, and then activates the row.
 */
using UnityEngine;

public class ScoreRowMono : MonoBehaviour
{
	private UILabel number;

	private UILabel name;

	private UILabel deaths;

	private UILabel playersKilled;

	private UILabel zombiesKilled;

	private UILabel score;

	private UILabel ping;

	/// <summary>
	/// Hash of the inputs from the last rewrite; starts at 0.
	/// </summary>
	private int hashcode;

	private Transform mTrans;

	protected void Awake()
	{
		this.mTrans = base.transform;
		this.number = this.mTrans.FindChild("Number").GetComponent<UILabel>();
		this.name = this.mTrans.FindChild("Name").GetComponent<UILabel>();
		this.playersKilled = this.mTrans.FindChild("PlayersKilled").GetComponent<UILabel>();
		this.zombiesKilled = this.mTrans.FindChild("ZombiesKilled").GetComponent<UILabel>();
		this.deaths = this.mTrans.FindChild("Deaths").GetComponent<UILabel>();
		this.score = this.mTrans.FindChild("Score").GetComponent<UILabel>();
		this.ping = this.mTrans.FindChild("Ping").GetComponent<UILabel>();
	}

	public void SetTextColor(Color color)
	{
		this.number.color = color;
		this.name.color = color;
		this.playersKilled.color = color;
		this.zombiesKilled.color = color;
		this.deaths.color = color;
		this.score.color = color;
		this.ping.color = color;
	}

	public void SetData(string name, string deaths, string pk, string zk, string score, string ping, int index)
	{
		// Ping is part of the hash, so a change in ping alone still triggers a full rewrite.
		int hashCode = string.Format("{0}{1}{2}{3}{4}{5}{6}", new object[]
		{
			name,
			deaths,
			pk,
			zk,
			score,
			ping,
			index
		}).GetHashCode();
		this.ping.text = ping;
		if (this.hashcode != hashCode)
		{
			// Rank is one-based, e.g. index 0 shows "1.".
			this.number.text = string.Format("{0}.", index + 1);
			this.deaths.text = deaths;
			this.playersKilled.text = pk;
			this.zombiesKilled.text = zk;
			this.score.text = score;
			string text = name;
			bool flag = false;
			// Names over ten characters are cut to ten and get "...", e.g. a 12-character name
			// shows its first 10 plus "...".
			if (text.Length > 10)
			{
				flag = true;
				text = text.Substring(0, 10);
			}
			this.name.text = text + ((!flag) ? string.Empty : "...");
			// Recomputes the same hash as above and stores it for the next call.
			this.hashcode = string.Format("{0}{1}{2}{3}{4}{5}{6}", new object[]
			{
				name,
				deaths,
				pk,
				zk,
				score,
				ping,
				index
			}).GetHashCode();
		}
		base.gameObject.SetActive(true);
	}
}
