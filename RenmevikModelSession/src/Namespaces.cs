// Sub-namespaces of Renmevik.Model.Session which files import (using directives) while nothing
// they use from them is known yet; declaring them lets those using directives compile. Types that
// turn out to live here go into their own files under these names.
namespace Renmevik.Model.Session.Data { }
