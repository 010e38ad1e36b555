// Sub-namespaces of Renmevik.LibraryCore which files import (using directives) while nothing
// they use from them is known yet; declaring them lets those using directives compile. Types that
// turn out to live here go into their own files under these names.
namespace Renmevik.LibraryCore { }
namespace Renmevik.LibraryCore.Base { }
namespace Renmevik.LibraryCore.Document { }
namespace Renmevik.LibraryCore.Document.Base.Visitor { }
namespace Renmevik.LibraryCore.MediaComponent { }
namespace Renmevik.LibraryCore.Platform { }
namespace Renmevik.LibraryCore.Utilities { }
