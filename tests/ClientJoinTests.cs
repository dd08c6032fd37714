using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Joining a server from the client's start. The test plays the engine, which delivers the server's RPC, and the
/// server's end of the client's two channels, over the game's own TCP connections.
/// </summary>
public partial class ClientMenuTests
{
	[Fact]
	public void AJoiningClientPlaysTheSpawnOfItsPlayerWithItsSavedBagSendsItsMovesAndLeavesWithItsData()
	{
		int port = GamePrefs.GetInt(EnumGamePrefs.ServerPort);
		GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, "127.0.0.1");
		GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, port);
		TcpListener[] listeners = { new TcpListener(IPAddress.Loopback, port + 1), new TcpListener(IPAddress.Loopback, port + 2) };
		List<NetConnection> server = new List<NetConnection>();
		List<Package> got = new List<Package>();
		Action<Func<bool>> runUntil = delegate(Func<bool> _until)
		{
			DateTime start = DateTime.Now;
			for (int i = 0; !_until() && GameFixture.KeepWaiting(i, start); i++)
			{
				PlayerLoop.RunFrame();
				if (server.Count > 0)
				{
					got.AddRange(server[0].GetPackages());
				}
			}
			Assert.True(_until());
		};
		try
		{
			foreach (TcpListener l in listeners)
			{
				l.Start();
			}
			// The server let the player in: the engine delivers its answer, and the client loads the game, which
			// connects its channels and asks to enter.
			GameServerInfo info = new GameServerInfo();
			info.SetValue(GameInfoBool.IsDedicated, true);
			ConnectionManager.Instance.networkView.RPC("RPC_PlayerAllowed", Network.player, 7, info.ToString());
			runUntil(() => listeners[0].Pending() && listeners[1].Pending());
			// The server's ends, paired with the client by the id it sends first, as NetServer pairs them.
			for (int i = 0; i < listeners.Length; i++)
			{
				TcpClient socket = listeners[i].AcceptTcpClient();
				ServerClientConnection c = new ServerClientConnection(ConnectionManager.Instance.networkView, VectorIO.ReadInt32(socket.GetStream()), i + 1, Network.player, null);
				c.Attach(socket);
				server.Add(c);
			}
			runUntil(() => got.Exists(p => p is NetPackage_RequestToEnterGame));
			// The server's answer: its world, its cluster, and the client's id with the save of its player.
			PlayerDataFile saved = new PlayerDataFile { pos = new Vector3(8.5f, 70f, 8.5f), health = 80f, stamina = 100f };
			saved.bag = new InventoryField[] { InventoryField.Empty, new InventoryField(ItemBase.GetItem("stick"), 5) };
			server[0].SendPackage(new NetPackage_WorldInfo("GameModeSurvivalMP", "MyWorld", "Joined", new PersistentPlayerList()));
			server[0].SendPackage(new NetPackage_ChunkClusterInfo(0, new ChunkCluster(0, new GameObject("Chunks").transform)));
			server[0].SendPackage(new NetPackage_PlayerId(7, 0, saved));
			server[0].Flush();
			runUntil(() => got.Exists(p => p is NetPackage_RequestToSpawnPlayer));
			// The server made the player where its save left it (a copy here that does not play), and sends the client its spawn.
			Entity2 made = EntityFactory.CreateEntity(EntityClass.FromString("playerMale"), saved.pos, saved.rot);
			made.gameObject.SetActive(false);
			server[0].SendPackage(new NetPackage_EntitySpawn(made) { ownPlayer = true });
			server[0].Flush();
			GameManager gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
			runUntil(() => gm.World.GetLocalPlayer() != null);
			EntityPlayerLocal player = gm.World.GetLocalPlayer();
			Assert.Equal(made.entityId, Entity2.LocalEntityId);
			Assert.Equal(5, player.bag.GetSlots()[1].count);
			// Its HUD's health bar eases to the saved health.
			UISprite health = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LifeStatsNew).Find("Health").GetComponent<UISprite>();
			runUntil(() => Math.Abs(health.fillAmount - 0.808f) < 0.02f);
			// Forward walks it, and the server is told where it went.
			Vector3 from = player.position;
			Input.keysHeld.Add(PlayerControlsTests.Key(EnumControls.Forward));
			runUntil(() => player.position.z > from.z + 0.5f);
			Input.keysHeld.Remove(PlayerControlsTests.Key(EnumControls.Forward));
			runUntil(() => got.FindLast(p => p is NetPackage_EntityPosAndRot) is Package p && Convert.ToHexString(NetworkTests.Bytes(p)) == Convert.ToHexString(NetworkTests.Bytes(new NetPackage_EntityPosAndRot(player))));
			// Quit Game sends it what the player carries; the engine tells the client that it left, which ends its game.
			got.Clear();
			this.QuitGame();
			ConnectionManager.Instance.gameObject.SendMessage("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			runUntil(() => got.Exists(p => p is NetPackage_PlayerData));
			BinaryReader data = new BinaryReader(new MemoryStream(NetworkTests.Bytes(got.Find(p => p is NetPackage_PlayerData))));
			data.ReadByte();
			Assert.Equal(7, data.ReadInt32());
			saved.Read(data, uint.MaxValue);
			Assert.Equal(5, saved.bag[1].count);
			// Its channels close with the game, so that a next join opens its own.
			runUntil(() => server[0].disconnecting && server[1].disconnecting);
		}
		finally
		{
			foreach (TcpListener l in listeners)
			{
				l.Stop();
			}
			foreach (NetConnection c in server)
			{
				c.Disconnect();
			}
		}
	}
}
