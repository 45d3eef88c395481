/*
 * Builds drawing marks for parts and rebars from a layout string and inserts them into a drawing
 * view. Build splits the layout into entries, and the subclass's Resolve turns each code into a
 * MarkItem through Common. Common reads text and numeric attributes through two callbacks that the
 * subclass supplies. Items are grouped into rows at NewLine entries: the text items of a row are
 * joined into one Text object, and its symbol items follow that text along the row. Measure sizes
 * the mark, and Draw calls Insert to place the rows, turned along a line or by the angle that
 * SetSymbolAngle stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using ModelPart = Tekla.Structures.Model.Part;
using Reinforcement = Tekla.Structures.Model.Reinforcement;

namespace cs_net_lib
{
    /// <summary>
    /// Marks built from a layout string: entries joined by ",", each "code", "code.value" or, for
    /// length and size, "code.unit.format.precision".
    /// </summary>
    public class Drawings
    {
        /// <summary>
        /// Divisors that turn millimetres into the unit, indexed by the unit code listed in
        /// FormatLength's summary; codes 0 and 1 both keep millimetres.
        /// </summary>
        private static readonly double[] unitFactors = { 1, 1, 10, 1000, 25.4, 304.8 };
        /// <summary>
        /// Rounding steps indexed by the precision code; for example, code 3 rounds to whole units
        /// of the chosen unit.
        /// </summary>
        private static readonly double[] precisionSteps = { 0.001, 0.01, 0.1, 1, 10, 100 };
        /// <summary>
        /// Number formats indexed by the format code: codes 0-3 give that many fixed decimals, and
        /// code 4 drops trailing zeros up to three decimals.
        /// </summary>
        private static readonly string[] formats = { "0", "0.0", "0.00", "0.000", "0.###" };

        public class Size
        {
            public double Width { get; set; }
            public double Height { get; set; }
        }

        /// <summary>The localization key of an attribute type: its name in words, "Part Position".</summary>
        public static string GetPartTranslationValue(DrawingPartMark.AttributePartTypes type) =>
            System.Text.RegularExpressions.Regex.Replace(type.ToString(), "(?<=[a-z])(?=[A-Z])", " ");

        public static int GetPartCodeValue(DrawingPartMark.AttributePartTypes type) => (int)type;
        public static int GetCodeValue(DrawingPartMark.AttributePartTypes type) => (int)type;
        public static int GetCodeValue(DrawingMark.AttributeTypes type) => (int)type;

        /// <summary>
        /// A length in millimetres as text: unit 0 auto (mm), 1 mm, 2 cm, 3 m, 4 inch, 5 foot;
        /// format 0-3 fixed decimals, 4 as few as needed; precision the step it is rounded to,
        /// 0.001, 0.01, 0.1, 1, 10 or 100.
        /// </summary>
        public static string FormatLength(double millimetres, int unit, int format, int precision)
        {
            // Codes out of range are clamped to the nearest table entry instead of throwing; for
            // example, unit 9 is read as foot and a negative unit as auto.
            double value = millimetres / unitFactors[Math.Max(0, Math.Min(unit, unitFactors.Length - 1))];
            double step = precisionSteps[Math.Max(0, Math.Min(precision, precisionSteps.Length - 1))];
            // Rounding is done in the chosen unit, not in millimetres. For 1234.5 mm with unit 3
            // and precision 2: 1.2345 / 0.1 = 12.345, which rounds to 12, and 12 times 0.1 is 1.2;
            // format 4 then prints "1.2".
            value = Math.Round(value / step) * step;
            // The invariant culture keeps a dot as the decimal separator whatever the machine's
            // locale.
            return value.ToString(formats[Math.Max(0, Math.Min(format, formats.Length - 1))], CultureInfo.InvariantCulture);
        }

        /// <summary>One entry of a mark; its text is what it shows.</summary>
        public class MarkItem
        {
            /// <summary>
            /// Starts empty, so the prefixing in Build and the length check in RowText do not meet
            /// null for items built without text.
            /// </summary>
            public string Text = "";
            /// <summary>
            /// When set, the item is drawn as a symbol after the row's text, and its Text is left
            /// out of the row text.
            /// </summary>
            public SymbolInfo Symbol;
            /// <summary>
            /// A row break: the item carries no text and is never drawn itself.
            /// </summary>
            public bool NewLine;

            public override string ToString() => Text;
        }

        /// <summary>
        /// Holds the resolved items and their measured size. A subclass supplies Resolve and calls
        /// Build from its constructor, after it has set the object that its callbacks read.
        /// </summary>
        public abstract class Mark
        {
            protected readonly View view;
            private readonly List<MarkItem> items = new List<MarkItem>();
            private readonly double rowDistance;
            private readonly string prefix;
            /// <summary>
            /// Angle in degrees, stored by SetSymbolAngle and used by Insert when alongLine is
            /// false; it stays 0 until SetSymbolAngle is called.
            /// </summary>
            private double angle;

            protected Mark(View view, double rowDistance, string prefix)
            {
                this.view = view;
                this.rowDistance = rowDistance;
                this.prefix = prefix ?? "";
            }

            public Size TotalSize { get; private set; } = new Size();
            public int Count => items.Count;
            public object this[int index] => items[index];

            /// <summary>
            /// Falls back to 1 when there is no view, so symbol sizes stay defined.
            /// </summary>
            private double Scale => view?.Attributes.Scale ?? 1;
            /// <summary>
            /// The width each symbol takes in a row: the height of the default text font, scaled by
            /// the view.
            /// </summary>
            private double SymbolSize => new Text.TextAttributes().Font.Height * Scale;

            /// <summary>Reads the layout, resolves each entry and measures the mark.</summary>
            protected void Build(string layout)
            {
                // Empty entries from doubled or trailing commas are skipped, and a null layout
                // gives no items.
                foreach (string entry in (layout ?? "").Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int dot = entry.IndexOf('.');
                    // An entry whose code is not an integer, such as "x.1", is ignored.
                    if (!int.TryParse(dot < 0 ? entry : entry.Substring(0, dot), out int code))
                        continue;
                    MarkItem item = Resolve(code, dot < 0 ? "" : entry.Substring(dot + 1));
                    if (item != null)
                        items.Add(item);
                }
                // The prefix goes in front of the first item only when that item is text, so a
                // mark that starts with a row break or a symbol gets no prefix.
                if (items.Count > 0 && !items[0].NewLine && items[0].Symbol == null)
                    items[0].Text = prefix + items[0].Text;
                Measure();
            }

            /// <summary>The entry of that code and value; null for a code that is no attribute.</summary>
            protected abstract MarkItem Resolve(int code, string value);

            protected MarkItem Common(DrawingPartMark.AttributePartTypes type, string value, Func<string, string> property, Func<string, double> number)
            {
                string[] parts = value.Split('.');
                // Reads field i of the value as an integer, or takes the fallback; a length entry
                // without fields uses unit 1 (mm), format 4 and precision 3 (whole units).
                Func<int, int, int> part = (i, fallback) => parts.Length > i && int.TryParse(parts[i], out int n) ? n : fallback;
                Func<double, string> length = mm => FormatLength(mm, part(0, 1), part(1, 4), part(2, 3));
                switch (type)
                {
                    case DrawingPartMark.AttributePartTypes.NewLine: return new MarkItem { NewLine = true };
                    case DrawingPartMark.AttributePartTypes.Name: return new MarkItem { Text = property("NAME") };
                    case DrawingPartMark.AttributePartTypes.Profile: return new MarkItem { Text = property("PROFILE") };
                    case DrawingPartMark.AttributePartTypes.Material: return new MarkItem { Text = property("MATERIAL") };
                    case DrawingPartMark.AttributePartTypes.Class: return new MarkItem { Text = property("CLASS") };
                    case DrawingPartMark.AttributePartTypes.Finish: return new MarkItem { Text = property("FINISH") };
                    case DrawingPartMark.AttributePartTypes.PartPosition: return new MarkItem { Text = property("PART_POS") };
                    case DrawingPartMark.AttributePartTypes.AssemblyPosition: return new MarkItem { Text = property("ASSEMBLY_POS") };
                    case DrawingPartMark.AttributePartTypes.Length: return new MarkItem { Text = length(number("LENGTH")) };
                    case DrawingPartMark.AttributePartTypes.Size:
                        // A NaN diameter selects width*height; for example, 200 and 300 mm with
                        // the default fields give "200*300".
                        return new MarkItem { Text = double.IsNaN(number("DIAMETER")) ? length(number("WIDTH")) + "*" + length(number("HEIGHT")) : length(number("DIAMETER")) };
                    case DrawingPartMark.AttributePartTypes.Symbol:
                        int dot = value.LastIndexOf('.');
                        // The value is "name.index": the text before the last dot is the symbol's
                        // name and the last field is its index. Without a dot the whole value is
                        // the name and the index is 0.
                        return new MarkItem { Text = value, Symbol = new SymbolInfo(dot < 0 ? value : value.Substring(0, dot), dot < 0 ? 0 : part(parts.Length - 1, 0)) };
                    case DrawingPartMark.AttributePartTypes.UDA: return new MarkItem { Text = property("\u0001" + value) };
                    case DrawingPartMark.AttributePartTypes.Text: return new MarkItem { Text = value };
                    // For a template entry, the value itself is the name of the report property to
                    // read.
                    case DrawingPartMark.AttributePartTypes.Template: return new MarkItem { Text = property(value) };
                }
                return null;
            }

            /// <summary>
            /// Splits the items at NewLine items; there is always at least one row, and a trailing
            /// NewLine gives an empty last row.
            /// </summary>
            private List<List<MarkItem>> Rows()
            {
                var rows = new List<List<MarkItem>> { new List<MarkItem>() };
                foreach (MarkItem item in items)
                    if (item.NewLine)
                        rows.Add(new List<MarkItem>());
                    else
                        rows[rows.Count - 1].Add(item);
                return rows;
            }

            /// <summary>
            /// Empty text items are left out, so they add no double spaces.
            /// </summary>
            private static string RowText(List<MarkItem> row) => string.Join(" ", row.Where(i => i.Symbol == null && i.Text.Length > 0).Select(i => i.Text));

            /// <summary>
            /// Measures text with a Text object that is built in the view at the origin, with
            /// default attributes, and never inserted.
            /// </summary>
            private RectangleBoundingBox Box(string text) => new Text(view, new Point(), text, new Text.TextAttributes()).GetObjectAlignedBoundingBox();

            /// <summary>Width: the widest row and the row distance after it; height: the rows and the distances between them.</summary>
            private void Measure()
            {
                List<List<MarkItem>> rows = Rows();
                // The height of one row is taken from the box of empty text, so every row counts
                // as equally tall.
                double rowHeight = Box("").Height;
                // Example: rows 50 and 80 wide, row distance 5 and row height 10 give Width 80 + 5
                // = 85 and Height 2*10 + 1*5 = 25; a mark without items has height 0 but still the
                // row distance as its width.
                TotalSize = new Size
                {
                    Width = rows.Max(r => (RowText(r).Length > 0 ? Box(RowText(r)).Width : 0) + r.Count(i => i.Symbol != null) * SymbolSize) + rowDistance,
                    Height = items.Count == 0 ? 0 : rows.Count * rowHeight + (rows.Count - 1) * rowDistance,
                };
            }

            /// <summary>Turns the mark along the line.</summary>
            public void SetSymbolAngle(Line line)
            {
                // The line's direction in degrees; for example, a line from (0,0) to (1,1) gives
                // 45.
                angle = Math.Atan2(line.EndPoint.Y - line.StartPoint.Y, line.EndPoint.X - line.StartPoint.X) * 180 / Math.PI;
                Measure();
            }

            /// <summary>Inserts the mark's rows into the view from the point on, along the line.</summary>
            protected bool Insert(Line line, Point point, bool alongLine)
            {
                // The angle comes from the line when alongLine is set, and otherwise from the
                // stored angle.
                double turn = alongLine ? Math.Atan2(line.EndPoint.Y - line.StartPoint.Y, line.EndPoint.X - line.StartPoint.X) * 180 / Math.PI : angle;
                Vector along = new Vector(Math.Cos(turn * Math.PI / 180), Math.Sin(turn * Math.PI / 180), 0);
                // down is along turned by -90 degrees, so for a left-to-right line (along (1,0))
                // the rows stack downward (down (0,-1)).
                Vector down = new Vector(along.Y, -along.X, 0);
                double rowHeight = Box("").Height;
                List<List<MarkItem>> rows = Rows();
                bool inserted = true;
                for (int r = 0; r < rows.Count; r++)
                {
                    // Row r starts r row heights plus r row distances from the point.
                    Point start = point + down * (r * (rowHeight + rowDistance));
                    string text = RowText(rows[r]);
                    double width = 0;
                    if (text.Length > 0)
                    {
                        var attributes = new Text.TextAttributes { Angle = turn };
                        // &= goes on after a failed insert, but the result is false if any insert
                        // failed.
                        inserted &= new Text(view, new Point(start), text, attributes).Insert();
                        width = Box(text).Width;
                    }
                    foreach (MarkItem symbol in rows[r].Where(i => i.Symbol != null))
                    {
                        // Symbols follow the row text end to end, each moving the next one
                        // SymbolSize further along the row.
                        var inserting = new Symbol(view, start + along * width, symbol.Symbol);
                        inserting.Attributes.Angle = turn;
                        inserted &= inserting.Insert();
                        width += SymbolSize;
                    }
                }
                return inserted;
            }
        }

        /// <summary>A mark of a part.</summary>
        public class DrawingPartMark : Mark
        {
            /// <summary>
            /// The values are the layout codes, so the order of the names fixes the codes.
            /// </summary>
            public enum AttributePartTypes
            {
                NewLine, Name, Profile, Material, Length, Size, Class, Finish, PartPosition, AssemblyPosition, Symbol, UDA, Text, Template
            }

            private readonly ModelPart part;

            public DrawingPartMark(ModelPart part, View view, string items, string standard, string textStandard, int frameType, string prefix, double rowDistance, object reserved = null)
                : this(part, view, items, standard, textStandard, frameType, 0, prefix, rowDistance, reserved) { }

            public DrawingPartMark(ModelPart part, View view, string items, string standard, string textStandard, int frameType, int frameColor, string prefix, double rowDistance, object reserved = null)
                : base(view, rowDistance, prefix)
            {
                this.part = part;
                // Build runs after part is set, because the Resolve callbacks read it.
                Build(items);
            }

            protected override MarkItem Resolve(int code, string value)
            {
                // A code outside the enum gives no item.
                if (!Enum.IsDefined(typeof(AttributePartTypes), code))
                    return null;
                return Common((AttributePartTypes)code, value, name =>
                {
                    string text = "";
                    if (name.StartsWith("\u0001"))
                        part.GetUserProperty(name.Substring(1), ref text);
                    else
                        part.GetReportProperty(name, ref text);
                    return text;
                }, name =>
                {
                    double number = double.NaN;
                    // For a part, DIAMETER always gives NaN, so its Size entry always prints
                    // width*height.
                    return name == "DIAMETER" || !part.GetReportProperty(name, ref number) ? double.NaN : number;
                });
            }

            public bool Draw(Line line, Point point) => Insert(line, point, true);
        }

        /// <summary>A mark of a rebar; its codes are those of the part mark.</summary>
        public class DrawingMark : Mark
        {
            /// <summary>
            /// Same names and order as AttributePartTypes; Resolve casts codes from one enum to the
            /// other, so the two must stay aligned.
            /// </summary>
            public enum AttributeTypes
            {
                NewLine, Name, Profile, Material, Length, Size, Class, Finish, PartPosition, AssemblyPosition, Symbol, UDA, Text, Template
            }

            private readonly Reinforcement rebar;

            /// <summary>
            /// The view is taken from the drawing rebar; a null rebar, or a view that is not a
            /// View, gives a null view, and the scale then falls back to 1.
            /// </summary>
            public DrawingMark(ReinforcementBase drawingRebar, string items, string standard, string textStandard, int frameType, double rowDistance, Reinforcement rebar)
                : base(drawingRebar?.View as View, rowDistance, "")
            {
                this.rebar = rebar;
                Build(items);
            }

            protected override MarkItem Resolve(int code, string value)
            {
                if (!Enum.IsDefined(typeof(AttributeTypes), code))
                    return null;
                return Common((DrawingPartMark.AttributePartTypes)code, value, name =>
                {
                    string text = "";
                    if (name.StartsWith("\u0001"))
                        rebar.GetUserProperty(name.Substring(1), ref text);
                    else
                        rebar.GetReportProperty(name == "PROFILE" ? "SIZE" : name, ref text);
                    return text;
                }, name =>
                {
                    double number = double.NaN;
                    // DIAMETER is read here like any other property, so a rebar's Size entry
                    // prints its diameter when that property can be read.
                    return rebar.GetReportProperty(name, ref number) ? number : double.NaN;
                });
            }

            /// <summary>Inserts the mark; alongLine turns it with the line, otherwise it keeps the angle SetSymbolAngle gave.</summary>
            public bool Draw(Line line, Point point, bool alongLine) => Insert(line, point, alongLine);
        }
    }
}
