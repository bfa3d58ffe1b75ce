/*
 * Extends the static GameDatabaseService with queries and changes on in-memory dictionaries of
 * club matches, sponsors and draft picks keyed by entity Id. Inserts use TryAdd, so an entity
 * whose Id is already present is skipped without error. Deletes throw "Cache Problem" when an Id
 * is missing. List methods filter dictionary values with LINQ and return new lists, so callers can
 * change a returned list without touching the dictionaries.
 */
namespace ELBELIA.RT.Database;

public static partial class GameDatabaseService
{
    #region Methods
    /////////////////////////////////////////////////////////
    // ClubMatch

    // LIST

    public static GameClubMatch GetUserClubNextMatch()
    {
        // Picks the earliest unplayed match dated on or after Constants.CurrentDate in which the
        // user's club is home or away, and returns null when none qualifies.
        return ClubMatchDictionary.Values.Where(x => !x.WasPlayed).Where(x => x.Date >= Constants!.CurrentDate).Where(x => x.HomeClub.IsUserClub || x.AwayClub.IsUserClub).OrderBy(x => x.Date).FirstOrDefault()!;
    }

    // DELETE_LIST

    public static void DeleteClubMatchList(List<GameClubMatch> clubMatchList)
    {
        // Removes matches in list order and throws on the first Id not found; matches removed
        // before that stay removed.
        foreach (var clubMatch in clubMatchList)
        {
            if (!ClubMatchDictionary.TryRemove(clubMatch.Id!, out _))
            {
                throw new("Cache Problem");
            }
        }
    }

    /////////////////////////////////////////////////////////
    // Sponsor

    // INSERT_LIST

    public static void InsertSponsorList(List<GameSponsor> sponsorList)
    {
        foreach (var sponsor in sponsorList)
        {
            // A sponsor whose Id is already present is skipped, and the stored one is kept.
            SponsorDictionary.TryAdd(sponsor.Id!, sponsor);
        }
    }

    // SELECT

    public static GameSponsor GetSponsor(string id)
    {
        // Uses the indexer rather than a lookup that falls back to a default.
        return SponsorDictionary[id];
    }

    // LIST

    public static List<GameSponsor> GetSponsorList()
    {
        return SponsorDictionary.Values.ToList();
    }

    public static List<GameSponsor> GetSponsorListForUserClub()
    {
        // Returns global sponsors plus those whose nation Id matches the user club's nation.
        return SponsorDictionary.Values.Where(x => x.IsGlobal || x.Nation.Id == User!.Club.Nation.Id).ToList();
    }

    public static List<GameSponsor> GetSponsorListForUserClub(int tier)
    {
        // Only the flag for the requested tier is checked, and every other Where passes all
        // sponsors. For example, tier 3 keeps only sponsors with Tier3 set, while a tier outside 1
        // to 7 applies no tier filter at all.
        return SponsorDictionary.Values.Where(x => x.IsGlobal || x.Nation.Id == User!.Club.Nation.Id).Where(x => tier == 7 ? x.Tier7 : true).Where(x => tier == 6 ? x.Tier6 : true).Where(x => tier == 5 ? x.Tier5 : true).Where(x => tier == 4 ? x.Tier4 : true).Where(x => tier == 3 ? x.Tier3 : true).Where(x => tier == 2 ? x.Tier2 : true).Where(x => tier == 1 ? x.Tier1 : true).ToList();
    }

    /////////////////////////////////////////////////////////
    // DraftPick

    // INSERT_LIST

    public static void InsertDraftPickList(List<GameDraftPick> draftPickList)
    {
        foreach (var draftPick in draftPickList)
        {
            DraftPickDictionary.TryAdd(draftPick.Id!, draftPick);
        }
    }

    // LIST
    public static List<GameDraftPick> GetDraftPickList()
    {
        return DraftPickDictionary.Values.ToList();
    }
    public static List<GameDraftPick> GetDraftPickList(GameClub club)
    {
        // Sorted by season, then round, then position.
        return DraftPickDictionary.Values.Where(x => x.CurrentClub.Id == club.Id).OrderBy(x => x.SeasonYear).ThenBy(x => x.Round).ThenBy(x => x.Position).ToList();
    }
    public static List<GameDraftPick> GetDraftPickList(int seasonYear)
    {
        // Sorted by round, then position, within the season.
        return DraftPickDictionary.Values.Where(x => x.SeasonYear == seasonYear).OrderBy(x => x.Round).ThenBy(x => x.Position).ToList();
    }
    public static List<GameDraftPick> GetDraftPickList(int seasonYear, GameClub club)
    {
        return DraftPickDictionary.Values.Where(x => x.SeasonYear == seasonYear).Where(x => x.CurrentClub.Id == club.Id).OrderBy(x => x.Round).ThenBy(x => x.Position).ToList();
    }
    public static List<GameDraftPick> GetDraftPickList(int seasonYear, int round)
    {
        return DraftPickDictionary.Values.Where(x => x.SeasonYear == seasonYear).Where(x => x.Round == round).OrderBy(x => x.Round).ThenBy(x => x.Position).ToList();
    }

    public static void DeleteDraftPick(GameDraftPick draftPick)
    {
        // Throws when the Id is absent, so deleting the same pick twice fails on the second call.
        if (!DraftPickDictionary.TryRemove(draftPick.Id!, out _))
        {
            throw new("Cache Problem");
        }
    }

    // DELETE_LIST

    public static void DeleteDraftPickList(List<GameDraftPick> draftPickList)
    {
        foreach (var draftPick in draftPickList)
        {
            // Each removal goes through DeleteDraftPick, so the loop stops at the first missing
            // pick and earlier removals remain.
            DeleteDraftPick(draftPick);
        }
    }
    #endregion
}
