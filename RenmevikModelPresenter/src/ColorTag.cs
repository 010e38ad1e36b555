namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Colour mark of a segment or an event button; Undefined/Unknown/NullColor/INVALID mean no colour.
    /// </summary>
    public enum ColorTag
    {
        Undefined = -1,
        Red = 0,
        Orange = 1,
        Yellow = 2,
        Green = 3,
        Blue = 4,
        Purple = 5,
        Pink = 6,
        BlackAndWhite = 7,
        White = 8,
        Invisible = 9,
        Default = 10,
        Unknown = 11,
        NullColor = 12,
        INVALID = 13
    }
}
