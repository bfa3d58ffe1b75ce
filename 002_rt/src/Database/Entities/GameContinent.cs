/*
 * Holds a continent's key, an image loaded through GameGraphicsService on each read, localized
 * names and a generated Id.
 */
using System;
using ELBELIA.RT.Graphics;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GameContinent
    {
        #region Static

        public string Key { get; set; }
        public byte[] Image => GameGraphicsService.LoadContinentImage(this);

        public string NameSVK { get; set; }
        public string NameCZE { get; set; }
        public string NameUSA { get; set; }
        public string CurrentName
        {
            get
            {
                // SVK and CZE return the stored name as is, which may be null, whereas a missing
                // USA name becomes an empty string; any other language gives Unknown.
                switch (GameSettingsService.Language)
                {
                    case Language.EGameLanguage.SVK: return NameSVK;
                    case Language.EGameLanguage.CZE: return NameCZE;
                    case Language.EGameLanguage.USA: return NameUSA ?? "";
                    default: return "Unknown";
                }
            }
        }

        #endregion
        #region Dynamic

        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());

        #endregion

    }

}
