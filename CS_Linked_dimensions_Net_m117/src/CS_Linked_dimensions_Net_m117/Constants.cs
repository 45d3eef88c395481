/*
 * Holds fixed settings for a Tekla Structures dimensioning tool: standard names, distances,
 * tolerances, a steel material list and enums for mark and tag placement, input object kinds and
 * embed reference points. Three static methods turn plain integer indexes into these enums.
 * GetInputObjectDefinition and GetEmbedPosition fall back to a default enum value for any
 * unmatched index. GetMarkPosition also adjusts the mark depending on whether dimensions are
 * linked and where the tag sits.
 */
using Tekla.Structures.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using System.Collections.Generic;

namespace CS_Linked_dimensions_Net_m117
{
    #region enumerators

    public static class Constants
    {
        #region CONSTANTS

        //Paths - HARDCODED!!!

        public const string DimensionStandard = "standard";
        public const double DimensionDistance = 100;
        public const double DistanceCorrection = 100;
        public const string FilterFileExtension = ".SOBJGRP";
        public const string FilterStandard = "standard";
        public const string TextStandard = "standard";

        //User defined fields - HARDCODED!!!

        public const string MaterialUDAName = "MATERIAL_TYPE";

        //Tolerances and numbers - HARDCODED!!!

        public const double LineAngleTolerance = 1.5;
        public const double MinimumDimensionValue = 3;
        public const double PointTolerance = 0.25;
        public const double ItemSizeTolerance = 15;
        public const int MaxAttributeLength = 79;

        //Collections

        public static List<string> MaterialSteel = new List<string> { "Steel", "Lattén" };

        //Strings and chars

        public static string[] separator = { "," };

        #endregion

        /// <summary>
        /// GetMarkPosition casts indexes directly onto these values, so the numbering must stay in
        /// this order.
        /// </summary>
        public enum MarkPosition
        {
            NoMark = 0,
            LeftInsideRight = 1,
            LeftInsideLeft = 2,
            LeftOutside = 3,
            RightInsideLeft = 4,
            RightInsideRight = 5,
            RightOutside = 6
        }

        public enum TagPosition
        {
            Above = 0,
            Center = 1,
            Below = 2
        }

        /// <summary>
        /// Bundles a geometry point with the model part, model reinforcement or drawing
        /// reinforcement object it is associated with.
        /// </summary>
        public struct PointWithPart
        {
            public Point point;
            public Tekla.Structures.Model.Part part;
            public Reinforcement rebar;
            public ReinforcementBase drawRebar;
        }

        public enum PointsFromLine
        {
            CenterLine = 0,
            ReferenceLine = 1
        }

        public enum InputObjectsDefinition
        {
            Embeds = 0,
            EmbedsAndParts = 1,
            Parts = 2
        }

        public enum EmbedPointsPosition
        {
            FirstReferencePoint = 0,
            SecondReferencePoint = 1,
            FirstAndSecondReferencePoint = 2,
            MiddleOfTwoReferencePoints = 3
        }

        //METHODS

        public static InputObjectsDefinition GetInputObjectDefinition(int index)
        {
            // Any index other than 1 or 2, negatives included, yields Embeds.
            switch (index)
            {
                case 0:
                default:
                    return InputObjectsDefinition.Embeds;
                case 1:
                    return InputObjectsDefinition.EmbedsAndParts;
                case 2:
                    return InputObjectsDefinition.Parts;
            }
        }

        public static EmbedPointsPosition GetEmbedPosition(int index)
        {
            // Any index other than 1, 2 or 3 yields FirstReferencePoint.
            switch (index)
            {
                case 1:
                    return EmbedPointsPosition.SecondReferencePoint;
                case 2:
                    return EmbedPointsPosition.FirstAndSecondReferencePoint;
                case 3:
                    return EmbedPointsPosition.MiddleOfTwoReferencePoints;
                case 0:
                default:
                    return EmbedPointsPosition.FirstReferencePoint;
            }
        }

        public static MarkPosition GetMarkPosition(int index, bool linkedDimensions, TagPosition tagPosition)
        {
            // A negative index gives NoMark; any other index is cast as is, so 4 becomes
            // RightInsideLeft.
            MarkPosition mark = (index < 0) ? MarkPosition.NoMark : (MarkPosition)index;

            if (linkedDimensions)
            {
                // With linked dimensions and a centred tag, inside marks move outside on the same
                // side: 1 or 2 become LeftOutside, 4 or 5 become RightOutside.
                if (tagPosition == TagPosition.Center)
                {
                    if (index == 1 || index == 2) mark = MarkPosition.LeftOutside;
                    if (index == 4 || index == 5) mark = MarkPosition.RightOutside;
                }
            }
            else
            {
                // Without linked dimensions, the outside mark and the second inside variant fold
                // into the first inside variant, so index 3 becomes LeftInsideRight and 6 becomes
                // RightInsideLeft.
                if (index == 2 || index == 3) mark = MarkPosition.LeftInsideRight;
                if (index == 5 || index == 6) mark = MarkPosition.RightInsideLeft;
            }
            return mark;
        }
    }

    #endregion
}
