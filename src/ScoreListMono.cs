/*
 * Keeps a pool of child score rows in step with a player list. UpdatePlayerRows fills row i from
 * player i, instantiates new rows from PlayerScoreRow when the list outgrows the pool, and hides
 * surplus rows instead of destroying them. Rows become active through ScoreRowMono.SetData, and
 * the grid is repositioned every LateUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreListMono : MonoBehaviour
{
	public GameObject PlayerScoreRow;

	private UIGrid keyGrid;

	private Transform mTrans;

	private List<ScoreRowMono> PlayerRows;

	protected void Awake()
	{
		this.mTrans = base.transform;
		this.keyGrid = base.GetComponent<UIGrid>();
		this.PlayerRows = new List<ScoreRowMono>();
	}

	public void UpdatePlayerRows(List<EntityPlayer> playerList)
	{
		int count = playerList.Count;
		int num = this.mTrans.childCount;
		for (int i = 0; i < count; i++)
		{
			// Rows are created one at a time when the index reaches the child count; CreateRows
			// leaves them inactive.
			if (i == num)
			{
				this.CreateRows(1);
				num = this.mTrans.childCount;
			}
			ScoreRowMono component = this.mTrans.GetChild(i).GetComponent<ScoreRowMono>();
			component.SetData(playerList[i].EntityName, playerList[i].Died.ToString(), playerList[i].KilledPlayers.ToString(), playerList[i].KilledZombies.ToString(), playerList[i].Score.ToString(), playerList[i].pingToServer.ToString(), i);
			// The local player's row, matched by name, is tinted pale yellow.
			if (playerList[i].EntityName == GamePrefs.GetString(EnumGamePrefs.PlayerName))
			{
				component.SetTextColor(new Color(1f, 1f, 0.6f, 1f));
			}
			else
			{
				component.SetTextColor(Color.white);
			}
		}
		// E.g. 3 players and 5 children hide children 3 and 4.
		if (num > count)
		{
			for (int j = count; j < num; j++)
			{
				this.mTrans.GetChild(j).gameObject.SetActive(false);
			}
		}
	}

	protected void CreateRows(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.PlayerScoreRow);
			Transform transform = gameObject.transform;
			transform.parent = this.mTrans;
			// Scale is reset after reparenting because setting parent keeps the world scale.
			transform.localScale = Vector3.one;
			gameObject.SetActive(false);
		}
	}

	protected void LateUpdate()
	{
		this.keyGrid.Reposition();
	}

	public void ClearRows()
	{
		for (int i = 0; i < this.mTrans.childCount; i++)
		{
			this.mTrans.GetChild(i).gameObject.SetActive(false);
		}
	}
}
