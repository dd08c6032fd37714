/*
 * Decides whether speech should be sent, and draws its inspector GUI.
 */
namespace MoPhoGames.USpeak.Interface
{
public interface IUSpeakTalkController 
{
	
	void OnInspectorGUI();

	bool ShouldSend();

}
}
