/*
 * Picks random first names and surnames for a country code from JSON lists embedded in the "HM"
 * assembly. Country codes are first mapped onto shared language keys, and each key's lists are
 * loaded once into two static dictionaries under a lock. Any key whose resource cannot be found
 * falls back to the default lists, which the static constructor loads first. Cleanup is a separate
 * maintenance routine that rewrites name files on disk.
 */
using ELBELIA.RT.Services.NameAndSurname;
using Newtonsoft.Json;
using RT.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ELBELIA.RT.Services
{
    public static class GameNameGeneratorService
    {
        /// <summary>
        /// This is the key of the fallback lists. The static constructor loads it so that lookups
        /// on unknown keys always have something to fall back to.
        /// </summary>
        private const string DefaultResourceKey = "_English";

        /// <summary>
        /// This object guards the load-and-store step so that concurrent loaders cannot add the
        /// same key twice.
        /// </summary>
        private static readonly object _locker;

        /// <summary>
        /// Name lists are cached by resource key, and the key exists only after a resource was
        /// found.
        /// </summary>
        private static readonly Dictionary<string, string[]> _names;

        private static readonly Dictionary<string, string[]> _surnames;

        /// <summary>
        /// The default lists are loaded here, before any call reaches GenerateName or
        /// GenerateSurname.
        /// </summary>
        static GameNameGeneratorService()
        {
            _locker = new object();
            _names = new Dictionary<string, string[]>();
            _surnames = new Dictionary<string, string[]>();
            LoadNamesAndSurnames(DefaultResourceKey);
        }

        #region GenerateName, GenerateSurname

        /// <summary>
        /// The key is mapped, then loaded if it is not yet cached, then looked up. A key without a
        /// resource falls back to the default list.
        /// </summary>
        public static string GenerateName(string resourceKey = DefaultResourceKey)
        {
            resourceKey = SolveResourceKey(resourceKey);
            LoadNamesAndSurnames(resourceKey);
            // A missing resource leaves no entry in the cache, so the load is retried on every
            // call for that key.
            string[] names = _names.ContainsKey(resourceKey) ? _names[resourceKey] : _names[DefaultResourceKey];
            return names[GameRandomService.Random(0, names.Length - 1)];
        }

        public static string GenerateSurname(string resourceKey = DefaultResourceKey)
        {
            resourceKey = SolveResourceKey(resourceKey);
            LoadNamesAndSurnames(resourceKey);
            string[] surnames = _surnames.ContainsKey(resourceKey) ? _surnames[resourceKey] : _surnames[DefaultResourceKey];
            return surnames[GameRandomService.Random(0, surnames.Length - 1)];
        }

        /// <summary>
        /// For every JSON file in a fixed folder, this strips diacritics from names and surnames,
        /// except in files whose path contains SVK or CZE. It then sorts and de-duplicates the
        /// lists and writes the file back indented.
        /// </summary>
        public static void Cleanup()
        {
            string[] fileArray = System.IO.Directory.GetFiles(@"D:\Source (Private)\Workspace-Private\HM\Source\HM\HM\Resources\Language\Names", "*.json");

            foreach (string file in fileArray) {
                GamePlayerNamesAndSurnames json = JsonConvert.DeserializeObject<GamePlayerNamesAndSurnames>(File.ReadAllText(file));
                json.Names = json.Names.Select(x => !file.Contains("SVK") && !file.Contains("CZE") ? x.RemoveDiacritics(false) : x).OrderBy(x => x).Distinct().ToArray();
                json.Surnames = json.Surnames.Select(x => !file.Contains("SVK") && !file.Contains("CZE") ? x.RemoveDiacritics(false) : x).OrderBy(x => x).Distinct().ToArray();
                File.WriteAllText(file, JsonConvert.SerializeObject(json, Formatting.Indented));
            }
        }

        /// <summary>
        /// Several country codes share a language list; for example, "AUT", "GER" and "SUI" all map
        /// to "_German".
        /// </summary>
        private static string SolveResourceKey(string resourceKey)
        {
            switch (resourceKey) {
                case "AUS": return DefaultResourceKey;
                case "GBR": return DefaultResourceKey;
                case "AUT": return "_German";
                case "BLR": return "_Russian";
                case "CAN": return DefaultResourceKey;
                case "GER": return "_German";
                case "RUS": return "_Russian";
                case "SUI": return "_German";
                case "USA": return DefaultResourceKey;
            }
            // Codes without a mapping are used as they are, so they need a resource file named
            // after the code or they fall back to the default.
            return resourceKey;
        }

        #endregion GenerateName, GenerateSurname

        #region LoadResourceData, LoadNamesAndSurnames

        /// <summary>
        /// Reads HM.Resources.Language.Names.{resourceKey}.json from the loaded assembly named "HM"
        /// and returns null when no such resource exists.
        /// </summary>
        private static string LoadResourceData(string resourceKey = DefaultResourceKey)
        {
            // SingleOrDefault throws if more than one loaded assembly has this name.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(x => x.GetName().Name == "HM");
            string manifestName = $@"HM.Resources.Language.Names.{resourceKey}.json";

            using (Stream stream = assembly.GetManifestResourceStream(manifestName)) {
                if (stream == null) {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream)) {
                    string result = reader.ReadToEnd();

                    if (result != null) {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The method returns early only when both dictionaries hold the key. If it continues and
        /// the resource is found, both lists are stored together.
        /// </summary>
        private static void LoadNamesAndSurnames(string resourceKey = DefaultResourceKey)
        {
            lock (_locker) {
                if (_names.ContainsKey(resourceKey) && _surnames.ContainsKey(resourceKey)) {
                    return;
                }

                string jsonData = LoadResourceData(resourceKey);

                // No entry is stored when the resource is missing or empty, which is what sends
                // callers to the default lists.
                if (string.IsNullOrEmpty(jsonData)) {
                    return;
                }

                GamePlayerNamesAndSurnames names = JsonConvert.DeserializeObject<GamePlayerNamesAndSurnames>(jsonData);

                if (!_names.ContainsKey(resourceKey)) {
                    _names.Add(resourceKey, names.Names);
                }
                else {
                    _names[resourceKey] = names.Names;
                }

                if (!_surnames.ContainsKey(resourceKey)) {
                    _surnames.Add(resourceKey, names.Surnames);
                }
                else {
                    _surnames[resourceKey] = names.Surnames;
                }
            }
        }

        #endregion LoadResourceData, LoadNamesAndSurnames
    }
}
