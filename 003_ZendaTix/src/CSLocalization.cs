using System;
using System.Collections.Generic;
using System.IO;

namespace ZendaTix
{
    /// <summary>
    /// The installer's texts. The data holds one "[language]" section per language with lines
    /// "key=text"; a key without a text is given back as it is.
    /// </summary>
    public class CSLocalization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.Ordinal);

        public CSLocalization(Constants.ELanguage language, Stream stream)
        {
            string section = null;
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2);
                    else if (section == language.ToString() && line.Contains("="))
                        this.texts[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
        }

        public string GetText(string key)
        {
            string text;
            return key != null && this.texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
