// Namespaces of the Renmevik.WindowsX family which files import while nothing they use from them
// is known yet; declaring them lets those using directives compile.
namespace Renmevik.WindowsX { }
namespace Renmevik.WindowsX.Forms { }
namespace Renmevik.WindowsX.Data { }
