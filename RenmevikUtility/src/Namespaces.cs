// Renmevik.Utility, which the presenter item view model interfaces (027) import while nothing
// they use from it is known yet; declaring it lets those using directives compile.
namespace Renmevik.Utility { }
