/*
 * Sets up a map view around one fixed, pre-rendered texture. Once the world and local player
 * exist, it records them, derives pixel sizes from that texture's width, binds the texture to the
 * child "Map" widget's material and routes the zoom buttons' clicks to this object. The conversion
 * factors at the end depend on MapOnScreenSize, which this class does not set itself.
 */
using UnityEngine;

public class NGuiMapFixedSize : NGuiMapBase
{
	public NGuiMapFixedSize() { }

    protected override void initializeMap()
	{
		if (gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
			return;

		bMapInitialized = true;
		world = gameManager.World;
		localPlayer = world.GetLocalPlayer();

		MapTextureSize = mapData.FixedSizeTexture.width; // textureSize in Pixel
		// The terrain-model size is taken as twice the texture width, so a 512-pixel texture gives
		// 1024.
		MapDTMSize = mapData.FixedSizeTexture.width * 2; // mapDTM Size in Pixel
		dragFactorSizeOfMap = MapTextureSize / 580;

		uiTexture = transform.FindInChilds("Map").GetComponent<UITexture>();

		uiTexture.material.SetTexture("_MainTex", mapData.FixedSizeTexture);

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
}
