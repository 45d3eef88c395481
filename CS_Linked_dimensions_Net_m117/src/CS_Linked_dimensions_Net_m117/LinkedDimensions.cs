/*
 * A drawing plugin that dimensions the edges of parts and embedded objects inside a rectangle of a
 * drawing view. The rectangle is given by two picked points. DefineInput collects filtered rebar
 * and preselected parts whose material matches Constants.MaterialSteel, then the two points, then
 * interactively picked parts, in that fixed order. Run decodes that same order into paired
 * drawing/model lists and calls DrawParts. DrawParts works in the view's display coordinate system
 * and fills four side point lists (bottom, left, top, right) from part outlines and rebar ends. It
 * then creates straight dimension sets, optional dimension links and tag marks. The m_ fields
 * carry state from Run into DrawParts and its helpers, so they are valid only during one Run.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;

using Tekla.Structures.Drawing;
using Tekla.Structures.Drawing.Tools;
using Tekla.Structures.Drawing.UI;

using Tekla.Structures.Plugins;
using Tekla.Structures.Geometry3d;
using System.Collections;
using cs_net_lib;
using cs_net_lib.Extensions;

using Part = Tekla.Structures.Model.Part;
using DrawingPart = Tekla.Structures.Drawing.Part;
using Polygon = Tekla.Structures.Model.Polygon;

namespace CS_Linked_dimensions_Net_m117
{
    [Plugin( "CS_Linked_dimensions_Net_m117" )]
    [PluginUserInterface( "CS_Linked_dimensions_Net_m117.CSLinkeddimensionsNetm117Form" )]
    [UpdateMode( DrawingPluginBase.UpdateMode.INPUT_CHANGED )]
    public partial class LinkedDimensions : DrawingPluginBase
    {
        #region CONST
        private const string cBackupFileName   = "standard.sbl_csm111backup";
        private const string cSettingsFileName = "standard.sbl";
        #endregion ...

        #region GLOBAL VARIABLES
        /// <summary>
        /// Translates the prompts shown during picking; it is built once in the constructor.
        /// </summary>
        private cs_net_lib.CSLocalization m_CSLocalization = null;
        private LinkedDimensionsSettings m_MyData = null;
        /// <summary>
        /// Input definitions in the order rebar, preselected parts, reference point 1, reference
        /// point 2, picked parts. DefineInput builds this list; Run reuses it when set and
        /// otherwise takes the list passed to it.
        /// </summary>
        private List<InputDefinition> m_inputParameters;
        private DrawingHandler m_drawingHandler;
        /// <summary>
        /// View that the reference points were picked in; every dimension and mark is created in
        /// it.
        /// </summary>
        private Tekla.Structures.Drawing.View m_View;
        /// <summary>
        /// The two picked corners of the dimensioned rectangle; after CorrectPoints, point 1 holds
        /// the smaller X and Y and point 2 the larger.
        /// </summary>
        private Point m_ReferencePoint1 = null;
        private Point m_ReferencePoint2 = null;
        /// <summary>
        /// CreatePointsEmbedded reads m_DrawingRebar[idx] for m_ModelRebar[idx], so these two lists
        /// must be appended together.
        /// </summary>
        private List<ReinforcementBase> m_DrawingRebar;
        private List<Reinforcement> m_ModelRebar;        
        /// <summary>
        /// Filled in Run from parts in the input block before the reference points, with at most
        /// one entry per model ID.
        /// </summary>
        private List<DrawingPart> m_DrawingEmbedded;
        private List<Part> m_ModelEmbedded;
        /// <summary>
        /// Parts picked after the reference points that pass the concrete filter; in cast-unit mode
        /// m_ModelParts also gets assembly parts with no drawing counterpart here.
        /// </summary>
        private List<DrawingPart> m_DrawingParts;
        private List<Part> m_ModelParts;
        private List<Part> m_ModelEmbeddedsPart;        
        private Model m_model;
        /// <summary>
        /// True when CreateFile had to create the settings file; DeleteFile then deletes it instead
        /// of restoring it from the backup.
        /// </summary>
        private bool m_IsCreateFile = false;  
        /// <summary>
        /// Corner points of the view's restriction box, used as the clipping rectangle for outlines
        /// and rebar segments; set in DrawParts before either is clipped.
        /// </summary>
        private List<Point> m_Points = null;
        /// <summary>
        /// Dimension points per side of the rectangle; each list becomes one dimension set when it
        /// ends with at least two points.
        /// </summary>
        private List<Constants.PointWithPart> m_BottomPoints = null;
        private List<Constants.PointWithPart> m_LeftPoints = null;
        private List<Constants.PointWithPart> m_TopPoints = null;
        private List<Constants.PointWithPart> m_RightPoints = null;       
        #endregion ...

        #region CONSTRUCTOR
        /// <summary>
        /// Reads the plugin settings from the structures data and opens the model connection used
        /// for all model lookups.
        /// </summary>
        public LinkedDimensions( StructuresData data )
        {
            m_MyData = new LinkedDimensionsSettings( this, data );
            m_model = new Model();
            m_CSLocalization = new cs_net_lib.CSLocalization( StringResources.bac( 10425 ) );            
        }
        #endregion ...

        #region METHODE - Override 
        /// <summary>
        /// When a drawing-editor connection exists but no drawing is open, it shows a prompt and
        /// returns null. Without a connection it also returns null, without validation.
        /// </summary>
        public override List<InputDefinition> DefineInput()
        {
            m_inputParameters = null;
            m_drawingHandler = new DrawingHandler();
            if ( m_drawingHandler.GetConnectionStatus() )
            {                
                if ( m_drawingHandler.GetActiveDrawing() == null )
                {
                    Operation.DisplayPrompt( m_CSLocalization.GetText( StringResources.bac( 15242 ) ) );
                    m_MyData.ValidateInputDefinitions( m_inputParameters );
                    return m_inputParameters;
                }

                m_inputParameters = new List<InputDefinition>();
                bool anotherPoint = true;
                Picker pickerR = m_drawingHandler.GetPicker();
                ViewBase pickupView = null;
                List<ReinforcementBase> drawingRebar = new List<ReinforcementBase>();
                List<DrawingPart> drawingSelectedPart = new List<DrawingPart>();
                List<DrawingPart> drawingSelectedParts = new List<DrawingPart>();

                m_ReferencePoint1 = null;
                m_ReferencePoint2 = null;

                ViewBase viewWhereObjectWasPicked = null;

                DrawingObjectSelector drawingSelectorR = m_drawingHandler.GetDrawingObjectSelector();
                DrawingObjectEnumerator selector = drawingSelectorR.GetSelected();

                string materialString = string.Empty;

                // Only preselected objects are scanned here: rebar passing EmbedFilter and solid
                // part types whose material report property matches an entry in
                // Constants.MaterialSteel, ignoring case.
                while ( selector.MoveNext() )
                {
                    DrawingObject drawObj = selector.Current;

                    if ( drawObj is ReinforcementBase )
                    {
                        if ( Operation.ObjectMatchesToFilter( ConvertDrawingReinfocement( drawObj as ReinforcementBase ), m_MyData.EmbedFilter ) )
                            drawingRebar.Add( drawObj as ReinforcementBase );
                    }
                    else if ( drawObj is DrawingPart )
                    {
                        Part part = ConvertDrawingPart( drawObj as DrawingPart );
                        // Select loads the part's model data before its report property is read
                        // into materialString.
                        part.Select();
                        part.GetReportProperty( StringResources.bac( 15251 ), ref materialString );

                        if ( part is Beam || part is ContourPlate || part is PolyBeam || part is Brep )
                        {
                            if ( Constants.MaterialSteel.Exists( m => m.ToUpper() == materialString.ToUpper() ) )
                                drawingSelectedPart.Add( drawObj as DrawingPart );
                        }
                    }
                }

                // Parts are picked one after another until the user interrupts the picker. Each
                // picked part is collected and highlighted, and interrupting is the normal way to
                // end this step.
                while ( anotherPoint )
                {
                    try
                    {
                        DrawingObject pickedObject;
                        Point pickedPoint;

                        pickerR.PickObject( m_CSLocalization.GetText( StringResources.bac( 15265 ) ),
                            new System.Type[] { typeof( DrawingPart ) }, out pickedObject, out viewWhereObjectWasPicked, out pickedPoint );

                        drawingSelectedParts.Add( pickedObject as DrawingPart );

                        SelectSpecificType( drawingSelectorR, pickedObject );                        
                    }
                    catch ( PickerInterruptedException ex )
                    {
                        anotherPoint = false;
                        ex.ToString();
                    }
                } // while (anotherPoint)
                                
                try
                {
                    bool pickedTwoPoints = false;

                    // The two points are asked for again while they coincide and lie in the same
                    // view as the last picked part.
                    while ( !pickedTwoPoints )
                    {
                        pickerR.PickTwoPoints( m_CSLocalization.GetText( StringResources.bac( 15281 ) ), 
                            m_CSLocalization.GetText( StringResources.bac( 15327 ) ), out m_ReferencePoint1, out m_ReferencePoint2, out pickupView );

                        if ( !Point.AreEqual( m_ReferencePoint1, m_ReferencePoint2 ) || !viewWhereObjectWasPicked.Equals( pickupView ) )
                            pickedTwoPoints = true;
                    }

                    // The highlighting made during picking is removed once the points are known.
                    drawingSelectorR.UnselectAllObjects();

                    if ( pickupView != null )
                    {
                        Tekla.Structures.Drawing.View view = pickupView as Tekla.Structures.Drawing.View;           

                        if ( m_ReferencePoint1 != null && m_ReferencePoint2 != null )
                        {                            
                            // The order of these additions is what Run relies on. Run reads rebar
                            // and parts until the first point, then the two points, then the
                            // picked parts. All definitions use the view where the points were
                            // picked.
                            drawingRebar.ForEach( delegate( ReinforcementBase rebar ) { m_inputParameters.Add( Tekla.Structures.Drawing.Tools.InputDefinitionFactory.CreateInputDefinition( view, rebar ) ); } );
                            drawingSelectedPart.ForEach( delegate( DrawingPart part ) { m_inputParameters.Add( Tekla.Structures.Drawing.Tools.InputDefinitionFactory.CreateInputDefinition( view, part ) ); } );
                            m_inputParameters.Add( Tekla.Structures.Drawing.Tools.InputDefinitionFactory.CreateInputDefinition( view, m_ReferencePoint1 ) );
                            m_inputParameters.Add( Tekla.Structures.Drawing.Tools.InputDefinitionFactory.CreateInputDefinition( view, m_ReferencePoint2 ) );                            
                            drawingSelectedParts.ForEach( delegate( DrawingPart part ) { m_inputParameters.Add( Tekla.Structures.Drawing.Tools.InputDefinitionFactory.CreateInputDefinition( view, part ) ); } );
                        }                        
                    }
                } // try for 'PickTwoPoints'
                catch
                {
                    drawingSelectorR.UnselectAllObjects();
                    throw new PickerInterruptedException();
                }

                m_MyData.ValidateInputDefinitions( m_inputParameters );            
            } // if (m_drawingHandler.GetConnectionStatus())
            
            return m_inputParameters;          
        }

        /// <summary>
        /// Builds the dimensions from the input and always returns true. An exception anywhere
        /// inside the try ends the work without drawing further.
        /// </summary>
        public override bool Run( List<InputDefinition> input )
        {
            List<int> processedIds = null;  
            List<int> dimensionIds = null;

            // ApplyDefaults runs before any setting is read, so the values used below are the
            // completed ones.
            m_MyData.ApplyDefaults();

            try
            {
                cs_net_lib.Security security = cs_net_lib.Security.GetInstance();
                security.SecretProgramNameString = StringResources.bac( 15332 );
                security.SecretVersionNumberString = StringResources.bac( 15106 );
                // The rest of Run only happens when ObtainPermission returns true; otherwise
                // nothing is drawn.
                bool access = security.ObtainPermission( true );

                if ( access )
                {                    
                    m_DrawingRebar = new List<ReinforcementBase>();
                    m_ModelRebar = new List<Reinforcement>();

                    m_DrawingEmbedded = new List<DrawingPart>();
                    m_ModelEmbedded = new List<Part>();

                    m_DrawingParts = new List<DrawingPart>();
                    m_ModelParts = new List<Part>();
                    m_ModelEmbeddedsPart = new List<Part>();

                    m_drawingHandler = new DrawingHandler();
                    Drawing drawing = m_drawingHandler.GetActiveDrawing();

                    // When this instance has no stored input, the definitions passed in are used
                    // and validated here.
                    if ( m_inputParameters == null )
                    {
                        m_inputParameters = input;
                        m_MyData.ValidateInputDefinitions( m_inputParameters );
                    }

                    if ( m_MyData.IsValid )
                    {
                        int count = 0;
                        processedIds = new List<int>();

                        // The first phase stops at the first definition that is neither rebar nor
                        // a drawing part. It stops whether GetDrawingObject returns another object
                        // or throws, so count ends at the index of reference point 1. Example: two
                        // rebar, one part, then the points give count 3. The points are then read
                        // at 3 and 4, and picked parts from 5 on.
                        for ( int i = 0; i < m_inputParameters.Count; i++ )
                        {
                            try
                            {
                                DrawingObject obj = InputDefinitionFactory.GetDrawingObject( m_inputParameters[i] );
                                
                                if ( obj is ReinforcementBase )
                                {
                                    Reinforcement rebar = ConvertDrawingReinfocement( obj as ReinforcementBase );
                        
                                    // Both lists take only the rebar that pass the filter, so they stay paired by index.
                                    if ( Operation.ObjectMatchesToFilter( rebar, m_MyData.EmbedFilter ) )
                                    {
                                        m_DrawingRebar.Add( obj as ReinforcementBase );
                                        m_ModelRebar.Add( rebar );
                                    }
                                }
                                else if ( obj is DrawingPart )
                                {
                                    Part part = ConvertDrawingPart( obj as DrawingPart );

                                    // A part already recorded by ID is not added twice, but count
                                    // still advances, so count keeps matching the definition
                                    // index.
                                    if ( !processedIds.Contains( part.Identifier.ID ) )
                                    {
                                        m_DrawingEmbedded.Add( obj as DrawingPart );
                                        m_ModelEmbedded.Add( part );
                                        processedIds.Add( part.Identifier.ID );
                                    }
                                }
                                else
                                    break;
                            }
                            catch
                            { break; }

                            count++;
                        }

                        // The view and both points are read from the two definitions that directly
                        // follow the rebar and part block.
                        m_View = InputDefinitionFactory.GetView( m_inputParameters[count] ) as Tekla.Structures.Drawing.View;
                        m_ReferencePoint1 = InputDefinitionFactory.GetPoint( m_inputParameters[count] );
                        m_ReferencePoint2 = InputDefinitionFactory.GetPoint( m_inputParameters[count + 1] );

                        dimensionIds = new List<int>();

                        // The second phase starts after the second point. A part is skipped if it
                        // is already embedded, fails ConcreteFilter or is already in dimensionIds.
                        for ( int j = count + 2; j < m_inputParameters.Count; j++ )
                        {
                            DrawingObject obj = InputDefinitionFactory.GetDrawingObject( m_inputParameters[j] );
                                    
                            if ( obj is DrawingPart )
                            {
                                Part part = ConvertDrawingPart( obj as DrawingPart );

                                if ( !processedIds.Contains( part.Identifier.ID ) && Operation.ObjectMatchesToFilter( part, m_MyData.ConcreteFilter )
                                    && !dimensionIds.Contains( part.Identifier.ID ) )
                                {
                                    m_ModelParts.Add( part );
                                    dimensionIds.Add( part.Identifier.ID );
                                    m_DrawingParts.Add( obj as DrawingPart );

                                    // In cast-unit mode, every part of the picked part's assembly
                                    // that passes the concrete filter is added, unless it is already
                                    // embedded or already dimensioned. These assembly parts get no drawing-part entry,
                                    // so m_ModelParts can be longer than m_DrawingParts.
                                    if ( m_MyData.DimensionPartsOrCastUnit )
                                    {
                                        ICollection<Part> assemblyParts = cs_net_lib.Extensions.Extensions.GetModelObjects<Part>( part.GetAssembly(), true );
                                        string material = string.Empty;

                                        cs_net_lib.Extensions.Extensions.ForEach<Part>( assemblyParts, delegate( Part assemblyPart )
                                        {
                                            assemblyPart.Select();
                                            assemblyPart.GetReportProperty( StringResources.bac( 15251 ), ref material );

                                            if ( !processedIds.Contains( assemblyPart.Identifier.ID ) && !dimensionIds.Contains( assemblyPart.Identifier.ID )
                                                && Operation.ObjectMatchesToFilter( assemblyPart, m_MyData.ConcreteFilter ) )
                                            {
                                                m_ModelParts.Add( assemblyPart );
                                                dimensionIds.Add( assemblyPart.Identifier.ID );
                                            }
                                        } );
                                    }
                                }
                            }
                        }

                        // DrawParts only runs when the settings report valid input.
                        DrawParts();
                    }
                } // if (access)
            } // try
            catch ( System.Exception ex )
            {
                ex.ToString();
            }
            
            return true;            
        }        
        #endregion

        #region MORE METHOD
        /// <summary>
        /// Returns the points of p2 whose X exactly equals no X in p1. When p1 is empty, the p2
        /// list itself is returned. Example: p1 X {0, 100} and p2 X {100, 250} give only the point
        /// at 250.
        /// </summary>
        private static List<Constants.PointWithPart> CompareTwoPlacement( List<Constants.PointWithPart> p1, List<Constants.PointWithPart> p2 )
        {
            if ( p1.Count <= 0 )
                return p2;

            List<double> usedX = new List<double>();
            p1.ForEach( delegate( Constants.PointWithPart p ) { usedX.Add( p.point.X ); } );

            List<Constants.PointWithPart> result = new List<Constants.PointWithPart>();

            for ( int i = 0; i < p2.Count; i++ )
            {
                if ( usedX.Contains( p2[i].point.X ) )
                    continue;

                result.Add( p2[i] );
            } // for

            return result;
        } // private static List<PointWithPart> CompareTwoPlacement( List<PointWithPart> p1, List<PointWithPart> p2 )

        /// <summary>
        /// Same as CompareTwoPlacement but compares Y values, for the left and right sides.
        /// </summary>
        private static List<Constants.PointWithPart> CompareTwoPlacementY( List<Constants.PointWithPart> p1, List<Constants.PointWithPart> p2 )
        {
            if ( p1.Count <= 0 )
                return p2;

            List<double> usedY = new List<double>();
            p1.ForEach( delegate( Constants.PointWithPart p ) { usedY.Add( p.point.Y ); } );
            
            List<Constants.PointWithPart> result = new List<Constants.PointWithPart>();

            for ( int i = 0; i < p2.Count; i++ )
            {
                if ( usedY.Contains( p2[i].point.Y ) )
                    continue;

                result.Add( p2[i] );
            } // for

            return result;
        } // private static List<PointWithPart> CompareTwoPlacementY( List<PointWithPart> p1, List<PointWithPart> p2 );

        /// <summary>
        /// Drops each point that equals, in 2D, the point just before it in the input. Example: A,
        /// A, B, B becomes A, B. The list must hold at least one point. The caller's variable is
        /// replaced by the new list.
        /// </summary>
        private static void RemoveDouble( ref PointList cpoints )
        {
            PointList points = new PointList();
            points.Add( cpoints[0] );

            for ( int i = 1; i < cpoints.Count; i++ )
            {               
                if ( !cs_net_lib.Geo.CompareTwoPoints2D( cpoints[i-1], cpoints[i] ) )
                    points.Add( cpoints[i] );           
            } // for

            cpoints = points;
        } // private static void RemoveDouble( ref PointList p )
       
        /// <summary>
        /// Copies the coordinates of the side points in their current order.
        /// </summary>
        private static PointList GetCoorPoints( List<Constants.PointWithPart> pwp )
        {
            PointList result = new PointList();
            pwp.ForEach( delegate( Constants.PointWithPart p ) { result.Add( p.point ); } );
                        
            return result;
        } // private static PointList GetCoorPoints(List<PointWithPart> pwp)

        /// <summary>
        /// dim is the signed X (xy true) or Y distance between the first side point and lb, as
        /// returned by PartPolygons. It becomes the dimension's placing distance, so pwp must not
        /// be empty.
        /// </summary>
        private static PointList GetCoorPoints( List<Constants.PointWithPart> pwp, Point lb, bool xy, out double dim )
        {
            PointList dimPoints = GetCoorPoints( pwp );

            if ( xy )
                dim = PartPolygons.GetSignedDeltaX( pwp[0].point, lb, false );
            else
                dim = PartPolygons.GetSignedDeltaY( pwp[0].point, lb, false );

            return dimPoints;
        } // private static PointList GetCoorPoints( List<PointWithPart> pwp, Point lb, bool xy, out double dim )

        /// <summary>
        /// Draws everything for one Run. The work plane is set to the view's display coordinate
        /// system first, so model geometry read below comes in view coordinates. The original plane
        /// is restored on every exit.
        /// </summary>
        private void DrawParts()
        {
            // Loads the view's properties before its coordinate system, restriction box and scale
            // are read.
            m_View.Select();

            CoordinateSystem cs = m_View.DisplayCoordinateSystem;
            WorkPlaneHandler wph = m_model.GetWorkPlaneHandler();
            TransformationPlane originalTransformationPlane = wph.GetCurrentTransformationPlane();

            m_model.GetWorkPlaneHandler().SetCurrentTransformationPlane( new TransformationPlane() );
            TransformationPlane newTransformationPlane = new TransformationPlane( cs );
            wph.SetCurrentTransformationPlane( newTransformationPlane );

            // The settings file must be written before any dimension is created. If writing fails,
            // nothing is drawn, and the work plane is put back.
            if ( !CreateFile() )
            {
                wph.SetCurrentTransformationPlane( originalTransformationPlane );
                return;
            }

            try
            {
                // Normalises the reference points before they are used as corners or as dimension
                // references.
                CorrectPoints();

                // m_Points must exist before CreatePolygone and CreatePointsEmbedded clip against
                // it.
                m_Points = PartPolygons.CreateRectanglePoints( m_View.RestrictionBox.MinPoint, m_View.RestrictionBox.MaxPoint );
            
                // The side lists are created anew on each call, so points from an earlier Run are
                // not carried over.
                m_BottomPoints = new List<Constants.PointWithPart>();
                m_LeftPoints = new List<Constants.PointWithPart>();
                m_TopPoints = new List<Constants.PointWithPart>();
                m_RightPoints = new List<Constants.PointWithPart>();

                CreatePolygone();

                // Rebar end points are added unless the input setting asks for parts only.
                if ( m_MyData.InputObjects != Constants.InputObjectsDefinition.Parts )
                {
                    CreatePointsEmbedded();
                    EmbedsPointsPosition();
                }
            
                // This runs after all point sources, so a side whose opposite dimension is
                // switched off also gets the opposite side's points before sorting.
                CorrectReinforcementPoints();

                PointList points;
                double placePoint;

                StraightDimensionSet m_TopDim = null;
                StraightDimensionSet m_BottomDim = null;
                StraightDimensionSet m_LeftDim = null;
                StraightDimensionSet m_RightDim;

                // Mark scale is 0.8 times the view scale; a view at scale 20 gives 16.
                double scale = 0.8 * m_View.Attributes.Scale;

                TagMarkCreator tagMarkCreator = new TagMarkCreator( m_View, m_ReferencePoint1, m_ReferencePoint2, m_MyData.MarkItems, m_MyData.MarkStandard );
     
                // Bottom and top use Y distances from reference point 1 and point 2, with
                // direction vectors pointing down and up. Left and right use X distances with
                // vectors pointing left and right. Top and right negate the distance.
                if ( m_MyData.CreateBottomDimension && m_BottomPoints.Count > 1 )
                {
                    points = GetCoorPoints( m_BottomPoints, m_ReferencePoint1, false, out placePoint );
                    m_BottomDim = CreateDimension( points, placePoint, new Vector( 0, -100, 0 ), m_MyData.DimensionBottomStandard );

                    if ( m_MyData.DimensionBottomMarkPosition != Constants.MarkPosition.NoMark )
                        DrawCreatorTagMark( tagMarkCreator, m_BottomPoints, m_MyData.DimensionBottomMarkPosition, m_ReferencePoint1, -placePoint, scale, true );
                }

                if ( m_MyData.CreateLeftDimension && m_LeftPoints.Count > 1 )
                {
                    points = GetCoorPoints( m_LeftPoints, m_ReferencePoint1, true, out placePoint );                        
                    m_LeftDim = CreateDimension( points, placePoint, new Vector( -100, 0, 0 ), m_MyData.DimensionLeftStandard );

                    if ( m_MyData.DimensionLeftMarkPosition != Constants.MarkPosition.NoMark )
                        DrawCreatorTagMark( tagMarkCreator, m_LeftPoints, m_MyData.DimensionLeftMarkPosition, m_ReferencePoint1, -placePoint, scale, false );
            
                    // Links are made only to sets created earlier in the order bottom, left, top,
                    // right. Left links to bottom, top to left, and right to top and bottom.
                    if ( m_MyData.LinkDimensions && m_BottomDim != null )
                        new DimensionLink( m_LeftDim, m_BottomDim ).Insert();
                }

                if ( m_MyData.CreateUpDimension && m_TopPoints.Count > 1 )
                {
                    points = GetCoorPoints( m_TopPoints, m_ReferencePoint2, false, out placePoint );
                    m_TopDim = CreateDimension( points, placePoint * (-1), new Vector( 0, 100, 0 ), m_MyData.DimensionUpStandard );

                    if ( m_MyData.DimensionUpMarkPosition != Constants.MarkPosition.NoMark )
                        DrawCreatorTagMark( tagMarkCreator, m_TopPoints, m_MyData.DimensionUpMarkPosition, m_ReferencePoint2, -placePoint, scale, true );

                    if ( m_MyData.LinkDimensions && m_LeftDim != null )
                        new DimensionLink( m_LeftDim, m_TopDim ).Insert();
                }

                if ( m_MyData.CreateRightDimension && m_RightPoints.Count > 1 )
                {
                    points = GetCoorPoints( m_RightPoints, m_ReferencePoint2, true, out placePoint );
                    m_RightDim = CreateDimension( points, placePoint * (-1), new Vector( 100, 0, 0 ), m_MyData.DimensionRightStandard );

                    if ( m_MyData.DimensionRightMarkPosition != Constants.MarkPosition.NoMark )
                        DrawCreatorTagMark( tagMarkCreator, m_RightPoints, m_MyData.DimensionRightMarkPosition, m_ReferencePoint2, -placePoint, scale, false );

                    if ( m_MyData.LinkDimensions == true )
                    {
                        if ( m_TopDim != null )
                            new DimensionLink( m_RightDim, m_TopDim ).Insert();

                        if ( m_BottomDim != null )
                            new DimensionLink( m_RightDim, m_BottomDim ).Insert();
                    }
                }
            }
            finally
            {
                // The settings file is restored or removed, and the work plane put back, once all
                // dimensions that loaded their attributes from it were created, or the work failed.
                DeleteFile();
                wph.SetCurrentTransformationPlane( originalTransformationPlane );
            }
        }

        /// <summary>
        /// Picks the anchor point for the marks of one side and draws them. For bottom and top
        /// (InOutFromRestrictionBox true) the offset vec runs along Y, for left and right along X.
        /// placePoint arrives already negated by the caller.
        /// </summary>
        private void DrawCreatorTagMark( TagMarkCreator creator, List<Constants.PointWithPart> points, Constants.MarkPosition pos, Point refPoint, double placePoint, double scale, bool InOutFromRestrictionBox )
        {
            // Part counts are shown on the marks unless the setting TagOmitsPartCount is on.
            List<TagMarkCreator.DrawingMarksCreator> dmc = creator.CreateDrawingMark( points, scale, !m_MyData.TagOmitsPartCount );
            
            Point point;
            Vector vec = new Vector( 0, placePoint, 0 );

            if ( !InOutFromRestrictionBox )
                vec = new Vector( placePoint, 0, 0 );

            bool inside;

            switch ( pos )
            {
                // LeftInsideRight anchors at the first side point shifted by vec, and
                // RightInsideLeft at the last one. The callers guarantee at least two points.
                case Constants.MarkPosition.LeftInsideRight:
                    point = points[0].point + vec;
                    inside = true;
                    break;

                // LeftInsideLeft and LeftOutside both anchor at reference point 1 along the
                // dimension, taking the other coordinate from refPoint, and differ only in the
                // inside flag. Example for the bottom side: refPoint is point 1, so the anchor is
                // point 1 itself.
                case Constants.MarkPosition.LeftInsideLeft:
                    if ( InOutFromRestrictionBox )
                        point = new Point( m_ReferencePoint1.X, refPoint.Y );
                    else
                        point = new Point( refPoint.X, m_ReferencePoint1.Y );

                    inside = false;
                    break;

                case Constants.MarkPosition.LeftOutside:
                    if ( InOutFromRestrictionBox )
                        point = new Point( m_ReferencePoint1.X, refPoint.Y );
                    else
                        point = new Point( refPoint.X, m_ReferencePoint1.Y );

                    inside = true;
                    break;

                case Constants.MarkPosition.RightInsideLeft:
                    point = points[points.Count - 1].point + vec;
                    inside = false;
                    break;

                // RightInsideRight and any other position anchor at reference point 2 along the
                // dimension, again keeping refPoint's other coordinate.
                case Constants.MarkPosition.RightInsideRight:
                    if ( InOutFromRestrictionBox )
                        point = new Point( m_ReferencePoint2.X, refPoint.Y );
                    else
                        point = new Point( refPoint.X, m_ReferencePoint2.Y );

                    inside = true;
                    break;

                default:
                    if ( InOutFromRestrictionBox )
                        point = new Point( m_ReferencePoint2.X, refPoint.Y );
                    else
                        point = new Point( refPoint.X, m_ReferencePoint2.Y );

                    inside = false;
                    break;
            } // switch

            creator.DrawItems( dmc, point, InOutFromRestrictionBox, refPoint, inside, m_MyData.DimensionTagPosition );
        } // private void DrawCreatorTagMark( TagMarkCreator creator, List<PointWithPart> points, MarkPosition pos, Point refPoint, double placePoint )

        /// <summary>
        /// Returns null for a model ID of 0 or when the model object is not a Reinforcement.
        /// </summary>
        private Reinforcement ConvertDrawingReinfocement( ReinforcementBase rebar )
        {
            Identifier id = rebar.ModelIdentifier;

            return id.ID == 0 ? null : m_model.SelectModelObject( id ) as Reinforcement;
        } 

        /// <summary>
        /// Returns null for a model ID of 0 or when the model object is not a model Part.
        /// </summary>
        private Part ConvertDrawingPart( DrawingPart part )
        {
            Identifier id = part.ModelIdentifier;
            
            return id.ID == 0 ? null : m_model.SelectModelObject( id ) as Part;
        } 

        /// <summary>
        /// Builds outline polygons for every model part and distributes their clipped boundary
        /// points into the four side lists. In EmbedsAndParts mode it also sorts, thins and removes
        /// short segments.
        /// </summary>
        private void CreatePolygone()
        {
            List<Polygon> polylist = new List<Polygon>();        
            // Layered polygons are used except in detail and section views, where the single part
            // outline is taken.
            bool useLayers = !( m_View.ViewType == Tekla.Structures.Drawing.View.ViewTypes.DetailView );

            if ( m_View.ViewType == Tekla.Structures.Drawing.View.ViewTypes.SectionView )
                useLayers = false;

            bool embedsOnly = ( m_MyData.InputObjects == Constants.InputObjectsDefinition.Embeds );
            
            List<List<Point>> partPoints = new List<List<Point>>();

            // partPoints gets one list per non-null part, in order. An outline with two points or
            // fewer adds no polygon and an empty list.
            for ( var idx = 0; idx < m_ModelParts.Count; ++idx )
            {
                List<Point> lpoint = new List<Point>();

                Part part = m_ModelParts[ idx ];
            
                if ( part != null )
                {
                    part.Select();
                    if ( useLayers )
                    {                        
                        List<Polygon> polyPlateList = PartPolygons.GetLayeredPolygons( part, m_model, m_View, embedsOnly );
                        polylist.AddRange( polyPlateList );

                        polyPlateList.ForEach( delegate( Polygon poly ) { poly.Points.ForEach( delegate( object pp ) { lpoint.Add( pp as Point ); } ); } );
                    } // if
                    else
                    {
                        Polygon singlePoly = PartPolygons.GetPartOutline( part, m_model );
                       
                        if ( singlePoly.Points.Count > 2 )
                        {
                            polylist.Add( singlePoly );
                            singlePoly.Points.ForEach( delegate( object point1 ) { lpoint.Add( point1 as Point ); } );
                        } // if points.Count > 2
                    } // else

                    partPoints.Add( lpoint );
                } // if (part != null)
            } // for

            // In embeds mode, the outlines are merged by union. An outline that overlaps no merged
            // group starts a new group, so separate groups stay separate. With no polygon there is
            // nothing to merge.
            if ( embedsOnly && polylist.Count > 0 )
            {
                PolygonOperation polyOperation = new PolygonOperation();
                Polygon poly1 = polylist[0];
                List<Polygon> listResultPoly = new List<Polygon> { poly1 };
           
                for ( int i = 1; i < polylist.Count; i++ )
                {
                    bool comparePolyResult = true;
                    int iResult = 0;

                    // The union is tried against group iResult. One result replaces that group
                    // with the union. More than one means no overlap, so the next group is tried,
                    // and after the last group the outline becomes a new group. Example: A, then B
                    // overlapping A, then C apart gives groups A∪B and C.
                    while ( comparePolyResult )
                    {
                        List<PolygonOperation.PolygonWithHoles> listUnionPolyResult = polyOperation.PolygonOperations(
                            poly1, polylist[i], PolygonOperation.PolygonOperationsEnum.UNION );

                        if ( listUnionPolyResult.Count == 1 )
                        {
                            listResultPoly[ iResult ] = listUnionPolyResult[0].contourPolygon;
                            comparePolyResult = false;
                        }
                        else if ( listUnionPolyResult.Count > 1 )
                        {
                            if ( iResult >= ( listResultPoly.Count - 1 ) )
                            {
                                listResultPoly.Add( polylist[i] );
                                comparePolyResult = false;
                            }
                            else
                            {
                                iResult++;
                                poly1 = listResultPoly[ iResult ];
                            }
                        } // else if ( listUnionPolyResult.Count > 1 )
                    } // while ( comparePolyResult )

                    // Each new outline starts comparing from the first group again.
                    poly1 = listResultPoly[0];
                } // for ( int i = 1; i < polylist.Count; i++ )

                polylist.Clear();
                polylist.AddRange( listResultPoly );
            } // if (embedsOnly)

            // The midpoint of the reference points is passed as the view center for deciding
            // sides.
            Point viewCenter = cs_net_lib.Geo.GetCenterPoint2D( m_ReferencePoint1, m_ReferencePoint2 );

            for ( var idx = 0; idx < polylist.Count; ++idx )
            {
                List<Point> horizontalHits;
                List<Point> verticalHits;

                // Each polygon is clipped to the restriction box with m_Points. Its hits and the
                // per-part points then decide which side lists get its points; the flag is off in
                // embeds mode.
                PartPolygons.CollectBoundaryPoints( PartPolygons.ClipPolygonToBox( polylist[idx], m_View.RestrictionBox, m_Points, out horizontalHits, out verticalHits ), !embedsOnly, viewCenter,
                    horizontalHits, verticalHits, partPoints, m_ModelParts, ref m_BottomPoints, ref m_LeftPoints, ref m_TopPoints, ref m_RightPoints );
            }

            // Only EmbedsAndParts mode sorts here and drops segments shorter than MinDistance; the
            // other modes are sorted later by CorrectReinforcementPoints.
            if ( m_MyData.InputObjects != Constants.InputObjectsDefinition.EmbedsAndParts )
                return;

            CreatePoints();

            PartPolygons.RemoveShortSegments( ref m_BottomPoints, m_MyData.MinDistance, true );
            PartPolygons.RemoveShortSegments( ref m_LeftPoints, m_MyData.MinDistance, false );
            PartPolygons.RemoveShortSegments( ref m_RightPoints, m_MyData.MinDistance, false );
            PartPolygons.RemoveShortSegments( ref m_TopPoints, m_MyData.MinDistance, true );
        }

        /// <summary>
        /// Turns each rebar geometry into one segment from its first to its last shape point,
        /// flattened to Z 0. The segment is then reduced to points by CheckPointStandardParts and
        /// split onto the sides.
        /// </summary>
        private void CreatePointsEmbedded()
        {
            List<Constants.PointWithPart> epoint = new List<Constants.PointWithPart>();

            for ( var idx = 0; idx < m_ModelRebar.Count; ++idx )
            {
                Reinforcement rebar = m_ModelRebar[ idx ];
                
                if ( rebar != null )
                {
                    rebar.Select();
                    IEnumerable geometries = rebar.GetRebarGeometries( false );

                    foreach ( RebarGeometry geo in geometries )
                    {
                        int count = geo.Shape.Points.Count;
                        Point point1 = geo.Shape.Points[0] as Point;
                        Point point2 = geo.Shape.Points[ count - 1 ] as Point;
                        point1.Z = 0;
                        point2.Z = 0;

                        // For a closed shape the end equals the start, so the shape is walked
                        // backward for the first point that differs. Example: A, B, C, A has count
                        // 4; i = 2 reads index 2, C, which becomes the second end.
                        if ( point1.Equals( point2 ) )
                        {
                            if ( count > 2 )
                            {
                                for ( int i = 2; i < count; i++ )
                                {
                                    Point point3 = geo.Shape.Points[count - i] as Point;
                                    point3.Z = 0;

                                    if ( !point1.Equals( point3 ) )
                                    {
                                        point2 = point3;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        // The drawing rebar at the same index is stored with the point, relying on
                        // the paired lists filled in Run.
                        CheckPointStandardParts( point1, point2, null, ref epoint, rebar, m_DrawingRebar[idx] );
                    }
                } // if (rebar != null)
            } // for
                        
            DispoPointEmbedds( epoint );
        }

        /// <summary>
        /// Clips the segment p1-p2 to the restriction rectangle. point1InRestBox and point2InRestBox
        /// then mark which ends are inside after clipping. It then adds the points chosen by the
        /// embed position setting. A segment entirely outside adds nothing.
        /// </summary>
        private void CheckPointStandardParts( Point p1, Point p2, Part part, ref List<Constants.PointWithPart> pointList, 
            Reinforcement rebar = null, ReinforcementBase drawRebar = null )
        {
            bool point1InRestBox = m_View.RestrictionBox.IsInside( p1 );
            bool point2InRestBox = m_View.RestrictionBox.IsInside( p2 );

            if ( !( point1InRestBox && point2InRestBox ) )
            {
                // An end outside the restriction box is replaced by an intersection with the
                // rectangle m_Points.
                List<Point> points = PartPolygons.IntersectSegmentWithPolygon( new LineSegment( p1, p2 ), m_Points );

                if ( points.Count > 0 )
                {
                    // Example: p1 outside, p2 inside and one hit give p1 at the hit. With both
                    // ends outside and two hits, p1 takes the first hit and p2 the last.
                    if ( !point1InRestBox )
                    {
                        p1 = points[0];
                        point1InRestBox = true;
                    }
                    else
                    {
                        p2 = points[0];
                        point2InRestBox = true;
                    }
                                            
                    if ( points.Count > 1 )
                    {
                        if ( !point1InRestBox )
                        {
                            p1 = points[points.Count - 1];
                            point1InRestBox = true;
                        }
                        else if ( !point2InRestBox )
                        {
                            p2 = points[points.Count - 1];
                            point2InRestBox = true;
                        }
                    } // if (points.Count > 1)
                    
                } // if (points.Count > 0)
            } // if (!(point1InRestBox && point2InRestBox))
               
            if ( !( point1InRestBox | point2InRestBox ) )
                return;
            
            // FirstReferencePoint and unknown settings add p1, SecondReferencePoint adds p2, and
            // FirstAndSecond adds both. Middle adds the 2D midpoint only when both ends are
            // inside.
            switch ( m_MyData.EmbedPosition )
            {
                case Constants.EmbedPointsPosition.SecondReferencePoint:
                    if ( point2InRestBox )
                        pointList.Add( new Constants.PointWithPart() { point = p2, part = part, rebar = rebar, drawRebar = drawRebar } );                     
                    break;

                case Constants.EmbedPointsPosition.FirstAndSecondReferencePoint:
                    if ( point1InRestBox )
                        pointList.Add( new Constants.PointWithPart() { point = p1, part = part, rebar = rebar, drawRebar = drawRebar } );
                    
                    if ( point2InRestBox )
                        pointList.Add( new Constants.PointWithPart() { point = p2, part = part, rebar = rebar, drawRebar = drawRebar } );
                    break;

                case Constants.EmbedPointsPosition.MiddleOfTwoReferencePoints:
                    if ( point1InRestBox && point2InRestBox )
                        pointList.Add( new Constants.PointWithPart() { point = cs_net_lib.Geo.GetCenterPoint2D( p1, p2 ), part = part, rebar = rebar, drawRebar = drawRebar }  );                       
                    break;

                case Constants.EmbedPointsPosition.FirstReferencePoint:
                default:
                    if ( point1InRestBox )
                        pointList.Add( new Constants.PointWithPart() { point = p1, part = part, rebar = rebar, drawRebar = drawRebar } );
                    break;
            } // switch
        }

        /// <summary>
        /// Splits the rebar points into sides around the center of the restriction box and appends
        /// them to the side lists; an empty list changes nothing.
        /// </summary>
        private void DispoPointEmbedds( List<Constants.PointWithPart> list )
        {
            if ( list.Count > 0 )
            {
                List<Constants.PointWithPart> bottom = new List<Constants.PointWithPart>();
                List<Constants.PointWithPart> left = new List<Constants.PointWithPart>();
                List<Constants.PointWithPart> top = new List<Constants.PointWithPart>();
                List<Constants.PointWithPart> right = new List<Constants.PointWithPart>();

                Point referenz = m_View.RestrictionBox.GetCenterPoint();
                PartPolygons.SplitPointsByCenter( list, referenz, ref bottom, ref left, ref top, ref right );

                m_BottomPoints.AddRange( bottom );
                m_LeftPoints.AddRange( left );
                m_RightPoints.AddRange( right );
                m_TopPoints.AddRange( top );
            }
        }

        /// <summary>
        /// When exactly one of two opposite dimensions is on, the enabled side also takes the
        /// disabled side's points whose coordinate along the side is new. Example: bottom on, top
        /// off, bottom X {0} and top X {0, 300} add the top point at 300 to the bottom list.
        /// </summary>
        private void CorrectReinforcementPoints()
        {
            if ( m_MyData.CreateBottomDimension && !m_MyData.CreateUpDimension )
                m_BottomPoints.AddRange( CompareTwoPlacement( m_BottomPoints, m_TopPoints ) );

            if ( m_MyData.CreateLeftDimension && !m_MyData.CreateRightDimension )
                m_LeftPoints.AddRange( CompareTwoPlacementY( m_LeftPoints, m_RightPoints ) );

            if ( m_MyData.CreateRightDimension && !m_MyData.CreateLeftDimension )
                m_RightPoints.AddRange( CompareTwoPlacementY( m_RightPoints, m_LeftPoints ) );

            if ( m_MyData.CreateUpDimension && !m_MyData.CreateBottomDimension )
                m_TopPoints.AddRange( CompareTwoPlacement( m_TopPoints, m_BottomPoints ) );

            CreatePoints();
        }

        /// <summary>
        /// Bottom and top are sorted by X, left and right by Y, before redundant points are
        /// removed; empty lists are left alone.
        /// </summary>
        private void CreatePoints()
        {
            if ( m_BottomPoints.Count > 0 )
            {
                PartPolygons.SortPointsByAxis( ref m_BottomPoints, true );
                PartPolygons.RemoveRedundantPointsX( ref m_BottomPoints, true );
            }

            if ( m_LeftPoints.Count > 0 )
            {
                PartPolygons.SortPointsByAxis( ref m_LeftPoints, false );
                PartPolygons.RemoveRedundantPointsY( ref m_LeftPoints, true );
            }

            if ( m_TopPoints.Count > 0 )
            {
                PartPolygons.SortPointsByAxis( ref m_TopPoints, true );
                PartPolygons.RemoveRedundantPointsX( ref m_TopPoints, false );
            }

            if ( m_RightPoints.Count > 0 )
            {
                PartPolygons.SortPointsByAxis( ref m_RightPoints, false );
                PartPolygons.RemoveRedundantPointsY( ref m_RightPoints, false );
            }
        }

        /// <summary>
        /// Removes repeated neighbouring points, loads the dimension attributes named dimAtr, and
        /// creates the set in m_View along placePoint at distance pl. The attributes are applied
        /// with Modify after creation.
        /// </summary>
        private StraightDimensionSet CreateDimension( PointList dimPoints, double pl, Vector placePoint, string dimAtr )
        {
            RemoveDouble( ref dimPoints );

            StraightDimensionSet.StraightDimensionSetAttributes sda = new StraightDimensionSet.StraightDimensionSetAttributes( (Tekla.Structures.Drawing.ModelObject)null );
            sda.LoadAttributes( dimAtr );

            StraightDimensionSet dimension = new StraightDimensionSetHandler().CreateDimensionSet( m_View, dimPoints, placePoint, pl );

            dimension.Attributes = sda;
            dimension.Modify();

            return dimension;
        } // private StraightDimensionSet CreateDimension(PointList dimPoints, double pl, Vector placePoint, string dimAtr)

        //Changes from top right to bottom left 
        private void CorrectPoints()
        {
            // Works on copies, so the min/max swap per axis reads the unchanged originals.
            // Example: (500, 100) and (0, 300) become (0, 100) and (500, 300).
            Point p1 = new Point( m_ReferencePoint1 );
            Point p2 = new Point( m_ReferencePoint2 );

            if ( Compare.GT( m_ReferencePoint1.X, m_ReferencePoint2.X ) )
            {
                p1.X = m_ReferencePoint2.X;
                p2.X = m_ReferencePoint1.X;
            }

            if ( Compare.GT( m_ReferencePoint1.Y, m_ReferencePoint2.Y ) )
            {
                p1.Y = m_ReferencePoint2.Y;
                p2.Y = m_ReferencePoint1.Y;
            }

            m_ReferencePoint1 = p1;
            m_ReferencePoint2 = p2;
        }

        #region CreateFile
        /// <summary>
        /// Writes the settings file in the folder from GetFolder. An existing file is first copied
        /// to the backup name, overwriting any older backup. Returns false if any step throws; the
        /// writer is flushed and closed either way.
        /// </summary>
        private bool CreateFile()
        {            
            bool result = true;
            StreamWriter sw = null;
            string folder = GetFolder();

            try
            {
                // If GetFolder returned an empty string, these names are relative paths resolved
                // against the process's current directory.
                FileInfo settingsFile = new FileInfo( folder + StringResources.bac( 15127 ) );
                
                if ( settingsFile.Exists )
                {                    
                    settingsFile.CopyTo( folder + StringResources.bac( 15146 ), true );
                    sw = settingsFile.CreateText();
                    sw.WriteLine( StringResources.bac(15180) );
                    sw.WriteLine( StringResources.bac(15213) );
                    sw.WriteLine( StringResources.bac(15501) );
                    m_IsCreateFile = false;
                }
                else
                {                    
                    sw = settingsFile.CreateText();
                    sw.WriteLine( StringResources.bac(15180) );
                    sw.WriteLine( StringResources.bac(15213) );
                    sw.WriteLine( StringResources.bac(15501) );
                    m_IsCreateFile = true;                   
                }
            } 
            catch
            {
                result = false;
            }
            finally
            {
                if ( sw != null )
                {
                    sw.Flush();
                    sw.Close();
                }                
            }

            return result;
        }

        /// <summary>
        /// Undoes CreateFile. A file it created is deleted; otherwise the backup is copied back
        /// over the settings file and then deleted. Errors are ignored.
        /// </summary>
        private void DeleteFile()
        {
            string folder = GetFolder();

            try
            {
                if ( m_IsCreateFile )
                {
                    File.Delete( folder + StringResources.bac( 15127 ) );
                }
                else if ( !m_IsCreateFile )
                {
                    FileInfo backupFile = new FileInfo( folder + StringResources.bac( 15146 ) );
                    if ( backupFile.Exists )
                    {
                        backupFile.CopyTo( folder + StringResources.bac( 15127 ), true );
                        backupFile.Delete();
                    }
                }
            }
            catch ( System.Exception ex )
            {                
                ex.ToString();
            }
        }

        /// <summary>
        /// Model path joined with a fixed subfolder string, or an empty string if the model info
        /// cannot be read.
        /// </summary>
        private string GetFolder()
        {
            string result = string.Empty;
            
            try
            {
                result = m_model.GetInfo().ModelPath + StringResources.bac( 15528 );
            }
            catch ( System.Exception ex )
            {              
                result = string.Empty;
                ex.ToString();
            }

            return result;
        }
        #endregion create Log-File

        /// <summary>
        /// Used while picking so each picked part stays highlighted; the exact type comparison
        /// leaves out subclasses of the drawing Part.
        /// </summary>
        private void SelectSpecificType( DrawingObjectSelector selector, DrawingObject o )
        {
            // Only plain drawing parts are added to the selection.
            if ( selector != null && o != null && o.GetType() == typeof( Tekla.Structures.Drawing.Part ) )
                selector.SelectObject( o );
        }
        #endregion ...
    }
}
