using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Plugins;
using CS_Linked_dimensions_Net_m117;


/// <summary>
/// Holds the plugin's attribute values after they are mapped into typed options and missing values
/// are filled with defaults. The constructor runs ApplyDefaults last, so later code only sees
/// completed values.
/// </summary>
internal class LinkedDimensionsSettings
{
    DrawingPluginBase plugin;

    /// <summary>
    /// The caller passes its StructuresData. Each raw value is read here once and is not read again
    /// after construction.
    /// </summary>
    public LinkedDimensionsSettings(LinkedDimensions callingPlugin, StructuresData data)
    {
        plugin = callingPlugin;
        Model = new Tekla.Structures.Model.Model();

        InputObjects = Constants.GetInputObjectDefinition(data.InputObjects);

        // Only a stored value of exactly 1 selects true. Any other number, including an unset
        // default, gives false.
        DimensionPartsOrCastUnit = data.DimensionPartsOrCastUnit == 1;

        EmbedPosition = Constants.GetEmbedPosition(data.EmbedPoints);

        // For these four flags 0 means "create", and an unset attribute also counts as create.
        // With no stored values, all four dimensions are on.
        CreateUpDimension = data.CreateUpDimension == 0 || plugin.IsDefaultValue(data.CreateUpDimension);
        CreateLeftDimension = data.CreateLeftDimension == 0 || plugin.IsDefaultValue(data.CreateLeftDimension);
        CreateRightDimension = data.CreateRightDimension == 0 || plugin.IsDefaultValue(data.CreateRightDimension);
        CreateBottomDimension = data.CreateBottomDimension == 0 || plugin.IsDefaultValue(data.CreateBottomDimension);
        // At least one side must be dimensioned. If up, left and right are all off, bottom is
        // forced on whatever the user picked for it.
        if (!CreateUpDimension && !CreateLeftDimension && !CreateRightDimension)
            CreateBottomDimension = true;
        LinkDimensions = data.LinkDimensions == 1;

        DimensionStandard = data.DimensionStandard;
        EmbedFilter = data.EmbedFilter;
        ConcreteFilter = data.ConcreteFilter;
        MinDistance = data.MinDistance;

        // Any value other than 1 becomes 0, so a stray number cannot produce an enum member that
        // does not exist.
        UseLine = (Constants.PointsFromLine)(data.UseLine == 1 ? 1 : 0);

        // This flag is true when UseDefaultStandard is anything other than 1, so a 0, an unset
        // value or any other number all keep the per-side standards. ApplyDefaults reads it.
        UseCustomStandard = data.UseDefaultStandard != 1;
        DimensionUpStandard = data.DimensionUpStandard;
        DimensionBottomStandard = data.DimensionBottomStandard;
        DimensionLeftStandard = data.DimensionLeftStandard;
        DimensionRightStandard = data.DimensionRightStandard;

        // Negative or unset positions fall back to 0 before the cast. Values above the range are
        // not clamped here.
        DimensionTagPosition = (Constants.TagPosition)(data.DimensionTagPosition >= 0 ? data.DimensionTagPosition : 0);
        // These must come after LinkDimensions and DimensionTagPosition, because both are passed
        // in to work out each side's mark position.
        DimensionUpMarkPosition = Constants.GetMarkPosition(data.DimensionUpMarkPosition, LinkDimensions, DimensionTagPosition);
        DimensionBottomMarkPosition = Constants.GetMarkPosition(data.DimensionBottomMarkPosition, LinkDimensions, DimensionTagPosition);
        DimensionLeftMarkPosition = Constants.GetMarkPosition(data.DimensionLeftMarkPosition, LinkDimensions, DimensionTagPosition);
        DimensionRightMarkPosition = Constants.GetMarkPosition(data.DimensionRightMarkPosition, LinkDimensions, DimensionTagPosition);
        // This inverts the stored flag. Only 1 means the tag includes the count, so any other
        // value makes TagOmitsPartCount true.
        TagOmitsPartCount = data.TagIncludesPartCount != 1;
        MarkStandard = data.MarkStandard;
        MarkItems = data.MarkItems;
        // Must run last, because it checks and overwrites the string and number values assigned
        // above.
        ApplyDefaults();
    }

    #region Non static class

    #region Private Variables

    /// <summary>
    /// list of input definitions given during selection.
    /// </summary>
    private List<DrawingPluginBase.InputDefinition> selectedObjects;

    /// <summary>
    /// Holds value for the InputObjects
    /// </summary>
    private Constants.InputObjectsDefinition _InputObjects;

    /// <summary>
    /// Holds value for the DimensionPartsOrCastUnit
    /// </summary>
    private bool _DimensionPartsOrCastUnit;

    /// <summary>
    /// Holds value for the EmbedPosition
    /// </summary>
    private Constants.EmbedPointsPosition _EmbedPosition;

    /// <summary>
    /// Holds value for the CreateUpDimension
    /// </summary>
    private bool _CreateUpDimension;

    /// <summary>
    /// Holds value for the CreateLeftDimension
    /// </summary>
    private bool _CreateLeftDimension;

