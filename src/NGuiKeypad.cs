// The keypad window's script: it holds the locked container whose password is being entered.
public class NGuiKeypad : SingletonMonoBehaviour<NGuiKeypad>
{
	public SecureTileEntity2 SecureTileEntity;
}
