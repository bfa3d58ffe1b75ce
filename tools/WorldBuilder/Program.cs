// WorldBuilder: writes the fictional world a new game starts from, through the engine's own entities and inserts.
//   001_ELBELIA/Data.game                      the GameDatabaseFile (GameDatabaseService.SaveDatabaseToFile)
//   001_ELBELIA/Resources/Schedule/NHL.csv     the NHL main stage for the NHL clubs' divisions (GameLeagueService)
// Run from the repository root:  dotnet run --project tools/WorldBuilder
// The random seed is fixed, so every run builds the same world (ids included).
//
// The world: 28 nations in the World Championship (AB group A/B 8+8, Division 1A 6, Division 1B 6), eight leagues
// (NHL 16 clubs in four divisions; AHL 16 clubs, one the farm club of each NHL club (GameClubPair, Affiliation Farm);
// Czech 14, Swedish 12, Finnish 12 and Slovak 12 clubs, whose top eight start in the Champions League, one league per
// pool; a Czech and a Slovak 1st league of 8 clubs below their extraligas (GameLeaguePair: a playout series P11_W4
// and a playout table P22_T)), 28 players a club (G3 D10 LW5 C5 RW5), global and national sponsors.
// Start date 1 July 2025; matches, statistics, draft picks, messages, offers and finances start empty.
using ELBELIA.RT.Database;
using ELBELIA.RT.Database.Common;
using ELBELIA.RT.Database.Entities;
using ELBELIA.RT.Services;
using RT.Shared;

var rng = new Random(20250701);
string NewId() { var bytes = new byte[16]; rng.NextBytes(bytes); return new Guid(bytes).ToString(); }
T Pick<T>(IReadOnlyList<T> list) => list[rng.Next(list.Count)];
string KeyOf(string name) => string.Concat(name.ToLowerInvariant().Normalize(System.Text.NormalizationForm.FormD)
    .Where(c => char.IsAsciiLetterOrDigit(c) || c == ' ')).Trim().Replace(' ', '-');

var root = Directory.GetCurrentDirectory();
while (!File.Exists(Path.Combine(root, "HM.sln"))) root = Path.GetDirectoryName(root) ?? throw new Exception("Run inside the repository.");
var startDate = new DateTime(2025, 7, 1);

GameSettingsService.Caching = false; // the caches are built on load
GameDatabaseService.ClearDatabase();
GameDatabaseService.Constants = new GameConstants { Id = NewId(), CurrentDate = startDate, OneTimeFixesEnabled = true };

// Continents: key | SVK | CZE | USA
var continents = new Dictionary<string, GameContinent>();
foreach (var line in new[] { "europe|Európa|Evropa|Europe", "north-america|Severná Amerika|Severní Amerika|North America", "asia|Ázia|Asie|Asia" })
{
    var f = line.Split('|');
    continents[f[0]] = new GameContinent { Id = NewId(), Key = f[0], NameSVK = f[1], NameCZE = f[2], NameUSA = f[3] };
}

