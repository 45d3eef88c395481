/*
 * Builds tag marks for a list of parts and reinforcement on a drawing view, merges entries whose
 * mark text matches, and lays the result out along a horizontal or vertical line.
 * CreateDrawingMark turns each entry into a DrawingMarksCreator and groups equal texts under one
 * creator with a running count. It then adds a count prefix and, for every group but the first, a
 * leading plus element. DrawItems takes that list, sets each creator's symbol angle, measures the
 * groups, offsets the start point by the chosen tag position and places the groups end to end.
 * Each creator keeps its marks in a DrawingMarkCollection and recomputes its size after every
 * change.
 */
using System;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System.Collections.Generic;
using Tekla.Structures.Drawing;
using cs_net_lib;
using System.Linq;
using Part = Tekla.Structures.Model.Part;
using Line = Tekla.Structures.Drawing.Line;
using DrawingPartMark = cs_net_lib.Drawings.DrawingPartMark;
using DrawingMark = cs_net_lib.Drawings.DrawingMark;
using Size = cs_net_lib.Drawings.Size;

namespace CS_Linked_dimensions_Net_m117
{
    /// <summary>
    /// Class for creating and placing Drawing Part Marks.
    /// </summary>
    public class TagMarkCreator
    {
        private readonly Point firstPoint;
        private readonly Point secondPoint;
        private readonly View currentView;
        private readonly string tagItems;
        private readonly string tagStandard;

        /// <summary>
        /// Only the view, items and standard are used by the shown methods; tagItems and
        /// tagStandard go into every main mark that CreateDrawingMark builds, and tagStandard also
        /// into each creator.
        /// </summary>
        public TagMarkCreator(View currentView, Point first, Point second, string items, string standard)
        {
            this.currentView = currentView;
            this.firstPoint = first;
            this.secondPoint = second;
            this.tagItems = items;
            this.tagStandard = standard;
        }

