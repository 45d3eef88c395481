using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace cs_net_lib
{
    /// <summary>
    /// Texts of a plug-in: the translation file of the given name beside the plug-in, lines
    /// "key=text". A key it does not translate is given back as it is.
    /// </summary>
    public class CSLocalization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.Ordinal);

        public CSLocalization(string name)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(CSLocalization).Assembly.Location), name);
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
                if (line.Contains("=") && !line.StartsWith("#"))
                    texts[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public string GetText(string key) => key != null && texts.TryGetValue(key, out string text) ? text : key;

        /// <summary>Sets the texts of the control and of all controls in it that the file translates.</summary>
        public void Localize(Control control)
        {
            if (control.Text != null && texts.TryGetValue(control.Text, out string text))
                control.Text = text;
            foreach (Control child in control.Controls)
                Localize(child);
        }
    }
}
