// Namespaces which files of this part import (using directives) while nothing they use from them
// is known yet; declaring them lets those using directives compile.
namespace Renmevik.Component.StorageLib { }
