using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

using Part = Tekla.Structures.Model.Part;

namespace CS_Linked_dimensions_Net_m117
{
    public partial class LinkedDimensions
    {
        /// <summary>
        /// Adds the points of the embedded parts: the two ends of each part's centre line or
        /// reference line, as UseLine says, in view coordinates with Z = 0, chosen and sorted onto
        /// the sides as CreatePointsEmbedded does for rebar.
        /// </summary>
        private void EmbedsPointsPosition()
        {
            List<Constants.PointWithPart> epoint = new List<Constants.PointWithPart>();

            foreach ( Part part in m_ModelEmbedded )
            {
                if ( part == null )
                    continue;

                part.Select();
                ArrayList line = m_MyData.UseLine == Constants.PointsFromLine.CenterLine ? part.GetCenterLine( false ) : part.GetReferenceLine( false );

                if ( line.Count < 2 )
                    continue;

                Point point1 = new Point( line[0] as Point );
                Point point2 = new Point( line[line.Count - 1] as Point );
                point1.Z = 0;
                point2.Z = 0;

                CheckPointStandardParts( point1, point2, part, ref epoint );
            }

            DispoPointEmbedds( epoint );
        }
    }
}
