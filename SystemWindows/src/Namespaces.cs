// Namespaces of the System.Windows family which files import while nothing they use from them
// is known yet; declaring them lets those using directives compile.
namespace System.Windows.Media { }
namespace System.Windows.Controls { }
