using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with one match that a retriever got (null when there is none).
    /// </summary>
    public delegate void PresenterItemMatchRetrievedHandler(IPresenterItemMatch presenterItemMatch, QueryToken queryToken);
}