    /// <summary>
    /// Holds value for the CreateBottomDimension
    /// </summary>
    private bool _CreateBottomDimension;

    /// <summary>
    /// Holds value for the CreateRightDimension
    /// </summary>
    private bool _CreateRightDimension;

    /// <summary>
    /// Holds value for the LinkDimensions
    /// </summary>
    private bool _LinkDimensions;

    /// <summary>
    /// Holds value for the DimensionStandard
    /// </summary>
    private string _DimensionStandard;

    /// <summary>
    /// Holds value for the EmbedFilter
    /// </summary>
    private string _EmbedFilter;

    /// <summary>
    /// Holds value for the ConcreteFilter
    /// </summary>
    private string _ConcreteFilter;

    /// <summary>
    /// Holds value for the MinDistance
    /// </summary>
    private double _MinDistance;

    /// <summary>
    /// Holds value for the UseLine
    /// </summary>
    private Constants.PointsFromLine _UseLine;

    /// <summary>
    /// Holds value for the UseCustomStandard
    /// </summary>
    private bool _UseCustomStandard;

    /// <summary>
    /// Holds value for the DimensionUpStandard
    /// </summary>
    private string _DimensionUpStandard;

    /// <summary>
    /// Holds value for the DimensionBottomStandard
    /// </summary>
    private string _DimensionBottomStandard;

    /// <summary>
    /// Holds value for the DimensionLeftStandard
    /// </summary>
    private string _DimensionLeftStandard;

    /// <summary>
    /// Holds value for the DimensionRightStandard
    /// </summary>
    private string _DimensionRightStandard;

    /// <summary>
    /// Holds value for the DimensionTagPosition
    /// </summary>
    private Constants.TagPosition _DimensionTagPosition;

    /// <summary>
    /// Holds value for the DimensionUpMarkPosition
    /// </summary>
    private Constants.MarkPosition _DimensionUpMarkPosition;

    /// <summary>
    /// Holds value for the DimensionBottomMarkPosition
    /// </summary>
    private Constants.MarkPosition _DimensionBottomMarkPosition;

    /// <summary>
    /// Holds value for the DimensionLeftMarkPosition
    /// </summary>
    private Constants.MarkPosition _DimensionLeftMarkPosition;

    /// <summary>
    /// Holds value for the DimensionRightMarkPosition
    /// </summary>
    private Constants.MarkPosition _DimensionRightMarkPosition;

    /// <summary>
    /// Holds value for the TagOmitsPartCount
    /// </summary>
    private bool _TagOmitsPartCount;

    /// <summary>
    /// Holds value for the MarkStandard
    /// </summary>
    private string _MarkStandard;

    /// <summary>
    /// Holds value for the MarkItems
    /// </summary>
    private string _MarkItems;

    /// <summary>
    /// Holds value for the IsValid
    /// </summary>
    private bool _IsValid = true;

    /// <summary>
    /// Holds value for the Model
    /// </summary>
    private Tekla.Structures.Model.Model _Model;

    /// <summary>
    /// List of all parts to be dimensioned.
    /// </summary>
    private List<Tekla.Structures.Drawing.Part> parts;

    /// <summary>
    /// List of all rebars to be dimensioned.
    /// </summary>
    private List<Tekla.Structures.Drawing.ReinforcementBase> reinforcementBases;

    /// <summary>
    /// Current selected view, used when creating points
    /// </summary>
    private Tekla.Structures.Drawing.View _view;

    /// <summary>
    /// First point of drawing
    /// </summary>
    private Point _startPoint;

    /// <summary>
    /// Second point of drawing
    /// </summary>
    private Point _endPoint;

    #endregion

    #region Properties

