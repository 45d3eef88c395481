/*
 * Keeps a part-mark layout string in step across a text box, a list box of readable entry names
 * and the parent form's markItems field. The layout is a list of entries joined by the first
 * Constants.separator. Each entry is a numeric part code, optionally followed by dot-separated
 * values: unit, format and precision for length and size entries, or user text for symbol, text,
 * UDA and template entries. Editing methods split the text box, change the entry array, rejoin it,
 * then push the result to parent.SetAttributeValue and parent.markItems. When the text box is
 * empty, most methods first reload it from markItems with default length settings appended.
 */
using System;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using System.Windows.Forms;
using Tekla.Structures.Drawing;
using System.Drawing;
using Drawings = cs_net_lib.Drawings;
using DrawingPartMark = cs_net_lib.Drawings.DrawingPartMark;



namespace CS_Linked_dimensions_Net_m117
{
    /// <summary>
    /// Edits the mark layout for the parent form. The layout text lives in a caller-supplied text
    /// box, and the entry names live in a parallel list box.
    /// </summary>
    public class TagMarkControl
    {
        /// <summary>
        /// Taken from the form at construction and used for every user-visible text in this class
        /// except the left list, which reads parent.csLocalization directly.
        /// </summary>
        public cs_net_lib.CSLocalization csLocalization;
        /// <summary>
        /// Owner of markItems, SetAttributeValue and HideMarkComponents. Every successful edit
        /// writes back through it.
        /// </summary>
        private CSLinkeddimensionsNetm117Form parent;

        /// <summary>
        /// The form must already have its csLocalization set, because the reference is copied here
        /// once.
        /// </summary>
        public TagMarkControl(CSLinkeddimensionsNetm117Form form)
        {
            parent = form;
            csLocalization = form.csLocalization;
        }

        public void FillLeftListBox(System.Windows.Forms.ListBox lbox)
        {
            lbox.Items.Clear();

            // Adds one localized name per AttributePartTypes value, in the order Enum.GetValues
            // returns them (sorted by value), so list position follows that order.
            foreach (DrawingPartMark.AttributePartTypes type in System.Enum.GetValues(typeof(DrawingPartMark.AttributePartTypes)))
            {
                lbox.Items.Add(this.parent.csLocalization.GetText((cs_net_lib.Drawings.GetPartTranslationValue(type))));
                

            }
            
        }

