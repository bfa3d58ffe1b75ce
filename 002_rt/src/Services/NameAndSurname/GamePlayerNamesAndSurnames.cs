/*
 * Holds two string arrays, Names and Surnames, both null until assigned.
 */
using ELBELIA.RT.Database;
using NetSerializer;

namespace ELBELIA.RT.Services.NameAndSurname
{
    public class GamePlayerNamesAndSurnames
    {
        public string[] Names { get; set; }

        public string[] Surnames { get; set; }
    }
}
