/// <summary>
/// Keeps a list of map blips made from noise and smell events, ages them and removes them after
/// they fade. The two display methods set start values and pass the blip to AddBlip, which zeroes
/// its clock. TickBlips must be called with elapsed time, and ResetBlips destroys attached objects
/// and replaces the list.
/// </summary>
public class BlipCollection
{
	public System.Collections.Generic.List<BlipMapObject> ActiveBlips = new System.Collections.Generic.List<BlipMapObject>();

	public BlipCollection()
	{
	}

	public void DisplaySoundBlip(AIDirectorData.Noise noise, UnityEngine.Vector3 pos, bool muffled)
	{
		BlipMapObject blipMapObject = new BlipMapObject();
		blipMapObject.pos = pos;
		blipMapObject.range = (float)noise.range;
		blipMapObject.ttl = (float)noise.ttl;
		// Speed uses the unmuffled range, because muffling is applied below. For example, range 15
		// gives speed 50.
		blipMapObject.speed = blipMapObject.range / 0.3f;
		blipMapObject.alpha = 1f;
		blipMapObject.alphaSpeed = 10f;
		blipMapObject.spriteName = "map_blip";
		if (muffled)
		{
			blipMapObject.range *= (float)noise.muffledWhenCrouched;
		}
		AddBlip(blipMapObject);
	}

	public void DisplaySmellBlip(UnityEngine.Vector3 pos, float radius, float speed, float ttl)
	{
		BlipMapObject blipMapObject = new BlipMapObject();
		blipMapObject.pos = pos;
		blipMapObject.range = radius;
		blipMapObject.ttl = ttl;
		blipMapObject.speed = speed;
		blipMapObject.alpha = 1f;
		blipMapObject.alphaSpeed = 2.5f;
		blipMapObject.spriteName = "map_blip_smell";
		// A zero or negative speed falls back to 100.
		if (blipMapObject.speed <= 0f)
		{
			blipMapObject.speed = 100f;
		}
		AddBlip(blipMapObject);
	}

	private void AddBlip(BlipMapObject _newBlip)
	{
		_newBlip.time = 0f;
		this.ActiveBlips.Add(_newBlip);
	}

	public void TickBlips(float dt)
	{
		// Walks backward so that RemoveAt does not skip the next blip.
		for (int i = this.ActiveBlips.Count - 1; i >= 0; i--)
		{
			BlipMapObject blipMapObject = this.ActiveBlips[i];
			blipMapObject.time += dt;
			if (blipMapObject.time >= blipMapObject.ttl)
			{
				// At alphaSpeed 10, alpha drops from 1 to 0 after 0.1 of elapsed time. At 2.5 it
				// takes 0.4.
				blipMapObject.alpha -= blipMapObject.alphaSpeed * dt;
				if (blipMapObject.alpha <= 0f)
				{
					if (blipMapObject.go != null)
					{
						UnityEngine.Object.Destroy(blipMapObject.go);
					}
					this.ActiveBlips.RemoveAt(i);
				}
			}
		}
	}

	public void ResetBlips()
	{
		using (System.Collections.Generic.List<BlipMapObject>.Enumerator enumerator = this.ActiveBlips.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				BlipMapObject current = enumerator.Current;
				if (current.go != null)
				{
					UnityEngine.Object.Destroy(current.go);
				}
			}
		}
		this.ActiveBlips = new System.Collections.Generic.List<BlipMapObject>();
	}
}
