/*
 * Holds the image bytes for continents, nations, leagues, clubs and sponsors in five dictionaries
 * keyed by each entity's Key, and saves or restores them as one NetSerializer file. The five
 * dictionaries are written and read back in a fixed sequence on the same stream, so SaveToFile and
 * LoadFromFile must keep the same order. Lookups return null when a key is null or has no entry.
 */
using ELBELIA.RT.Database.Entities;
using NetSerializer;
using System.Collections.Generic;
using System.IO;

namespace ELBELIA.RT.Graphics
{
    public static class GameGraphicsService
    {
        private const string DEFAULT_FILE_PATH = "Data.graphics";

        public static Dictionary<string, byte[]> ContinentDictionary { get; set; }
        public static Dictionary<string, byte[]> NationDictionary { get; set; }
        public static Dictionary<string, byte[]> LeagueDictionary { get; set; }
        public static Dictionary<string, byte[]> ClubDictionary { get; set; }
        public static Dictionary<string, byte[]> SponsorDictionary { get; set; }

        /// <summary>
        /// Starting with empty dictionaries lets lookups work, returning null, before any file is
        /// loaded.
        /// </summary>
        static GameGraphicsService()
        {
            ClearDatabase();
        }

        public static void ClearDatabase()
        {
            ContinentDictionary = new Dictionary<string, byte[]>();
            NationDictionary = new Dictionary<string, byte[]>();
            LeagueDictionary = new Dictionary<string, byte[]>();
            ClubDictionary = new Dictionary<string, byte[]>();
            SponsorDictionary = new Dictionary<string, byte[]>();
        }

        private static Serializer GetSerializer()
            => new Serializer(new List<System.Type>() { typeof(Dictionary<string, byte[]>) });

        public static void LoadFromFile(string fileName)
        {
            // A missing file is silently ignored, and the current dictionaries stay as they are.
            if (System.IO.File.Exists(fileName) == false) return;
            using (Stream stream = System.IO.File.Open(fileName, FileMode.Open))
            {
                var serializer = GetSerializer();
                // Each Deserialize call reads the next object from the stream, so the order here
                // matches SaveToFile.
                ContinentDictionary = (Dictionary<string, byte[]>)serializer.Deserialize(stream);
                NationDictionary = (Dictionary<string, byte[]>)serializer.Deserialize(stream);
                LeagueDictionary = (Dictionary<string, byte[]>)serializer.Deserialize(stream);
                ClubDictionary = (Dictionary<string, byte[]>)serializer.Deserialize(stream);
                SponsorDictionary = (Dictionary<string, byte[]>)serializer.Deserialize(stream);
            }
        }

        public static void SaveToFile(string fileName)
        {
            // Any existing file is deleted first, and FileMode.Create then starts from an empty
            // file.
            if (System.IO.File.Exists(fileName))
                System.IO.File.Delete(fileName);

            using (Stream stream = System.IO.File.Open(fileName, FileMode.Create))
            {
                var serializer = GetSerializer();
                serializer.Serialize(stream, ContinentDictionary);
                serializer.Serialize(stream, NationDictionary);
                serializer.Serialize(stream, LeagueDictionary);
                serializer.Serialize(stream, ClubDictionary);
                serializer.Serialize(stream, SponsorDictionary);
            }
        }

        public static void Reset()
        {
            // Reads the default file name relative to the working directory. If that file is
            // absent, nothing changes.
            LoadFromFile(DEFAULT_FILE_PATH);
        }

        public static byte[] LoadContinentImage(GameContinent continent)
        {
            if (continent.Key == null || ContinentDictionary.ContainsKey(continent.Key) == false) return null;
            return ContinentDictionary[continent.Key];
        }

        public static byte[] LoadNationImage(GameNation nation)
        {
            if (nation.Key == null || NationDictionary.ContainsKey(nation.Key) == false) return null;
            return NationDictionary[nation.Key];
        }

        public static byte[] LoadLeagueImage(GameLeague league)
        {
            if (league.Key == null || LeagueDictionary.ContainsKey(league.Key) == false) return null;
            return LeagueDictionary[league.Key];
        }
        public static byte[] LoadClubImage(GameClub club)
        {
            if (club.Key == null || ClubDictionary.ContainsKey(club.Key) == false) return null;
            return ClubDictionary[club.Key];
        }

        public static byte[] LoadSponsorImage(GameSponsor sponsor)
        {
            if (sponsor.Key == null || SponsorDictionary.ContainsKey(sponsor.Key) == false) return null;
            return SponsorDictionary[sponsor.Key];
        }
    }
}
