// Renmevik.Model.Activity: CompositionMediaDescriptor imports it while nothing it uses from it is
// known yet; declaring it lets that using directive compile.
namespace Renmevik.Model.Activity { }
