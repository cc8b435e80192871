/*
 * Extension helpers for logging times, parsing stored times, enum and string conversion,
 * system-to-UI language mapping, child lookup, null-tolerant dictionary access, and analytics
 * names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public static class MgUnityExtension
{
	public const string timeFormat = "yyyy.MM.dd HH:mm:ss.fff";

	/// <summary>
	/// This stamp uses the local clock and time of day only, not timeFormat.
	/// </summary>
	public static string AddTime(this string text)
	{
		return "[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] " + text;
	}

	/// <summary>Reads back a time AppState wrote with timeFormat; an empty or unreadable text gives now.</summary>
	public static DateTimeOffset ToUtcDateTime(string text)
	{
		DateTimeOffset result;
		// AssumeUniversal reads a text without an offset as UTC. Any text that does not match the
		// format exactly falls through to the current time.
		if (DateTimeOffset.TryParseExact(text, timeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result))
		{
			return result;
		}
		return DateTimeOffset.UtcNow;
	}

	public static string ConvertToString<TEnum>(this TEnum value) where TEnum : struct, Enum
	{
		return value.ToString();
	}

	public static TEnum ConverToEnum<TEnum>(string text) where TEnum : struct, Enum
	{
		// Enum.Parse is case-sensitive here and throws on a name the enum does not have.
		return (TEnum)Enum.Parse(typeof(TEnum), text);
	}

	public static MageAppUILang ToMageAppUILang(this SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.English: return MageAppUILang.en;
			case SystemLanguage.Russian: return MageAppUILang.ru;
			case SystemLanguage.German: return MageAppUILang.de;
			case SystemLanguage.French: return MageAppUILang.fr;
			case SystemLanguage.Spanish: return MageAppUILang.es;
			case SystemLanguage.Portuguese: return MageAppUILang.pt;
			case SystemLanguage.Italian: return MageAppUILang.it;
			case SystemLanguage.Ukrainian: return MageAppUILang.uk;
			// Plain Chinese is treated as Simplified.
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified: return MageAppUILang.zh_CN;
			case SystemLanguage.ChineseTraditional: return MageAppUILang.zh_TW;
			case SystemLanguage.Japanese: return MageAppUILang.ja;
			case SystemLanguage.Korean: return MageAppUILang.ko;
			case SystemLanguage.Turkish: return MageAppUILang.tr;
			case SystemLanguage.Polish: return MageAppUILang.pl;
			case SystemLanguage.Dutch: return MageAppUILang.nl;
			case SystemLanguage.Swedish: return MageAppUILang.sv;
			case SystemLanguage.Norwegian: return MageAppUILang.no;
			case SystemLanguage.Danish: return MageAppUILang.da;
			// Languages without a UI code map to None, which callers can treat as unsupported.
			default: return MageAppUILang.None;
		}
	}

	public static GameObject FindChild(this GameObject go, string name)
	{
		return go.GetChildByName(name);
	}

	public static TValue SafeGet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defValue)
	{
		TValue value;
		// A null dictionary or a missing key returns defValue.
		return dict != null && dict.TryGetValue(key, out value) ? value : defValue;
	}

	public static void SafeSet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
	{
		if (dict != null)
		{
			dict[key] = value;
		}
	}

	/// <summary>Gives every value of the key enum an entry holding def (a new instance of the value type when create is set).</summary>
	public static Dictionary<TEnum, TValue> DefValueForEnumKey<TEnum, TValue>(this Dictionary<TEnum, TValue> dict, TValue def, bool create) where TEnum : struct, Enum
	{
		foreach (TEnum key in Enum.GetValues(typeof(TEnum)))
		{
			if (!dict.ContainsKey(key))
			{
				// Existing keys are left as they are. create only matters when def is null: each
				// missing key then gets its own new TValue, for example a separate List per
				// language, and otherwise it gets null.
				dict[key] = create && def == null ? Activator.CreateInstance<TValue>() : def;
			}
		}
		return dict;
	}

	public static TValue SafeGetByDefKey<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TKey defKey)
	{
		TValue value;
		// The key is tried first, then defKey, then default(TValue).
		if (dict != null && (dict.TryGetValue(key, out value) || dict.TryGetValue(defKey, out value)))
		{
			return value;
		}
		return default(TValue);
	}

	/// <summary>A name as Unity Analytics takes it: letters, digits and underscores.</summary>
	public static string ToUnityAnalytics(this string text)
	{
		// Any other character becomes an underscore, for example "Main Menu-2" becomes
		// "Main_Menu_2"; null gives an empty string.
		return Regex.Replace(text ?? string.Empty, "[^A-Za-z0-9_]", "_");
	}
}