        /// <summary>
        /// Creates the list of DrawingMarksCreator and groups marks with the same text.
        /// </summary>
        /// <param name="partList"></param>
        /// <param name="rowDistance"></param>
        /// <param name="tagIncludePartCount"></param>
        /// <returns></returns>
        public List<DrawingMarksCreator> CreateDrawingMark(List<Constants.PointWithPart> partList, double rowDistance, bool tagIncludePartCount)
        {
            // Groups are built in input order. The first entry with a given mark text becomes the
            // group, and later matches only raise its count, so the list holds one creator per
            // distinct text. Example: texts A, B, A give two creators, A with MarkCount 2 and B
            // with 1.
            List<DrawingMarksCreator> drawingMarks = new List<DrawingMarksCreator>();

            foreach (Constants.PointWithPart pointWithPart in partList)
            {
                DrawingMarksCreator newCreator = null;
                Part part = pointWithPart.part;

                // A part takes precedence, so an entry with both a part and a rebar gets only a
                // part mark. Entries with neither are skipped by the continue below.
                if (part != null)
                {
                    // The creator receives the same rowDistance and subtracts it once per mark
                    // when it sums widths and steps between marks.
                    DrawingPartMark newMark = new DrawingPartMark(
                        pointWithPart.part,
                        currentView,
                        tagItems,
                        tagStandard,
                        StringResources.bac(10455),
                        0,
                        string.Empty,
                        rowDistance,
                        null);
                    newCreator = new DrawingMarksCreator(pointWithPart.part, newMark, rowDistance, tagStandard);
                }
                else if (pointWithPart.rebar != null)
                {
                    // The creator keeps both the drawing reinforcement and the model
                    // reinforcement, so it can later build extra marks for the same rebar.
                    DrawingMark newMark = new DrawingMark(
                        pointWithPart.drawRebar,
                        tagItems,
                        tagStandard,
                        StringResources.bac(10455),
                        0,
                        rowDistance,
                        pointWithPart.rebar);
                    
                    newCreator = new DrawingMarksCreator(pointWithPart.rebar, pointWithPart.drawRebar, newMark, rowDistance, tagStandard);
                }
                else
                {
                    continue;
                }

                // Matching runs here, before any count or plus elements exist. CompareMarkText
                // checks list lengths and every element, so adding those extras earlier would stop
                // otherwise equal groups from matching.
                if (drawingMarks != null && drawingMarks.Count > 0)
                {
                    bool compare = true;
                    // The search stops at the first matching group. That group's count goes up and
                    // the new creator is dropped.
                    for (int i = 0; i < drawingMarks.Count && compare; i++)
                    {
                        if (newCreator.CompareMarkText(drawingMarks[i]))
                        {
                            compare = false;
                            drawingMarks[i].IncrementCount();
                        }
                    }

                    if (compare)
                    {
                        drawingMarks.Add(newCreator);
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    drawingMarks.Add(newCreator);
                }
            }

            // Decorations are added only after grouping has ended, so each count is final by the
            // time its prefix text is built.
            for (int i = 0; i < drawingMarks.Count; i++)
            {
                // A count prefix is added only when the option is on and MarkCount is above 1. The
                // first occurrence of a text sets MarkCount to 1, and each later match adds one.
                if (tagIncludePartCount && drawingMarks[i].MarkCount > 1)
                {
                    drawingMarks[i].AddCountBeforeMark(currentView);
                }

                // Every group but the first gets a plus element. Both calls insert at the front of
                // the list, and the plus is added after the count, so it is drawn first. For a
                // second group with count 3 the order is plus, count, main mark.
                if (i > 0)
                {
                    drawingMarks[i].AddPlusInMark(currentView, DrawingMarksCreator.DrawingMarkPosition.BeforeMainMark);
                }
            }

            return drawingMarks;
        }

        /// <summary>
        /// Sets all drawing marks in the correct position for the specified drawPoint.
        /// </summary>
        /// <param name="drawingMarksList"></param>
        /// <param name="drawPoint"></param>
        /// <param name="createHorizontal"></param>
        /// <param name="fromPoint"></param>
        /// <param name="leftPosition"></param>
        /// <param name="tagPosition"></param>
        public void DrawItems(List<DrawingMarksCreator> drawingMarksList, Point drawPoint, bool createHorizontal, Point fromPoint, bool leftPosition, Constants.TagPosition tagPosition)
        {
            // The gap between the marks and the reference line scales with the view. At scale 20
            // it is 0.8 × 20 = 16, and the same gap is added once to the total width.
            double defaultSpaceHeight = 0.8 * currentView.Attributes.Scale;
            double spaceHeight = defaultSpaceHeight;

            Point toPoint;
            Vector lineVector;
            Vector distanceVector;

            // Horizontal layout runs the marks along +X and offsets them along +Y. Vertical layout
            // runs along +Y and offsets along −X. In both cases the offset points to the left of
            // the line direction.
            if (createHorizontal)
            {
                toPoint = new Point(fromPoint + new Vector(100, 0, 0));
                lineVector = new Vector(1, 0, 0);
                distanceVector = new Vector(0, 1, 0);
            }
            else
            {
                toPoint = new Point(fromPoint + new Vector(0, 100, 0));
                lineVector = new Vector(0, 1, 0);
                distanceVector = new Vector(-1, 0, 0);
            }

            // The reference line runs 100 units from fromPoint along the line direction. Each mark
            // uses it to set its symbol angle, and it is passed to each Draw call.
            Line referenceLine = new Line(currentView, fromPoint, toPoint);

            // GetSetSize also sets each creator's symbol angle and recomputes its size. It must
            // therefore run before any of the sizes below are used.
            Size textSize = GetSetSize(drawingMarksList, referenceLine, spaceHeight);
            // Moves the start point off the line. Example with text height 10 and gap 16: Above
            // moves 26 along the offset direction, Below moves 16 against it, and any other
            // position moves 5, which is half the height.
            switch (tagPosition)
            {
                case Constants.TagPosition.Above:
                    distanceVector *= (textSize.Height + spaceHeight);
                    drawPoint += distanceVector;
                    break;
                case Constants.TagPosition.Below:
                    distanceVector *= spaceHeight;
                    drawPoint -= distanceVector;
                    break;
                default:
                    distanceVector *= (textSize.Height / 2);
                    drawPoint += distanceVector;
                    break;
            }

            // With leftPosition the start moves back along the line by the full width, which
            // includes one gap, so the row ends one gap short of the original point. Example:
            // creator widths 46 and 30 with gap 16 shift the start back by 92.
            double totalWidth = textSize.Width;
            if (leftPosition)
            {
                drawPoint = cs_net_lib.Geo.MovePoint(new Point(drawPoint), -1 * lineVector, totalWidth);
            }

            // The width is reset and reused as the running offset. Each creator starts where the
            // previous one's TotalSize ends, with no extra space between groups.
            totalWidth = 0;
            for (int i = 0; i < drawingMarksList.Count; i++)
            {
                DrawingMarksCreator creator = drawingMarksList[i];

                Point next = cs_net_lib.Geo.MovePoint(new Point(drawPoint), lineVector, totalWidth);

                creator.Draw(lineVector, next, referenceLine);
                totalWidth += creator.TotalSize.Width;
            }
        }

        /// <summary>
        /// Sums the widths of all creators, keeps the tallest height, then adds the gap once to the
        /// width. It changes each creator through SetSymbolAngle before reading that creator's
        /// size.
        /// </summary>
        private Size GetSetSize(List<DrawingMarksCreator> drawingMarksList, Line referenceLine, double defaultSpaceHeight)
        {
            Size markOutlineSize = new Size();

            foreach (DrawingMarksCreator creator in drawingMarksList)
            {
                creator.SetSymbolAngle(referenceLine);
                Size newSize = creator.TotalSize;

                markOutlineSize.Width += newSize.Width;
                if (Compare.GT(newSize.Height, markOutlineSize.Height))
                {
                    markOutlineSize.Height = newSize.Height;
                }
            }

            markOutlineSize.Width += defaultSpaceHeight;

            return markOutlineSize;
        }

        /// <summary>
        /// Class contains a parent Drawing Part Mark or a Drawing Mark with all additional Drawing Parts Marks and additional Drawing Mark. 
        /// </summary>
        public class DrawingMarksCreator
        {
            /// <summary>
            /// Subtracted once per mark both when widths are summed and when marks are placed, so
            /// the measured size and the drawn layout agree.
            /// </summary>
            private readonly double rowDistance;
            /// <summary>
            /// Only one of part or rebar is set, depending on the constructor used. IsPartMark
            /// decides which one the count and plus marks are built from.
            /// </summary>
            private readonly Part part;
            private readonly Reinforcement rebar;
            private readonly ReinforcementBase drawRebar;
            private readonly string tagStandard;

            /// <summary>
            /// Wraps the main part mark in a new collection, then calls GetSize. That call replaces
            /// the collection's initial size, which is the main mark's own size, with the summed
            /// width minus rowDistance.
            /// </summary>
            public DrawingMarksCreator(Part part, DrawingPartMark mainDrawingMark, double rowDist, string standard)
            {
                this.part = part;
                this.rebar = null;
                this.drawRebar = null;
                this.MainMark = new DrawingMarkCollection(mainDrawingMark);
                this.rowDistance = rowDist;
                this.tagStandard = standard;
                // The count starts at 1, for this entry. It rises only through IncrementCount when
                // later entries match this group.
                this.MarkCount = 1;

                GetSize();
                this.IsPartMark = true;
            }

            /// <summary>
            /// Works like the part constructor but leaves part null. IsPartMark is then false, and
            /// later extra marks are built as DrawingMark objects for the rebar.
            /// </summary>
            public DrawingMarksCreator(Reinforcement rebar, ReinforcementBase drawRebar, DrawingMark mainDrawingMark, double rowDist, string standard)
            {
                this.part = null;
                this.rebar = rebar;
                this.drawRebar = drawRebar;
                this.MainMark = new DrawingMarkCollection(mainDrawingMark);
                this.rowDistance = rowDist;
                this.tagStandard = standard;
                this.MarkCount = 1;

                GetSize();
                this.IsPartMark = false;
            }

            /// <summary>
            /// DrawingMarkCollection with main Drawing Part Mark or main Drawing Mark for member.
            /// </summary>
            public DrawingMarkCollection MainMark
            {
                get;
                private set;
            }

            /// <summary>
            /// Total size of all Part Marks.
            /// </summary>
            public Size TotalSize
            {
                // Rebuilt by GetSize after every change to the marks. DrawItems uses its width as
                // the step from one creator to the next.
                get;
                private set;
            }

            /// <summary>
            /// Bool to check if tag is Part Mark or regular Mark.
            /// </summary>
            public bool IsPartMark
            {
                get;
                private set;
            }

            /// <summary>
            /// Amount of same parts.
            /// </summary>
            public int MarkCount
            {
                get;
                protected set;
            }

            /// <summary>
            /// Adds count number to drawing mark.
            /// </summary>
            /// <param name="view"></param>
            public void AddCountBeforeMark(View view)
            {
                // IsPartMark decides the kind of prefix mark: a part group gets a DrawingPartMark
                // and a rebar group a DrawingMark. The text joins the mark's text code with
                // MarkCount between two resource strings. Each call inserts one more prefix at the
                // front.
                if (IsPartMark)
                {
                    string text = Drawings.GetCodeValue(DrawingPartMark.AttributePartTypes.Text).ToString() + StringResources.bac(15551) + MarkCount.ToString() + StringResources.bac(15819);
                    DrawingPartMark mark = new DrawingPartMark(
                        part,
                        view,
                        text,
                        tagStandard,
                        tagStandard,
                        0,
                        0,
                        "",
                        0,
                        null);
                    AddDrawingPartMark(mark, DrawingMarkPosition.BeforeMainMark);
                }
                else
                {
                    string text = Drawings.GetCodeValue(DrawingMark.AttributeTypes.Text).ToString() + StringResources.bac(15551) + MarkCount.ToString() + StringResources.bac(15819);
                    DrawingMark mark = new DrawingMark(
                        drawRebar,
                        text,
                        tagStandard,
                        string.Empty,
                        0,
                        0,
                        rebar);
                    AddDrawingMark(mark, DrawingMarkPosition.BeforeMainMark);
                }
                GetSize();
            }

            /// <summary>
            /// Adds plus sign to drawing mark.
            /// </summary>
            /// <param name="view"></param>
            /// <param name="position"></param>
            public void AddPlusInMark(View view, DrawingMarkPosition position)
            {
                // Builds the same kind of one-element text mark as AddCountBeforeMark, holding the
                // text code and one resource string. The caller chooses the side through position,
                // and CreateDrawingMark passes BeforeMainMark.
                if (IsPartMark)
                {
                    string text = Drawings.GetCodeValue(DrawingPartMark.AttributePartTypes.Text).ToString() + StringResources.bac(15813);
                    DrawingPartMark mark = new DrawingPartMark(
                        part,
                        view,
                        text,
                        tagStandard,
                        tagStandard,
                        0,
                        0,
                        "",
                        0,
                        null);
                    AddDrawingPartMark(mark, position);
                }
                else
                {
                    string text = Drawings.GetCodeValue(DrawingMark.AttributeTypes.Text).ToString() + StringResources.bac(15813);
                    DrawingMark mark = new DrawingMark(
                        drawRebar,
                        text,
                        tagStandard,
                        string.Empty,
                        0,
                        0,
                        rebar);
                    AddDrawingMark(mark, position);
                }
                GetSize();
            }

            /// <summary>
            /// Compares the Mark Text of both collections and returns true if they are the same.
            /// </summary>
            /// <param name="creator"></param>
            /// <returns></returns>
            public bool CompareMarkText(DrawingMarksCreator creator)
            {
                // Two creators match only if both list lengths agree. This guard also lets
                // CompareMarkItems index this collection's lists with the other's indices without
                // running past the end. At grouping time a part group and a rebar group never
                // match, because their part list lengths are 1 and 0.
                int mark1Count = this.MainMark.PartMarkList.Count;
                int mark2Count = creator.MainMark.PartMarkList.Count;

                if (mark1Count == mark2Count)
                {
                    if (this.MainMark.RebarMarkList.Count == creator.MainMark.RebarMarkList.Count)
                    {
                        if (this.MainMark.CompareMarkItems(creator.MainMark))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Functions that draws the Part Mark and sets it in the specified point.
            /// </summary>
            /// <param name="directionVector"></param>
            /// <param name="point"></param>
            /// <param name="line"></param>
            public void Draw(Vector directionVector, Point point, Line line)
            {
                // Marks are placed end to end from point. Each mark starts at the sum of the
                // earlier widths, each reduced by rowDistance, which is the same step
                // SetAllPartMarkSizes uses. Example: widths 20 and 30 with rowDistance 2 give
                // offsets 0 and 18. Part marks are drawn first, and rebar marks continue from the
                // last offset.
                double markDistance = 0;

                for (int i = 0; i < MainMark.PartMarkList.Count; i++)
                {
                    DrawingPartMark m = MainMark.PartMarkList[i];
                    Point next = cs_net_lib.Geo.MovePoint(new Point(point), directionVector, markDistance);

                    m.Draw(line, next);
                    markDistance += m.TotalSize.Width - rowDistance;
                }
                for (int i = 0; i < MainMark.RebarMarkList.Count; i++)
                {
                    DrawingMark m = MainMark.RebarMarkList[i];
                    Point next = cs_net_lib.Geo.MovePoint(new Point(point), directionVector, markDistance);

                    m.Draw(line, next, true);
                    markDistance += m.TotalSize.Width - rowDistance;
                }
            }

            /// <summary>
            /// Returns the count of all Part Marks in collection
            /// </summary>
            /// <returns></returns>
            public int GetAllMarksCount()
            {
                return this.MainMark.PartMarkList.Count + this.MainMark.RebarMarkList.Count;
            }

            /// <summary>
            /// Gets and sets the correct size of all drawing marks in this creator.
            /// </summary>
            /// <returns></returns>
            public Size GetSize()
            {
                // A new Size is filled from the recomputed collection size, so TotalSize and
                // MainMark.MarkSize are separate objects.
                this.TotalSize = new Size();
                this.MainMark.MarkSize = SetAllPartMarkSizes(rowDistance);

                this.TotalSize.Width = MainMark.MarkSize.Width;
                this.TotalSize.Height = MainMark.MarkSize.Height;

                return this.TotalSize;
            }

            /// <summary>
            /// Use this funktion when the count of this creator should be incremented.
            /// </summary>
            public void IncrementCount()
            {
                this.MarkCount += 1;
            }

            /// <summary>
            /// Sets the correct position for all Part Marks based on the distancen to the main line.
            /// </summary>
            /// <param name="line"></param>
            public void SetSymbolAngle(Line line)
            {
                // Only part marks get a symbol angle here. Sizes are recomputed afterwards so that
                // TotalSize reflects the marks once the angle is set.
                foreach (DrawingPartMark p in this.MainMark.PartMarkList)
                {
                    p.SetSymbolAngle(line);
                }
                GetSize();
            }

            private void AddDrawingPartMark(DrawingPartMark newMark, DrawingMarkPosition position)
            {
                // Any position other than BehindMainMark prepends the mark. A new list with the
                // mark first is assigned to PartMarkList, which replaces the list object instead
                // of inserting into it.
                switch (position)
                {
                    case DrawingMarkPosition.BehindMainMark:
                        MainMark.PartMarkList.Add(newMark);
                        break;
                    default:
                        List<DrawingPartMark> list = new List<DrawingPartMark>();
                        list.Add(newMark);
                        list.AddRange(MainMark.PartMarkList);
                        MainMark.PartMarkList = list;
                        break;
                }

                GetSize();
            }
            private void AddDrawingMark(DrawingMark newMark, DrawingMarkPosition position)
            {
                // Follows the same rule as AddDrawingPartMark, but on RebarMarkList.
                switch (position)
                {
                    case DrawingMarkPosition.BehindMainMark:
                        MainMark.RebarMarkList.Add(newMark);
                        break;
                    default:
                        List<DrawingMark> list = new List<DrawingMark>();
                        list.Add(newMark);
                        list.AddRange(MainMark.RebarMarkList);
                        MainMark.RebarMarkList = list;
                        break;
                }

                GetSize();
            }

            private Size SetAllPartMarkSizes(double rowDistance)
            {
                // The width is the sum of each mark's width minus rowDistance, and the height is
                // that of the tallest mark. Example: part marks 20 and 30 wide and 8 and 12 high,
                // with rowDistance 2, give 46 by 12.
                Size markOutlineSize = new Size();

                foreach (DrawingPartMark drawMark in this.MainMark.PartMarkList)
                {
                    Size markSize = drawMark.TotalSize;
                    markOutlineSize.Width += markSize.Width - rowDistance;
                    if (Compare.GT(markSize.Height, markOutlineSize.Height))
                    {
                        markOutlineSize.Height = markSize.Height;
                    }
                }

                foreach (DrawingMark drawMark in this.MainMark.RebarMarkList)
                {
                    Size markSize = drawMark.TotalSize;
                    markOutlineSize.Width += markSize.Width - rowDistance;
                    if (Compare.GT(markSize.Height, markOutlineSize.Height))
                    {
                        markOutlineSize.Height = markSize.Height;
                    }
                }
                return markOutlineSize;
            }

            /// <summary>
            /// Enum for marks, where to include the new Drawing Part Mark. 
            /// </summary>
            public enum DrawingMarkPosition
            {
                /// <summary>
                /// Includes the new Drawing Part Mark before the parent mark.
                /// </summary>
                BeforeMainMark,
                /// <summary>
                /// Includes the new Drawing Part Mark after the parent mark.
                /// </summary>
                BehindMainMark
            }

            /// <summary>
            /// Collection class that groups Drawing Part Marks and also Drawing Marks.
            /// </summary>
            public class DrawingMarkCollection
            {
                /// <summary>
                /// Constuctor automatically initialize the List of Drawing Part Marks and adds the parement Drawing Part mark.
                /// </summary>
                /// <param name="mainDrawingMark"></param>
                public DrawingMarkCollection(DrawingPartMark mainDrawingMark)
                {
                    // The main mark is the first entry of its list, and the other list starts
                    // empty. MarkSize starts as the main mark's size until the owning creator
                    // calls GetSize.
                    this.PartMarkList = new List<DrawingPartMark>();
                    PartMarkList.Add(mainDrawingMark);
                    this.RebarMarkList = new List<DrawingMark>();
                    this.MarkSize = mainDrawingMark.TotalSize;
                }

                /// <summary>
                /// Constuctor automatically initialize the List of Drawing Marks and adds the parement Drawing mark.
                /// </summary>
                /// <param name="mainDrawingMark"></param>
                public DrawingMarkCollection(DrawingMark mainDrawingMark)
                {
                    this.PartMarkList = new List<DrawingPartMark>();
                    this.RebarMarkList = new List<DrawingMark>();
                    RebarMarkList.Add(mainDrawingMark);
                    this.MarkSize = mainDrawingMark.TotalSize;
                }

                /// <summary>
                /// List of all Drawing Part Marks.
                /// </summary>
                public List<DrawingPartMark> PartMarkList
                {
                    get;
                    set;
                }

                /// <summary>
                /// List of all Drawing Marks.
                /// </summary>
                public List<DrawingMark> RebarMarkList
                {
                    get;
                    set;
                }

                /// <summary>
                /// Size of all Drawing Part Marks.
                /// </summary>
                public Size MarkSize
                {
                    get;
                    set;
                }

                /// <summary>
                /// Checks every Drawing Part Mark for item equality and returns if both are similar.
                /// </summary>
                /// <param name="markCollection"></param>
                /// <returns></returns>
                public bool CompareMarkItems(DrawingMarkCollection markCollection)
                {
                    // Both lists must match. The caller must already have checked that both
                    // collections have lists of equal length, because indices from the given lists
                    // are used on this collection's lists.
                    return CompareMainMarkItems(markCollection.PartMarkList) && CompareAdditionalMarkItems(markCollection.RebarMarkList);
                }
                private bool CompareMainMarkItems(List<DrawingPartMark> newMarkList)
                {
                    // Marks are compared pairwise by position, first by element count and then
                    // element by element through their string forms. Order matters, so the same
                    // elements in a different order do not match.
                    for (int i = 0; i < newMarkList.Count; i++)
                    {
                        int count1 = newMarkList[i].Count;
                        int count2 = this.PartMarkList[i].Count;

                        if (count1 == count2)
                        {
                            for (int j = 0; j < newMarkList[i].Count; j++)
                            {
                                if (string.Equals(newMarkList[i][j].ToString(), this.PartMarkList[i][j].ToString()))
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                }
                private bool CompareAdditionalMarkItems(List<DrawingMark> newMarkList)
                {
                    // Follows the same rule as CompareMainMarkItems, but on the rebar mark lists.
                    for (int i = 0; i < newMarkList.Count; i++)
                    {
                        int count1 = newMarkList[i].Count;
                        int count2 = this.RebarMarkList[i].Count;

                        if (count1 == count2)
                        {
                            for (int j = 0; j < newMarkList[i].Count; j++)
                            {
                                if (string.Equals(newMarkList[i][j].ToString(), this.RebarMarkList[i][j].ToString()))
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }
    }
}
