/*
 * Pairs game values with display text and holds the shared data shapes and enums of the game
 * database. The wrapper classes keep their raw values and compute Text on every read, mostly by
 * building a key from an enum name or a fixed string and passing it to GameLanguageService.Get,
 * with placeholders such as "-" or an empty string for unset values. GameUserSponsorOffer stores
 * only a sponsor id and resolves the sponsor and its expiry through GameDatabaseService on access.
 * GameTactics keeps a tactic and a time for four formations and offers index-based access and time
 * comparisons that depend on EGameFormationTime's declared order. Several of the enums that follow
 * are read here by name or by numeric value.
 */
using System;
using System.Collections.Generic;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using ELBELIA.RT.Services.Sound;
namespace ELBELIA.RT.Database.Common
{
    [Serializable]
    public class GamePlayerOrderingPropertyOptionWithText
    {
        public EGamePlayerOrderingPropertyOption OrderingOption { get; set; }
        /// <summary>
        /// DraftPosition maps to the fixed key "draft_position", and every other option uses its
        /// enum name as the key, e.g. Wage looks up "Wage", so renaming a member changes which
        /// translation is found.
        /// </summary>
        public string Text => GameLanguageService.Get(OrderingOption == EGamePlayerOrderingPropertyOption.DraftPosition ? "draft_position" : string.Format("{0}", OrderingOption));
        public GamePlayerOrderingPropertyOptionWithText(EGamePlayerOrderingPropertyOption orderingOption)
        {
            OrderingOption = orderingOption;
        }
    }
    [Serializable]
    public class GamePlayerPositionWithText
    {
        public EGamePlayerPosition? Position { get; set; }
        public string Text
        {
            get
            {
                // A null position yields an empty string without any lookup; otherwise the key is
                // "position-" plus the enum name, e.g. RW gives "position-RW".
                if (Position.HasValue)
                {
                    return GameLanguageService.Get(string.Format("position-{0}", Position));
                }
                return "";
            }
        }
        public GamePlayerPositionWithText(EGamePlayerPosition? position = null)
        {
            Position = position;
        }
    }
    [Serializable]
    public class GamePlayerIsAvailableForWithText
    {
        public bool IsAvailable { get; set; }
        public string Label { get; set; }
        public string Text
        {
            get
            {
                // An unavailable player always shows "-"; an available one shows the label if one
                // was given and the localized "yes" otherwise, so an empty or null label falls
                // back to the translation.
                if (IsAvailable)
                {
                    if (string.IsNullOrEmpty(Label))
                    {
                        return GameLanguageService.Get("yes");
                    }
                    return Label;
                }
                return "-";
            }
        }
        public GamePlayerIsAvailableForWithText(bool isAvailable, string label = "")
        {
            IsAvailable = isAvailable;
            Label = label;
        }
    }
    [Serializable]
    public class GamePlayerFormationIndexWithText
    {
        public EGamePlayerPosition Position { get; set; }
        public int Index { get; set; }
        public string Text
        {
            get
            {
                // Index 0 means no formation and shows "-". Goalies (G is the zero position) show
                // the bare number, e.g. 2 gives "2", while any skater position gets an F prefix,
                // e.g. D with 3 gives "F3".
                if (Index != 0)
                {
                    if (Position != 0)
                    {
                        return string.Format("F{0}", Index);
                    }
                    return string.Format("{0}", Index);
                }
                return "-";
            }
        }
        public GamePlayerFormationIndexWithText(EGamePlayerPosition position, int index)
        {
            Position = position;
            Index = index;
        }
    }
    [Serializable]
    public class GamePhaseWithText
    {
        public EGamePhase Phase { get; set; }
        public string Text
        {
            get
            {
                // Only Regular is zero, so any nonzero phase, including a value outside the enum,
                // reads as playoff.
                if (Phase != 0)
                {
                    return GameLanguageService.Get("playoff");
                }
                return GameLanguageService.Get("regular_stage");
            }
        }
        public GamePhaseWithText(EGamePhase phase)
        {
            Phase = phase;
        }
    }
    public class GameContractYearWithText
    {
        public int Year { get; set; }
        public string Text
        {
            get
            {
                // Negative years give an empty string, zero gives the localized short free-player
                // text, and a positive count gets an "s" suffix, e.g. 3 gives "3s".
                if (Year >= 0)
                {
                    if (Year <= 0)
                    {
                        return GameLanguageService.Get("free_player-short");
                    }
                    return string.Format("{0}s", Year);
                }
                return "";
            }
        }
        public GameContractYearWithText(int year)
        {
            Year = year;
        }
    }
    [Serializable]
    public class GameSeasonWithText
    {
        public int Year { get; set; }
        /// <summary>
        /// The second part is Year - 2000 + 1 with no zero padding, e.g. 2023 gives 2023 - 2000 + 1
        /// = 24 and "2023/24", while 2005 gives "2005/6".
        /// </summary>
        public string Text => string.Format("{0}/{1}", Year, Year - 2000 + 1);
        public GameSeasonWithText(int year)
        {
            Year = year;
        }
    }
    /// <summary>
    /// A facility in a numbered slot with its type and level.
    /// </summary>
    [Serializable]
    public class GameFacility
    {
        public int Slot { get; set; }
        public EGameFacility Type { get; set; }
        public int Level { get; set; }
    }
    /// <summary>
    /// Same slot, type and level shape as GameFacility, plus a date.
    /// </summary>
    [Serializable]
    public class GameFacilityUpgrade
    {
        public int Slot { get; set; }
        public EGameFacility Type { get; set; }
        public int Level { get; set; }
        public DateTime Date { get; set; }
    }
    [Serializable]
    public class GameUserSponsorOffer
    {
        /// <summary>
        /// Each newly constructed offer gets a fresh GUID rendered as a string for its id.
        /// </summary>
        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        public int Slot { get; set; }
        public int Tier { get; set; }
        /// <summary>
        /// Only the sponsor id is held; the getter resolves the sponsor through GameDatabaseService
        /// on every read, and assigning null throws because the setter reads value.Id.
        /// </summary>
        private string _sponsorId;
        public GameSponsor Sponsor
        {
            get
            {
                return GameDatabaseService.GetSponsor(_sponsorId);
            }
            set
            {
                _sponsorId = value.Id;
            }
        }
        public int Money { get; set; }
        public int Months { get; set; }
        /// <summary>
        /// Computed on each read, e.g. Money 5000 and Months 12 give 60000.
        /// </summary>
        public int TotalMoney => Money * Months;
        public DateTime ExpirationDate { get; set; }
        public bool IsOfferNew { get; set; }
        /// <summary>
        /// Expiry is strict: an offer whose ExpirationDate equals the current game date is still
        /// open, and it expires only once CurrentDate passes it.
        /// </summary>
        public bool IsOfferExpired => GameDatabaseService.Constants.CurrentDate > ExpirationDate;
    }
    [Serializable]
    public class GameMatchResult
    {
        public int Attendance { get; set; }
        public int HomeScore { get; set; }
        public int AwayScore { get; set; }
        public bool Overtime { get; set; }
        public bool Shootout { get; set; }
        public int HomeShootoutGoals { get; set; }
        public int AwayShootoutGoals { get; set; }
        public override string ToString()
        {
            // Shootout is checked first, so a result flagged with both Overtime and Shootout
            // prints "(SO)"; shootout goals are not shown, only HomeScore and AwayScore, e.g. "3 -
            // 2 (SO)".
            if (!Shootout)
            {
                if (!Overtime)
                {
                    return string.Format("{0} - {1}", HomeScore, AwayScore);
                }
                return string.Format("{0} - {1} (OT)", HomeScore, AwayScore);
            }
            return string.Format("{0} - {1} (SO)", HomeScore, AwayScore);
        }
    }
    /// <summary>
    /// Holds a tactic and a time setting for each of four formations, reachable directly through
    /// the F1 to F4 properties or by index 1 to 4 through the get and set helpers.
    /// </summary>
    [Serializable]
    public class GameTactics
    {
        public EGameFormationTactics TacticsF1 { get; set; }
        public EGameFormationTactics TacticsF2 { get; set; }
        public EGameFormationTactics TacticsF3 { get; set; }
        public EGameFormationTactics TacticsF4 { get; set; }
        public EGameFormationTime TimeF1 { get; set; }
        public EGameFormationTime TimeF2 { get; set; }
        public EGameFormationTime TimeF3 { get; set; }
        public EGameFormationTime TimeF4 { get; set; }
        public EGameFormationTime GetMininumTime()
        {
            // Starts at the highest time so any lower formation time replaces it; comparisons
            // follow the enum's declared order, e.g. Above, Below, Average, Maximum gives Below.
            EGameFormationTime result = EGameFormationTime.Maximum;
            if (TimeF1 < result)
            {
                result = TimeF1;
            }
            if (TimeF2 < result)
            {
                result = TimeF2;
            }
            if (TimeF3 < result)
            {
                result = TimeF3;
            }
            if (TimeF4 < result)
            {
                result = TimeF4;
            }
            return result;
        }
        public EGameFormationTime GetMaximumTime()
        {
            // Mirror of the minimum search starting at Minimum; the same example gives Maximum.
            EGameFormationTime result = EGameFormationTime.Minimum;
            if (TimeF1 > result)
            {
                result = TimeF1;
            }
            if (TimeF2 > result)
            {
                result = TimeF2;
            }
            if (TimeF3 > result)
            {
                result = TimeF3;
            }
            if (TimeF4 > result)
            {
                result = TimeF4;
            }
            return result;
        }
        /// <summary>
        /// Returns the 1-based indices of formations whose time is at least the given level, in
        /// order, e.g. Above, Below, Average, Maximum checked against Average give [1, 3, 4]; an
        /// empty list means no formation reaches it.
        /// </summary>
        public List<int> IsInTime(EGameFormationTime time)
        {
            List<int> list = new List<int>();
            if (TimeF1 >= time)
            {
                list.Add(1);
            }
            if (TimeF2 >= time)
            {
                list.Add(2);
            }
            if (TimeF3 >= time)
            {
                list.Add(3);
            }
            if (TimeF4 >= time)
            {
                list.Add(4);
            }
            return list;
        }
        /// <summary>
        /// Indices are 1-based like the values IsInTime returns; anything other than 1 to 4,
        /// including 0, throws NotSupportedException.
        /// </summary>
        public EGameFormationTime GetTimeForIndex(int index)
        {
            switch (index)
            {
                case 1:
                    return TimeF1;
                case 2:
                    return TimeF2;
                case 3:
                    return TimeF3;
                case 4:
                    return TimeF4;
                default:
                    throw new NotSupportedException(string.Format("Value [{0}] is not supported!", index));
            }
        }
        /// <summary>
        /// Same 1-to-4 mapping as GetTimeForIndex; an invalid index throws before any property
        /// changes.
        /// </summary>
        public void SetTimeForIndex(int index, EGameFormationTime time)
        {
            switch (index)
            {
                case 1:
                    TimeF1 = time;
                    break;
                case 2:
                    TimeF2 = time;
                    break;
                case 3:
                    TimeF3 = time;
                    break;
                case 4:
                    TimeF4 = time;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Value [{0}] is not supported!", index));
            }
        }
        /// <summary>
        /// Same 1-to-4 mapping and exception as the time accessors, for tactics.
        /// </summary>
        public EGameFormationTactics GetTacticsForIndex(int index)
        {
            switch (index)
            {
                case 1:
                    return TacticsF1;
                case 2:
                    return TacticsF2;
                case 3:
                    return TacticsF3;
                case 4:
                    return TacticsF4;
                default:
                    throw new NotSupportedException(string.Format("Value [{0}] is not supported!", index));
            }
        }
        /// <summary>
        /// An invalid index throws and leaves all tactics unchanged.
        /// </summary>
        public void SetTacticsForIndex(int index, EGameFormationTactics tactics)
        {
            switch (index)
            {
                case 1:
                    TacticsF1 = tactics;
                    break;
                case 2:
                    TacticsF2 = tactics;
                    break;
                case 3:
                    TacticsF3 = tactics;
                    break;
                case 4:
                    TacticsF4 = tactics;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Value [{0}] is not supported!", index));
            }
        }
        public override string ToString()
        {
            // Renders each formation as its tactic followed by its time in parentheses, e.g.
            // "Normal (Average) | Defensive (Below) | ...".
            return string.Format("{0} ({1}) | {2} ({3}) | {4} ({5}) | {6} ({7})", TacticsF1, TimeF1, TacticsF2, TimeF2, TacticsF3, TimeF3, TacticsF4, TimeF4);
        }
    }
    public enum EGameClubAffiliation
    {
        NotSet,
        Farm
    }
    public enum EGameClubConference
    {
        NotSet,
        A,
        B,
        All
    }
    public enum EGameClubDivision
    {
        NotSet,
        A1,
        A2,
        B1,
        B2,
        All
    }
    public enum EGameClubMatch
    {
        Friendly,
        MainStage,
        Playoff,
        Playout
    }
    public enum EGameClubTournament
    {
        NotSet,
        ChampionsLeague,
        ExtraMatches
    }
    public enum EGameClubTournamentView
    {
        View_1,
        View_2
    }
    public enum EGameFacility
    {
        None,
        Scouting,
        Academy,
        Fitness,
        Medical,
        Marketing,
        Commercial
    }
    public enum EGameFinancesDiary
    {
        Wages,
        Tickets,
        Sponsors,
        Upgrades,
        TransfersPlus,
        TransfersMinus,
        Prize,
        FromLastSeason
    }
    public enum EGameFormationTactics
    {
        Defensive,
        Counter,
        Normal,
        Offensive,
        Overflow,
        Basic
    }
    /// <summary>
    /// Member order matters: GameTactics compares these values with &lt;, &gt; and &gt;=, so
    /// inserting a member changes every minimum, maximum and IsInTime result.
    /// </summary>
    public enum EGameFormationTime
    {
        Minimum,
        Below,
        Average,
        Above,
        Maximum
    }
    public enum EGameLeague
    {
        Standart,
        Conferences,
        Divisions
    }
    public enum EGameLeaguePlayoff
    {
        T8_W2,
        T8_W3,
        T8_W4,
        T16_W2,
        T16_W3,
        T16_W4
    }
    public enum EGameLeagueRelegation
    {
        NotSet,
        D11,
        D22,
        P11_W2,
        P11_W3,
        P11_W4,
        P22_T
    }
    public enum EGameLeagueSchedule
    {
        NHL,
        KHL,
        S1,
        S1P,
        S2,
        S2P,
        S3,
        S3P,
        World
    }
    public enum EGameLoan
    {
        NotSet,
        Loan,
        Farm
    }
    public enum EGameNation
    {
        Background,
        Standart,
        Gic
    }
    public enum EGameNationMatch
    {
        NotSet,
        MainStage,
        Playoff
    }
    public enum EGameNationTournament
    {
        NotSet,
        WorldChampionship_Group_AB,
        WorldChampionship_Division_1A,
        WorldChampionship_Division_1B
    }
    /// <summary>
    /// Regular must stay the zero value because GamePhaseWithText treats every nonzero phase as
    /// playoff.
    /// </summary>
    public enum EGamePhase
    {
        Regular,
        Playoff
    }
    public enum EGamePlayer
    {
        Active,
        Retired,
        /// <summary>
        /// PassiveUserClub is pinned to 3, so value 2 is unused and the next two members take 4 and
        /// 5.
        /// </summary>
        PassiveUserClub = 3,
        PassiveNation,
        PassiveDraft
    }
    /// <summary>
    /// Values are bit flags that may combine; None is 0, and both streaks together give 3.
    /// </summary>
    [Flags]
    public enum EGamePlayerFormAttribute
    {
        None = 0,
        ColdStreak = 1,
        HotStreak = 2
    }
    public enum EGamePlayerMentality
    {
        Universal,
        Defensive,
        Offensive
    }
    /// <summary>
    /// Member names other than DraftPosition double as language keys in
    /// GamePlayerOrderingPropertyOptionWithText.
    /// </summary>
    public enum EGamePlayerOrderingPropertyOption
    {
        Quality,
        Wage,
        Value,
        DraftPosition
    }
    public enum EGamePlayerOrderingWayOption
    {
        ASC,
        DESC
    }
    /// <summary>
    /// G has value 0, which GamePlayerFormationIndexWithText relies on to show goalies without the
    /// F prefix.
    /// </summary>
    public enum EGamePlayerPosition
    {
        G,
        D,
        LW,
        C,
        RW
    }
    public enum EGamePlayerPotential
    {
        NotSet,
        A,
        AB,
        B,
        BC,
        C,
        CD,
        D,
        DE,
        E,
        EF,
        F
    }
    public enum EGamePlayerTransferHistory
    {
        SignContract,
        ExtendContract,
        TerminateContract,
        Exchange,
        BuySell,
        SendToLoan,
        RecallFromLoan,
        SendToFarm,
        RecallFromFarm
    }
    public enum EGameTicketsPrice
    {
        VeryLow,
        Low,
        Normal,
        High,
        VeryHigh
    }
    public enum EGameTournamentGroup
    {
        NotSet,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H
    }
    public enum EGameTournamentPool
    {
        NotSet,
        A,
        B,
        C,
        D
    }
    public enum EGameUserMessageType
    {
        NotSet,
        SponsorOffer,
        PlayerInjured,
        PlayerSigned,
        PlayerExchanged,
        PlayerLoaned,
        PlayerFired,
        PlayerRetired,
        WorldChampionshipWinner,
        FirstDraftPick
    }
}
