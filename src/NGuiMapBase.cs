/*
 * Draws a pannable, zoomable world map in an NGUI window. Each frame Update fills the player and
 * cursor coordinate labels and eases the zoom toward its target. It then calls positionMap, which
 * clamps the view centre and sends a texture matrix to a global shader property, and
 * updateMapObjects, which places, resizes and deletes icon sprites. World and screen positions
 * convert through the shared mapMiddlePos, zoomScale and factorScreenSizeToDTM. Subclasses supply
 * initializeMap and are expected to set bMapInitialized; until then Start, OnEnable and Update
 * keep calling it and skip positioning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class of all maps.
/// </summary>

public abstract class NGuiMapBase : MonoBehaviour, INGuiButtonOnClick
{
    // map sizes and zoom settings
    protected float MapOnScreenSize = 1050;   //  map on screen size
    /// <summary>
    /// Side length of the map texture; positionMap divides by it to turn world offsets into UV
    /// fractions of the texture.
    /// </summary>
    protected float MapTextureSize = 1536f;
    /// <summary>
    /// World extent covered by the map; teleporting clamps to plus or minus half of it, so 3072
    /// gives -1536 to 1536 on x and z.
    /// </summary>
    protected float MapDTMSize = 3072;

    /// <summary>
    /// Base icon edge in screen units, multiplied by each object's icon scale and
    /// getRealSpriteSize; a local variable of the same name in updateMapObjectList shadows it,
    /// hence this.spriteScale there.
    /// </summary>
    protected int spriteScale = 75;

    /// <summary>
    /// Bounds for targetZoomScale used by the zoom buttons; a larger zoomScale shows more world, so
    /// MaxZoomScale is the most zoomed-out view.
    /// </summary>
    protected float MinZoomScale = 0.3f;
    protected float MaxZoomScale = 1.0f;

    /// <summary>
    /// Extra multiplier on panning speed in OnDrag.
    /// </summary>
    protected float dragFactorSizeOfMap = 1f;

    // protected data
    protected GameManager gameManager;
    /// <summary>
    /// Cached once in Awake, while Update and OnEnable ask the world for its local player each
    /// time.
    /// </summary>
    protected EntityPlayer localPlayer;   
    protected World world;  
    
    // the amount of sizes of the drawings
    protected float factorScreenSizeToDTM;
    /// <summary>
    /// Ratios read by positionMap to turn world distances and screen sizes into texture units.
    /// </summary>
    protected float factorDTMToMapTexture;
    protected float factorScreenToMapTexture;

    // the zoom scale of the map, 1 = map*1 fits to screen
    protected float zoomScale;
    /// <summary>
    /// zoomScale eases toward this value each Update, so zoom changes animate rather than jump.
    /// </summary>
    protected float targetZoomScale;

    /// <summary>
    /// Centre of the view; x holds world x and y holds world z, since the map looks down on the
    /// horizontal plane.
    /// </summary>
    protected Vector2 mapMiddlePos = Vector2.zero;    // in world coordinates

    protected bool bDrawLocalPlayer = true;
    /// <summary>
    /// When false, Ctrl+right-click teleport is ignored.
    /// </summary>
    protected bool bAllowSelecting = true;
    
    /// <summary>
    /// Both dictionaries use the same key per object, so an object's data and its sprite are added
    /// and removed together.
    /// </summary>
    protected DictionarySave<long, MapObject> keyToMapObject = new DictionarySave<long, MapObject>();
    protected DictionarySave<long, GameObject> keyToSprite = new DictionarySave<long, GameObject>();

    protected UITexture uiTexture;
    protected GUIInGame guiInGame;
    protected BlipCollection blips;
    protected NGuiMapData mapData;

    protected bool bMapInitialized = false;

    protected UILabel uiLblPlayerPosLat, uiLblPlayerPosLong;
    protected UILabel uiLblMousePosLat, uiLblMousePosLong;
    protected UILabel uiLblMapMarker, uiLblMapMarkerInfo;

    /// <summary>
    /// Keys touched during the current updateMapObjects pass; cleared at its start and used at its
    /// end to delete sprites of objects not seen.
    /// </summary>
    protected HashSet<long> objectsOnMapAlive = new HashSet<long>();

    /// <summary>
    /// Set by NGUI OnHover; the cursor coordinate labels are shown only while it is true.
    /// </summary>
    private bool bHoverMap = false;
    /// <summary>
    /// Popup button shown at a right-clicked point; OnBtnAddMapMarker places the marker there, and
    /// any click, drag or reopening of the map hides it.
    /// </summary>
    protected Transform btnAddMapMarker;

    /// <summary>
    /// Sets up the concrete map; Start, OnEnable, Update and GetSpawnPoint call it while
    /// bMapInitialized is false.
    /// </summary>
    protected abstract void initializeMap();

    protected virtual void Awake()
    {
        this.gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        this.localPlayer = gameManager.World.GetLocalPlayer();
        this.guiInGame = FindObjectOfType<GUIInGame>();
        this.mapData = transform.GetComponent<NGuiMapData>();
        // Without NGuiMapData the rest of setup is skipped, leaving uiTexture and the labels null.
        if (mapData == null)
        {
            Log.Error("You need to add a NGuiMapData component on a map transform");
            return;
        }
        zoomScale = mapData.ZoomDefault;
        targetZoomScale = mapData.ZoomDefault;
        // The child named Map must exist and carry a UITexture; its material gets the mask texture
        // as _MaskTex.
        this.uiTexture = transform.FindInChilds("Map").GetComponent<UITexture>();
        this.uiTexture.material.SetTexture("_MaskTex", mapData.MaskTexture);

        // init the label fields
        Transform tr = transform.Find("PanelOverlay/lblPlayerPosLat");
        // Each overlay label is optional; a missing one stays null and Update skips it.
        if (tr)
            uiLblPlayerPosLat = tr.GetComponent<UILabel>();

        tr = transform.Find("PanelOverlay/lblPlayerPosLong");
        if (tr)
            uiLblPlayerPosLong = tr.GetComponent<UILabel>();

        tr = transform.Find("PanelOverlay/lblMousePosLat");
        if (tr)
        {
            uiLblMousePosLat = tr.GetComponent<UILabel>();
            // Mouse coordinate labels start hidden; Update shows them only while hovering.
            uiLblMousePosLat.gameObject.SetActive(false);
        }

        tr = transform.Find("PanelOverlay/lblMousePosLong");
        if (tr)
        {
            uiLblMousePosLong = tr.GetComponent<UILabel>();
            uiLblMousePosLong.gameObject.SetActive(false);
        }

        tr = transform.Find("PanelOverlay/lblMapMarker");
        if (tr)
        {
            uiLblMapMarker = tr.GetComponent<UILabel>();
            // Marker labels start hidden until the player has a marker.
            uiLblMapMarker.gameObject.SetActive(false);
        }
        tr = transform.Find("PanelOverlay/lblMapMarkerInfo");
        if(tr)
        {
            uiLblMapMarkerInfo = tr.GetComponent<UILabel>();
            uiLblMapMarkerInfo.gameObject.SetActive(false);
        }

	    btnAddMapMarker = transform.Find("PanelOverlay/btnAddMapMarker");
    }

    // Initialisation
    protected void Start()
    {
        // If initialization is not possible yet, positioning waits; Update retries every frame.
        if (!bMapInitialized)
            initializeMap();
        if (bMapInitialized)
            positionMap();
    }

    protected virtual void OnEnable()
    {
        if (btnAddMapMarker)
            btnAddMapMarker.gameObject.SetActive(false);

        // Each opening starts at the default zoom with no leftover easing, since target equals
        // current.
        resetToDefaultZoomScale();

        if (!bMapInitialized)
            initializeMap();
        // The view recentres on the local player each time the map opens; positionMap then clamps
        // it to the texture edges.
        if (bMapInitialized)
            mapMiddlePos = new Vector2(gameManager.World.GetLocalPlayer().transform.position.x, gameManager.World.GetLocalPlayer().transform.position.z);

        // The Friends window opens with the map here and closes with it in OnDisable.
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);

        if (mapData.OpeningSound != null)
            NGUITools.PlaySound(mapData.OpeningSound);
    }

    protected virtual void OnDisable()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Friends);

        if (mapData.ClosingSound != null)
            NGUITools.PlaySound(mapData.ClosingSound);
    }

    protected virtual void resetToDefaultZoomScale()
    {
        zoomScale = mapData.ZoomDefault;
        targetZoomScale = zoomScale;
    }

    protected virtual void Update()
    {
        // Nothing is drawn until a world with a local player exists; initialization is retried
        // only after this check passes.
        if (gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
        {
            return;
        }
        if (!bMapInitialized)
            initializeMap();

        if (uiLblPlayerPosLat != null)
            uiLblPlayerPosLat.text = StaticDirectories.WorldPosLatToStr(gameManager.World.GetLocalPlayer().GetPosition());
        if (uiLblPlayerPosLong != null)
            uiLblPlayerPosLong.text = StaticDirectories.WorldPosLongToStr(gameManager.World.GetLocalPlayer().GetPosition());

        Vector3 mousePosWorld = screenPosToWorldPos(Input.mousePosition);

        if (uiLblMousePosLat != null)
        {
            uiLblMousePosLat.text = StaticDirectories.WorldPosLatToStr(mousePosWorld);
            uiLblMousePosLat.gameObject.SetActive(bHoverMap);
        }
        if (uiLblMousePosLong != null)
        {
            uiLblMousePosLong.text = StaticDirectories.WorldPosLongToStr(mousePosWorld);
            uiLblMousePosLong.gameObject.SetActive(bHoverMap);
        }

        if (uiLblMapMarker != null)
        {
            // A marker position of zero means no marker is set, the same value
            // OnBtnDeleteMapMarker writes.
            uiLblMapMarker.gameObject.SetActive(!localPlayer.markerPosition.Equals(Vector3i.zero));
            uiLblMapMarkerInfo.gameObject.SetActive(!localPlayer.markerPosition.Equals(Vector3i.zero));
            if (uiLblMapMarker.gameObject.activeSelf)
            {
                // Straight-line distance in world units divided by 1000 with one decimal: 2500
                // units apart shows 2.5 Kilometers.
                uiLblMapMarker.text = string.Format( "{0} Kilometers", ((localPlayer.position - localPlayer.markerPosition.ToVector3()).magnitude / 1000f).ToString("0.0"));
            }
        }

        // Frame-rate scaled easing: at 60 fps the step is about 0.083, so each frame closes
        // roughly 8% of the remaining gap to targetZoomScale.
        zoomScale = Mathf.Lerp(zoomScale, targetZoomScale, 5f * Time.deltaTime);
      
        // Positioning runs before objects so icons use this frame's clamped centre and zoom.
        positionMap();
        updateMapObjects();

        float fScroll = Input.GetAxis("Mouse ScrollWheel");
        // Tiny axis values count as no scroll; OnScrollWheel does nothing in this class.
        if (Math.Abs(fScroll) > 0.001f)
            OnScrollWheel(fScroll);
    }

    // Events from NGUI
    protected void OnClick()
    {
        if (btnAddMapMarker)
            btnAddMapMarker.gameObject.SetActive(false);

        // NGUI reports the right mouse button as touch ID -2; any other click only hides the
        // marker button.
        int touchID = UICamera.currentTouchID;
        if (touchID == -2)   // -2 is the right mouse button
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (bAllowSelecting)
                {
                    // Teleport needs selecting allowed plus either the teleport game stat or the
                    // debug menu pref.
                    if (GameStats.GetBool(EnumGameStats.IsTeleportEnabled) || GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled))
                    {
                        teleportPlayerOnMap(Input.mousePosition);
                    }
                }
            }
            else    //the rest here is for setting waypoints only
            {
                if (btnAddMapMarker)
                {
                    // The click point is kept because the marker is added later from the button,
                    // after the mouse has moved.
                    mluMapMarkerPos = Input.mousePosition;
                    // Places the button at the click in the window's local space, offset 110 right
                    // and 7 down so it sits beside the cursor.
                    btnAddMapMarker.localPosition = screenSpaceChange(Input.mousePosition) - btnAddMapMarker.parent.localPosition + new Vector3(110, -7, 0);
                    btnAddMapMarker.gameObject.SetActive(true);
                }
            }
        }
    }

    // Teleports the player to the clicked position on the map
    protected virtual void teleportPlayerOnMap(Vector3 _screenPosition)
    {
        Vector3 mousePosWorld = screenPosToWorldPos(_screenPosition);
        // Clamps the target to the map's world square, plus or minus MapDTMSize/2 on each axis.
        if (mousePosWorld.x < -MapDTMSize / 2)
            mousePosWorld.x = -MapDTMSize / 2;
        if (mousePosWorld.x > MapDTMSize / 2)
            mousePosWorld.x = MapDTMSize / 2;
        if (mousePosWorld.z < -MapDTMSize / 2)
            mousePosWorld.z = -MapDTMSize / 2;
        if (mousePosWorld.z > MapDTMSize / 2)
            mousePosWorld.z = MapDTMSize / 2;

        // Height is fixed at 180 whatever the terrain at the target.
        this.localPlayer.RequestTeleportTo(new Vector3(mousePosWorld.x, 180, mousePosWorld.z));
        this.localPlayer.Respawn(RespawnType.Teleport);
    }

    /// <summary>
    /// Screen position of the last plain right-click, read by OnBtnAddMapMarker.
    /// </summary>
    private Vector3 mluMapMarkerPos = Vector3.zero;
    // positions the map so the black corners stay off
    protected virtual void positionMap()
    {
        // half of the visible map in world units and the scale of the visible part in UV space
        float halfMapSizeWorld = MapOnScreenSize * 0.5f * (1f / factorScreenSizeToDTM) * zoomScale;
        // Both values grow with zoomScale: doubling zoomScale doubles the world area shown and the
        // UV span sampled.
        float cameraoffsetScale = MapOnScreenSize * factorScreenToMapTexture * zoomScale / MapTextureSize;

        // make sure the map never exeeds the boundaries
        if ((mapMiddlePos.x - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.53f < 0f)
        {
            // Left edge UV would be below -0.03: move the centre so the left edge lands exactly at
            // -0.03, so a computed -0.1 becomes -0.03.
            mapMiddlePos = new Vector2(-0.53f * MapTextureSize / factorDTMToMapTexture + halfMapSizeWorld, mapMiddlePos.y);
        }
        else if ((mapMiddlePos.x - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.5f + cameraoffsetScale > 1.03f)
        {
            // Right edge, left UV plus the span, would pass 1.03: pull the centre back so it ends
            // exactly at 1.03.
            mapMiddlePos = new Vector2((0.53f - cameraoffsetScale) * MapTextureSize / factorDTMToMapTexture + halfMapSizeWorld, mapMiddlePos.y);
        }

        if ((mapMiddlePos.y - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.56f < 0f)
        {
            // The bottom edge allows more overhang, -0.06, than the other three edges at 0.03.
            mapMiddlePos = new Vector2(mapMiddlePos.x, -0.56f * MapTextureSize / factorDTMToMapTexture + halfMapSizeWorld);
        }
        else if ((mapMiddlePos.y - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.5f + cameraoffsetScale > 1.03f)
        {
            // Top edge clamp to 1.03, the same rule as the right edge.
            mapMiddlePos = new Vector2(mapMiddlePos.x, (0.53f - cameraoffsetScale) * MapTextureSize / factorDTMToMapTexture + halfMapSizeWorld);
        }

        // calculate scalefactors and write it to the shader
        float scalePosX = (mapMiddlePos.x - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.5f;
        // Bottom-left UV of the visible window.
        float scalePosY = (mapMiddlePos.y - halfMapSizeWorld) * factorDTMToMapTexture / MapTextureSize + 0.5f;

        Vector3 position = new Vector3(scalePosX, scalePosY, 0);
        Quaternion rotation = Quaternion.Euler(0, 0, 0);
        Vector3 scale = new Vector3(cameraoffsetScale, cameraoffsetScale, 0);
        // Maps the shader's 0 to 1 quad coordinates onto the visible sub-rectangle: scale by the
        // span, then offset to the bottom-left UV.
        Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, scale);

        setShaderMatrix(matrix);
    }

    /// <summary>
    /// A global property, so every material reading _MatrixMainMap sees the latest matrix;
    /// subclasses can override this to send it elsewhere.
    /// </summary>
    protected virtual void setShaderMatrix(Matrix4x4 _matrix)
    {
        // set the matrix on the shader
        Shader.SetGlobalMatrix("_MatrixMainMap", _matrix);
    }

    /// <summary>
    /// Editor debug markers use the given prefab and are sized from _size times getRealSpriteSize
    /// without spriteScale, so a 30 by 30 spawn point at zoom 0.5 stays 30 by 30.
    /// </summary>
    private void testAddMapObject(EnumMapObjectType _type, long _key, string _name, Vector3 _posWorld, Vector3 _size, Transform _prefab)
    {
        GameObject go = null;
        if (!keyToSprite.ContainsKey(_key))
        {
            go = NGUITools.AddChild(this.mapData.transformSpritesParent.gameObject, _prefab.gameObject);
            go.GetComponent<UISprite>().depth = 20; 
            if (go)
            {
                go.name = _name;
                go.GetComponent<UISprite>().depth = 1;
                // Registered with a new MapObject so the end-of-pass sweep tracks it like every
                // other object.
                keyToMapObject[_key] = new MapObject(_type,_posWorld, _key, null, true);
                keyToSprite[_key] = go;
            }
        }
        else
        {
            go = keyToSprite[_key];
        }
        if (go != null)
        {
            float spriteSize = getRealSpriteSize();
            go.GetComponent<UISprite>().width = (int) (_size.x * spriteSize);
            go.GetComponent<UISprite>().height = (int) (_size.y * spriteSize);
            go.transform.localPosition = worldPosToScreen(_posWorld);
            go.transform.localEulerAngles = new Vector3( 0, 0, 0);

            // Marks the key alive so this pass's sweep keeps the sprite.
            objectsOnMapAlive.Add(_key);
        }
    }

    private float getRealSpriteSize()
    {
        // Icons grow as the view zooms in: zoomScale 0.5 gives 1, 1.0 gives 0.5, 0.3 gives about
        // 1.67; the clamp keeps results within 0.3 to 20.
        return GameUtils.ClampFloat(1f / (zoomScale * 2f), 0.3f, 20f);
    }

    private void updateMapObjectList(List<MapObject> _mapObjectList)
    {
        for (int i = 0; i < _mapObjectList.Count; i++)
        {
            MapObject mapObject = _mapObjectList[i];
            long key = ((long)mapObject.type << 32) | mapObject.key; // multiple actor type have same key in KeyToSprite so we need a unique id

            // Disabled objects are not marked alive, so a sprite they already have is destroyed in
            // this pass's sweep.
            if (!mapObject.IsMapIconEnabled())
                continue;

            GameObject go = null;
            UISprite sprite = null;
            if (!keyToSprite.ContainsKey(key))
            {
                // Icon name, depth and blinking are set only when the sprite is created, so later
                // changes to the object do not reach them.
                go = NGUITools.AddChild(this.mapData.transformSpritesParent.gameObject, this.mapData.prefabMapSprite.gameObject);
                sprite = go.transform.Find("Sprite").GetComponent<UISprite>();
                sprite.spriteName = mapObject.GetMapIcon();
                sprite.depth = mapObject.GetLayerForMapIcon();
                sprite.gameObject.GetComponent<TweenAlpha>().enabled = mapObject.IsMapIconBlinking();
                keyToMapObject[key] = mapObject;
                keyToSprite[key] = go;
            }
            else
            {
                go = keyToSprite[key];
            }
            string name = mapObject.GetName();
            // A null name leaves the label untouched.
            if (name != null)
            {
                UILabel label = go.transform.Find("Name").GetComponent<UILabel>();
                label.text = name;
                label.gameObject.SetActive(true);
                label.color = mapObject.GetMapIconColor();
            }
            float spriteSize = getRealSpriteSize();
            sprite = go.transform.FindChild("Sprite").GetComponent<UISprite>();
            Vector3 spriteScale = mapObject.GetMapIconScale() * spriteSize;
            // Icon scale 1 at zoomScale 0.5 gives 75 by 75; at zoomScale 1.0 it gives 37 by 37
            // after truncation.
            sprite.width = (int)(this.spriteScale * spriteScale.x);
            sprite.height = (int)(this.spriteScale * spriteScale.y);
            sprite.color = mapObject.GetMapIconColor();
            sprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, -mapObject.GetRotation().y); // only y is used for rotation
            // Objects anchored at their bottom-left corner shift up and right by half the sprite
            // size, with integer division, so 37 for a width of 75.
            go.transform.localPosition = worldPosToScreen(mapObject.GetPosition()) + 
                 new Vector3(mapObject.IsCenterOnLeftBottomCorner() ? sprite.width / 2 : 0, 
                             mapObject.IsCenterOnLeftBottomCorner() ? sprite.height / 2 : 0, 
                             0);
            objectsOnMapAlive.Add(key);
        }
    }

    protected virtual void updateMapObjects()
    {
        // Cleared first so only objects seen in this pass survive the sweep below.
        objectsOnMapAlive.Clear();

        // Spawn points, prefabs, and entity spawners are not in world.objectsOnMap as they have no entity/id yet.
        if( world.IsEditor() && mapData.DrawDebugData ) {
            // Spawn points
            for (int i = 0; i < gameManager.ChunkProvider.GetSpawnPointList().Count; i++)
            {
                SpawnPoint spawnPoint = gameManager.ChunkProvider.GetSpawnPointList()[i];

                // The high 32 bits come from the spawn point's hash and the low 32 bits are a
                // fixed tag from NGuiMapData, keeping debug keys apart from keys built from object
                // type.
                testAddMapObject(EnumMapObjectType.StartPoint, ((long)spawnPoint.GetHashCode() << 32) | NGuiMapData.cKeySpawnPoint, 
                    "SpawnPoint", spawnPoint.spawnPosition.position, Vector3.one * 30, mapData.prefabMapSpriteStartingPoint);
            }
            
            // Manually placed prefabs
            List<PrefabInstance> lPrefabs = gameManager.ChunkProvider.GetDynamicPrefabDecorator() != null ? gameManager.ChunkProvider.GetDynamicPrefabDecorator().GetPrefabs() : null;
            for (int i = 0; lPrefabs != null && i < lPrefabs.Count; i++)
            {
                // Prefab icons sit at the bounding box centre, the corner plus half the size, and
                // take the box size as their icon size.
                Vector3 bbCenter = lPrefabs[i].boundingBoxPosition.ToVector3() + lPrefabs[i].boundingBoxSize.ToVector3() / 2;
                testAddMapObject(EnumMapObjectType.Prefab, ((long)lPrefabs[i].id << 32) | NGuiMapData.cKeyPrefabs, lPrefabs[i].name, bbCenter, lPrefabs[i].boundingBoxSize.ToVector3(), mapData.prefabMapSpritePrefab);
            }

            // Entity spawners
            List<EntitySpawner> lSpawners = gameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator() != null ? gameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator().GetSpawners() : null;
            for (int i = 0; lSpawners != null && i < lSpawners.Count; i++)
            {
                testAddMapObject(EnumMapObjectType.EntitySpawner, ((long)lSpawners[i].position.GetHashCode() << 32) | NGuiMapData.cKeyEntitySpawners, lSpawners[i].entitySpawnerClassName, lSpawners[i].position.ToVector3(), lSpawners[i].size.ToVector3(), mapData.prefabMapSpriteEntitySpawner);
            }
        }

        // Only these four object types are drawn from world.objectsOnMap.
        updateMapObjectList(world.objectsOnMap.GetList(EnumMapObjectType.DroppedBackpack));
        updateMapObjectList(world.objectsOnMap.GetList(EnumMapObjectType.SleepingBag));
        updateMapObjectList(world.objectsOnMap.GetList(EnumMapObjectType.MapMarker));
        updateMapObjectList(world.objectsOnMap.GetList(EnumMapObjectType.Backpack));

        if (world.GetLocalPlayer() != null)
        {
            for (int index = 0; index < world.Blips.ActiveBlips.Count; ++index)
            {
                BlipMapObject bmo = world.Blips.ActiveBlips[index];
                // Blip sprites are created once and kept on the blip itself, not in keyToSprite,
                // so the sweep below never removes them.
                if (bmo.go == null)
                {
                    bmo.go = NGUITools.AddChild(this.mapData.transformSpritesParent.gameObject, this.mapData.prefabMapSprite.gameObject);
                    bmo.sprite = bmo.go.transform.GetChild(0).GetComponent<UISprite>();
                    bmo.sprite.spriteName = bmo.spriteName;
                    bmo.sprite.depth = 20;
                    bmo.sprite.type = UIBasicSprite.Type.Simple;
                    bmo.go.transform.parent = this.mapData.transformSpritesParent.gameObject.transform;
                    bmo.go.transform.localRotation = Quaternion.identity;
                    bmo.go.layer = this.mapData.transformSpritesParent.gameObject.layer;
                }
                // The blip grows with time times speed, up to its range; the 0.001 floor keeps it
                // above zero before scaling.
                float f = Mathf.Min(bmo.range, bmo.time * bmo.speed);
                if (f < 0.001f)
                    f = 0.001f;
                // Converted to screen units the same way as positions: world size times
                // factorScreenSizeToDTM over zoomScale.
                float num = f * this.factorScreenSizeToDTM / zoomScale;
                bmo.go.transform.localPosition = this.worldPosToScreen(bmo.pos);
                Vector3 vector3 = new Vector3(num, num, -0.5f);
                bmo.sprite.width = (int)vector3.x;
                bmo.sprite.height = (int)vector3.y;
                bmo.sprite.alpha = bmo.alpha;
            }
        }
        // Keys not seen in this pass are only marked here, so neither dictionary changes while its
        // keys are enumerated.
        foreach (long keytoremove in keyToMapObject.Keys)
        {
            if (!objectsOnMapAlive.Contains(keytoremove))
            {
                this.keyToMapObject.MarkToRemove(keytoremove);
                this.keyToSprite.MarkToRemove(keytoremove);
            }
        }

        keyToMapObject.RemoveAllMarked(delegate(long _key)
        {
            keyToMapObject.Remove(_key);
        });
        // Removing a sprite also destroys its GameObject, so dropping the entry does not leave the
        // icon in the scene.
        keyToSprite.RemoveAllMarked(delegate(long _key)
        {
            Destroy(keyToSprite[_key]);
            keyToSprite.Remove(_key);
        });

        bool _active = localPlayer.selectedSpawnPointKey != -1 && keyToMapObject.ContainsKey(localPlayer.selectedSpawnPointKey);
        _active = false;
        if (_active)
        {
            mapData.spriteSelected.GetComponent<UISprite>().width = spriteScale;
            mapData.spriteSelected.GetComponent<UISprite>().height = spriteScale;
            mapData.spriteSelected.position = this.keyToSprite[localPlayer.selectedSpawnPointKey].transform.position;
            mapData.spriteSelected.GetComponent<UISprite>().depth = 30;
        }
        else
        {
            localPlayer.selectedSpawnPointKey = -1;
        }
        mapData.spriteSelected.gameObject.SetActive(_active);
    }

    /// <summary>
    /// World x and z relative to the view centre, times factorScreenSizeToDTM, divided by
    /// zoomScale: 100 units east with a factor of 1 at zoom 0.5 gives x 200.
    /// </summary>
    private Vector3 worldPosToScreen(Vector3 posWorld)
    {
        return new Vector3((posWorld.x - mapMiddlePos.x) * factorScreenSizeToDTM / zoomScale,
                            (posWorld.z - mapMiddlePos.y) * factorScreenSizeToDTM / zoomScale,
                            -0.5f);
    }

    private Vector3 screenSpaceChange(Vector3 _screenPos)
    {
        // Screen position of the map window's parent as seen by the NGUI camera, used as the
        // origin.
        Vector3 vector3 = this.mapData.NGUICamera.camera.WorldToScreenPoint(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).parent.position);
        Vector3 localPosition = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).localPosition;
        float pixelRatioFactor = NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot);
        // Offsets the mouse from that origin, flips y against Screen.height, scales pixels to UI
        // units and removes the window's local offset.
        return new Vector3((_screenPos.x - vector3.x) * pixelRatioFactor - localPosition.x, -1f * (Screen.height - _screenPos.y - vector3.y) * pixelRatioFactor - localPosition.y, 0.0f);
    }

    /// <summary>
    /// Inverse of worldPosToScreen applied to the screenSpaceChange result; the returned vector has
    /// y 0 and carries world z in z.
    /// </summary>
    protected Vector3 screenPosToWorldPos(Vector3 _mousePos)
    {
        Vector3 _mousePos1 = this.screenSpaceChange(_mousePos);
        return new Vector3( (_mousePos1.x / factorScreenSizeToDTM) * zoomScale + mapMiddlePos.x, 0, (_mousePos1.y / factorScreenSizeToDTM) * zoomScale + mapMiddlePos.y);
    }

    public SpawnPosition GetSpawnPoint()
    {
        // Can run before Start, so it initializes the map and fills keyToMapObject itself.
        if (!this.bMapInitialized)
        {
            this.initializeMap();
            if (this.bMapInitialized)
                this.updateMapObjects();
        }
        // Undef when there is no player, or when neither a selected key found in keyToMapObject
        // nor any stored spawn point exists; && binds tighter than ||.
        if (this.localPlayer == null || this.localPlayer.selectedSpawnPointKey == -1L && this.localPlayer.SpawnPoints.Count == 0 || (!this.keyToMapObject.ContainsKey(this.localPlayer.selectedSpawnPointKey) && this.localPlayer.SpawnPoints.Count == 0))
            return SpawnPosition.Undef;
        // A selected key found on the map wins over the player's stored spawn points, and of those
        // only the first is used.
        if (this.keyToMapObject.ContainsKey(this.localPlayer.selectedSpawnPointKey))
            return new SpawnPosition(this.keyToMapObject[this.localPlayer.selectedSpawnPointKey].GetPosition(), 0.0f);
        return new SpawnPosition(this.localPlayer.SpawnPoints[0].ToVector3(), 0.0f);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (btnAddMapMarker)
            btnAddMapMarker.gameObject.SetActive(false);

        float pixelSizeAdjustment = NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot);
        // Subtracting moves the view against the drag so the map follows the cursor; zoomed out,
        // each pixel covers more world, hence zoomScale; positionMap clamps the result next frame.
        mapMiddlePos -= delta * pixelSizeAdjustment * dragFactorSizeOfMap * zoomScale;
    }

    protected virtual void OnScrollWheel(float v)
    {
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == mapData.btnZoomOut)
        {
            // Steps 0.1 from the current, possibly still easing, zoomScale rather than from the
            // target, within MinZoomScale to MaxZoomScale; zooming out raises it.
            targetZoomScale = Mathf.Clamp(zoomScale + 0.1f, MinZoomScale, MaxZoomScale);
        }
        if (_t == mapData.btnZoomIn)
        {
            // Zooming in lowers the scale by the same 0.1 step and clamp.
            targetZoomScale = Mathf.Clamp(zoomScale - 0.1f, MinZoomScale, MaxZoomScale);
        }
    }

    // NGUI Event: mouse over map
    protected void OnHover(bool isOver)
    {
        bHoverMap = isOver;
    }

    public void OnBtnDeleteMapMarker()
    {
        // Zero is the no-marker value Update checks; the map object is keyed by the player's
        // entity id.
        localPlayer.markerPosition = Vector3i.zero;
        world.objectsOnMap.Remove(EnumMapObjectType.MapMarker, localPlayer.entityId);
    }
    public void OnBtnAddMapMarker()
    {
        // A right-button press on the button itself places nothing.
        if (UICamera.currentTouchID == -2) // -2 is the right mouse button
	        return;
    	
		// Uses the stored right-click point, not the current mouse, converted to world and then to
		// a block position.
		localPlayer.markerPosition = World.worldToBlockPos(screenPosToWorldPos(mluMapMarkerPos));
        world.objectsOnMap.Add(new MapObjectMarker(localPlayer.markerPosition.ToVector3(), localPlayer.entityId));
        if (btnAddMapMarker)
            btnAddMapMarker.gameObject.SetActive(false);
    }
}
