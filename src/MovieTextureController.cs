/*
 * Plays the movie set as this object's UITexture main texture and keeps it looping.
 */
using UnityEngine;

public class MovieTextureController : MonoBehaviour {
    private UITexture tex;
    private MovieTexture movieTexture;

	// Use this for initialization
	void Start () {
        tex = this.GetComponent<UITexture>();
        movieTexture = tex.mainTexture as MovieTexture;
        movieTexture.Play();
        movieTexture.loop = true;
	}
}
