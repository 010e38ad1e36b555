// Namespaces of the Renmevik.Windows family which files import while nothing they use from them
// is known yet; declaring them lets those using directives compile.
namespace Renmevik.Windows.Media { }
namespace Renmevik.Windows.Windows { }
namespace Renmevik.Windows.Command { }
