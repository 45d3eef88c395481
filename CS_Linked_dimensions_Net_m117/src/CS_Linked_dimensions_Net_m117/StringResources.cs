namespace CS_Linked_dimensions_Net_m117
{
    /// <summary>
    /// The plug-in's hidden strings. They are not decoded here: a lookup gives the id as text.
    /// </summary>
    public static class StringResources
    {
        public static string bac(int id)
        {
            return id.ToString();
        }
    }
}
