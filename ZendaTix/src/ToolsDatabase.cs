using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZendaTix
{
    /// <summary>
    /// The names of the files that are never installed, read from the data that ships with the
    /// tools: one name a line, with * and ? as wildcards, # starting a comment.
    /// </summary>
    public class ToolsDatabase
    {
        private readonly List<Regex> excluded;

        public ToolsDatabase(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                this.excluded = reader.ReadToEnd().Split('\n').Select(line => line.Trim())
                    .Where(line => line.Length > 0 && !line.StartsWith("#"))
                    .Select(line => new Regex("^" + Regex.Escape(line).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase))
                    .ToList();
            }
        }

        public bool CanBeInstalled(FileInfo file)
        {
            return !this.excluded.Any(pattern => pattern.IsMatch(file.Name));
        }
    }
}
