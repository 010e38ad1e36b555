/*
 * Three node visitors that change drawing nodes in place. ShiftTimeCodeRefTimesVisitor adds an
 * offset to the RefTime of text nodes whose Text is TimeCodeData, snaps results within 0.01 s of
 * zero to exactly zero, and refreshes their text stroke. ShiftNodeEndVisitor adds an offset to the
 * End of nodes and groups, recursing into group children and skipping ends equal to long.MaxValue.
 * EvaluateDataVisitor replaces non-constant data with constant values evaluated at one time,
 * leaving constants, TimeCodeData and, optionally, expression data as they are.
 */
using System;
using Renmevik.Common;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;


namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Visitor used to update the timecode ref time of given node
	/// </summary>
	internal class ShiftTimeCodeRefTimesVisitor : GroupVisitor, IVisitor<ITextNode>
	{
		private long m_deltaTime;

		//---------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="deltaTime">The offset to be added to the current timecode's reftime</param>
		public ShiftTimeCodeRefTimesVisitor(long deltaTime)
		{
			m_deltaTime = deltaTime;
		}

		#region IVisitor<ITextNode> Members

		public void Visit(ITextNode textNode)
		{
			// Text nodes whose Text is not TimeCodeData are left untouched.
			if (textNode.Text is TimeCodeData)
			{
				var tcData = textNode.Text as TimeCodeData;

				tcData.RefTime += m_deltaTime;
				// The threshold is 0.01 s converted to reference time, so a result of, say, -0.004
				// s is snapped to exactly zero.
				if (System.Math.Abs(tcData.RefTime) < TimeConversion.SecondsToReferenceTime(0.01))
					tcData.RefTime = 0;

				// The displayed stroke is rebuilt from the shifted RefTime.
				TimeCodeDrawingTool.UpdateTimeCodeTextStroke(textNode, tcData.RefTime);
			}
		}

		#endregion
	}

	internal class ShiftNodeEndVisitor : IVisitor<INode>, IVisitor<IGroup>  
	{
		private long m_offset;

		public ShiftNodeEndVisitor(long offset)
		{
			m_offset = offset;
		}

		#region IVisitor<INode> Members

		public void Visit(INode node)
		{
			// An End of long.MaxValue is left as is; adding a positive offset to it would
			// overflow.
			if (node.End != long.MaxValue)
				node.End += m_offset;
		}

		#endregion

		#region IVisitor<IGroup> Members

		public void Visit(IGroup group)
		{
			if (group.End != long.MaxValue)
				group.End += m_offset;

			// Each child is dispatched through Accept, so nested groups reach Visit(IGroup) and
			// recurse again.
			for (int iChild = 0; iChild < group.ChildCount; ++iChild)
			{
				INode child = group.Children[iChild];
				child.Accept(this);
			}
		}

		#endregion
	}

	//-------------------------------------------------------------------------
	public class EvaluateDataVisitor : PropertyUpdateVisitor
	{
		private DataTime m_time;
		private bool m_evaluateExpressionData;

		public EvaluateDataVisitor(DataTime time, bool evaluateExpressionData)
		{
			m_time = time;
			m_evaluateExpressionData = evaluateExpressionData;
		}

		public override void Visit(ITextNode textNode)
		{
			IData<string> dataBefore = textNode.Text;
			// Only a change from non-constant to constant text sets EditorWasTrimmed; text that
			// was already constant, or stays non-constant, leaves the flags unchanged.
			bool textWasConst = dataBefore is StringConstData;
			base.Visit(textNode);
			bool textIsConst = textNode.Text is StringConstData;

			if (!textWasConst && textIsConst)
			{
				textNode.SetFlags(NodeFlags.EditorWasTrimmed);
			}
		}
		protected override IData<double> VisitData(IData<double> data)
		{
			if (data == null)
				return null;
			if (data is DoubleConstData)
				return data;

			// Expression data is kept live unless the constructor asked for expressions to be
			// evaluated.
			if (data is DoubleExpressionData && !m_evaluateExpressionData)
				return data;

			// Each value is evaluated once at the time given to the constructor and frozen into a
			// constant.
			double value = data.GetValue(m_time);
			return new DoubleConstData(value);
		}
		protected override IData<string> VisitData(IData<string> data)
		{
			if (data == null)
				return null;
			if (data is StringConstData)
				return data;

			// don't evaluate Data of type TimeCodeData
			if (data is TimeCodeData)
				return data;

			// TimeCodeData never reaches this point, so timecode text stays live while other
			// string data becomes constant.
			string value = data.GetValue(m_time);
			return new StringConstData(value);
		}
		protected override IData<Renmevik.Math.Vector2> VisitData(IData<Renmevik.Math.Vector2> data)
		{
			if (data == null)
				return null;
			if (data is Vector2ConstData)
				return data;

			if (data is Vector2ExpressionXYData && !m_evaluateExpressionData)
				return data;

			Renmevik.Math.Vector2 value = data.GetValue(m_time);
			return new Vector2ConstData(value);
		}
		protected override IData<Renmevik.Math.Rect2> VisitData(IData<Renmevik.Math.Rect2> data)
		{
			if (data == null)
				return null;
			if (data is Rect2ConstData)
				return data;

			// Unlike the double and Vector2 overloads, no expression type is exempt here: every
			// non-constant Rect2 is evaluated.
			Renmevik.Math.Rect2 value = data.GetValue(m_time);
			return new Rect2ConstData(value);
		}
	}
}
