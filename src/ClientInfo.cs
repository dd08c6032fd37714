/*
 * One client's id, network player, network view and net connections, kept together.
 */
using UnityEngine;

public class ClientInfo
{
	public int clientId;
	public NetworkPlayer networkPlayer;
	public NetworkView networkView;
	public NetConnection[] netConnection;
}