// Nations: code | SVK | CZE | USA | continent | quality | World Championship place | colour.
// The AB group nations are Standart (a user may pick them; drafts come from them), the Division 1 ones Background.
var nations = new Dictionary<string, GameNation>();
foreach (var line in new[]
{
    "CAN|Kanada|Kanada|Canada|north-america|95|A|#C8102E", "USA|USA|USA|USA|north-america|92|B|#0A3161",
    "SWE|Švédsko|Švédsko|Sweden|europe|90|A|#005BAC", "FIN|Fínsko|Finsko|Finland|europe|89|B|#002F6C",
    "CZE|Česko|Česko|Czechia|europe|87|A|#11457E", "SUI|Švajčiarsko|Švýcarsko|Switzerland|europe|84|B|#D52B1E",
    "GER|Nemecko|Německo|Germany|europe|80|A|#1A1A1A", "SVK|Slovensko|Slovensko|Slovakia|europe|80|B|#0B4EA2",
    "LAT|Lotyšsko|Lotyšsko|Latvia|europe|74|A|#9E3039", "DEN|Dánsko|Dánsko|Denmark|europe|70|B|#C60C30",
    "NOR|Nórsko|Norsko|Norway|europe|68|A|#BA0C2F", "AUT|Rakúsko|Rakousko|Austria|europe|68|B|#ED2939",
    "FRA|Francúzsko|Francie|France|europe|66|A|#0055A4", "KAZ|Kazachstan|Kazachstán|Kazakhstan|asia|66|B|#00AFCA",
    "SLO|Slovinsko|Slovinsko|Slovenia|europe|63|A|#005DA4", "GBR|Veľká Británia|Velká Británie|Great Britain|europe|62|B|#012169",
    "HUN|Maďarsko|Maďarsko|Hungary|europe|60|1A|#436F4D", "POL|Poľsko|Polsko|Poland|europe|58|1A|#DC143C",
    "ITA|Taliansko|Itálie|Italy|europe|58|1A|#008C45", "UKR|Ukrajina|Ukrajina|Ukraine|europe|55|1A|#0057B7",
    "JPN|Japonsko|Japonsko|Japan|asia|55|1A|#BC002D", "KOR|Kórea|Korea|South Korea|asia|54|1A|#003478",
    "LTU|Litva|Litva|Lithuania|europe|52|1B|#006A44", "EST|Estónsko|Estonsko|Estonia|europe|48|1B|#0072CE",
    "ROU|Rumunsko|Rumunsko|Romania|europe|48|1B|#002B7F", "NED|Holandsko|Nizozemsko|Netherlands|europe|47|1B|#AE1C28",
    "SRB|Srbsko|Srbsko|Serbia|europe|46|1B|#0C4076", "CRO|Chorvátsko|Chorvatsko|Croatia|europe|45|1B|#171796",
})
{
    var f = line.Split('|');
    nations[f[0]] = new GameNation
    {
        Id = NewId(), Key = f[0].ToLowerInvariant(), ThreeLetters = f[0], NameSVK = f[1], NameCZE = f[2], NameUSA = f[3],
        Continent = continents[f[4]], Quality = int.Parse(f[5]),
        Type = f[6] is "A" or "B" ? EGameNation.Standart : EGameNation.Background,
        WorldChampionshipTournament = f[6] switch
        {
            "1A" => EGameNationTournament.WorldChampionship_Division_1A,
            "1B" => EGameNationTournament.WorldChampionship_Division_1B,
            _ => EGameNationTournament.WorldChampionship_Group_AB,
        },
        WorldChampionshipTournamentGroup = f[6] == "A" ? EGameTournamentGroup.A : f[6] == "B" ? EGameTournamentGroup.B : EGameTournamentGroup.NotSet,
        BackgroundColor = f[7], ForegroundColor = "#FFFFFF",
    };
}
GameDatabaseService.InsertContinentList(continents.Values.ToList());
GameDatabaseService.InsertNationList(nations.Values.ToList());

// Leagues: dates use month and day only (start in the season's year, end and transfer deadline in the next one).
// Wages[q] (monthly, q = quality 0..99) = base + factor * q^2; the NHL's are kept low for the ticket price cap of 25
// (GameFinancesService.GetTicketsPrice). The quality ranges overlap on purpose: at a season's end
// GameUserService.GenerateUserClubOffers widens a window around the user's club until it holds 10 clubs and then needs
// up to four of them from other leagues and nations; with few leagues that only holds if every level has several.
GameLeague League(string key, string nation, string svk, string cze, string usa, EGameLeague type, EGameLeagueSchedule schedule,
    int min, int max, (int m, int d) start, (int m, int d) end, (int m, int d) deadline, int wageBase, int wageFactor,
    int rookie, int foreigners, EGameTournamentPool pool, int places) => new GameLeague
{
    Id = NewId(), Key = key, Nation = nations[nation], NameSVK = svk, NameCZE = cze, NameUSA = usa,
    Type = type, Schedule = schedule, Playoff = EGameLeaguePlayoff.T8_W4, MinQuality = min, MaxQuality = max,
    MainStageStart = new DateTime(2025, start.m, start.d), MainStageEnd = new DateTime(2026, end.m, end.d),
    TransferDeadline = new DateTime(2026, deadline.m, deadline.d),
    Wages = Enumerable.Range(0, 100).Select(q => (wageBase + wageFactor * q * q) / 100 * 100).ToArray(),
    WageRookie = rookie, WageCap = 0, ForeignersLimit = foreigners, ChampionsLeaguePool = pool, ChampionsLeaguePlaces = places,
};
var nhl = League("nhl", "USA", "NHL", "NHL", "NHL", EGameLeague.Divisions, EGameLeagueSchedule.NHL,
    70, 89, (10, 8), (4, 10), (3, 1), 5000, 10, 30000, 40, EGameTournamentPool.NotSet, 0);
