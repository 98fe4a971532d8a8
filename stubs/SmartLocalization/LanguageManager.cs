// Stand-in for SmartLocalization's LanguageManager: texts from Application.dataPath/Resources/Language.<code>.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;

        Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Created on first use, with English loaded.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.Load("en");
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Raised after ChangeLanguage has loaded the new texts.
        /// </summary>
        public event Action<LanguageManager> OnChangeLanguage;

        /// <summary>
        /// The text for key in the current language, or null when the language file lacks the key.
        /// </summary>
        public string GetTextValue(string key)
        {
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : null;
        }

        public bool HasKey(string key)
        {
            return key != null && texts.ContainsKey(key);
        }

        public void ChangeLanguage(string languageCode)
        {
            Load(languageCode);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        /// <summary>
        /// Reads one "key=text" entry a line: the first '=' splits, "\n" in the text is a line break
        /// and lines starting with '#' are comments.
        /// </summary>
        void Load(string languageCode)
        {
            string path = Path.Combine(Application.dataPath, "Resources", "Language." + languageCode + ".txt");
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (line.StartsWith("#") || split < 0)
                {
                    continue;
                }
                loaded[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
            }
            texts = loaded;
        }
    }
}
