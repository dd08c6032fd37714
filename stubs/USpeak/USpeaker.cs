// Stand-in for the USpeak voice-chat plug-in's speaker: there is no audio device, so received voice data is dropped.
using UnityEngine;

public class USpeaker : MonoBehaviour
{
	public void ReceiveAudio(byte[] _data)
	{
	}
}