// The AHL (GameLeagueService.IsAHL: NameUSA "AHL") holds the NHL's farm clubs. Its qualities reach into the NHL's lower
// half, so that NHL players in bad form go down (GameTransferService.AutoLoanPlayersWithBadForm: farm club at least the
// player's quality - 5) and drafted players better than the farm club sign (GameDraftService.SignDraftedPlayers).
var ahl = League("ahl", "USA", "AHL", "AHL", "AHL", EGameLeague.Standart, EGameLeagueSchedule.S2,
    60, 78, (10, 10), (4, 5), (3, 1), 2000, 5, 15000, 40, EGameTournamentPool.NotSet, 0);
var swe = League("swe", "SWE", "Švédska liga", "Švédská liga", "Swedish League", EGameLeague.Standart, EGameLeagueSchedule.S2,
    54, 86, (9, 13), (3, 10), (1, 31), 1000, 4, 11000, 6, EGameTournamentPool.A, 8);
var fin = League("fin", "FIN", "Fínska liga", "Finská liga", "Finnish League", EGameLeague.Standart, EGameLeagueSchedule.S2,
    54, 86, (9, 12), (3, 10), (1, 31), 1000, 4, 11000, 6, EGameTournamentPool.B, 8);
var cze = League("cze", "CZE", "Česká extraliga", "Česká extraliga", "Czech Extraliga", EGameLeague.Standart, EGameLeagueSchedule.S2,
    53, 85, (9, 12), (3, 10), (1, 31), 900, 3, 8400, 8, EGameTournamentPool.C, 8);
var svk = League("svk", "SVK", "Slovenská extraliga", "Slovenská extraliga", "Slovak Extraliga", EGameLeague.Standart, EGameLeagueSchedule.S2,
    50, 82, (9, 14), (3, 10), (1, 31), 800, 3, 8300, 8, EGameTournamentPool.D, 8);
var leagues = new[] { nhl, ahl, swe, fin, cze, svk };
GameDatabaseService.InsertLeagueList(leagues.ToList());

