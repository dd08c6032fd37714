/*
 * Base for a window that shows a text resource in a scrolling area with an Ok button. Subclasses
 * load textAsset in loadTextFile, which runs from the constructor. They react to Ok in
 * onOkClicked, which is called after the window has closed. onGUIOtherButton can add a button
 * beside Ok.
 */
using UnityEngine;

public abstract class TextFileWindow : GuiWindow
{
	protected TextAsset textAsset;

	protected Vector2 scrollPosition;

	protected abstract void loadTextFile();

	protected abstract void onOkClicked();

	public TextFileWindow()
		: base(typeof(TextFileWindow).Name, 600, 450, _hasCaption: true)
	{
		// This runs inside the base constructor, so subclass field initialisers have run but
		// subclass constructor bodies have not.
		loadTextFile();
	}

	protected virtual void onGUIOtherButton()
	{
	}

	public override void DrawContent(bool _inputActive)
	{
		base.DrawContent(_inputActive);
		GUI.skin.textArea.wordWrap = false;
		GUI.skin.textArea.fontSize = 10;
		GUILayout.Space(20f);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(560f), GUILayout.Height(370f));
		GUILayout.Label(textAsset.text, GUILayout.ExpandHeight(true));
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		if (CreateButton("Ok"))
		{
			windowManager.Close(this);
			onOkClicked();
		}
		GUILayout.Space(10f);
		onGUIOtherButton();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
