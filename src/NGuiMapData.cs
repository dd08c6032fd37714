using UnityEngine;

/// <summary>
/// That class holds all the data of a Map. Like sprites, a mask texture or the prefab object.
/// </summary>
public class NGuiMapData : MonoBehaviour
{
    /// <summary>
    /// Pixel size of the minimap.
    /// </summary>
    public const int minimapSize = 150;
    /// <summary>
    /// Reserved low 32-bit values for debug map keys; the high 32 bits hold a hash or id, hence the
    /// question marks.
    /// </summary>
    public const uint cKeySpawnPoint = 0xFFFFFFFF;//????????FFFFFFFF
    public const uint cKeySpawnBackpack = 0xFFFFFFFE;//????????FFFFFFFE
    public const uint cKeyPrefabs = 0xFFFFFFFD;//????????FFFFFFFD
    public const uint cKeyEntitySpawners = 0xFFFFFFFC;//????????FFFFFFFC

    public Texture2D MaskTexture;
    public Transform transformSpritesParent;
    public Transform spriteSelected;
    public Transform btnZoomIn, btnZoomOut;

    public Transform prefabMapSprite;
    public Transform prefabMapSpriteDroppedBackpack;
    public Transform prefabMapSpriteSleepingBagPlayer;
    public Transform prefabMapSpriteSleepingBagOther;
    public Transform prefabMapSpriteStartingPoint;
    public Transform prefabMapSpritePrefab;
    public Transform prefabMapSpriteEntitySpawner;

    public Transform NGUICamera;
    public UnityEngine.Texture2D[] fowMasks;

    /// <summary>
    /// Starting zoom, restored every time the map is enabled.
    /// </summary>
    public float ZoomDefault = 0.5f;

    public AudioClip OpeningSound, ClosingSound;
    public Texture2D FixedSizeTexture;

    /// <summary>
    /// Debug objects are only drawn when this is set and the world is in editor mode.
    /// </summary>
    public bool DrawDebugData = true;
    /// <summary>
    /// Chooses NGuiMapEmpty over NGuiMapTiling in NGuiMapChooser.
    /// </summary>
    public bool IsMinimap = false;
}
