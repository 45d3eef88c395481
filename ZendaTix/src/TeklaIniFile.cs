using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ZendaTix
{
    /// <summary>
    /// An installation's TeklaStructures.ini, whose lines read "set NAME=value".
    /// </summary>
    internal class TeklaIniFile
    {
        private static readonly Regex setLine = new Regex(@"^\s*set\s+([^=]+?)\s*=(.*)$", RegexOptions.IgnoreCase);
        private readonly string path;

        public TeklaIniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The value of the first "set NAME=" line; "" when there is none.
        /// </summary>
        public string GetAttributte(string name)
        {
            foreach (string line in File.ReadAllLines(this.path))
            {
                Match match = setLine.Match(line);
                if (match.Success && string.Equals(match.Groups[1].Value, name, StringComparison.OrdinalIgnoreCase))
                    return match.Groups[2].Value.Trim();
            }
            return string.Empty;
        }
    }
}
