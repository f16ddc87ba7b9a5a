using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using MiniJSON;

// The game's texts in every language. LoadAll reads "<folder>/languages" under the Resources folder (a JSON list of
// language file names) and each language file in that folder, a JSON object:
//   { "name": "English", "alias": ["en", ...], "phrases": { "key": "text", "key2": { "text": "...", "font": "f0s20e0" } } }
// Its fields and each phrase's fields fill the [Parse] fields of LanguageInfo and PhraseInfo of the same name.
// The first language listed is the base language: a key the active language lacks is taken from it.
public static class Localization
{
	static readonly List<LanguageInfo> _languages = new List<LanguageInfo>();
	static LanguageInfo _active;

	public static void LoadAll(string resourcesFolder)
	{
		_languages.Clear();
		_active = null;
		TextAsset index = Resources.Load(resourcesFolder + "/languages") as TextAsset;
		List<object> files = index == null ? null : Json.Deserialize(index.text) as List<object>;
		if (files == null)
		{
			Debug.LogError("[Localization] no language list " + resourcesFolder + "/languages");
			return;
		}
		foreach (object file in files)
		{
			TextAsset asset = Resources.Load(resourcesFolder + "/" + file) as TextAsset;
			Dictionary<string, object> data = asset == null ? null : Json.Deserialize(asset.text) as Dictionary<string, object>;
			if (data == null)
			{
				Debug.LogError("[Localization] can't read language file " + resourcesFolder + "/" + file);
				continue;
			}
			_languages.Add(_ReadLanguage(data));
		}
	}

	// The active language's name; setting it takes a name or an alias ("English", "en"), and leaves it empty when
	// no language has that name.
	public static string activeLanguageName
	{
		get { return _active != null ? _active.name : string.Empty; }
		set
		{
			_active = null;
			foreach (LanguageInfo language in _languages)
				if (_Is(language, value))
				{
					_active = language;
					break;
				}
		}
	}

	public static string Get(string key)
	{
		PhraseInfo phrase = GetPhraseInfo(key);
		return phrase != null ? phrase.text : (key ?? string.Empty);
	}

	// The text with {0}, {1}... replaced by `args`.
	public static string Get(string key, params object[] args)
	{
		string text = Get(key);
		try
		{
			return string.Format(CultureInfo.InvariantCulture, text, args);
		}
		catch (FormatException)
		{
			return text;
		}
	}

	// The phrase for `key` in the active language, else in the base language; null when neither has it.
	public static PhraseInfo GetPhraseInfo(string key)
	{
		if (key == null) return null;
		PhraseInfo phrase;
		if (_active != null && _active.phrases.TryGetValue(key, out phrase)) return phrase;
		if (_languages.Count > 0 && _languages[0].phrases.TryGetValue(key, out phrase)) return phrase;
		return null;
	}

	// The active language, or the base language while none is active.
	public static LanguageInfo GetLanguageInfo()
	{
		if (_active != null) return _active;
		return _languages.Count > 0 ? _languages[0] : null;
	}

	public static bool IsActiveLanguage(string nameOrAlias)
	{
		return _active != null && _Is(_active, nameOrAlias);
	}

	static bool _Is(LanguageInfo language, string nameOrAlias)
	{
		if (string.IsNullOrEmpty(nameOrAlias)) return false;
		if (string.Equals(language.name, nameOrAlias, StringComparison.OrdinalIgnoreCase)) return true;
		if (language.alias != null)
			foreach (string alias in language.alias)
				if (string.Equals(alias, nameOrAlias, StringComparison.OrdinalIgnoreCase)) return true;
		return false;
	}

	static LanguageInfo _ReadLanguage(Dictionary<string, object> data)
	{
		LanguageInfo language = new LanguageInfo();
		_Fill(language, data);
		object phrasesData;
		if (data.TryGetValue("phrases", out phrasesData) && phrasesData is Dictionary<string, object>)
			foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)phrasesData)
			{
				PhraseInfo phrase = new PhraseInfo();
				phrase.key = entry.Key;
				Dictionary<string, object> fields = entry.Value as Dictionary<string, object>;
				if (fields != null) _Fill(phrase, fields);
				else phrase.text = Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
				language.phrases[entry.Key] = phrase;
			}
		return language;
	}

	// Sets each [Parse] field of `target` that `data` has a value for.
	static void _Fill(object target, Dictionary<string, object> data)
	{
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value;
			if (!field.IsDefined(typeof(ParseAttribute), true) || !data.TryGetValue(field.Name, out value) || value == null) continue;
			if (field.FieldType == typeof(string[]))
			{
				List<object> list = value as List<object>;
				field.SetValue(target, list != null
					? list.ConvertAll(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray()
					: new string[] { Convert.ToString(value, CultureInfo.InvariantCulture) });
			}
			else field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
		}
	}
}
