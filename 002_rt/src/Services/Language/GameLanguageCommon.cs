/*
 * Lists the game's selectable languages, with Testing pinned to value 99.
 */
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Services.Settings;
using Newtonsoft.Json.Linq;
using MoreLinq;
namespace ELBELIA.RT.Services.Language
{
    public enum EGameLanguage
    {
        NotSet,
        SVK,
        CZE,
        USA,
        Testing = 99
    }
}
