// Sub-namespaces of Renmevik.DCPSecurity which files import (using directives) while nothing
// they use from them is known yet; declaring them lets those using directives compile.
namespace Renmevik.DCPSecurity.DataObjects { }
