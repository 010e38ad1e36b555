// Namespaces of the Renmevik.MonoX family which files import while nothing they use from them
// is known yet; declaring them lets those using directives compile.
namespace Renmevik.MonoX { }
namespace Renmevik.MonoX.Toast { }
namespace Renmevik.MonoX.AlertDialog { }
