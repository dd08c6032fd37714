/*
 * Each header click sets the server list's SortColumn to this header's configured column.
 */
using UnityEngine;

public class MonoGameBrowserHeaderSort : MonoBehaviour
{
	public MonoGameBrowserServerList serverListController;
	
	public MonoGameBrowserServerList.ServerRowColumns columnName;
	
	protected void OnClick ()
	{
		serverListController.SortColumn = columnName;
	}
}
