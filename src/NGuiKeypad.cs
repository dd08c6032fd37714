using UnityEngine;

// The keypad window's script: it holds the locked container whose password is being entered. Its Ok button tries
// the typed password with the local player's id (the owner sets it, anyone else who gives it is let in) and closes.
public class NGuiKeypad : SingletonMonoBehaviour<NGuiKeypad>, INGuiButtonOnClick
{
	public SecureTileEntity2 SecureTileEntity;

	private UIInput edtPassword;

	protected override void Awake()
	{
		base.Awake();
		this.edtPassword = base.transform.Find("edtPassword").GetComponent<UIInput>();
		base.transform.Find("btnOk").GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		GameManager gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
		string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(gameManager.World.GetLocalPlayer().EntityName);
		bool changed;
		bool allowed = this.SecureTileEntity.CheckPassword(this.edtPassword.text, playerId, out changed);
		gameManager.ShowTooltip(changed ? "passcodeSet" : (allowed ? "passcodeAccepted" : "passcodeRejected"));
		this.edtPassword.text = string.Empty;
		gameManager.GetWindowManager().Close(KeypadWindow.ID);
	}
}
