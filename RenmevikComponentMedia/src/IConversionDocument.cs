using System;
using Renmevik.Library.Base;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A conversion: the input media (and its drawing), the output path and profile, and the
    /// part of the input to convert.
    /// </summary>
    public interface IConversionDocument
    {
        Renmevik.Model.Drawing.IDocument InputDrawingDocument { get; set; }
        Uri InputPath { get; set; }
        Uri OutputPath { get; set; }
        IEncodingProfile EncodingProfile { get; set; }
        IEncodingOptions EncodingOptions { get; set; }
        long CueIn { get; set; }
        long CueOut { get; set; }
        long SpecialPosition { get; set; }
        MediaProperties OutputMediaProperties { get; set; }
    }
}
