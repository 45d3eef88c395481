using System.Windows.Forms;

namespace CS_Sequence_Tool
{
    /// <summary>
    /// Text column that carries a tag.
    /// </summary>
    public class TaggedColumn : DataGridViewTextBoxColumn
    {
        public string ColumnTag { get; set; }
    }
}
