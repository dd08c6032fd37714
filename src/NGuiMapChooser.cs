using UnityEngine;

/// <summary>
/// Adds the map implementation that fits the map data: an empty map for the minimap, a tiling map otherwise.
/// </summary>
public class NGuiMapChooser : MonoBehaviour
{
    protected void Awake()
    {
        GameManager gameManager = (GameManager)NGuiMapBase.FindObjectOfType(typeof(GameManager));
        NGuiMapData mapData = transform.GetComponent<NGuiMapData>();
        // The component is added in Awake, so the chosen map class receives its own Awake, Start
        // and OnEnable afterwards.
        if (mapData.IsMinimap)
            gameObject.AddComponent<NGuiMapEmpty>();
        else
            gameObject.AddComponent<NGuiMapTiling>();
    }
}