// Clubs: "name:TLA[:nation]"; the NHL clubs come in division order A1, A2, B1, B2, four each.
var clubData = new Dictionary<GameLeague, string>
{
    [nhl] = "Halifax Gales:HAL:CAN,Quebec Voyageurs:QUE:CAN,Hartford Foxes:HFX,Providence Anchors:PRV," +
            "Hamilton Forge:HAM:CAN,Cleveland Ironmen:CLE,Milwaukee Frost:MIL,Cincinnati Rivermen:CIN," +
            "Saskatoon Blizzard:SAS:CAN,Omaha Stampede:OMA,Kansas City Twisters:KCT,Tulsa Drillers:TUL," +
            "Victoria Orcas:VIC:CAN,Portland Pines:POR,Salt Lake Summit:SLC,Sacramento Gold:SAC",
    // In the NHL clubs' order: the n-th is the n-th NHL club's farm club.
    [ahl] = "Moncton Mariners:MNC:CAN,Sherbrooke Lynx:SHB:CAN,Worcester Millers:WOR,Pawtucket Tides:PAW," +
            "Niagara Falcons:NIA:CAN,Akron Rubbermen:AKR,Madison Lakers:MAD,Dayton Aviators:DAY," +
            "Regina Harvesters:REG:CAN,Lincoln Pioneers:LCN,Wichita Windriders:WIC,Norman Wildcatters:NRM," +
            "Kelowna Kodiaks:KEL:CAN,Eugene Loggers:EUG,Boise Peaks:BOI,Fresno Vaqueros:FRE",
    [swe] = "Norrvik IF:NOR,Ekdala HC:EKD,Stensjö IK:STE,Björkhamn BK:BJO,Lindvall IF:LIN,Granö HC:GRA," +
            "Vallby IK:VAL,Sjöberga HF:SJO,Älvsta IF:ALV,Torsvik HC:TOR,Klippvik IK:KLI,Rödeby HC:ROD",
    [fin] = "Järvelä Karhut:JAR,Koskela Kiekko:KOS,Lahdenpää Haukat:LAH,Mäntylä Sudet:MAN,Rantala Kotkat:RAN,Saarijoki HT:SAA," +
            "Vaarala Jaguars:VAA,Kivikoski KK:KIV,Tuulimaa Tähdet:TUU,Honkala Hockey:HON,Pohjavesi Peto:POH,Vuorela Viikingit:VUO",
    [cze] = "HC Bílá Skála:BSK,HC Modrý Potok:MPO,HC Lipová Hora:LHO,HC Kamenný Most:KMO,HC Zelená Luka:ZLU,HC Dubový Vrch:DVR," +
            "HC Stříbrná Řeka:SRE,HC Horní Ves:HVE,HC Jasanov:JAS,HC Vranov Lhota:VLH,HC Železná Brána:ZBR,HC Rybníky:RYB," +
            "HC Olšany:OLS,HC Borovina:BOR",
    [svk] = "HK Javorina:JAV,HC Kamenec:KAM,MHK Stará Breza:SBR,HK Dubovec:DUB,HC Zlatá Dolina:ZDO,HK Horný Mlyn:HML," +
            "HC Lesná Brána:LBR,HK Sokolovce:SOK,HC Tichá Voda:TVO,HK Vysoké Lúky:VLU,HC Hôrka:HOR,HK Breznica:BRE",
};
var palette = new[] { "#B71C1C", "#0D47A1", "#1B5E20", "#E65100", "#4A148C", "#006064", "#F9A825", "#263238",
                      "#AD1457", "#33691E", "#01579B", "#3E2723", "#FFFFFF", "#000000", "#C62828", "#2E7D32" };
var clubs = new List<GameClub>();
void AddClubs(GameLeague league)
{
    var data = clubData[league].Split(',');
    var inLeague = Enumerable.Range(0, data.Length).Select(i => Math.Clamp(90 - i * 75 / (data.Length - 1) + rng.Next(-3, 4), 5, 95)).ToList();
    for (var i = 0; i < data.Length; i++)
    {
        var f = data[i].Split(':');
        var background = league == nhl ? 4 : inLeague[i] >= 60 ? 2 : 1;
        var capacity = league == nhl ? rng.Next(150, 196) * 100 : background == 2 ? rng.Next(60, 116) * 100 : rng.Next(35, 76) * 100;
        var colours = palette.OrderBy(_ => rng.Next()).Take(2).ToArray();
        var club = new GameClub
        {
            Id = NewId(), Key = $"{league.Key}-{KeyOf(f[0])}", Nation = f.Length > 2 ? nations[f[2]] : league.Nation, League = league,
            NameSVK = f[0], NameCZE = f[0], NameUSA = f[0], ThreeLetters = f[1],
            LeagueMinQuality = league.MinQuality, LeagueMaxQuality = league.MaxQuality, InLeagueQuality = inLeague[i],
            StadiumCapacity = capacity, BackgroundLevel = background, BackgroundColor = colours[0], ForegroundColor = colours[1],
            IsUserClub = false,
            // Tactics as GameClubService.ClearTacticsForClub sets them.
            Tactics = new GameTactics
            {
                TacticsF1 = EGameFormationTactics.Offensive, TimeF1 = EGameFormationTime.Above,
                TacticsF2 = EGameFormationTactics.Normal, TimeF2 = EGameFormationTime.Average,
                TacticsF3 = EGameFormationTactics.Counter, TimeF3 = EGameFormationTime.Average,
                TacticsF4 = EGameFormationTactics.Defensive, TimeF4 = EGameFormationTime.Below,
            },
            MatchTactics = new GameTactics(),
        };
        if (league == nhl)
        {
            club.Division = (EGameClubDivision)(1 + i / 4); // A1, A2, B1, B2
            club.Conference = i < 8 ? EGameClubConference.A : EGameClubConference.B;
        }
        clubs.Add(club);
    }
}
foreach (var league in leagues) AddClubs(league);
GameDatabaseService.InsertClubList(clubs);
GameDatabaseService.InsertClubPairList(clubs.Where(x => x.League == nhl).Zip(clubs.Where(x => x.League == ahl), (major, minor) =>
    new GameClubPair { Id = NewId(), MajorClub = major, MinorClub = minor, Affiliation = EGameClubAffiliation.Farm }).ToList());

