/*
 * Draws a scrolling map from per-chunk color data: an 816-pixel square texture covers 51 by 51
 * chunks of 16 pixels each, with a matching alpha mask for fog of war. oldMapMiddlePos is the
 * world position at the texture's center and stays at 408 plus a multiple of 16. mapMiddlePos is
 * where the view is centered, and positionMap turns the difference between the two into a texture
 * offset. Dragging more than one chunk away moves the texture center, clears uploadedChunks and
 * rebuilds both mask and colors; otherwise uploadedChunks stops already-drawn chunks from being
 * decoded again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiMapTiling : NGuiMapBase
{
	public const int MapDrawnSizeInChunks = 51;
	private const int cTexSize = 16 * MapDrawnSizeInChunks;
	private const int cTexChSize = 16;
	private const int cScreenSize = 336;

	protected Texture2D mapTexture;
	private Color32[] pixels_Chunks;

	protected Texture2D maskTexture;
	private Color32[] pixels_Mask;

	/// <summary>
	/// Holds one pixel array per fog-of-war mask image, indexed by the neighbour code computed in
	/// updateMaskTexture; it is filled only when exactly five masks are supplied.
	/// </summary>
	private Color32[][] fowMaskPixels = new Color32[5][];
	private int MASK_SIZE;
	private HashSet<long> uploadedChunks = new HashSet<long>();
	private volatile float WaitTime;
	private bool maskGenerated;
	private bool mapFoWValid;
	private Vector2 mapDataMiddlePos;
	private Vector2 oldMapMiddlePos;



	protected override void OnEnable()
	{
		if (btnAddMapMarker)
			btnAddMapMarker.gameObject.SetActive(false);

		if (mapTexture == null)
		{
			mapTexture = new Texture2D(cTexSize, cTexSize);
		}

		if (pixels_Chunks == null)
		{
			pixels_Chunks = new Color32[cTexSize * cTexSize];
		}

		for (int i = 0; i < pixels_Chunks.Length; i++)
		{
			// Every pixel starts black with an alpha of 1 out of 255, and uploadedChunks is
			// emptied so that each known chunk is drawn again.
			pixels_Chunks[i] = new Color32(0, 0, 0, 1);
		}
		uploadedChunks.Clear();

		// Fog-of-war edge masks are used only outside edit mode and only when exactly five mask
		// images are present; their width becomes MASK_SIZE.
		if (!gameManager.IsEditMode() && mapData.fowMasks.Length == 5)
		{
			MASK_SIZE = mapData.fowMasks[0].width;
			fowMaskPixels[0] = mapData.fowMasks[0].GetPixels32();
			fowMaskPixels[1] = mapData.fowMasks[1].GetPixels32();
			fowMaskPixels[2] = mapData.fowMasks[2].GetPixels32();
			fowMaskPixels[3] = mapData.fowMasks[3].GetPixels32();
			fowMaskPixels[4] = mapData.fowMasks[4].GetPixels32();

			mapFoWValid = true;
		}

		resetToDefaultZoomScale();

		// setup position and zoom
		initializeMiddlePos();

		// preset position and zoom
		mapDataMiddlePos = mapMiddlePos;

		// no zoom
		mapData.btnZoomIn.gameObject.SetActive(false);
		mapData.btnZoomOut.gameObject.SetActive(false);

		// start initialization timer
		WaitTime = 0.5f;

		// pre update map if multiplayer
		if (gameManager.World.IsRemote())
		{
			// Tells the server which map area is centered, using the floored middle position,
			// before the first texture build.
			SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.SendPackage(new NetPackage_MapPosition(localPlayer.entityId, new Vector2i(GameUtils.FloorToInt(mapMiddlePos.x), GameUtils.FloorToInt(mapMiddlePos.y))));
		}

		// initialize
		initializeMap();
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);

		// play sound if wanted
		if (mapData.OpeningSound != null)
			NGUITools.PlaySound(mapData.OpeningSound);

		// update map
		updateMaskTexture();
		updateMapTexture();
		positionMap();
		updateMapObjects();
	}

	private void initializeMiddlePos()
	{
		var pPos = localPlayer.GetBlockPosition();
		// The middle becomes 408 plus 16 times the chunk index from World.toChunkXZ, so the
		// texture's lower edge (middle minus 408) lands on a multiple of 16. oldMapMiddlePos
		// starts equal to it, so the view starts unshifted.
		mapMiddlePos = new Vector2(World.toChunkXZ(pPos.x - cTexSize/2) * 16 + cTexSize/2, World.toChunkXZ(pPos.z - cTexSize/2) * 16 + cTexSize/2);

		oldMapMiddlePos = mapMiddlePos;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		// Clearing both flags makes the next initializeMap rebuild the mask as well.
		bMapInitialized = false;
		maskGenerated = false;
	}

	protected override void Update()
	{
		if (WaitTime > 0)
		{
			// Every half second the flags are cleared and the timer is rearmed, so the next
			// initializeMap regenerates the mask and uploads chunks explored while the window is
			// open.
			WaitTime -= Time.deltaTime;
			if (WaitTime <= 0)
			{
				bMapInitialized = false;
				maskGenerated = false;
				WaitTime = 0.5f;
			}
		}
		base.Update();
	}

	/// <summary>
	/// Left empty, so opening the tiled map leaves zoomScale as it is.
	/// </summary>
	protected override void resetToDefaultZoomScale()
	{
	}

	private void updateMaskTexture()
	{
		if (maskTexture == null)
		{
			maskTexture = new Texture2D(cTexSize, cTexSize);
		}

		if (pixels_Mask == null)
		{
			pixels_Mask = new Color32[cTexSize * cTexSize];
		}

		MicroStopwatch msw = new MicroStopwatch();

		// The mask starts fully transparent; only chunks present in the player's map database get
		// alpha.
		for (int i = 0; i < pixels_Mask.Length; i++)
		{
			pixels_Mask[i] = new Color32(0, 0, 0, 0);
		}

		// These are the world coordinates of the texture's lower corner: texture pixel (x, z)
		// shows world position (offset + x, offset + z).
		int gpXOffset = (int)oldMapMiddlePos.x - cTexSize/2;
		int gpZOffset = (int)oldMapMiddlePos.y - cTexSize/2;

		for (int gpXIt = 0; gpXIt < cTexSize; gpXIt += cTexChSize)
		{
			for (int gpZIt = 0; gpZIt < cTexSize; gpZIt += cTexChSize)
			{
				int cpX = World.toChunkXZ(gpXOffset + gpXIt);
				int cpZ = World.toChunkXZ(gpZOffset + gpZIt);

				// Unexplored chunks keep alpha 0.
				if (!localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(cpX, cpZ)))
				{
					continue;
				}

				// check neighbours only if FoW valid
				int neighbours = 0;
				if (mapFoWValid && localPlayer.ChunkObserver.mapDatabase != null)
				{
					neighbours |= localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(cpX + 1, cpZ)) ? 0x1 : 0;
					neighbours |= localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(cpX, cpZ + 1)) ? 0x2 : 0;
					if(neighbours == 0x3)
						neighbours = (localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(cpX + 1, cpZ + 1)) ? 0x4 : neighbours);

					// optimized for speed
					for (int chX = 0; chX < MASK_SIZE; chX++)
					{
						if (gpXIt + chX >= cTexSize)
							continue;

						for (int chZ = 0; chZ < MASK_SIZE; chZ++)
						{
							if (gpZIt + chZ >= cTexSize)
								continue;

							Color32 oldColor = pixels_Mask[gpXIt + chX + (gpZIt + chZ) * cTexSize];

							byte alpha = GameUtils.MaxByte(oldColor.a, fowMaskPixels[neighbours][chX + chZ * MASK_SIZE].r);
							alpha = (byte)GameUtils.MinInt(alpha, 190);
							pixels_Mask[gpXIt + chX + (gpZIt + chZ) * cTexSize].a = alpha;
						}
					}
				}
				else
				{
					// optimized a little
					for (int chX = 0; chX < cTexChSize; chX++)
					{
						for (int chZ = 0; chZ < cTexChSize; chZ++)
						{
							var idx = gpXIt + chX + (gpZIt + chZ) * cTexSize;
							pixels_Mask[idx] = new Color32(255, 255, 255, 190);
						}
					}
				}
			}
		}

		maskTexture.SetPixels32(pixels_Mask);
		maskTexture.Apply();

		maskGenerated = true;
	}

	private void updateMapTexture()
	{
		MicroStopwatch msw = new MicroStopwatch();

		int gpXOffset = (int)oldMapMiddlePos.x - cTexSize/2;
		int gpZOffset = (int)oldMapMiddlePos.y - cTexSize/2;

		// Only chunks that are in the map database and not yet in uploadedChunks are decoded, and
		// the texture is re-uploaded to the GPU only when at least one was drawn. Cells whose
		// chunk has no colors keep what the pixel buffer already held.
		bool bForceUpdate = false;
		for (int gpXIt = 0; gpXIt < cTexSize; gpXIt += cTexChSize)
		{
			for (int gpZIt = 0; gpZIt < cTexSize; gpZIt += cTexChSize)
			{
				int cpX = World.toChunkXZ(gpXOffset + gpXIt);
				int cpZ = World.toChunkXZ(gpZOffset + gpZIt);

				if (!localPlayer.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(cpX, cpZ)))
				{
					continue;
				}

				long key = WorldChunkCache.MakeChunkKey(cpX, cpZ);
				if (uploadedChunks.Contains(key))
					continue;

				updateTexture(gpXIt, gpZIt, key);
				bForceUpdate = true;
			}
		}

		if (bForceUpdate)
		{
			mapTexture.SetPixels32(pixels_Chunks);
			mapTexture.Apply();
		}
	}

	private void updateTexture(int gpXIt, int gpZIt, long chunkkey)
	{
		// Chunks without stored colors are skipped and not marked as uploaded, so a later pass
		// tries them again.
		ushort[] chunkMapColors = localPlayer.ChunkObserver.mapDatabase.GetMapColors(chunkkey);
		if (chunkMapColors == null)
		{
			return;
		}

		// optimized a little
		for (int mapColorIndex = 0; mapColorIndex < chunkMapColors.Length; mapColorIndex++)
		{
			// Color index i lies at x = i % 16 and z = i / 16 inside the chunk's cell; for
			// example, i = 37 goes to column 5, row 2 of that cell.
			int colorOffset = gpXIt + mapColorIndex % 16 + (gpZIt + mapColorIndex/16) * cTexSize;
			pixels_Chunks[colorOffset] = GameUtils.Rgb555ToColor32(chunkMapColors[mapColorIndex]);
		}

		uploadedChunks.Add(chunkkey);
	}

	protected override void initializeMap()
	{
		if(gameManager == null)
		{
			// The game manager is looked up in the scene when it has not been assigned yet.
			gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}

		// Without a world or local player nothing is set, and bMapInitialized stays false.
		if (gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
			return;

		bMapInitialized = true;
		world = gameManager.World;
		localPlayer = world.GetLocalPlayer();

		// build mask
		if (!maskGenerated)
		{
			updateMaskTexture();
		}

		updateMapTexture();

		// The texture and terrain-model sizes are both 336, so factorDTMToMapTexture is 1; the
		// on-screen size is 950.
		MapTextureSize = cScreenSize; // textureSize in Pixel
		MapDTMSize = cScreenSize; // mapDTM Size in Pixel
		dragFactorSizeOfMap = MapTextureSize / 950;

		uiTexture = transform.FindInChilds("Map").GetComponent<UITexture>();

		uiTexture.material.SetTexture("_MainTex", mapTexture);
		uiTexture.material.SetTexture("_MaskTex", maskTexture);

		MapOnScreenSize = 950; // onScreenSize in Pixel
		uiTexture.SetDimensions(950, 950);

		if (mapData.btnZoomIn != null && mapData.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>() != null)
		{
			mapData.btnZoomIn.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (mapData.btnZoomOut != null && mapData.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>() != null)
		{
			mapData.btnZoomOut.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}

		factorScreenSizeToDTM = MapOnScreenSize / MapDTMSize;
		factorDTMToMapTexture = MapTextureSize / MapDTMSize;
		factorScreenToMapTexture = MapTextureSize / MapOnScreenSize;
	}

	protected override void teleportPlayerOnMap(Vector3 _screenPosition)
	{
		Vector3 v = screenPosToWorldPos(_screenPosition);
		// The player is placed at height 180 at the clicked x/z and respawned as a teleport.
		// Clearing uploadedChunks makes the next texture update redraw every known chunk.
		localPlayer.SetPosition(new Vector3(v.x, 180, v.z));
		localPlayer.Respawn(RespawnType.Teleport);

		// clear uploaded map chunks
		uploadedChunks.Clear();
	}

	protected override void positionMap()
	{
		// zRatioMin is the texture fraction left on each side of the visible square. At zoomScale
		// 1 it is (816 − 336) / 2 / 816 ≈ 0.294 and the scale is 336 / 816 ≈ 0.412, so the middle
		// 41% of the texture is shown. Adding (mapMiddlePos − oldMapMiddlePos) / 816 shifts the
		// view by the part of the drag not yet folded into the texture; an 8-unit offset adds
		// about 0.0098.
		var zRatioMin = ((cTexSize - cScreenSize * zoomScale) / 2) / (cTexSize);

		var posX = (zRatioMin + (mapMiddlePos.x - oldMapMiddlePos.x) / cTexSize);
		var posY = (zRatioMin + (mapMiddlePos.y - oldMapMiddlePos.y) / cTexSize);

		Vector3 pos = new Vector3(posX, posY, 0);
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		var scalefac = cScreenSize * zoomScale / cTexSize;
		Vector3 scale = new Vector3(scalefac, scalefac, 0);

		setShaderMatrix(Matrix4x4.TRS(pos, rot, scale));

		// offTexture matrix setzen
		posX = (zRatioMin + (mapMiddlePos.x - mapDataMiddlePos.x) / cTexSize);
		posY = (zRatioMin + (mapMiddlePos.y - mapDataMiddlePos.y) / cTexSize);

		zRatioMin = ((cTexSize - cScreenSize * zoomScale) / 2) / (cTexSize);

		posX = (zRatioMin + (mapMiddlePos.x - mapDataMiddlePos.x) / cTexSize);
		posY = (zRatioMin + (mapMiddlePos.y - mapDataMiddlePos.y) / cTexSize);

		pos = new Vector3(posX, posY, 0);
		Shader.SetGlobalMatrix("_MatrixMainMapBG", Matrix4x4.TRS(pos, rot, scale));
	}

	protected override void OnDrag(Vector2 delta)
	{
		base.OnDrag(delta);

		// update tile map if we move over threshold
		// no 'if' loops since we could drag infinitely with 60fps
		bool bUpdateTexture = false;
		// Moves the texture center in whole 16-unit steps until it is within 16 of the view
		// center. For a view 40 units right of the center, it moves 32 to the right and leaves 8
		// for positionMap.
		while (oldMapMiddlePos.x - mapMiddlePos.x >= cTexChSize)
		{
			oldMapMiddlePos.x -= cTexChSize;
			bUpdateTexture = true;
		}
		while (oldMapMiddlePos.x - mapMiddlePos.x <= -cTexChSize)
		{
			oldMapMiddlePos.x += cTexChSize;
			bUpdateTexture = true;
		}
		while (oldMapMiddlePos.y - mapMiddlePos.y >= cTexChSize)
		{
			oldMapMiddlePos.y -= cTexChSize;
			bUpdateTexture = true;
		}
		while (oldMapMiddlePos.y - mapMiddlePos.y <= -cTexChSize)
		{
			oldMapMiddlePos.y += cTexChSize;
			bUpdateTexture = true;
		}

		if (bUpdateTexture)
		{
			// A moved center changes which chunk each pixel shows, so all chunks are redrawn and
			// the mask is rebuilt.
			uploadedChunks.Clear();
			updateMaskTexture();
			updateMapTexture();

			// inform server of new position
			if (gameManager.World.IsRemote())
			{
				SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.SendPackage(new NetPackage_MapPosition(localPlayer.entityId, new Vector2i(GameUtils.FloorToInt(oldMapMiddlePos.x), GameUtils.FloorToInt(oldMapMiddlePos.y))));
			}
		}
		
	}

	protected override void OnScrollWheel(float v)
	{
		// The scroll wheel lowers or raises the target zoom by three times the wheel value, kept
		// within 0.7 to 2.4; from zoom 1, v = 0.1 gives 0.7.
		targetZoomScale = GameUtils.ClampFloat(zoomScale - v * 3, 0.7f, 2.4f);
	}

	public void OnBtnCenterPlayerOnMapPressed()
	{
		// Recenters on the player and rebuilds both textures; unlike OnDrag, it does not notify
		// the server.
		initializeMiddlePos();
		uploadedChunks.Clear();
		updateMaskTexture();
		updateMapTexture();
	}
}
