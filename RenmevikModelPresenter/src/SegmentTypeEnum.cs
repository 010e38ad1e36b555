namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Kinds of segment: a tagged segment, or one made to carry an annotation.
    /// </summary>
    public enum SegmentTypeEnum
    {
        NormalSegment,
        AnnotationSegment
    }
}