// Champions League: the top eight of each European league, one league per pool, one club of each pool in every group.
foreach (var league in new[] { swe, fin, cze, svk })
{
    var top = clubs.Where(x => x.League == league).OrderByDescending(x => x.InLeagueQuality).Take(8).OrderBy(_ => rng.Next()).ToList();
    for (var n = 0; n < 8; n++)
    {
        top[n].ChampionsLeagueTournament = EGameClubTournament.ChampionsLeague;
        top[n].ChampionsLeagueTournamentGroup = (EGameTournamentGroup)(n + 1);
    }
}

// Players: names from small invented-ish pools by nation.
var namePools = new Dictionary<string, (string[] names, string[] surnames)>
{
    ["english"] = ("James Ryan Tyler Connor Logan Dylan Brett Cole Evan Mason Nolan Owen Wyatt Caleb Jake Luke Grant Shane Derek Kyle".Split(' '),
        "Morrison Hayes Brennan Caldwell Dawson Fletcher Garrison Hollis Kendrick Lawson McAllister Norwood Prescott Radcliffe Sheldon Thornton Whitaker Barrett Corbin Donnelly Ellison Fairbanks Gallagher Harlow Kingsley Mercer Pembroke Quinlan Sutton Tolliver".Split(' ')),
    ["slavic"] = ("Peter Martin Tomáš Marek Juraj Michal Lukáš Jakub Ondřej Filip Matúš Radek Pavol Róbert Andrej Dominik Adam Samuel Vojtěch Richard".Split(' '),
        "Hrubý Kováč Novotný Baláž Horák Krajčík Dvořák Šimek Mráz Polák Benko Hudec Kučera Lesný Rybár Straka Vlček Zeman Bartoš Černý Fiala Jurčo Macko Oravec Pospíšil Sedlák Tomek Urban Vrabec Záhorský".Split(' ')),
    ["nordic"] = ("Erik Oskar Gustav Viktor Linus Anton Elias Hugo Isak Johan Magnus Nils Rasmus Sebastian Albin Emil Henrik Jonas Mattias Axel".Split(' '),
        "Lindqvist Bergström Holmgren Sandberg Ekholm Nyström Wallin Åkerlund Hedlund Lundgren Sjöberg Nordin Öberg Strand Vikström Engström Falk Granlund Hallberg Isaksson".Split(' ')),
    ["finnish"] = ("Mikko Jussi Teemu Aleksi Eetu Joonas Lauri Niko Otto Santeri Veeti Juho Kalle Arttu Ville Roope Henri Tuomas Oskari Eemeli".Split(' '),
        "Virtanen Mäkinen Nieminen Hämäläinen Laine Heikkinen Koskinen Järvinen Lehtonen Saarinen Salminen Heinonen Niemi Kettunen Lahtinen Rantanen Tuominen Vainio Aaltonen Peltonen".Split(' ')),
    ["german"] = ("Lukas Jonas Leon Felix Maximilian Tobias Florian Dominik Fabian Moritz Nico Simon Julian Marco Yannick Kevin Sandro Pascal Raphael Timo".Split(' '),
        "Brunner Huber Keller Meier Schneider Vogel Wagner Zimmermann Baumann Fischer Gerber Hofmann Koch Lehmann Steiner Weber Frei Graf Kunz Egli".Split(' ')),
};
string PoolOf(string code) => code switch
{
    "CAN" or "USA" => "english", "SVK" or "CZE" => "slavic", "SWE" or "NOR" or "DEN" => "nordic", "FIN" => "finnish", _ => "german",
};
var nhlNations = "CAN CAN CAN CAN CAN CAN CAN CAN USA USA USA USA USA USA SWE SWE FIN FIN CZE SVK SUI GER".Split(' ');
var foreignNations = "CAN USA SWE FIN CZE SVK SUI GER NOR DEN AUT".Split(' ');
var positions = new[] { (EGamePlayerPosition.G, 3), (EGamePlayerPosition.D, 10), (EGamePlayerPosition.LW, 5), (EGamePlayerPosition.C, 5), (EGamePlayerPosition.RW, 5) };
var players = new List<GamePlayer>();
void AddPlayers(GameClub club)
{
    var league = club.League;
    var clubQuality = club.InLeagueQuality.PercentsToValue(club.LeagueMinQuality, club.LeagueMaxQuality); // as GameClubService
    var foreigners = 0;
    foreach (var (position, count) in positions)
    {
        for (var i = 0; i < count; i++)
        {
            string code;
            if (league == nhl || league == ahl) code = Pick(nhlNations);
            else if (foreigners < league.ForeignersLimit - 2 && rng.Next(100) < 12) { code = Pick(foreignNations.Where(x => x != league.Nation.ThreeLetters).ToList()); foreigners++; }
            else code = league.Nation.ThreeLetters;
            var pool = namePools[PoolOf(code)];
            // Nobody is younger than 21, so no one is born in one of the next draft years: the engine counts such players
            // outside the NHL when it makes the draft class (GameGeneratorService.GeneratePassiveDraftPlayers) but the
            // draft cannot pick them (GameDraftService: contract club null or in a World league), and the draft runs dry.
            var age = rng.Next(21, 37);
            var quality = Math.Clamp(clubQuality + rng.Next(-8, 6) + (age < 23 ? -3 : 0), 1, 99);
            players.Add(new GamePlayer
            {
                Id = NewId(), Type = EGamePlayer.Active, Name = Pick(pool.names), Surname = Pick(pool.surnames), Nation = nations[code],
                BirthDate = new DateTime(startDate.Year - age - 1, 7, 2).AddDays(rng.Next(0, 365)), Position = position,
                Potential = (EGamePlayerPotential)(age <= 23 ? rng.Next(1, 8) : age <= 26 ? rng.Next(3, 10) : rng.Next(5, 12)),
                Quality = quality, QualityUpFake = rng.Next(1, 6), QualityDownFake = rng.Next(-5, 2),
                Mentality = (EGamePlayerMentality)rng.Next(3), FormAttribute = EGamePlayerFormAttribute.None, Condition = 100,
                ContractClub = club, ContractYears = age >= 33 ? rng.Next(1, 3) : rng.Next(1, 5), ContractWage = league.Wages[quality],
                RookieContractSigned = league == nhl,
            });
        }
    }
}
foreach (var club in clubs) AddPlayers(club);

