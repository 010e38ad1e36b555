using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Tools are activated against an IDrawingEventSource and ended with Finish. Id ties a tool to
    /// its settings through the Persist* methods.
    /// </summary>
    public interface IDrawingTool
    {
        /// <summary>
        /// Activate the current drawing tool
        /// </summary>
        /// <param name="drawingEventSource">the drawing event source</param>
        void Activate(IDrawingEventSource drawingEventSource);

        /// <summary>
        /// Terminate the action of the current drawing tool
        /// </summary>
        void Finish();

        /// <summary>
        /// return whether or not the drawing tool is currently being involve in working
        /// </summary>
        bool IsWorking { get; }

        /// <summary>
        /// Line attribute to be applied
        /// </summary>
        LineAttribute LineAttribute
        {
            set;
            get;
        }

        /// <summary>
        /// Fill attribute to be applied
        /// </summary>
        FillAttribute FillAttribute
        {
            set;
            get;
        }

        /// <summary>
        /// Drawing tool id
        /// </summary>
        DrawingToolIdsEnum Id { get; }
    }

    /// <summary>
    /// toolbar button
    /// </summary>
    public enum DrawingToolIdsEnum
    {
        /// <summary>
        /// Members up to Measure take implicit values from 0 to 10. Inserting a member before
        /// Measure shifts those values.
        /// </summary>
        Ellipse,
        Rectangle,
        Arrow,
        Line,
        Scribble,
        Edit,
        EllipseBy2Points,
        Angle,
        Text,
        TimeCode,
        Measure,
        /// <summary>
        /// Explicit values leave gaps, so the later groups keep fixed numbers: 100 to 102 and 200.
        /// </summary>
        SmartArrow = 100,
        SmartSight,
        Selection,
        DataGraphSynchro = 200,
    }
}
