/*
 * Drives the HUD from the local player every frame. The compass, and the minimap and sprite layers
 * when they are assigned, are turned by the player's yaw. Four fill bars ease toward the food,
 * water, stamina and health fractions. Update does nothing until both the world and the local
 * player exist.
 */
using UnityEngine;
using System;

public class NGuiLifeStats : MonoBehaviour
{
	public Transform TransformStamina;
	public Transform TransformHealth;
	public Transform TransformFood;
	public Transform TransformWater;

	public Transform TransformCompass;
	public Transform TransformMinimap;
	public Transform TransformSprites;

	GameManager gameManager;
	
	float uiFill = 0f;
	float uiDrink = 0f;
	float uiStamina = 0f;
	float uiHealth = 0f;
	
	UISprite spriteStamina;
	UISprite spriteHealth;
	UISprite spriteFood;
	UISprite spriteWater;
	
	protected void Awake()
	{
		gameManager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
		
		spriteStamina = TransformStamina.GetComponent<UISprite>();
		spriteHealth = TransformHealth.GetComponent<UISprite>();
		spriteFood = TransformFood.GetComponent<UISprite>();
		spriteWater = TransformWater.GetComponent<UISprite>();
	}

	protected void Update()
	{
		if (gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
			return;

		EntityPlayer entityPlayer = gameManager.World.GetLocalPlayer();
		
		TransformCompass.localEulerAngles = new Vector3(TransformCompass.localEulerAngles.x, TransformCompass.localEulerAngles.y, entityPlayer.rotation.y);
		
		if (TransformMinimap != null)
			TransformMinimap.localEulerAngles = new Vector3(0, 0, entityPlayer.rotation.y);
		
		if (TransformSprites != null)
			TransformSprites.localEulerAngles = new Vector3(0, 0, entityPlayer.rotation.y);
		
		// Each frame a shown value moves 3*deltaTime of the way to its target. At 60 fps that is
		// 0.05, so a bar going from 0 toward 1 reaches 0.05 after one frame.
		float f1 = Time.deltaTime * 3f;
		
		// The sprite shows the value from before this frame's Lerp. It is clamped to at least 0
		// and scaled by 1.01, so a full stat of 1.0 yields a fill of 1.01.
		float fill = ((float)Math.Max(uiFill, 0)) * 1.01f;
		spriteFood.fillAmount = fill;
		uiFill = Mathf.Lerp(uiFill, entityPlayer.foodLevel.GetLifeLevelPrecentage(), f1);
		
		float drink = ((float)Math.Max(uiDrink, 0)) * 1.01f;
		spriteWater.fillAmount = drink;
		uiDrink = Mathf.Lerp(uiDrink, entityPlayer.waterLevel.GetLifeLevelPrecentage(), f1);
		
		float stamina = ((float)Math.Max(uiStamina, 0)) * 1.01f;
		spriteStamina.fillAmount = stamina;
		uiStamina = Mathf.Lerp(uiStamina, ((float)entityPlayer.Stamina / (float)entityPlayer.GetMaxStamina()), f1);
		
		float health = ((float)Math.Max(uiHealth, 0)) * 1.01f;
		spriteHealth.fillAmount = health;
		uiHealth = Mathf.Lerp(uiHealth, ((float)entityPlayer.Health / (float)entityPlayer.GetMaxHealth()), f1);
		
	}
}