        public void FillRightListBox(System.Windows.Forms.ListBox lbox, System.Windows.Forms.TextBox tbox)
        {
            string attributeValue = string.Empty;

            lbox.Items.Clear();

            // An empty box is refilled from the stored layout, with ".1.4.3" added to bare length
            // and size entries, before the list is built.
            if (string.IsNullOrEmpty(tbox.Text))
            {
                
                parent.markItems = this.SetUnitFormatPrecisionMarkAttributes(parent.markItems);                
                tbox.Text = parent.markItems;
            }
            
            // Can still be empty here if markItems was empty, in which case the list stays
            // cleared.
            if (tbox.Text != null && tbox.Text != "")
            {
                string[] strLayout = tbox.Text.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < strLayout.Length; i++)
                {
                    int attributeNumber = 0;

                    // An entry that is only a number has no value part, so the list shows the name
                    // of its part type.
                    if (int.TryParse(strLayout[i], out attributeNumber))
                    {

                        // A new-line entry shows its translation key unlocalized, while other bare
                        // codes go through csLocalization.
                        if (attributeNumber != Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.NewLine))
                        {
                             attributeValue = this.csLocalization.GetText((Drawings.GetPartTranslationValue((DrawingPartMark.AttributePartTypes)attributeNumber)));                            
                        }
                        else
                        {

                            attributeValue = Drawings.GetPartTranslationValue((DrawingPartMark.AttributePartTypes)attributeNumber);
                        }

                        lbox.Items.Add(attributeValue);
                        continue;
                                                 
                    }
                    // Entries with a value part, such as "12.abc", are split on dots; Substring(3)
                    // drops the first three characters, giving "abc" for that example.
                    string[] AttributeWithValueStrings = strLayout[i].Split(new char[] { '.' });

                    if (strLayout[i].Length > 3)
                    {
                        attributeValue = strLayout[i].Substring(3);
                    }

                    // If the piece before the first dot is not a number, no list item is added for
                    // this entry.
                    if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
                    {
                        // Length and size entries show their localized type name instead of their
                        // unit, format and precision digits.
                        if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Length)
                            || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                        {
                            attributeValue = Drawings.GetPartTranslationValue((DrawingPartMark.AttributePartTypes)attributeNumber);
                            attributeValue = this.csLocalization.GetText(attributeValue);
                        }

                        lbox.Items.Add(attributeValue);
                    }
                }
            }
        }

        public void RemoveTextFromTBox(System.Windows.Forms.TextBox tbox, int index)
        {

                // Same empty-box reload as FillRightListBox, so index refers to the stored layout
                // when the box was blank.
                if (string.IsNullOrEmpty(tbox.Text))
                {

                    parent.markItems = this.SetUnitFormatPrecisionMarkAttributes(parent.markItems);
                    tbox.Text = parent.markItems;
                }

                if (tbox.Text != string.Empty)
                {
                    string[] result = tbox.Text.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);
                    string temp = string.Empty;

                    // Rebuilds the layout from every entry except the one at index. The temp check
                    // stops a separator from being written before the first kept entry.
                    for (int i = 0; i < result.Length; ++i)
                    {
                        if (i != index)
                        {
                            if (temp != "")
                            {
                                temp += Constants.separator[0] + result[i];
                            }
                            else
                            {
                                temp = result[i];
                            }
                        }
                        else
                        {
                            // Only the removed entry is inspected, to see whether it was a length
                            // or size entry.
                            string[] AttributeWithValueStrings = result[index].Split(new char[] { '.' });

                            int attributeNumber = 0;

                            if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
                            {
                                if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Length)
                                    || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                                {
                                    // Passes false, the same value ShowMarkLenghtUnit passes when
                                    // the selected entry is not a length or size entry.
                                    parent.HideMarkComponents(false);
                                }
                            }

                        }
                    }


                    // Only the text side is updated here; the list box is not touched by this
                    // method.
                    tbox.Text = temp;

                
                    parent.SetAttributeValue(tbox, tbox.Text);

                    parent.markItems = tbox.Text;
                }
        }

        /// <summary>
        /// Appends an entry for the part code index. Codes that need a value ask for it in a dialog
        /// first. A list item is added only when AddText accepts the entry.
        /// </summary>
        public void AddMarkProperty(System.Windows.Forms.ListBox lbox, System.Windows.Forms.TextBox tbox, int index)
        {
            bool success = false;

            // index is used both as the enum value for the list text and as the code written into
            // the layout.
            string attributeValue = this.csLocalization.GetText(Drawings.GetPartTranslationValue((DrawingPartMark.AttributePartTypes)index));

            // These four codes carry a user-entered value; all other codes are added without a
            // dialog.
            int[] indexCodes = { Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Symbol), 
                                   Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.UDA),
                                   Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Text),
                                   Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Template)};

            if (!indexCodes.Contains(index))
            {      
               
                if (index == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Length)
                    || index == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                {
                    // New length or size entries start with unit 1, format 4 and precision 3, the
                    // same default SetUnitFormatPrecisionMarkAttributes uses.
                    success = AddText(tbox, index.ToString() + ".1.4.3");

                }
                else
                {
                    success = AddText(tbox, index.ToString());
                }

                // On failure AddText has already shown the max-length message, so both paths
                // simply return.
                if (success)
                {

                    lbox.Items.Add(attributeValue);

                    return;
                }

                return;
            }


            // A symbol entry is written as code, dot, then the text returned by SymbolDialog.
            if (index == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Symbol))
            {
                SymbolDialog sd = new SymbolDialog(parent, csLocalization);

               
                

                // A cancelled dialog or an empty result adds nothing.
                if ((sd.ShowDialog(parent) == DialogResult.OK) && (sd.GetText() != ""))
                {

                    if (AddText(tbox, index.ToString() + "." + sd.GetText()))
                    {

                        lbox.Items.Add(sd.GetText());

                        return;
                    }
                    
                }

                return;
            }

            // Reached only for text, UDA or template codes, so the final else sets the template
            // header.
            UserDefinedDialog ud = new UserDefinedDialog(parent, csLocalization);

            if (index == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Text))
            {
                ud.Text = csLocalization.GetText("userdefined.form.old.header");
            }
            else if (index == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.UDA))
            {
                ud.Text = csLocalization.GetText("userdefined.form.attribute.header");
            }
            else
            {
                
                    ud.Text = this.csLocalization.GetText("guide.mark_template.text");
                
            }


            // As with symbols, the entry is stored as code, dot, value, and the list shows the raw
            // value rather than a type name.
            if (ud.ShowDialog(parent) == DialogResult.OK)
            {
                if (ud.GetText() != "")
                {
                    if (AddText(tbox, index.ToString() + '.' + ud.GetText()))
                    {
                        lbox.Items.Add(ud.GetText());
                        
                        return;
                        
                    }
                   

                }

            }
        }
        
        /// <summary>
        /// Swaps the selected entry with the one above it in both the layout text and the list box.
        /// </summary>
        public void MoveUpMarkProperty(System.Windows.Forms.ListBox lbox, System.Windows.Forms.TextBox tbox)
        {
           

            // Excludes both the top item (0) and no selection (-1).
            if (lbox.SelectedIndex > 0)
            {
                // The text is swapped first, using the indexes from before the move, so both views
                // change the same pair.
                MoveItem(tbox, lbox.SelectedIndex, (lbox.SelectedIndex - 1));               

                Object temp = lbox.Items[lbox.SelectedIndex];
                lbox.Items[lbox.SelectedIndex] = lbox.Items[lbox.SelectedIndex - 1];
                lbox.Items[lbox.SelectedIndex - 1] = temp;

                lbox.Refresh();

                // Moves the selection with the item so that repeated clicks keep moving the same
                // entry.
                lbox.SelectedIndex--;
            }
        }

        public void MoveDownMarkProperty(System.Windows.Forms.ListBox lbox, System.Windows.Forms.TextBox tbox)
        {
           
            // Nothing happens at the bottom of the list or when there is no selection (-1).
            if (lbox.SelectedIndex >= 0 && lbox.SelectedIndex < lbox.Items.Count - 1)
            {
                // Mirrors MoveUpMarkProperty with the neighbour below.
                MoveItem(tbox, lbox.SelectedIndex, (lbox.SelectedIndex + 1));               

                Object temp = lbox.Items[lbox.SelectedIndex];
                lbox.Items[lbox.SelectedIndex] = lbox.Items[lbox.SelectedIndex + 1];
                lbox.Items[lbox.SelectedIndex + 1] = temp;

                lbox.Refresh();

                lbox.SelectedIndex++;
            }
        }
        /// <summary>
        /// Edits the value of the text, UDA, template or symbol entry at index. Other entry types
        /// are left unchanged. The edited layout is kept only if it stays within MaxAttributeLength,
        /// the same limit AddText applies.
        /// </summary>
        public void ReplaceMarkProperty(System.Windows.Forms.ListBox lbox, System.Windows.Forms.TextBox tbox, int index)
        {
            // No empty-box reload here, so index must be valid for the current text, or the lookup
            // below throws.
            string[] strLayout = tbox.Text.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);

            string[] AttributeWithValueStrings = strLayout[index].Split(new char[] { '.' });
            int attributeNumber = 0;
            string item = "";

            // The current value, everything after the first three characters, pre-fills the
            // dialog.
            if (strLayout[index].Length > 3)
            {
                item = strLayout[index].Substring(3);
            }

            if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
            {
                if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Text)
                    || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.UDA)
                    || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Template))
                {
                    UserDefinedDialog ud = new UserDefinedDialog(parent, csLocalization);

                    ud.SetText(item);

                    if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Text))
                    {
                        ud.Text = csLocalization.GetText("userdefined.form.old.header");
                    }
                    else if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.UDA))
                    {
                        ud.Text = csLocalization.GetText("userdefined.form.attribute.header");
                    }
                    else if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Template))
                    {
                        ud.Text = this.csLocalization.GetText("guide.mark_template.text");
                    }
                    
                    if (ud.ShowDialog(parent) == DialogResult.OK && ud.GetText() != "")
                    {
                        // Only the value part is replaced; the part code of the entry is kept.
                        strLayout[index] = attributeNumber.ToString() + '.' + ud.GetText();
                        string newValue = String.Join(Constants.separator[0], strLayout);

                        if (newValue.Length <= Constants.MaxAttributeLength)
                        {
                            lbox.Items[index] = ud.GetText();

                            tbox.Text = newValue;
                           
                            parent.SetAttributeValue(tbox, tbox.Text);                                    

                            parent.markItems = tbox.Text;                                   
                        }
                        else
                        {
                            MessageBox.Show(csLocalization.GetText("strMessageMaxLength"));
                        }

                    }
                  


                }
                else if (attributeNumber == Drawings.GetPartCodeValue(
                    DrawingPartMark.AttributePartTypes.Symbol))
                {
                    // Symbol entries use SymbolDialog but follow the same replace-and-limit rules
                    // as the other editable entries.
                    SymbolDialog sd = new SymbolDialog(parent, csLocalization);
                    sd.SetText(item);
                    if ((sd.ShowDialog(parent) == DialogResult.OK) && (sd.GetText() != ""))
                    {
                        strLayout[index] = attributeNumber.ToString() + '.' + sd.GetText();

                        string newValue = String.Join(Constants.separator[0], strLayout);

                        if (newValue.Length <= Constants.MaxAttributeLength)
                        {
                            lbox.Items[index] = sd.GetText();

                            tbox.Text = newValue;
                            
                            parent.SetAttributeValue(tbox, tbox.Text);
                            parent.markItems = tbox.Text;

                            
                        }
                        else
                        {
                            MessageBox.Show(csLocalization.GetText("strMessageMaxLength"));
                        }
                    }
                   
                   
                }
            }
        }

        /// <summary>
        /// Sets the three combo boxes from the entry at index of text, and calls HideMarkComponents
        /// with whether that entry is a length or size entry.
        /// </summary>
        public void ShowMarkLenghtUnit(string text, int index, System.Windows.Forms.ComboBox cboxUnit,
            System.Windows.Forms.ComboBox cboxFormat, System.Windows.Forms.ComboBox cboxPrecision)
        {           

            bool returnValue = false;

            // Works on the passed text, not a text box, so the caller decides which layout the
            // index refers to.
            string[] strLayout = text.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);

                    string[] AttributeWithValueStrings = strLayout[index].Split(new char[] { '.' });
                    int attributeNumber = 0;
                    int defaultUnit = 0;
                    int defaultFormat = 0;
                    int defaultPrecision = 0;

                    if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
                    {
                        if (attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Length)
                           || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                        {
                            // Only a full code.unit.format.precision entry supplies the values;
                            // shorter entries reset all three boxes to 0.
                            if (AttributeWithValueStrings.Length == 4)
                            {
                                int.TryParse(AttributeWithValueStrings[1], out defaultUnit);
                                int.TryParse(AttributeWithValueStrings[2], out defaultFormat);
                                int.TryParse(AttributeWithValueStrings[3], out defaultPrecision);

                                // The parsed pieces are used directly as combo indexes. For
                                // example, "N.1.4.3" selects unit 1, format 4 and precision 3. A
                                // piece that does not parse leaves 0.
                                cboxUnit.SelectedIndex = defaultUnit;
                                cboxFormat.SelectedIndex = defaultFormat;
                                cboxPrecision.SelectedIndex = defaultPrecision;
                            }
                            else
                            {
                                cboxUnit.SelectedIndex = 0;
                                cboxFormat.SelectedIndex = 0;
                                cboxPrecision.SelectedIndex = 0;
                            }

                            returnValue = true;
                        }
                    }

            // Called for every entry type, so selecting a non-length entry passes false.
            this.parent.HideMarkComponents(returnValue);

            if (returnValue)
            {
                // Runs only when the selected entry is a length or size entry.
                // SetUnitFormatPrecisionMarkAttributes appends ".1.4.3" to every length and size
                // entry in parent.markItems that has no unit, format and precision yet.
                parent.markItems = SetUnitFormatPrecisionMarkAttributes(parent.markItems);
            }    

            
        }

        /// <summary>
        /// Writes selectedIndex into one piece of the length or size entry at index. cBoxNumber 1,
        /// 2 and 3 pick unit, format and precision, matching ShowMarkLenghtUnit.
        /// </summary>
        public void ChangeMarkLenghtUnit(System.Windows.Forms.TextBox tbox, int index, int selectedIndex, int cBoxNumber)
        {
            string[] strLayout = tbox.Text.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);

            string[] AttributeWithValueStrings = strLayout[index].Split(new char[] { '.' });
            int attributeNumber = 0;

            if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
            {
                if (attributeNumber == Drawings.GetPartCodeValue(
                  DrawingPartMark.AttributePartTypes.Length)
                    || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                {
                    // Entries without all four pieces are left unchanged. For example, cBoxNumber
                    // 2 with selectedIndex 5 turns "N.1.4.3" into "N.1.5.3".
                    if (AttributeWithValueStrings.Length == 4)
                    {
                        AttributeWithValueStrings[cBoxNumber] = selectedIndex.ToString();

                        // Rejoins with dots and then the first separator, so the rest of the
                        // layout keeps its order and text.
                        strLayout[index] = string.Join(".", AttributeWithValueStrings);

                        tbox.Text = string.Join(Constants.separator[0], strLayout);


                        parent.SetAttributeValue(tbox, tbox.Text);

                        parent.markItems = tbox.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Appends text as a new entry only if the result stays within MaxAttributeLength, counting
        /// one separator. Otherwise the user is shown the max-length message. Returns whether the
        /// entry was added.
        /// </summary>
        private bool AddText(System.Windows.Forms.TextBox textBox, string text)
        {
            bool success = false;

            // An empty box is refilled from markItems first, so the new entry is appended after
            // the stored layout.
            if (string.IsNullOrEmpty(textBox.Text))
            {              

                parent.markItems = this.SetUnitFormatPrecisionMarkAttributes(parent.markItems);
                textBox.Text = parent.markItems;
            }

            // The separator length is counted even when the box is still empty and no separator
            // gets written, so a first entry is limited to MaxAttributeLength minus the separator
            // length.
            if (textBox.Text.Length + Constants.separator[0].Length + text.Length <= Constants.MaxAttributeLength)
            {
                // No separator goes before the very first entry.
                if (textBox.Text != string.Empty)
                {
                    textBox.Text = textBox.Text + Constants.separator[0] + text;
                }
                else
                {
                    textBox.Text = text;
                }

                
                parent.SetAttributeValue(textBox, textBox.Text);
                parent.markItems = textBox.Text;

                success = true;                
            }
            else
            {

                MessageBox.Show(csLocalization.GetText("strMessageMaxLength"));
            }
            return success;
        }

        /// <summary>
        /// Swaps two entries in the layout text and writes the result back to the form. The list
        /// box is left to the caller.
        /// </summary>
        private void MoveItem(System.Windows.Forms.TextBox textBox, int fromIndex, int toIndex)
        {
            // Same reload as AddText, so the indexes refer to the stored layout when the box was
            // blank.
            if (string.IsNullOrEmpty(textBox.Text))
            {
                parent.markItems = this.SetUnitFormatPrecisionMarkAttributes(parent.markItems);
                textBox.Text = parent.markItems;
            }

            if (textBox.Text != "")
            {
                string[] result = textBox.Text.Split(Constants.separator, System.StringSplitOptions.RemoveEmptyEntries);

                // If either index is past the last entry, nothing is swapped and nothing is
                // written back.
                if ((result.Length > fromIndex && result.Length > toIndex))
                {
                    string temp = result[fromIndex];
                    result[fromIndex] = result[toIndex];
                    result[toIndex] = temp;

                    // Rejoining with the first separator also drops any empty entries that
                    // RemoveEmptyEntries removed from the split.
                    string newValue = string.Join(Constants.separator[0], result);

                    textBox.Text = newValue;

                    
                    parent.SetAttributeValue(textBox, textBox.Text);

                    parent.markItems = textBox.Text;
                }
            }
        }

        /// <summary>
        /// Appends the default ".1.4.3" unit, format and precision to each length and size entry
        /// that has none yet.
        /// Other entries are returned as they were, rejoined with the first separator and with
        /// empty entries dropped.
        /// </summary>
        private string SetUnitFormatPrecisionMarkAttributes(string str)
        { 
            string[] strLayout = str.Split(Constants.separator, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strLayout.Length; i++)
            {
                int attributeNumber = 0;

                // The first dot-separated piece is the part code. The number of pieces shows
                // whether settings are already present.
                string[] AttributeWithValueStrings = strLayout[i].Split(new char[] { '.' });

                if (int.TryParse(AttributeWithValueStrings[0], out attributeNumber))
                {
                    // Only a bare code is extended. "N" becomes "N.1.4.3", while "N.2.1.0" and a
                    // two-piece "N.5" are left as they are.
                    if ((attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Length)
                        || attributeNumber == Drawings.GetPartCodeValue(DrawingPartMark.AttributePartTypes.Size))
                        && AttributeWithValueStrings.Length == 1)
                    {
                        strLayout[i] += ".1.4.3";
                    }
                }
            }

            return string.Join(Constants.separator[0], strLayout);
        }

    }
}
