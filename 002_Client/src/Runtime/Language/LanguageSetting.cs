/*
 * Holds text tables for each language and resolves a text id for the current language, falling
 * back to the ENGLISH table. The current language is a static string that is read lazily from
 * PlayerPrefs and changed by LanguageOptions. Get and TryGet search an instance lookup built from
 * languages on first use, and they match language names to each table's type without regard to
 * case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaFen.Language
{
    /// <summary>
    /// 多语言配置(Resources/LanguageSetting)
    /// </summary>
    [PathOptions("ProjectSettings/LanguageSetting.asset", PathOptions.Localtion.Internal)]
    public class LanguageSetting : Config<LanguageSetting>
    {
        /// <summary>
        /// PlayerPrefs 中保存当前语言(LanguageTypeData)的键
        /// </summary>
        public const string LANGUAGE_KEY = "LanguageType";

        [Serializable]
        public class LanguageText
        {
            public int id;
            public string text;
        }

        [Serializable]
        public class LanguageTable
        {
            [Header("语言类型(LanguageTypeData 名字)")]
            public string type;
            [Header("文本")]
            public List<LanguageText> texts = new List<LanguageText>();
        }

        [Header("语言数据")]
        public List<LanguageTable> languages = new List<LanguageTable>();

        /// <summary>
        /// Shared by all instances. It stays empty until language is first read or LanguageOptions
        /// is called.
        /// </summary>
        private static string current;

        /// <summary>
        /// Built once on the first TryGet and never rebuilt, so edits to languages after the first
        /// lookup are not seen.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> lookup;

        /// <summary>
        /// 当前语言
        /// </summary>
        public static string language
        {
            get
            {
                if (current.IsNullOrEmpty())
                {
                    // When the key is missing, ENGLISH is used. The enum name is what tables are
                    // matched against; for example, a stored 1 gives CHINESE_SIMPLIFIED.
                    current = ((LanguageTypeData)PlayerPrefs.GetInt(LANGUAGE_KEY, (int)LanguageTypeData.ENGLISH)).ToString();
                }

                return current;
            }
        }

        /// <summary>
        /// 设置当前语言(LanguageTypeData 的名字或数值，或自定义的语言表名)
        /// </summary>
        /// <param name="type"></param>
        public static void LanguageOptions(string type)
        {
            if (type.IsNullOrEmpty())
            {
                return;
            }

            // TryParse also accepts numeric text, so "1" selects CHINESE_SIMPLIFIED. IsDefined
            // rejects numbers with no member, such as "9", which then fall through as a custom
            // name. Only enum languages are stored in PlayerPrefs.
            if (Enum.TryParse(type.Trim(), true, out LanguageTypeData data) && Enum.IsDefined(typeof(LanguageTypeData), data))
            {
                current = data.ToString();
                PlayerPrefs.SetInt(LANGUAGE_KEY, (int)data);
                PlayerPrefs.Save();
                return;
            }

            // A custom table name lasts only for this run, because it is not saved to PlayerPrefs.
            current = type.Trim();
        }

        /// <summary>
        /// 获取当前语言的文本，没有时取英文，都没有返回空字符串
        /// </summary>
        /// <param name="id"></param>
        public string Get(int id)
        {
            // Example: with language CHINESE_TRADITIONAL and id 3 missing from that table, the
            // ENGLISH text for 3 is returned.
            if (TryGet(language, id, out var text) || TryGet(LanguageTypeData.ENGLISH.ToString(), id, out text))
            {
                return text;
            }

            Client.Console.WriterWarning($"[LANGUAGE NOT FOUND] {language} {id}");
            return string.Empty;
        }

        private bool TryGet(string type, int id, out string text)
        {
            if (lookup == null)
            {
                lookup = new Dictionary<string, Dictionary<int, string>>(StringComparer.OrdinalIgnoreCase);
                foreach (var table in languages ?? new List<LanguageTable>())
                {
                    if (table == null || table.type.IsNullOrEmpty())
                    {
                        continue;
                    }

                    // Several tables with the same type merge into one map, and a repeated id
                    // keeps the last text read.
                    if (!lookup.TryGetValue(table.type, out var texts))
                    {
                        lookup.Add(table.type, texts = new Dictionary<int, string>());
                    }

                    foreach (var item in table.texts ?? new List<LanguageText>())
                    {
                        texts[item.id] = item.text;
                    }
                }
            }

            text = null;
            return lookup.TryGetValue(type, out var values) && values.TryGetValue(id, out text);
        }
    }
}
