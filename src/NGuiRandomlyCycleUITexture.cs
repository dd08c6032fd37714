/*
 * On Awake, sets this object's UITexture to one texture picked at random from the array;
 * Random.Range with ints excludes the upper bound, so any index is valid.
 */
using System;
using UnityEngine;

public class NGuiRandomlyCycleUITexture : MonoBehaviour
{
	public Texture2D[] textures;

    public NGuiRandomlyCycleUITexture() { }

	protected void Awake()
	{
		UITexture uITexture = base.transform.GetComponent<UITexture>();
		if (uITexture != null && this.textures.Length > 0)
		{
			uITexture.mainTexture = 
				this.textures[UnityEngine.Random.Range(0, this.textures.Length)];
		}
	}
}
