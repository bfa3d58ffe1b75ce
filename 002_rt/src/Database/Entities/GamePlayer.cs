/*
 * Holds a player's identity, birth date, nation, position and quality, plus changing state such as
 * condition, form, draft, contract, loan and squad flags for both nation and club. References to
 * other entities are held as id strings and looked up through GameDatabaseService on each read.
 * Age, quality, value, injury, contract status and current club are delegated to
 * GamePlayerService, so they reflect whatever data that service sees at the moment of reading.
 */
using System;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;

namespace ELBELIA.RT.Database.Entities
{

    [Serializable]
    public class GamePlayer
    {
        #region Static

        private string _nationId;
        public string Key { get; set; }
        public string WikiKey { get; set; }
        public EGamePlayer Type { get; set; }
        public int RetiredSeasonYear { get; set; }
        public bool Generated { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        /// <summary>
        /// Plain concatenation treats a null part as empty, so Name A and Surname B give A B here
        /// and B, A below.
        /// </summary>
        public string NameAndSurname => Name + " " + Surname;
        public string SurnameAndName => Surname + ", " + Name;

        public DateTime BirthDate { get; set; }
        public int Age => GamePlayerService.GetAge(this);
        public bool IsVeryYoung => GamePlayerService.IsVeryYoung(this);
        public bool IsYoung => GamePlayerService.IsYoung(this);
        public bool IsOld => GamePlayerService.IsPlayerOld(this);
        public bool IsVeryOld => GamePlayerService.IsVeryOld(this);
        public GameNation Nation
        {
            get { return GameDatabaseService.GetNation(_nationId); }
            // The Nation and ContractClub setters read value.Id and throw on null, unlike
            // DraftClub and LoanClub, whose setters use value?.Id so that null clears the link.
            set { _nationId = value.Id; }
        }
        public EGamePlayerPosition Position { get; set; }
        public EGamePlayerPotential Potential { get; set; }
        public int Quality { get; set; }
        public int QualityUpFake { get; set; }
        public int QualityDownFake { get; set; }
        public int CurrentQuality => GamePlayerService.GetCurrentQuality(this);
        public EGamePlayerMentality Mentality { get; set; }
        public EGamePlayerFormAttribute FormAttribute { get; set; }
        public int CurrentValue => GamePlayerService.GetCurrentValue(this);

        #endregion
        #region Dynamic

        public bool IsInjured => GamePlayerService.IsInjured(this);
        public string Id { get; set; } = string.Format("{0}", Guid.NewGuid());
        /// <summary>
        /// New players start at a condition of 100, and Form starts at 0.
        /// </summary>
        public double Condition { get; set; } = 100;
        public double Form { get; set; }
        public bool IsRetiring { get; set; }

        /// <summary>
        /// The Nation-prefixed flags form a set parallel to the Club-prefixed ones below; the two
        /// sets are stored independently.
        /// </summary>
        public bool NationIsFree { get; set; }
        public bool NationIsNominated { get; set; }
        public bool NationIsInMatchSquad { get; set; }
        public int NationFormationIndex { get; set; }
        public bool NationIsAvailableForPP { get; set; }
        public bool NationIsAvailableForPK { get; set; }
        public bool NationIsAvailableForSO { get; set; }

        public double DraftScore => GamePlayerService.GetDraftScore(this);
        public int DraftSeasonYear { get; set; }
        public int DraftRound { get; set; }
        public int DraftPosition { get; set; }
        private string _draftClubId;
        public GameClub DraftClub
        {
            get { return GameDatabaseService.GetClub(_draftClubId); }
            // Accepts null, which leaves the player with no draft club id.
            set { _draftClubId = value?.Id; }
        }
        public bool IsDraftExpired => GamePlayerService.IsDraftExpired(this);
        /// <summary>
        /// Worked out by GamePlayerService rather than read from the draft club id directly.
        /// </summary>
        public GameClub RightsOwnerClub => GamePlayerService.GetRightsOwnerClub(this);

        private string _contractClubId;
        public bool RookieContractSigned { get; set; }
        public GameClub ContractClub
        {
            get { return GameDatabaseService.GetClub(_contractClubId); }
            set { _contractClubId = value.Id; }
        }
        public int ContractYears { get; set; }
        public int ContractWage { get; set; }
        public bool IsContractExpiring => GamePlayerService.IsContractExpiring(this);
        public bool IsContractExpired => GamePlayerService.IsContractExpired(this);
        private string _loanClubId;
        public GameClub LoanClub
        {
            get { return GameDatabaseService.GetClub(_loanClubId); }
            set { _loanClubId = value?.Id; }
        }
        public EGameLoan LoanType { get; set; }
        public int LoanWage { get; set; }

        /// <summary>
        /// Chosen by GamePlayerService; this class does not pick between the contract and loan club
        /// itself.
        /// </summary>
        public GameClub CurrentClub => GamePlayerService.GetCurrentClub(this);

        public bool ClubIsInMatchSquad { get; set; }
        public int ClubFormationIndex { get; set; }
        public bool ClubIsAvailableForPP { get; set; }
        public bool ClubIsAvailableForPK { get; set; }
        public bool ClubIsAvailableForSO { get; set; }

        /// <summary>
        /// The Temp counters are plain settable integers with no reset logic in this class.
        /// </summary>
        public int TempGamePlayed { get; set; }
        public int TempGoals { get; set; }
        public int TempAssists { get; set; }
        public int TempShootsAgain { get; set; }
        public int TempGoalsAgain { get; set; }

        /// <summary>
        /// Nullable, so null means no lockdown date is set.
        /// </summary>
        public DateTime? UserLockdown { get; set; }

        #endregion


        public override string ToString()
        {
            // Uses the surname-first form.
            return SurnameAndName;
        }

    }

}
