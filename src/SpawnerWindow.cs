/*
 * Builds a server-only spawning panel. Toggles set facing, spawn source and whether 25 entities
 * are spawned. A two-column grid holds buttons for user-instantiable entity classes, and extra
 * buttons place a level start point or an entity spawner. Every action targets the voxel hit under
 * the screen centre, and UpdateSize counts the same classes.
 */
using System;
using UnityEngine;

public class SpawnerWindow : GuiWindow
{
	public static string WindowId = ((System.Reflection.MemberInfo)typeof(SpawnerWindow)).Name;

	private GameManager gameManager;

	private int spawnSource;

	private bool spawnMultiple;

	private bool lookAtPlayer = true;

	public SpawnerWindow(GameManager _gm)
		: base(WindowId, 0, 0, true)
	{
		this.gameManager = _gm;
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		int x = 10;
		int y = 20;
		int buttonWidth = 135;
		int buttonHeight = 22;
		// On a non-server, nothing is drawn apart from the final GUI.enabled reset.
		if (Network.isServer)
		{
			this.lookAtPlayer = this.DrawToggle(new Rect(x, y, buttonWidth, buttonHeight), this.lookAtPlayer, " Look at you");
			x = 130;
			if (this.DrawToggle(new Rect(x, y, 160f, buttonHeight), this.spawnSource == 0, " From Dynamic Spawner"))
			{
				this.spawnSource = 0;
			}
			y += 20;
			if (this.DrawToggle(new Rect(x, y, 160f, buttonHeight), this.spawnSource == 1, " From Static Spawner"))
			{
				this.spawnSource = 1;
			}
			y += 20;
			if (this.DrawToggle(new Rect(x, y, 160f, buttonHeight), this.spawnSource == 2, " From Biome Spawner"))
			{
				this.spawnSource = 2;
			}
			x = 10;
			// This toggle sits at x 10 on the same row as the Biome option, because y is not
			// advanced between them.
			this.spawnMultiple = this.DrawToggle(new Rect(x, y, 160f, buttonHeight), this.spawnMultiple, " Spawn 25");
			y += 30;
			int column = 0;
			int count = 0;
			// An even column counter places a button on the left and then moves right 145; an odd
			// counter moves back left and down 30. Four classes therefore fill (10,y), (155,y),
			// (10,y+30) and (155,y+30).
			foreach (int key in EntityClass.list.Keys)
			{
				if (EntityClass.list[key].bAllowUserInstantiate)
				{
					if (this.DrawButton(new Rect(x, y, buttonWidth, buttonHeight), string.Empty + EntityClass.list[key].entityClassName))
					{
						this.SpawnEntity(key);
					}
					if (column++ % 2 == 0)
					{
						x += 145;
					}
					else
					{
						x -= 145;
						y += 30;
					}
					count++;
				}
			}
			// An odd count leaves the last row half filled, so y advances one more row before the
			// fixed buttons.
			if (count % 2 != 0)
			{
				y += 30;
			}
			x = 82;
			if (this.DrawButton(new Rect(x, y, buttonWidth, buttonHeight), "Level Start Point"))
			{
				this.AddStartPoint();
			}
			y += 30;
			if (this.DrawButton(new Rect(x, y, buttonWidth, buttonHeight), "Entity Spawner"))
			{
				this.AddEntitySpawner();
			}
			y += 30;
			if (this.DrawButton(new Rect(x, y, buttonWidth, buttonHeight), "POI"))
			{
			}
			y += 30;
		}
		GUI.enabled = true;
	}

	private Vector3 GetLookAtPosition()
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3((float)Screen.width / 2f, (float)Screen.height / 2f, 0f));
		ray.origin += ((Component)Camera.main).transform.forward * 0.1f;
		// The cast reaches up to 100 units, and the hit position is read from
		// Voxel.voxelRayHitInfo after it succeeds.
		if (Voxel.Raycast(this.gameManager.World, ray, 100f, 255, 0f))
		{
			return Voxel.voxelRayHitInfo.hit.pos;
		}
		// A miss returns Vector3.zero, and every caller treats that as no target. A real hit
		// exactly at the origin is treated the same way.
		return Vector3.zero;
	}

	private void SpawnEntity(int entityClass)
	{
		Vector3 vector = this.GetLookAtPosition();
		if (vector.Equals(Vector3.zero))
		{
			return;
		}
		// At most 25 entities are spawned, and the loop stops after the first when spawnMultiple
		// is off. Each entity goes one unit above the hit point.
		for (int i = 0; i < 25; i++)
		{
			// With lookAtPlayer set, the yaw is the camera yaw plus 180, so a camera yaw of 30
			// gives 210.
			Entity2 entity = EntityFactory.CreateEntity(entityClass, vector + Vector3.up, new Vector3(0f, this.lookAtPlayer ? (((Component)Camera.main).transform.eulerAngles.y + 180f) : ((Component)Camera.main).transform.eulerAngles.y, 0f));
			switch (this.spawnSource)
			{
			case 0:
				entity.SetSpawnerSource(EnumSpawnerSource.Dynamic);
				break;
			case 1:
				entity.SetSpawnerSource(EnumSpawnerSource.StaticSpawner);
				break;
			case 2:
				entity.SetSpawnerSource(EnumSpawnerSource.Biome);
				break;
			}
			this.gameManager.World.SpawnEntityInWorld(entity, false);
			if (!this.spawnMultiple)
			{
				break;
			}
		}
	}

	private void AddStartPoint()
	{
		Vector3 worldPos = this.GetLookAtPosition();
		if (!worldPos.Equals(Vector3.zero))
		{
			// The hit becomes a block position that is appended to the spawn point list. A
			// one-block "StartPoint" selection box, keyed by the position text, is added and
			// activated.
			Vector3i blockPos = World.worldToBlockPos(worldPos);
			this.gameManager.ChunkProvider.GetSpawnPointList().Add(new SpawnPoint(blockPos));
			SelectionBoxManager.Instance.AddSelectionBox("StartPoint", string.Empty + blockPos, blockPos, Vector3i.one);
			SelectionBoxManager.Instance.SetActive("StartPoint", string.Empty + blockPos, true);
		}
	}

	private void AddEntitySpawner()
	{
		Vector3 worldPos = this.GetLookAtPosition();
		if (!worldPos.Equals(Vector3.zero))
		{
			Vector3i blockPos = World.worldToBlockPos(worldPos);
			IChunk chunkFromWorldPos = this.gameManager.World.GetChunkFromWorldPos(blockPos);
			// The spawner is created only when a chunk exists at that position, and its selection
			// box is activated only if Add returns an id.
			if (chunkFromWorldPos != null)
			{
				EntitySpawner decorator = new EntitySpawner(EntitySpawnerClass.DefaultClassName.name, blockPos, new Vector3i(11, 7, 11), 11);
				string selectionId = this.gameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator().Add(decorator, true);
				if (selectionId != null)
				{
					SelectionBoxManager.Instance.SetActive("EntitySpawner", selectionId, true);
				}
			}
		}
	}

	public override void UpdateSize()
	{
		base.UpdateSize();
		int count = 0;
		foreach (EntityClass value in EntityClass.list.Values)
		{
			count += (value.bAllowUserInstantiate ? 1 : 0);
		}
		if (count % 2 != 0)
		{
			count++;
		}
		// An odd class count is rounded up to fill the last row, and the height is 80 + rows × 30
		// + 120. For example, 5 classes become 6, which is 3 rows, giving a height of 290 at width
		// 300.
		this.SetSizeCentered(300f, (float)(80 + count / 2 * 30 + 120));
	}
}
