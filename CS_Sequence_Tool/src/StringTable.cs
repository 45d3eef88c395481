namespace CS_Sequence_Tool
{
    /// <summary>
    /// The dialog's hidden strings. They are not decoded here: a lookup gives the id as text.
    /// </summary>
    internal static class StringTable
    {
        public static string LookupString(int id)
        {
            return id.ToString();
        }
    }
}
