/*
 * Holds a process-wide table of localized strings keyed by name and looks them up for a chosen or
 * the configured game language. LoadLanguages must run before lookups return real text: it reads a
 * JSON array embedded in the calling assembly and merges each item into Items, replacing any entry
 * with the same name. Get falls back to a marked placeholder when the key or language is not
 * found, so missing text shows up on screen instead of throwing.
 */
using ELBELIA.RT.Services.Language;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ELBELIA.RT.Services
{
    public static class GameLanguageService
    {
        #region Properties

        public static Dictionary<string, GameLanguageItem> Items { get; set; } = new Dictionary<string, GameLanguageItem>();

        #endregion

        #region Public Methods

        public static int Count(string key)
        {
            // Counts keys that contain the fragment as a case-sensitive substring, so "menu"
            // matches both "menu" and "mainmenu"; a null fragment throws from string.Contains.
            return Items.Keys.Count(x => x.Contains(key));

        }

        public static string Get(string key, EGameLanguage language)
        {
            // The key is lowercased before lookup while LoadLanguages stores Name unchanged, so
            // only entries whose stored Name is lowercase can be found here.
            string search = (key ?? "").ToLower();
            if (!string.IsNullOrEmpty(search) && Items.ContainsKey(search))
            {
                switch (language)
                {
                    case EGameLanguage.SVK: // Slovakia
                        return Items[search].SVK;
                    case EGameLanguage.CZE: // Czechia
                        return Items[search].CZE;
                    case EGameLanguage.USA: // United States
                        return Items[search].USA;
                }
            }

            // Reached for an empty key, an unknown key or a language without a case above; the key
            // as passed, not the lowercased one, is appended.
            return "(unk)" + key;
        }

        public static string Get(string key)
        {
            return Get(key, GameSettingsService.Language);
        }

        public static void LoadLanguages()
        {
            // Resolves to the assembly of the method that calls LoadLanguages, so the resource
            // must be embedded there.
            Assembly assembly = Assembly.GetCallingAssembly();
            string resuourceName = "HM.Resources.Language.Language.json";

            try
            {
                using (Stream stream = assembly.GetManifestResourceStream(resuourceName))
                {
                    // A missing resource leaves Items unchanged without raising an error.
                    if (stream == null) return;
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        GameLanguageItem[] items = JsonConvert.DeserializeObject<GameLanguageItem[]>(reader.ReadToEnd());
                        foreach (var item in items)
                        {
                            if (item != null && item.Name != null)
                            {
                                try
                                {
                                    if (Items.ContainsKey(item.Name))
                                    {
                                        Items[item.Name] = item;
                                    }
                                    else
                                    {
                                        Items.Add(item.Name, item);
                                    }
                                }
                                catch (Exception setException)
                                {
                                    throw setException;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception readingException)
            {
                throw readingException;
            }
        }

        #endregion
    }
}
