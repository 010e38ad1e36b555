// Sub-namespaces of Renmevik.Common which files import (using directives) while nothing they
// use from them is known yet; declaring them lets those using directives compile. Types that
// turn out to live here go into their own files under these names.
namespace Renmevik.Common.ErrorHandling { }
namespace Renmevik.Common.Diagnostics { }
namespace Renmevik.Common.UI { }
namespace Renmevik.Common.PseudoDynamicLinq { }
namespace Renmevik.Common.Presenter { }
namespace Renmevik.Common.MvvmCoreOsBase { }
namespace Renmevik.Common.Logging { }
namespace Renmevik.Common.Log { }
namespace Renmevik.Common.Flow { }
namespace Renmevik.Common.Filtering { }
