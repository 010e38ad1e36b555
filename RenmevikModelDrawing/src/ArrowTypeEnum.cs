namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Arrow type
    /// </summary>
    public enum ArrowTypeEnum
    {
        /// <summary>
        /// The values are set explicitly.
        /// </summary>
        None = 0,
        Arrow = 1,
    }
}