// Sponsors: global ones cover every tier 1..7 three times; each league nation has two of its own for the low tiers.
var sponsors = new List<GameSponsor>();
var sponsorNames = ("Aurvik Bank,Brenta Energy,Caldora Motors,Delvan Telecom,Estrel Insurance,Fjordline Air,Galvar Foods,Helix Freight," +
                    "Isola Mobile,Jantar Steel,Korvane Pharma,Lumora Media,Maristo Coffee,Norvale Beverages,Orrin Logistics,Palvex Tyres," +
                    "Quorra Sportswear,Rivena Hotels,Solvind Power,Tarsis Software,Ulvik Outdoor").Split(',');
for (var i = 0; i < sponsorNames.Length; i++)
{
    var tiers = new[] { i % 7 + 1, (i + 3) % 7 + 1 };
    sponsors.Add(new GameSponsor
    {
        Id = NewId(), Name = sponsorNames[i], Key = KeyOf(sponsorNames[i]), IsGlobal = true, Nation = null,
        Tier1 = tiers.Contains(1), Tier2 = tiers.Contains(2), Tier3 = tiers.Contains(3), Tier4 = tiers.Contains(4),
        Tier5 = tiers.Contains(5), Tier6 = tiers.Contains(6), Tier7 = tiers.Contains(7),
    });
}
foreach (var (code, names) in new[] { ("USA", "Prairie Grain Co.,Lakeshore Credit"), ("CAN", "Maple Ridge Dairy,Northstar Hardware"),
    ("SWE", "Fjällbo Bygg,Skärgård Foods"), ("FIN", "Kuusi Energia,Revontuli Tele"), ("CZE", "Pivovar Hradba,Stavby Morava"),
    ("SVK", "Tatranská Voda,Dunajská Banka") })
{
    foreach (var (name, n) in names.Split(',').Select((x, n) => (x, n)))
    {
        sponsors.Add(new GameSponsor
        {
            Id = NewId(), Name = name, Key = KeyOf(name), IsGlobal = false, Nation = nations[code], Tier1 = true, Tier2 = n == 0, Tier3 = n == 1,
        });
    }
}