    public Constants.InputObjectsDefinition InputObjects
    {
        get { return _InputObjects; }
        private set { _InputObjects = value; }
    }
    public bool DimensionPartsOrCastUnit
    {
        get { return _DimensionPartsOrCastUnit; }
        private set { _DimensionPartsOrCastUnit = value; }
    }
    public Constants.EmbedPointsPosition EmbedPosition
    {
        get { return _EmbedPosition; }
        private set { _EmbedPosition = value; }
    }
    public bool CreateUpDimension
    {
        get { return _CreateUpDimension; }
        private set { _CreateUpDimension = value; }
    }
    public bool CreateLeftDimension
    {
        get { return _CreateLeftDimension; }
        private set { _CreateLeftDimension = value; }
    }
    public bool CreateBottomDimension
    {
        get { return _CreateBottomDimension; }
        private set { _CreateBottomDimension = value; }
    }
    public bool CreateRightDimension
    {
        get { return _CreateRightDimension; }
        private set { _CreateRightDimension = value; }
    }
    public bool LinkDimensions
    {
        get { return _LinkDimensions; }
        private set { _LinkDimensions = value; }
    }
    public string DimensionStandard
    {
        get { return _DimensionStandard; }
        private set { _DimensionStandard = value; }
    }
    public string EmbedFilter
    {
        get { return _EmbedFilter; }
        private set { _EmbedFilter = value; }
    }
    public string ConcreteFilter
    {
        get { return _ConcreteFilter; }
        private set { _ConcreteFilter = value; }
    }
    public double MinDistance
    {
        get { return _MinDistance; }
        private set { _MinDistance = value; }
    }
    public Constants.PointsFromLine UseLine
    {
        get { return _UseLine; }
        private set { _UseLine = value; }
    }
    public bool UseCustomStandard
    {
        get { return _UseCustomStandard; }
        private set { _UseCustomStandard = value; }
    }
    public string DimensionUpStandard
    {
        get { return _DimensionUpStandard; }
        private set { _DimensionUpStandard = value; }
    }
    public string DimensionBottomStandard
    {
        get { return _DimensionBottomStandard; }
        private set { _DimensionBottomStandard = value; }
    }
    public string DimensionLeftStandard
    {
        get { return _DimensionLeftStandard; }
        private set { _DimensionLeftStandard = value; }
    }
    public string DimensionRightStandard
    {
        get { return _DimensionRightStandard; }
        private set { _DimensionRightStandard = value; }
    }
    public Constants.MarkPosition DimensionUpMarkPosition
    {
        get { return _DimensionUpMarkPosition; }
        private set { _DimensionUpMarkPosition = value; }
    }
    public Constants.MarkPosition DimensionBottomMarkPosition
    {
        get { return _DimensionBottomMarkPosition; }
        private set { _DimensionBottomMarkPosition = value; }
    }
    public Constants.MarkPosition DimensionLeftMarkPosition
    {
        get { return _DimensionLeftMarkPosition; }
        private set { _DimensionLeftMarkPosition = value; }
    }
    public Constants.MarkPosition DimensionRightMarkPosition
    {
        get { return _DimensionRightMarkPosition; }
        private set { _DimensionRightMarkPosition = value; }
    }
    public Constants.TagPosition DimensionTagPosition
    {
        get { return _DimensionTagPosition; }
        private set { _DimensionTagPosition = value; }
    }
    public bool TagOmitsPartCount
    {
        get { return _TagOmitsPartCount; }
        private set { _TagOmitsPartCount = value; }
    }
    public string MarkStandard
    {
        get { return _MarkStandard; }
        private set { _MarkStandard = value; }
    }
    public string MarkItems
    {
        get { return _MarkItems; }
        private set { _MarkItems = value; }
    }
    public bool IsValid
    {
        get { return _IsValid; }
        private set { _IsValid = value; }
    }
    public Tekla.Structures.Model.Model Model
    {
        get { return _Model; }
        private set { _Model = value; }
    }
    public List<Tekla.Structures.Drawing.Part> Parts
    {
        get { return parts; }
        private set { parts = value; }
    }
    public List<Tekla.Structures.Drawing.ReinforcementBase> ReinforcementBases
    {
        get { return reinforcementBases; }
        private set { reinforcementBases = value; }
    }
    public Tekla.Structures.Drawing.View View
    {
        get { return _view; }
        private set { _view = value; }
    }
    public Point StartPoint
    {
        get { return _startPoint; }
        private set { _startPoint = value; }
    }
    public Point EndPoint
    {
        get { return _endPoint; }
        private set { _endPoint = value; }
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// Validate the array of input selected objects
    /// </summary>
    /// <param name="selectedObjectsList"></param>
    public void ValidateInputDefinitions(List<DrawingPluginBase.InputDefinition> selectedObjectsList)
    {
        try
        {
            // The list reference is kept, not copied, so later changes the caller makes to the
            // list are visible through this field.
            selectedObjects = selectedObjectsList;
            if (selectedObjects == null || selectedObjects.Count == 0 ||
                selectedObjects.Count < 3) IsValid = false;
        }
        catch { IsValid = false; }
    }

    /// <summary>
    /// Sets/Assigns the legacy attributes to the class.
    /// </summary>
    public void ApplyDefaults()
    {
        if (plugin.IsDefaultValue(DimensionStandard))
            DimensionStandard = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(EmbedFilter))
            EmbedFilter = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(ConcreteFilter))
            ConcreteFilter = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(MinDistance))
            MinDistance = 20;
        if (plugin.IsDefaultValue(DimensionUpStandard))
            DimensionUpStandard = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(DimensionBottomStandard))
            DimensionBottomStandard = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(DimensionLeftStandard))
            DimensionLeftStandard = "0.0.шаблон_22.";
        if (plugin.IsDefaultValue(DimensionRightStandard))
            DimensionRightStandard = "0.0.шаблон_22.";
        // When UseCustomStandard is false, all four per-side standards are overwritten with the
        // common DimensionStandard, replacing any per-side values. This happens after their own
        // defaults are filled, so the overwrite always wins.
        if (!UseCustomStandard)
        {
            DimensionUpStandard = DimensionStandard;
            DimensionBottomStandard = DimensionStandard;
            DimensionLeftStandard = DimensionStandard;
            DimensionRightStandard = DimensionStandard;
        }
        if (plugin.IsDefaultValue(MarkStandard))
            MarkStandard = "0.0.шаблон_22.";
        // An unset MarkItems becomes an empty string, so later code never sees the plugin's
        // default marker.
        if (plugin.IsDefaultValue(MarkItems))
            MarkItems = "";
    }

    #endregion

    #endregion
}
