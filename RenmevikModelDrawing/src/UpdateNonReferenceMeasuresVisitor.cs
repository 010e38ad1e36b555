/*
 * Rescales every non-reference measure against one reference measure. Each measure's on-drawing
 * length, compared with the reference's on-drawing length, is multiplied by the reference's stated
 * Length, and the reference's unit is copied over.
 */
using Renmevik.Model.Data;
using Renmevik.Math;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// This visitor updates all non reference segments and angles
	/// based on the values of a reference measurement
	/// </summary>
	public class UpdateNonReferenceMeasuresVisitor : GroupVisitor, IVisitor<IMeasure>
	{
		public UpdateNonReferenceMeasuresVisitor(IMeasure referenceMeasure, DataTime time)
		{
			m_referenceMeasure = referenceMeasure;
			m_time = time;

            var p0 = m_referenceMeasure.GetAnchorPos(0, m_time);
            var p1 = m_referenceMeasure.GetAnchorPos(1, m_time);

            // The distance between anchors 0 and 1 at the given time. A zero distance is replaced
            // by 1 so the division in Visit cannot divide by zero.
            m_modelReferenceLength = (p1 - p0).Length();
            if (m_modelReferenceLength == 0.0)
                m_modelReferenceLength = 1.0;
		}

		#region IVisitor<IMeasure> Members

		public void Visit(IMeasure measure)
		{
			if (measure.IsReference == false)
			{
                var p0 = measure.GetAnchorPos(0, m_time);
                var p1 = measure.GetAnchorPos(1, m_time);
                var modelLength = (p1 - p0).Length();
                // For example, reference anchors 200 apart with Length 50, and measure anchors 80
                // apart, give 80 / 200 * 50 = 20. Reference measures, including the reference
                // itself, are left untouched.
                var length = modelLength / m_modelReferenceLength * m_referenceMeasure.Length;
                measure.Length = length;
                measure.Unit = m_referenceMeasure.Unit;
			}
		}

		#endregion

        double m_modelReferenceLength;
        IMeasure m_referenceMeasure;
		private DataTime m_time;
	}
}