// Second tier: a Czech and a Slovak 1st league of eight clubs (all eight in their playoff, no Champions League place)
// under the extraligas, one GameLeaguePair each (GameLeagueService.CheckAndScheduleLeaguePlayout on the extraliga's
// MainStageEnd, RelegateAndPromoteClubsForAll on 1 July). The extraliga's last club plays the 1st league's playoff
// winner a best-of-seven series (P11_W4); the Slovak extraliga's last two and the 1st league's finalists play a
// table (P22_T, double round robin). The pairing needs the 1st league's playoff over by the extraliga's MainStageEnd
// (10 March), so its main stage ends in mid-January; the playouts start on 20 May, after both leagues' playoffs
// and the World Championship (from 1 May), and end before the draft (11 June).
// Drawn from a random of their own, so that everything above and the NHL schedule come out as before.
var topRng = rng;
rng = new Random(20260520);
var cze1 = League("cze-1", "CZE", "Česká 1. liga", "Česká 1. liga", "Czech 1st League", EGameLeague.Standart, EGameLeagueSchedule.S2,
    38, 62, (10, 3), (1, 15), (1, 31), 500, 2, 4000, 6, EGameTournamentPool.NotSet, 0);
var svk1 = League("svk-1", "SVK", "Slovenská 1. liga", "Slovenská 1. liga", "Slovak 1st League", EGameLeague.Standart, EGameLeagueSchedule.S2,
    35, 60, (10, 4), (1, 16), (1, 31), 400, 2, 4000, 6, EGameTournamentPool.NotSet, 0);
GameDatabaseService.InsertLeagueList(new List<GameLeague> { cze1, svk1 });
clubData[cze1] = "HC Nová Lhota:NLH,HC Jezerany:JEZ,HC Vysoké Pole:VPO,HC Skalka:SKA,HC Březiny:BRZ,HC Malá Řeka:MRE," +
                 "HC Dolní Mlýn:DML,HC Kozí Hřbet:KHR";
clubData[svk1] = "HK Podhradie:POD,HC Sedlisko:SED,HK Vrbovce:VRB,MHK Lúčnica:LUC,HC Kamenná Poruba:KPO,HK Studienka:STU," +
                 "HC Orlie:ORL,HK Jelšava Dolná:JDO";
AddClubs(cze1);
AddClubs(svk1);
GameDatabaseService.InsertClubList(clubs.Where(x => x.League == cze1 || x.League == svk1).ToList());
foreach (var club in clubs.Where(x => x.League == cze1 || x.League == svk1)) AddPlayers(club);
GameDatabaseService.InsertLeaguePairList(new List<GameLeaguePair>
{
    new GameLeaguePair { Id = NewId(), MajorLeague = cze, MinorLeague = cze1, Relegation = EGameLeagueRelegation.P11_W4, PlayoutStart = new DateTime(2026, 5, 20) },
    new GameLeaguePair { Id = NewId(), MajorLeague = svk, MinorLeague = svk1, Relegation = EGameLeagueRelegation.P22_T, PlayoutStart = new DateTime(2026, 5, 20) },
});
rng = topRng;

GameDatabaseService.User = new GameUser { Id = NewId(), Nation = nations["SVK"] }; // the new-game screens fill club, name and nation
GameDatabaseService.InsertPlayerList(players);
GameDatabaseService.InsertSponsorList(sponsors);
var dataFile = Path.Combine(root, "001_ELBELIA", "Data.game");
GameDatabaseService.SaveDatabaseToFile(dataFile);

