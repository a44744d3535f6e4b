/*
 * A flag button that cycles through seven languages. Start restores the saved language from
 * PlayerPrefs. If none is saved, it picks one from the system language with English as the
 * fallback, then saves and applies it. Each click moves to the next language in the list, wrapping
 * around, then saves it, applies it to Localization and shows its flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
	public UISprite FlagSprite;

	private Dictionary<string, string> _langToFlag;
	/// <summary>
	/// This order sets the cycle order, and every entry needs a key in _langToFlag.
	/// </summary>
	private List<string> _languageKeyList;
	private string _currentLanguage;
	private int _currentLanguageId;

	private void Start()
	{
		_langToFlag = new Dictionary<string, string>();
		_langToFlag["English"] = "Flag_UsEng";
		_langToFlag["Russian"] = "Flag_Russia";
		_langToFlag["Italian"] = "Flag_Italy";
		_langToFlag["German"] = "Flag_Germany";
		_langToFlag["French"] = "Flag_France";
		_langToFlag["Spanish"] = "Flag_Spanish";
		_langToFlag["Turkish"] = "Flag_Turkey";

		_languageKeyList = new List<string>()
			{
				"English",
				"Russian",
				"Italian",
				"German",
				"French",
				"Spanish",
				"Turkish"
			};

		if (PlayerPrefs.HasKey("Language"))
		{
			_currentLanguage = PlayerPrefs.GetString("Language");
			// A saved name not in the list gives index -1, so the first click moves to index 0.
			_currentLanguageId = _languageKeyList.IndexOf(_currentLanguage);
			FlagSprite.spriteName = _langToFlag[_currentLanguage];
		}
		else
		{
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				_currentLanguage = "Russian";
			}
			else if (Application.systemLanguage == SystemLanguage.Italian)
			{
				_currentLanguage = "Italian";
			}
			else if (Application.systemLanguage == SystemLanguage.French)
			{
				_currentLanguage = "French";
			}
			else if (Application.systemLanguage == SystemLanguage.German)
			{
				_currentLanguage = "German";
			}
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				_currentLanguage = "Spanish";
			}
			else if (Application.systemLanguage == SystemLanguage.Turkish)
			{
				_currentLanguage = "Turkish";
			}
			else
			{
				_currentLanguage = "English";
			}
			_currentLanguageId = _languageKeyList.IndexOf(_currentLanguage);
			PlayerPrefs.SetString("Language", _currentLanguage);
			Localization.language = _currentLanguage;
			FlagSprite.spriteName = _langToFlag[_currentLanguage];
		}
	}

	private void OnClick()
	{
		_currentLanguageId++;
		// Wraps around: from Turkish at index 6, the next click returns to English at 0.
		if (_currentLanguageId >= _languageKeyList.Count)
		{
			_currentLanguageId = 0;
		}
		_currentLanguage = _languageKeyList[_currentLanguageId];
		PlayerPrefs.SetString("Language", _currentLanguage);
		Localization.language = _currentLanguage;
		FlagSprite.spriteName = _langToFlag[_currentLanguage];
	}
}
