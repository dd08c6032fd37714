/*
 * Drives the scenery around the local player: sun and moon rotation and lights, fog, clouds,
 * horizon, sky and ground planes, a level border box and water planes beyond the world edge. Init
 * must run first, because it finds the child transforms, creates the atmosphere effects and loads
 * the plane prefab that later methods use. Update works each frame once a chunk manager, camera
 * and local player exist, while WorldTimeChanged recolours the scenery. Colours come from the
 * atmosphere effects for the day fraction (gameTime mod 24000) / 24000 and from the cached
 * GetDaylight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldEnvironment : WorldEnvironmentAbstract
{
	private const float DefaultTickFraction = 1f;
	protected World m_World;
	protected BiomeAtmosphereEffects m_BiomeAtmosphereEffects;
	protected SunShafts m_ImageEffectSunShaft;
	protected Transform m_GroundPlane;
	protected List<Transform> m_WaterPlanes = new List<Transform>();
	protected Transform m_SkyPlane;
	protected CountdownTimer lodCountDownTimer = new CountdownTimer(0.8f);
	protected Transform m_CloudPlane;
	protected Transform m_Horizon;
	protected Transform m_LocalPlayerOrbit;
	protected Transform m_SunAndMoonPlane;
	protected Transform m_LightSun;
	protected Transform m_LightMoon;
	protected Transform m_SunAndMoonLight;
	protected Transform m_PlaneMoon;
	protected Transform m_PlaneSun;
	protected Transform m_LevelBorderBox;
	protected GameManager gameManager;
	protected GameObject goWorldPlane;
	protected GameObject goSkyPlane;
	/// <summary>
	/// These four hold eased values: each update moves them a Time.deltaTime fraction toward the
	/// current target, so changes fade in instead of jumping.
	/// </summary>
	private Color skyColor = Color.white;
	private Color fogColor = Color.white;
	private Color sunColor = Color.white;
	private float fogDensity = 1f;
	protected float daylight = 0f;
	protected ulong lastWorldTimeDaylightCalculated = 0UL;
	protected bool bSkyboxActive = false;
	protected IBiomeProvider biomeProvider;
	protected Camera mainCamera;
	/// <summary>
	/// The calls run in this order because createTransforms and createAtmosphere look up children
	/// of LocalPlayerOrbit, and the atmosphere effects must exist before their Init is called.
	/// </summary>
	public override void Init(WorldCreationData _wcd, World _world, IBiomeProvider _biomeProvider)
	{
		this.m_World = _world;
		this.biomeProvider = _biomeProvider;
		// Update reads gameManager.m_ChunkManager every frame, so a GameManager must exist in the
		// scene when Init runs.
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		this.m_LocalPlayerOrbit = base.transform.Find("LocalPlayerOrbit");
		this.createTransforms(_wcd);
		this.createWeatherEffects(_wcd);
		this.m_BiomeAtmosphereEffects.Init(this.m_World, this.biomeProvider);
		this.createAtmosphere(_wcd);
	}
	protected virtual void createWeatherEffects(WorldCreationData _wcd)
	{
		this.m_BiomeAtmosphereEffects = new WeatherManager();
	}
	/// <summary>
	/// Requires SunAndMoon (with Sun and Moon) under LocalPlayerOrbit and Lights (with Sun and
	/// Moon) under this object; Transform.Find returns null for a missing child, so these chains
	/// fail on the next access. BorderCube is optional and stays null when absent.
	/// </summary>
	protected virtual void createTransforms(WorldCreationData _wcd)
	{
		this.m_SunAndMoonPlane = this.m_LocalPlayerOrbit.Find("SunAndMoon");
		this.m_PlaneMoon = this.m_SunAndMoonPlane.Find("Moon").transform;
		this.m_PlaneSun = this.m_SunAndMoonPlane.Find("Sun").transform;
		this.m_SunAndMoonLight = base.transform.Find("Lights");
		this.m_LightSun = this.m_SunAndMoonLight.Find("Sun").transform;
		this.m_LightMoon = this.m_SunAndMoonLight.Find("Moon").transform;
		this.m_LevelBorderBox = ((base.transform.Find("BorderCube") != null) ? base.transform.Find("BorderCube").transform : null);
		this.m_PlaneSun.gameObject.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Environment/sun", typeof(Texture2D)));
		this.m_PlaneMoon.gameObject.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Environment/moon_full", typeof(Texture2D)));
	}
	/// <summary>
	/// Both planes become children of LocalPlayerOrbit, which Update moves to the player, and are
	/// scaled to MaxViewDistance in x and z; the sky plane sits at world height 220, turned 180
	/// degrees about x to face down.
	/// </summary>
	protected virtual void createAtmosphere(WorldCreationData _wcd)
	{
		this.m_CloudPlane = this.m_LocalPlayerOrbit.Find("Clouds").transform;
		this.m_Horizon = this.m_LocalPlayerOrbit.Find("Horizon").transform;
		this.goWorldPlane = (Resources.Load("Prefabs/prefabWorldPlane") as GameObject);
		this.goSkyPlane = (Resources.Load("Prefabs/prefabSkyPlane") as GameObject);
		this.m_GroundPlane = (UnityEngine.Object.Instantiate(this.goWorldPlane.transform, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform);
		this.m_GroundPlane.parent = this.m_LocalPlayerOrbit;
		this.m_GroundPlane.position = Vector3.zero;
		this.m_GroundPlane.name = "PlaneGround";
		this.m_GroundPlane.localScale = new Vector3(BlockConstants.MaxViewDistance, 1f, BlockConstants.MaxViewDistance);
		this.m_SkyPlane = (UnityEngine.Object.Instantiate(this.goSkyPlane.transform, new Vector3(0f, 330f, 0f), Quaternion.identity) as Transform);
		this.m_SkyPlane.parent = this.m_LocalPlayerOrbit;
		this.m_SkyPlane.position = new Vector3(0f, 220f, 0f);
		this.m_SkyPlane.name = "PlaneSky";
		this.m_SkyPlane.localScale = new Vector3(BlockConstants.MaxViewDistance, 1f, BlockConstants.MaxViewDistance);
		this.m_SkyPlane.eulerAngles = new Vector3(180f, 0f, 0f);
	}
	protected virtual void updateColorSpectrums()
	{
		this.m_BiomeAtmosphereEffects.Update();
	}
	/// <summary>
	/// The fog colour also becomes the camera background, so the cleared screen matches the fog.
	/// </summary>
	protected virtual void updateFog()
	{
		Color color = this.calcFogColor(1f, true);
		RenderSettings.fogColor = color;
		this.mainCamera.backgroundColor = color;
		float time = (float)(this.m_World.gameTime % 24000UL) / 24000f;
		// fogDensity eases toward the alpha of the biome fog colour and then serves as a 0..1
		// blend factor, which Mathf.Lerp clamps: at 0.5 the fog gets density 0.00255, start 25 and
		// end 125.
		this.fogDensity = Mathf.Lerp(this.fogDensity, this.m_BiomeAtmosphereEffects.GetFogColor(time).a, Time.deltaTime);
		RenderSettings.fogDensity = Mathf.Lerp(0.0001f, 0.005f, this.fogDensity);
		RenderSettings.fogStartDistance = Mathf.Lerp(50f, 0f, this.fogDensity);
		RenderSettings.fogEndDistance = Mathf.Lerp(200f, 50f, this.fogDensity);
	}
	protected virtual void updateClouds()
	{
		bool flag = this.m_CloudPlane != null;
		if (flag)
		{
			this.m_CloudPlane.renderer.material.SetTexture("_MainTex", this.m_BiomeAtmosphereEffects.GetClouds(0));
			this.m_CloudPlane.renderer.material.SetTexture("_FadeTex", this.m_BiomeAtmosphereEffects.GetClouds(1));
			this.m_CloudPlane.renderer.material.SetFloat("_FadeTexIntensity", this.m_BiomeAtmosphereEffects.GetCloudsFadeIntensity());
		}
	}
	protected virtual void onCameraCreated()
	{
	}
	/// <summary>
	/// Each guard ends the frame's work early: no chunk manager, no camera yet, or no local player.
	/// The camera is taken lazily from Camera.main, and onCameraCreated runs whenever it is picked
	/// up.
	/// </summary>
	protected virtual void Update()
	{
		bool flag = this.gameManager.m_ChunkManager == null;
		if (!flag)
		{
			bool flag2 = this.mainCamera == null && Camera.main != null;
			if (flag2)
			{
				this.mainCamera = Camera.main;
				this.onCameraCreated();
			}
			bool flag3 = this.mainCamera == null;
			if (!flag3)
			{
				EntityPlayer localPlayer = this.m_World.GetLocalPlayer();
				bool flag4 = localPlayer == null;
				if (!flag4)
				{
					bool flag5 = this.bSkyboxActive && this.mainCamera != null && this.mainCamera.clearFlags != CameraClearFlags.Skybox;
					if (flag5)
					{
						this.mainCamera.clearFlags = CameraClearFlags.Skybox;
					}
					this.updateColorSpectrums();
					this.m_LocalPlayerOrbit.transform.position = localPlayer.position;
					bool flag6 = this.mainCamera != null;
					if (flag6)
					{
						bool flag7 = this.m_ImageEffectSunShaft == null;
						if (flag7)
						{
							// The SunShafts lookup repeats every frame until the camera has one;
							// once found, the effect is aimed at the sun plane.
							this.m_ImageEffectSunShaft = this.mainCamera.GetComponent<SunShafts>();
							if (this.m_ImageEffectSunShaft != null)
							{
								this.m_ImageEffectSunShaft.sunTransform = this.m_PlaneSun;
							}
						}
						bool flag8 = this.m_ImageEffectSunShaft != null;
						if (flag8)
						{
							this.sunColor = Color.Lerp(this.sunColor, this.m_BiomeAtmosphereEffects.GetSunlightColor((float)(this.m_World.gameTime % 24000UL) / 24000f), Time.deltaTime);
							this.m_ImageEffectSunShaft.sunColor = this.sunColor;
							this.m_ImageEffectSunShaft.sunColor.a = 1f;
						}
						this.updateFog();
						this.updateSunMoon();
						this.updateClouds();
					}
					Vector3 position = localPlayer.transform.position;
					bool flag9 = this.m_SkyPlane != null;
					if (flag9)
					{
						this.m_SkyPlane.transform.position = new Vector3(position.x, this.m_SkyPlane.transform.position.y, position.z);
					}
					bool flag10 = this.m_GroundPlane != null;
					if (flag10)
					{
						// The ground plane follows the player in x and z through its parent and is
						// pinned to world height 0 here.
						this.m_GroundPlane.transform.position = new Vector3(this.m_GroundPlane.transform.position.x, 0f, this.m_GroundPlane.transform.position.z);
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns white when there is no local player or the player is in DimensionNone. Otherwise it
	/// eases the stored fog colour toward the biome's and, when the camera looks toward the chosen
	/// side, blends in sunlight with weight look × daylight × sun-face alpha × (1 − daylight^4) ×
	/// 1.5. That weight is 0 at daylight 0 and 1: look 1, daylight 0.5 and alpha 1 give 0.5 ×
	/// 0.9375 × 1.5 ≈ 0.70.
	/// </summary>
	private Color calcFogColor(float _t, bool _useCameraLook)
	{
		bool flag = this.m_World.GetLocalPlayer() == null || this.m_World.GetLocalPlayer().Dimension == Entity2.DimensionNone;
		Color white;
		if (flag)
		{
			white = Color.white;
		}
		else
		{
			float num = WorldEnvironment.GetSmoothedDayTime(this.m_World.gameTime, _t);
			// sin(2π·time) is positive in the first half of the smoothed cycle, which selects the
			// horizontal direction the view is compared with; negative dot products are clamped to
			// 0.
			Vector3 alignWith = (Mathf.Sin(num * Mathf.PI * 2f) > 0f) ? new Vector3(-1f, 0f, 0.25f) : new Vector3(1f, 0f, -0.25f);
			float num2 = _useCameraLook ? Vector3.Dot(this.m_World.GetLocalPlayer().GetCameraLook(_t), alignWith) : 1f;
			bool flag2 = num2 < 0f;
			if (flag2)
			{
				num2 = 0f;
			}
			float time = (float)(this.m_World.gameTime % 24000UL) / 24000f;
			this.fogColor = Color.Lerp(this.fogColor, this.m_BiomeAtmosphereEffects.GetFogColor(time), Time.deltaTime);
			Color a = this.fogColor;
			float daylight = this.GetDaylight(_t);
			bool flag3 = num2 > 0f;
			if (flag3)
			{
				Color b = this.m_BiomeAtmosphereEffects.GetSunlightColor(time);
				float t = num2 * daylight * this.m_BiomeAtmosphereEffects.GetSunFaceColor(time).a * (1f - daylight * daylight * daylight * daylight) * 1.5f;
				a = a * (1f - t) + b * t;
			}
			white = a;
		}
		return white;
	}
	/// <summary>
	/// At night this is the constant BlockConstants.FogColor; by day it is the biome's sunlight
	/// colour. updateSunMoon uses its alpha as the sun light's intensity.
	/// </summary>
	public override Color GetSunMoonLightColor()
	{
		Color result = BlockConstants.FogColor;
		bool flag = this.m_World.IsDaytime();
		if (flag)
		{
			result = this.m_BiomeAtmosphereEffects.GetSunlightColor((float)(this.m_World.gameTime % 24000UL) / 24000f);
		}
		return result;
	}
	/// <summary>
	/// Interpolates angles in degrees along the shorter arc: when they are more than 180 apart, one
	/// end shifts down by 360 and a negative result wraps back. From 350 to 10 at t 0.5 gives 0;
	/// from 10 to 350 at t 0.75 gives -5, returned as 355.
	/// </summary>
	private static float lerpAngle(float _from, float _to, float _t)
	{
		float abs = Mathf.Abs(_to - _from);
		float result;
		bool flag = abs <= 180f;
		if (flag)
		{
			result = _from + (_to - _from) * _t;
		}
		else
		{
			bool flag2 = _from < _to;
			if (flag2)
			{
				_to -= 360f;
				float num = _from + (_to - _from) * _t;
				bool flag3 = num < 0f;
				if (flag3)
				{
					num += 360f;
				}
				result = num;
			}
			else
			{
				_from -= 360f;
				float num2 = _from + (_to - _from) * _t;
				bool flag4 = num2 < 0f;
				if (flag4)
				{
					num2 += 360f;
				}
				result = num2;
			}
		}
		return result;
	}
	protected virtual void updateSunMoon()
	{
		// The rig angle is the smoothed day time, using TickAccumulator as the fraction between
		// ticks, times 360, wrapped into [0,360].
		float num = WorldEnvironment.GetSmoothedDayTime(this.m_World.gameTime, GameClient.Instance.TickAccumulator) * 360f;
		bool flag = num < 0f;
		if (flag)
		{
			num += 360f;
		}
		bool flag2 = num > 360f;
		if (flag2)
		{
			num -= 360f;
		}
		this.m_SunAndMoonPlane.transform.eulerAngles = new Vector3(0f, 22.5f, num);
		// The light rig is rotated only when its z angle differs by more than half a degree, so
		// smaller changes leave its transform untouched.
		bool flag3 = Mathf.Abs(this.m_SunAndMoonLight.transform.eulerAngles.z - num) > 0.5;
		if (flag3)
		{
			this.m_SunAndMoonLight.transform.eulerAngles = new Vector3(0f, 22.5f, num);
		}
		GameObject gameObject = this.m_LightSun.gameObject;
		Color sunMoonLightColor = this.GetSunMoonLightColor();
		bool flag4 = this.m_World.IsDaytime();
		// The light colour's alpha becomes the intensity and the colour itself is made opaque; the
		// moon light gets the same RGB.
		gameObject.light.intensity = sunMoonLightColor.a;
		gameObject.light.color = new Color(sunMoonLightColor.r, sunMoonLightColor.g, sunMoonLightColor.b, 1f);
		bool flag5 = gameObject.activeSelf != flag4;
		if (flag5)
		{
			gameObject.SetActive(this.m_World.IsDaytime());
		}
		GameObject gameObject2 = this.m_LightMoon.gameObject;
		gameObject2.light.color = new Color(sunMoonLightColor.r, sunMoonLightColor.g, sunMoonLightColor.b, 1f);
		bool flag6 = gameObject2.activeSelf != !flag4;
		if (flag6)
		{
			gameObject2.SetActive(!flag4);
		}
		// The global shader colour's alpha is replaced by skylight: SkylightSubtracted 4 gives 1 -
		// 4/16 = 0.75.
		sunMoonLightColor.a = 1f - (float)this.m_World.SkylightSubtracted / 16f;
		Shader.SetGlobalColor("_SunMoonlight", sunMoonLightColor);
		bool flag7 = this.m_World.IsDaytime();
		if (flag7)
		{
			Shader.SetGlobalVector("_SunMoonlightPosition", gameObject.transform.position);
			Shader.SetGlobalFloat("_SunMoonlightScale", 1f);
		}
		else
		{
			Shader.SetGlobalVector("_SunMoonlightPosition", gameObject2.transform.position);
			Shader.SetGlobalFloat("_SunMoonlightScale", 0.85f);
		}
	}
	/// <summary>
	/// Does nothing without a local player. Otherwise it refreshes SkylightSubtracted, which
	/// updateSunMoon reads, and recolours the sky plane, horizon, clouds, border box, sun plane and
	/// water planes, skipping any that are absent.
	/// </summary>
	public override void WorldTimeChanged()
	{
		bool flag = this.m_World.GetLocalPlayer() == null;
		if (!flag)
		{
			this.m_World.SkylightSubtracted = this.m_World.CalculateSkylightSubtracted(GameClient.Instance.TickAccumulator);
			float time = (float)(this.m_World.gameTime % 24000UL) / 24000f;
			// GetDaylight caches per game time, so the later calls here that pass TickAccumulator
			// get the value computed for the first _t used in this game time.
			float daylight = this.GetDaylight(1f);
			this.skyColor = Color.Lerp(this.skyColor, this.m_BiomeAtmosphereEffects.GetSkyColor(time), Time.deltaTime);
			bool flag2 = this.m_SkyPlane != null;
			if (flag2)
			{
				this.m_SkyPlane.renderer.material.SetColor("_MainColor", this.skyColor);
			}
			bool flag3 = this.m_Horizon != null;
			if (flag3)
			{
				this.m_Horizon.renderer.material.SetColor("_ColorTop", this.skyColor);
				this.m_Horizon.renderer.material.SetColor("_ColorBottom", new Color(daylight, daylight, daylight));
				// The horizon slots swap with the time of day: (gameTime + 8000) mod 24000 lies
				// strictly between 3000 and 16000 for times after 19000 or before 8000 in each
				// day. gameTime 0 gives 8000, which puts sunColor in the sunset slot; 12000 gives
				// 20000, which puts it in the sundown slot.
				ulong num = (this.m_World.gameTime + 8000uL) % 24000uL;
				bool flag4 = num > 3000uL && num < 16000uL;
				if (flag4)
				{
					this.m_Horizon.renderer.material.SetColor("_ColorSunset", this.sunColor);
					this.m_Horizon.renderer.material.SetColor("_ColorSundown", new Color(daylight, daylight, daylight));
				}
				else
				{
					this.m_Horizon.renderer.material.SetColor("_ColorSunset", new Color(daylight, daylight, daylight));
					this.m_Horizon.renderer.material.SetColor("_ColorSundown", this.sunColor);
				}
			}
			bool flag5 = this.m_CloudPlane != null;
			if (flag5)
			{
				Color value = this.getCloudColor(GameClient.Instance.TickAccumulator);
				bool @bool = GamePrefs.GetBool(EnumGamePrefs.OptionsImageEffects);
				if (@bool)
				{
					// Multiplying a Color by a float scales all four channels, so the alpha drops
					// to 0.85 too.
					value *= 0.85f;
				}
				this.m_CloudPlane.renderer.material.SetColor("_MainColor", value);
			}
			bool flag6 = this.m_LevelBorderBox != null;
			if (flag6)
			{
				Color color = this.getBorderColor(GameClient.Instance.TickAccumulator);
				this.m_LevelBorderBox.renderer.material.color = color;
			}
			bool flag7 = this.m_PlaneSun != null;
			if (flag7)
			{
				Color value2 = this.m_BiomeAtmosphereEffects.GetSunFaceColor((float)(this.m_World.gameTime % 24000UL) / 24000f);
				this.m_PlaneSun.gameObject.renderer.material.SetColor("_MainColor", value2);
			}
			bool flag8 = this.m_WaterPlanes.Count != 0;
			if (flag8)
			{
				Color color2 = this.getWaterColor(GameClient.Instance.TickAccumulator);
				foreach (Transform current in this.m_WaterPlanes)
				{
					current.gameObject.renderer.material.color = color2;
				}
			}
		}
	}
	/// <summary>
	/// Turns a tick count plus a fraction of a tick into a cycle position in [0,1]. It shifts by a
	/// quarter day, wraps, then moves a third of the way toward a cosine-eased curve. Tick 6000
	/// gives 0 and 18000 gives 0.5; tick 12000 gives 0.25, eased to ≈0.146, so the result is
	/// ≈0.215.
	/// </summary>
	public static float GetSmoothedDayTime(ulong _worldTime, float _t)
	{
		int num = (int)(_worldTime % 24000UL);
		float num2 = ((float)num + _t) / 24000f - 0.25f;
		bool flag = num2 < 0f;
		if (flag)
		{
			num2 += 1f;
		}
		bool flag2 = num2 > 1f;
		if (flag2)
		{
			num2 -= 1f;
		}
		float num3 = num2;
		num2 = 1f - (float)((Math.Cos((double)num2 * Math.PI) + 1.0) / 2.0);
		num2 = num3 + (num2 - num3) / 3f;
		return num2;
	}
	/// <summary>
	/// Resizes the box only if it exists, carries a SelectionBox and the first chunk cluster is not
	/// fixed size. Each side is the inclusive chunk span times 16, less 0.01: chunk x from -2 to 1
	/// gives 63.99. The height is 500, and the z size comes from the y components.
	/// </summary>
	public override void CreateLevelBorderBox(World _world)
	{
		bool flag = this.m_LevelBorderBox == null;
		if (!flag)
		{
			SelectionBox selectionBox = this.m_LevelBorderBox.GetComponent<SelectionBox>();
			bool flag2 = selectionBox != null && !_world.ChunkClusters[0].IsFixedSize;
			if (flag2)
			{
				float num = (float)((_world.ChunkClusters[0].ChunkMaxPos.x - _world.ChunkClusters[0].ChunkMinPos.x + 1) * 16);
				float num2 = (float)((_world.ChunkClusters[0].ChunkMaxPos.y - _world.ChunkClusters[0].ChunkMinPos.y + 1) * 16);
				this.m_LevelBorderBox.localScale = new Vector3(num - 0.01f, 500f, num2 - 0.01f);
			}
		}
	}
	/// <summary>
	/// West and east strips are waterSize wide and span the world's z length plus a margin at each
	/// end, so they cover the corners; north and south span only the x length. With origin 0,0, a
	/// world of 100 by 100 and water 50, the west strip is centred at x -25, z 50 and measures 50
	/// by 200.
	/// </summary>
	public override void SetColliders(float _worldX, float _worldZ, float _worldXDim, float _worldZDim, float _waterSize, float _bDistance)
	{
		float num = _waterSize;
		float num2 = 2f * _waterSize + _worldZDim;
		this.createWaterPlane(_worldX - 0.5f * num, _worldZ + _worldZDim / 2f, num / 10f, num2 / 10f, num, num2, "WaterPlaneW");
		num = _waterSize;
		num2 = 2f * _waterSize + _worldZDim;
		this.createWaterPlane(_worldX + _worldXDim + 0.5f * num, _worldZ + _worldZDim / 2f, num / 10f, num2 / 10f, num, num2, "WaterPlaneE");
		num = _worldXDim;
		num2 = _waterSize;
		this.createWaterPlane(_worldX + _worldXDim / 2f, _worldZ + _worldZDim + _waterSize / 2f, num / 10f, num2 / 10f, num, num2, "WaterPlaneN");
		num = _worldXDim;
		num2 = _waterSize;
		this.createWaterPlane(_worldX + _worldXDim / 2f, _worldZ - _waterSize / 2f, num / 10f, num2 / 10f, num, num2, "WaterPlaneS");
	}
	/// <summary>
	/// Needs a scene object named BorderPlanes and goWorldPlane from createAtmosphere. The surface
	/// plane gets a MeshCollider and is listed in m_WaterPlanes for recolouring; a second plane 12
	/// lower, with the Ground suffix, has no collider and is not listed. The scale is the size
	/// divided by 10.
	/// </summary>
	private void createWaterPlane(float _x, float _z, float _scaleX, float _scaleZ, float _texScaleX, float _texScaleZ, string _name)
	{
		Transform transform = GameObject.Find("BorderPlanes").transform;
		Transform transform2 = (Transform)UnityEngine.Object.Instantiate(this.goWorldPlane.transform, new Vector3(0f, 0f, 0f), Quaternion.identity);
		transform2.parent = base.transform;
		transform2.localScale = new Vector3(_scaleX, 1f, _scaleZ);
		transform2.position = new Vector3(_x, BlockUvHelper.DefaultBrightness, _z);
		transform2.renderer.material.mainTextureScale = new Vector2(_texScaleX, _texScaleZ);
		transform2.name = _name;
		transform2.gameObject.AddComponent<MeshCollider>();
		transform2.parent = transform;
		this.m_WaterPlanes.Add(transform2);
		Transform transform3 = (Transform)UnityEngine.Object.Instantiate(this.goWorldPlane.transform, new Vector3(0f, 0f, 0f), Quaternion.identity);
		transform3.parent = base.transform;
		transform3.localScale = new Vector3(_scaleX, 1f, _scaleZ);
		transform3.position = new Vector3(_x, BlockUvHelper.DefaultBrightness - 12f, _z);
		transform3.renderer.material.mainTextureScale = new Vector2(_texScaleX, _texScaleZ);
		transform3.name = _name + "Ground";
		transform3.parent = transform;
	}
	private void setBoxTransform(Transform _transform, Vector3 _min, Vector3 _size)
	{
		_transform.position = new Vector3(_min.x + _size.x / 2f, _min.y + _size.y / 2f, _min.z + _size.z / 2f);
		_transform.localScale = new Vector3(_size.x, _size.y, _size.z);
	}
	private Color getCloudColor(float _t)
	{
		float publicFloatValue = Math.Min(this.GetDaylight(_t) + 0.05f, 1f);
		return new Color(publicFloatValue, publicFloatValue, publicFloatValue);
	}
	private Color getWaterColor(float _t)
	{
		float daylight = this.GetDaylight(_t);
		// Daylight 0.5 gives (0.1, 0.1, 0.6); blue reaches its cap of 1 from daylight of about
		// 0.83.
		return new Color(daylight * 0.2f, daylight * 0.2f, Mathf.Min(daylight * 1.2f, 1f));
	}
	private Color getBorderColor(float _t)
	{
		float daylight = this.GetDaylight(_t);
		return new Color(daylight * BlockConstants.UnknownBlockTagColor.r, daylight * BlockConstants.UnknownBlockTagColor.g, daylight * BlockConstants.UnknownBlockTagColor.b, 0.3f);
	}
	/// <summary>
	/// Maps the smoothed day time d to cos(2πd) × 2 + 0.5, clamped to [0,1], so d 0 gives 1 and d
	/// 0.5 gives 0. The value is recomputed only when gameTime changes; until then _t has no
	/// effect.
	/// </summary>
	public override float GetDaylight(float _t)
	{
		bool flag = this.lastWorldTimeDaylightCalculated == this.m_World.gameTime;
		float result;
		if (flag)
		{
			result = this.daylight;
		}
		else
		{
			this.lastWorldTimeDaylightCalculated = this.m_World.gameTime;
			float num = WorldEnvironment.GetSmoothedDayTime(this.lastWorldTimeDaylightCalculated, _t);
			this.daylight = (float)Math.Cos((double)(num * Mathf.PI * 2f)) * 2f + 0.5f;
			bool flag2 = this.daylight < 0f;
			if (flag2)
			{
				this.daylight = 0f;
			}
			bool flag3 = this.daylight > 1f;
			if (flag3)
			{
				this.daylight = 1f;
			}
			result = this.daylight;
		}
		return result;
	}
}
