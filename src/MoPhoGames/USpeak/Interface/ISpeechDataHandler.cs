/*
 * Receives serialized audio bytes and an integer settings value for voice chat.
 */
using UnityEngine;
namespace MoPhoGames.USpeak.Interface
{
public interface ISpeechDataHandler
{
	void USpeakOnSerializeAudio(byte[] data);
	
	void USpeakInitializeSettings(int data); 
}
}
