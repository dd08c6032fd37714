/*
 * Turns the fixed-size map into a small radar that follows the local player. Awake sets a
 * 324-pixel on-screen size and turns off player drawing and selection, and initializeMap picks a
 * starting zoom from the texture size. Every Update recenters mapMiddlePos on the player before
 * the base update runs. Its matrix goes to the _MatrixMinimap shader global.
 */
using UnityEngine;

public class NGuiMinimap : NGuiMapFixedSize
{
    public NGuiMinimap() { }

    protected override void Awake()
	{
		base.Awake();
		MapOnScreenSize = 324;
		bDrawLocalPlayer = false;
		bAllowSelecting = false;
	}

	protected override void initializeMap()
	{
		base.initializeMap();

		// fit texture sizes to map texture and dtm map size and overworld or cave
		if (MapTextureSize >= 1000)
		{
			zoomScale = 0.1f;
		}
		else
		{
			zoomScale = 0.5f;
		}
		spriteScale = 20;
	}

	protected override void setShaderMatrix(Matrix4x4 _matrix)
	{
		Shader.SetGlobalMatrix("_MatrixMinimap", _matrix);
	}

	protected override void resetToDefaultZoomScale()
	{
	}

	protected override void Update()
	{
		if (world == null && gameManager != null)
			world = gameManager.World;

		if (world == null || world.GetLocalPlayer() == null || gameManager.MapTexture == null)
			return;

		bool PIsCrouching = world.GetLocalPlayer().Crouching;
		// Crouching eases the zoom toward a closer value (0.045 or 0.36). Lerp with Time.deltaTime
		// closes that fraction of the gap each frame, about 1/60 at 60 frames per second.
		if (MapTextureSize >= 1000)    // fullWorld radar
		{
			if (PIsCrouching && zoomScale != 0.045f)
				zoomScale = Mathf.Lerp(zoomScale, 0.045f, Time.deltaTime);
			else if (!PIsCrouching && zoomScale != 0.1f)
				zoomScale = Mathf.Lerp(zoomScale, 0.1f, Time.deltaTime);
		}
		else 	//cave radar
		{
			if (PIsCrouching && zoomScale != 0.36f)
				zoomScale = Mathf.Lerp(zoomScale, 0.36f, Time.deltaTime);
			else if (!PIsCrouching && zoomScale != 0.5f)
				zoomScale = Mathf.Lerp(zoomScale, 0.5f, Time.deltaTime);
		}

		// set point to show on map
		mapMiddlePos = new Vector3(world.GetLocalPlayer().transform.position.x, world.GetLocalPlayer().transform.position.z, 0);
		base.Update();
	}
}
