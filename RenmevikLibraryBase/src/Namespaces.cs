// Namespaces that files name in a using directive while using none of their types yet.
namespace Renmevik.Library.Base.MyRenmevikSubscription { }
