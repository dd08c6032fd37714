// Stand-in for the UI plug-in: UIButtonSound, the sound a button plays.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;
}
