/*
 * Fills this object's UIPopupList with Localization's known languages and preselects the current
 * one. Whenever the user picks an entry, that entry is stored in Localization.language.
 */
using UnityEngine;

public class NGuiLanguageSelection : MonoBehaviour
{
	UIPopupList listLanguage;

	protected void Start()
	{
		listLanguage = GetComponent<UIPopupList>();
		FillLanguageList();
		EventDelegate.Add(listLanguage.onChange, OnLanguageSelection);
	}
	
	void FillLanguageList()
	{
		// If no languages are known, the popup keeps the items it already has.
		if (Localization.knownLanguages != null)
		{
			listLanguage.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) {
				listLanguage.items.Add(Localization.knownLanguages[i]);
			}
			listLanguage.value = Localization.language;
		}
	}

	protected void OnLanguageSelection()
	{
		Localization.language = UIPopupList.current.value;
	}
}
