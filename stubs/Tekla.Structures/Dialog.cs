// Stand-in of the CAD host's API (Tekla.Structures.Dialog): the host is not rebuilt; the bases of
// its application and plug-in forms, which bind controls to attributes, and two of its controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog
{
    /// <summary>The attribute name, type and bound property of each control.</summary>
    public class StructuresExtender : Component
    {
        private readonly Dictionary<object, string> names = new Dictionary<object, string>();
        private readonly Dictionary<object, string> types = new Dictionary<object, string>();
        private readonly Dictionary<object, string> properties = new Dictionary<object, string>();

        /// <summary>
        /// Unlike the host's extender, this one is not an IExtenderProvider, so the forms designer
        /// shows no attribute properties; they are set only through these calls.
        /// </summary>
        public void SetAttributeName(object control, string name) => names[control] = name;
        public void SetAttributeTypeName(object control, string typeName) => types[control] = typeName;
        public void SetBindPropertyName(object control, string propertyName) => properties[control] = propertyName;
        public string GetAttributeName(object control) => names.TryGetValue(control, out string v) ? v : null;
        public string GetAttributeTypeName(object control) => types.TryGetValue(control, out string v) ? v : null;
        public string GetBindPropertyName(object control) => properties.TryGetValue(control, out string v) ? v : null;

        /// <summary>The controls bound to an attribute.</summary>
        internal IEnumerable<Control> Bound => names.Where(n => !string.IsNullOrEmpty(n.Value) && n.Key is Control).Select(n => (Control)n.Key);

        /// <summary>The bound property, or the control's natural value when the name is no property of it: an editable combo keeps its text.</summary>
        internal PropertyInfo Property(Control control)
        {
            string name = GetBindPropertyName(control);
            PropertyInfo property = string.IsNullOrEmpty(name) ? null : control.GetType().GetProperty(name);
            if (property != null)
                return property;
            string natural = control is CheckBox || control is RadioButton ? "Checked"
                : control is NumericUpDown || control is DateTimePicker ? "Value"
                : control is ComboBox combo && combo.DropDownStyle != ComboBoxStyle.DropDownList ? "Text"
                : control is ListControl || control is UIControls.ImageListComboBox ? "SelectedIndex" : "Text";
            return control.GetType().GetProperty(natural);
        }

        internal object GetValue(Control control) => Property(control).GetValue(control);

        internal void SetValue(Control control, object value)
        {
            PropertyInfo property = Property(control);
            Type type = property.PropertyType;
            object converted = type == typeof(DateTime) ? Convert.ToDateTime(value, CultureInfo.InvariantCulture)
                : type == typeof(bool) && value is string text && int.TryParse(text, out int number) ? number != 0
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            property.SetValue(control, converted);
        }
    }

    public class ApplicationFormBase : Form
    {
        protected StructuresExtender structuresExtender = new StructuresExtender();

        /// <summary>Reads the values saved last under "standard" into the bound controls.</summary>
        public virtual void InitializeForm()
        {
            LoadValues("standard");
        }

        internal string AttributesFolder => Path.Combine(HostSide.ModelPath, "attributes");

        internal string AttributesFile(string name) => Path.Combine(AttributesFolder, name + "." + GetType().Name);

        internal Dictionary<string, object> GetValues() =>
            structuresExtender.Bound.ToDictionary(c => structuresExtender.GetAttributeName(c), c => structuresExtender.GetValue(c));

        internal void SetValues(IDictionary<string, object> values)
        {
            foreach (Control control in structuresExtender.Bound)
                if (values.TryGetValue(structuresExtender.GetAttributeName(control), out object value))
                    structuresExtender.SetValue(control, value);
        }

        /// <summary>Saves the bound values under a name, one line "attribute value" each.</summary>
        internal void SaveValues(string name)
        {
            Directory.CreateDirectory(AttributesFolder);
            File.WriteAllLines(AttributesFile(name), GetValues().Select(v => v.Key + " " + Convert.ToString(v.Value is DateTime d ? d.ToString("o") : v.Value, CultureInfo.InvariantCulture)));
        }

        internal bool LoadValues(string name)
        {
            if (!File.Exists(AttributesFile(name)))
                return false;
            SetValues(File.ReadAllLines(AttributesFile(name)).Where(l => l.Length > 0)
                .ToDictionary(l => l.Split(' ')[0], l => (object)(l.Contains(' ') ? l.Substring(l.IndexOf(' ') + 1) : "")));
            return true;
        }
    }

    public class PluginFormBase : ApplicationFormBase
    {
        private string Key => GetType().FullName;

        /// <summary>Shows the plug-in's applied values; controls without one keep their defaults.</summary>
        public override void InitializeForm()
        {
            if (HostSide.PluginAttributes.TryGetValue(Key, out var values))
                SetValues(values);
        }

        public void SetAttributeValue(Control control, object value) => structuresExtender.SetValue(control, value);

        /// <summary>Hands the bound values to the host as the plug-in's attributes; an empty box leaves its attribute unset.</summary>
        public bool Apply()
        {
            HostSide.PluginAttributes[Key] = structuresExtender.Bound.Where(c => !(structuresExtender.GetValue(c) is string text) || text.Length > 0).ToDictionary(c => structuresExtender.GetAttributeName(c), c =>
            {
                object value = structuresExtender.GetValue(c);
                switch (structuresExtender.GetAttributeTypeName(c))
                {
                    case "Integer": return value is bool b ? (b ? 1 : 0) : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    case "Double": return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    default: return (object)Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            });
            return true;
        }
    }
}

namespace Tekla.Structures.Dialog.UIControls
{
    /// <summary>Saves and loads the form's bound values under a name, in the model's attributes folder.</summary>
    public class SaveLoad : UserControl
    {
        public enum HelpFileTypeEnum { General }

        private readonly ComboBox names = new ComboBox { Name = "SaveLoadNames", Width = 160, Text = "standard" };
        private readonly TextBox saveAs = new TextBox { Name = "SaveLoadSaveAs", Width = 160 };

        public SaveLoad()
        {
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            var save = new Button { Name = "SaveLoadSave", Text = "Save", AutoSize = true };
            var load = new Button { Name = "SaveLoadLoad", Text = "Load", AutoSize = true };
            var saveAsButton = new Button { Name = "SaveLoadSaveAsButton", Text = "Save as", AutoSize = true };
            save.Click += (s, e) => Form?.SaveValues(names.Text);
            load.Click += (s, e) => Form?.LoadValues(names.Text);
            saveAsButton.Click += (s, e) =>
            {
                if (Form == null || saveAs.Text.Trim().Length == 0)
                    return;
                Form.SaveValues(saveAs.Text.Trim());
                names.Text = saveAs.Text.Trim();
                FillNames();
            };
            names.DropDown += (s, e) => FillNames();
            row.Controls.AddRange(new Control[] { save, load, names, saveAsButton, saveAs });
            Controls.Add(row);
        }

        /// <summary>
        /// The help properties are only stored and never read: this stub has no Help button, unlike
        /// the host's SaveLoad control, which opens the help they name.
        /// </summary>
        public HelpFileTypeEnum HelpFileType { get; set; }
        public string HelpKeyword { get; set; }
        public string HelpUrl { get; set; }
        public string SaveAsText { get => saveAs.Text; set => saveAs.Text = value ?? ""; }
        public string UserDefinedHelpFilePath { get; set; }

        private ApplicationFormBase Form => FindForm() as ApplicationFormBase;

        private void FillNames()
        {
            names.Items.Clear();
            if (Form != null && Directory.Exists(Form.AttributesFolder))
                names.Items.AddRange(Directory.GetFiles(Form.AttributesFolder, "*." + Form.GetType().Name).Select(Path.GetFileNameWithoutExtension).ToArray());
        }
    }

    /// <summary>A drop-down list of the images of an image list.</summary>
    public class ImageListComboBox : UserControl
    {
        private readonly ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DrawMode = DrawMode.OwnerDrawFixed };
        private ImageList imageList;
        private int selectedIndex = -1;

        public ImageListComboBox()
        {
            Controls.Add(list);
            list.DropDown += (s, e) => Fill();
            list.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index >= 0 && imageList != null && e.Index < imageList.Images.Count)
                    e.Graphics.DrawImage(imageList.Images[e.Index], e.Bounds.Location);
            };
            list.SelectedIndexChanged += (s, e) =>
            {
                selectedIndex = list.SelectedIndex;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler SelectedIndexChanged;

        public ImageList ImageList { get => imageList; set { imageList = value; Fill(); } }
        public string DefaultValue { get; set; }
        public Color HoverColor { get; set; }
        public string ToolTipText { get; set; }
        public object SelectedItem { get; set; }

        /// <summary>Kept while the image list is still empty, and applied once it has images.</summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                Fill();
            }
        }

        private void Fill()
        {
            int count = imageList?.Images.Count ?? 0;
            if (list.Items.Count != count)
            {
                list.Items.Clear();
                for (int i = 0; i < count; i++)
                    list.Items.Add(i);
            }
            if (selectedIndex < count && list.SelectedIndex != selectedIndex)
                list.SelectedIndex = selectedIndex;
        }
    }
}
