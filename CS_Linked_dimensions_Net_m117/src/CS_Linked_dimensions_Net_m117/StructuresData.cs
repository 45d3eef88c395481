/*
 * Holds the plugin's input values as public fields, one per setting. Each field's StructuresField
 * attribute ties it to a Tekla plugin attribute name, so Tekla Structures fills the field from
 * that attribute. The fields use int, string or double types, and each value must match its
 * field's type.
 */
using System.Windows.Forms;

namespace CS_Linked_dimensions_Net_m117
{
    public class StructuresData
    {
        #region Fields

        /// <summary>
        /// The attribute string, not the field name, links the field to the plugin attribute.
        /// Changing the string breaks that link, while renaming the field does not.
        /// </summary>
        [Tekla.Structures.Plugins.StructuresField("inputObjects")]
        public int InputObjects;

        /// <summary>
        /// The attribute name "dimensionPart" differs from the field name, so the attribute name is
        /// the one to search for when tracing this value.
        /// </summary>
        [Tekla.Structures.Plugins.StructuresField("dimensionPart")]
        public int DimensionPartsOrCastUnit;

        [Tekla.Structures.Plugins.StructuresField("embedPoints")]
        public int EmbedPoints;

        [Tekla.Structures.Plugins.StructuresField("createUpDim")]
        public int CreateUpDimension;

        [Tekla.Structures.Plugins.StructuresField("createLeftDim")]
        public int CreateLeftDimension;

        [Tekla.Structures.Plugins.StructuresField("createBotDim")]
        public int CreateBottomDimension;

        [Tekla.Structures.Plugins.StructuresField("createRightDim")]
        public int CreateRightDimension;

        [Tekla.Structures.Plugins.StructuresField("linkDimension")]
        public int LinkDimensions;

        [Tekla.Structures.Plugins.StructuresField("dimStandard")]
        public string DimensionStandard;

        [Tekla.Structures.Plugins.StructuresField("embedFilter")]
        public string EmbedFilter;

        [Tekla.Structures.Plugins.StructuresField("concreteFilter")]
        public string ConcreteFilter;

        /// <summary>
        /// MinDistance is the only double field here, so only this setting is read as a decimal
        /// number.
        /// </summary>
        [Tekla.Structures.Plugins.StructuresField("minDistance")]
        public double MinDistance;

        /// <summary>
        /// UseLine is bound to the attribute "linePoints", a name unrelated to the field's own.
        /// </summary>
        [Tekla.Structures.Plugins.StructuresField("linePoints")]
        public int UseLine;

        [Tekla.Structures.Plugins.StructuresField("useDefStand")]
        public int UseDefaultStandard;

        [Tekla.Structures.Plugins.StructuresField("dimUpStand")]
        public string DimensionUpStandard;

        [Tekla.Structures.Plugins.StructuresField("dimBotStand")]
        public string DimensionBottomStandard;

        [Tekla.Structures.Plugins.StructuresField("dimLeftStand")]
        public string DimensionLeftStandard;

        [Tekla.Structures.Plugins.StructuresField("dimRightStand")]
        public string DimensionRightStandard;

        [Tekla.Structures.Plugins.StructuresField("upMark")]
        public int DimensionUpMarkPosition;

        [Tekla.Structures.Plugins.StructuresField("bottomMark")]
        public int DimensionBottomMarkPosition;

        [Tekla.Structures.Plugins.StructuresField("leftMark")]
        public int DimensionLeftMarkPosition;

        [Tekla.Structures.Plugins.StructuresField("rightMark")]
        public int DimensionRightMarkPosition;

        [Tekla.Structures.Plugins.StructuresField("tagPosition")]
        public int DimensionTagPosition;

        [Tekla.Structures.Plugins.StructuresField("inclPartCount")]
        public int TagIncludesPartCount;

        [Tekla.Structures.Plugins.StructuresField("markStandard")]
        public string MarkStandard;

        /// <summary>
        /// MarkItems is read as one string, and this class does not split or check it.
        /// </summary>
        [Tekla.Structures.Plugins.StructuresField("markItems")]
        public string MarkItems;
        #endregion
    }
}
