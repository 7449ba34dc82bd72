/*
 * Loads one language's key=value text from Resources into a static dictionary and answers lookups
 * from it. LoadLanguage must run before anything calls GetProperty, or every lookup returns its
 * own key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言:Resources/Language/语言名.txt,每行 key=value
/// </summary>
public class Internation
{
    /// <summary>
    /// 语言,存档中保存其数值
    /// </summary>
    public enum Language
    {
        English,
        Chinese
    }

    /// <summary>
    /// 当前已加载的语言
    /// </summary>
    public static Language LocalLanguage;

    private static Dictionary<string, string> Properties = new Dictionary<string, string>();

    /// <summary>
    /// 加载玩家设置的语言
    /// </summary>
    public static void LoadLanguage()
    {
        LocalLanguage = (Language)Data.UsersInfo.Language;
        // The enum name forms the path, so Chinese loads Language/Chinese.
        string text = Resources.Load<TextAsset>("Language/" + LocalLanguage).text;

        Properties = new Dictionary<string, string>();
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Strips the \r left by Windows line endings, so it does not end up in values.
            string line = lines[i].TrimEnd('\r');
            int index = line.IndexOf('=');
            // Lines with no '=' or starting with '=' are skipped. Keys are trimmed but values keep
            // their spaces, and a repeated key keeps its last value.
            if (index > 0)
            {
                Properties[line.Substring(0, index).Trim()] = line.Substring(index + 1);
            }
        }
    }

    /// <summary>
    /// 取文本,没有该键时返回键名
    /// </summary>
    public static string GetProperty(string key)
    {
        string value;
        if (Properties.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    /// <summary>
    /// 当前语言名
    /// </summary>
    public static string GetLanguage()
    {
        return LocalLanguage.ToString();
    }

    /// <summary>
    /// 语言名对应的语言
    /// </summary>
    public static Language GetLanguage(string name)
    {
        // Enum.Parse here is case-sensitive and throws ArgumentException for a name that is not a
        // member.
        return (Language)Enum.Parse(typeof(Language), name);
    }
}
