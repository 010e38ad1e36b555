// Namespaces which the tagger's files import (using directives) while nothing they use from them
// is known yet; declaring them lets those using directives compile. Types that turn out to live
// here go into their own files under these names.
namespace Renmevik.ViewModel.DrawingTools { }
namespace Renmevik.MathLib { }
namespace Renmevik.Model.Pixel { }
namespace Renmevik.Model.FileManager { }
namespace Renmevik.Model.Instrument { }
namespace Renmevik.Component.DrawingLib { }
namespace Renmevik.Presenter.Model { }
namespace Renmevik.Reporter { }
namespace Renmevik.Model.Video { }
namespace Renmevik.Player { }
namespace Renmevik.DrawingLib { }
namespace Renmevik.Model.Annotation { }
namespace Renmevik.Api { }
namespace Renmevik.Controls { }
namespace Renmevik.Tools.Interaction { }
namespace Renmevik.DCP.Utilities { }
