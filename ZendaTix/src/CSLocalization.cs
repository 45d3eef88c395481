using System.IO;

namespace ZendaTix
{
    /// <summary>
    /// The installer's texts, named by key. Their data is not part of this source, so a key is
    /// given back as it is.
    /// </summary>
    public class CSLocalization
    {
        public CSLocalization(Constants.ELanguage language, Stream stream)
        {
        }

        public string GetText(string key)
        {
            return key;
        }
    }
}