// NHL schedule: 50 rounds in which every club plays once; per club 18 division games (6 with each rival),
// 16 against the other division of its conference (4 each) and 16 against the other conference (2 each),
// every pairing played as often at home as away. Rounds go on 50 days spread from MainStageStart (offset 0)
// to a few days before MainStageEnd, skipping the holidays GameLeagueService.GetLeagueMatchTermines skips.
var rounds = new List<List<((string div, int idx) home, (string div, int idx) away)>>();
((string, int), (string, int)) Game(int rep, (string, int) a, (string, int) b) => rep % 2 == 0 ? (a, b) : (b, a); // home first
(string, int) ConferenceClub(string conference, int i) => ($"{conference}{1 + i / 4}", i % 4); // i = 0..7
var divisionPatterns = new[] { new[] { (0, 1), (2, 3) }, new[] { (0, 2), (1, 3) }, new[] { (0, 3), (1, 2) } };
for (var rep = 0; rep < 6; rep++)
    foreach (var pattern in divisionPatterns)
        rounds.Add(new[] { "A1", "A2", "B1", "B2" }
            .SelectMany(d => pattern.Select(p => Game(rep, (d, p.Item1), (d, p.Item2)))).ToList());
for (var rep = 0; rep < 4; rep++)
    for (var k = 0; k < 4; k++)
        rounds.Add(new[] { ("A1", "A2"), ("B1", "B2") }
            .SelectMany(c => Enumerable.Range(0, 4).Select(i => Game(rep, (c.Item1, i), (c.Item2, (i + k) % 4)))).ToList());
for (var rep = 0; rep < 2; rep++)
    for (var k = 0; k < 8; k++)
        rounds.Add(Enumerable.Range(0, 8).Select(i => Game(rep, ConferenceClub("A", i), ConferenceClub("B", (i + k) % 8))).ToList());
rounds = rounds.OrderBy(_ => rng.Next()).ToList();

var nhlStart = new DateTime(startDate.Year, nhl.MainStageStart.Month, nhl.MainStageStart.Day);
var holidays = new[] { new DateTime(2025, 12, 24), new DateTime(2025, 12, 25), new DateTime(2025, 12, 26),
                       new DateTime(2025, 12, 31), new DateTime(2026, 1, 1) };
var days = Enumerable.Range(0, (new DateTime(startDate.Year + 1, nhl.MainStageEnd.Month, nhl.MainStageEnd.Day) - nhlStart).Days - 5)
    .Where(x => !holidays.Contains(nhlStart.AddDays(x))).ToList();
var lines = rounds.SelectMany((round, r) => round.Select(m =>
    $"{days[r * (days.Count - 1) / (rounds.Count - 1)]};{m.home.div};{m.home.idx};{m.away.div};{m.away.idx}"));
var schedule = Path.Combine(root, "001_ELBELIA", "Resources", "Schedule", "NHL.csv");
Directory.CreateDirectory(Path.GetDirectoryName(schedule));
File.WriteAllText(schedule, string.Join("\n", lines) + "\n");

// The schedule's promises, checked: 16 clubs, 25 home and 25 away games each, never twice on a day.
var games = rounds.SelectMany((round, r) => round.Select(m => (day: r, m.home, m.away))).ToList();
var teams = games.SelectMany(g => new[] { g.home, g.away }).Distinct().ToList();
if (teams.Count != 16 || teams.Any(t => games.Count(g => g.home == t) != 25 || games.Count(g => g.away == t) != 25)
    || games.GroupBy(g => g.day).Any(d => d.SelectMany(g => new[] { g.home, g.away }).Distinct().Count() != 16))
    throw new Exception("NHL schedule is not balanced.");

Console.WriteLine($"{dataFile}: {continents.Count} continents, {nations.Count} nations, {GameDatabaseService.GetLeagueList().Count} leagues, " +
                  $"{GameDatabaseService.GetLeaguePairList().Count} league pairs, {clubs.Count} clubs, {GameDatabaseService.GetClubPairList().Count} club pairs, " +
                  $"{players.Count} players, {sponsors.Count} sponsors");
Console.WriteLine($"{schedule}: {games.Count} games on {rounds.Count} days");
