/*
 * Fills a text template by replacing every occurrence of each added key with its value's
 * ToString(), then removes every "att=" and "def=" substring.
 */
using System.Collections.Generic;
using System.Linq;

namespace ELBELIA.RT.Services.Language
{
    public class GameLanguageStringFormatter
    {
        private string _value;
        private Dictionary<string, object> _parameters;

        public GameLanguageStringFormatter(string value)
        {
            _value = value;
            _parameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key; a null value makes GetFormattedText fail on
        /// ToString.
        /// </summary>
        public void AddParameter(string key, object val)
        {
            _parameters.Add(key, val);
        }

        public string GetFormattedText()
        {
            return _parameters.Aggregate(_value, (current, parameter) => current.Replace(parameter.Key, parameter.Value.ToString())).Replace("att=", "").Replace("def=", "");
        }
    }
}
