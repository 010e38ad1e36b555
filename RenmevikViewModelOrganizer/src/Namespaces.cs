// Namespaces that 014's files import (using directives) while nothing they use from them is known
// yet; declaring them lets those using directives compile. Types that turn out to live here go
// into their own files under these names.
namespace Renmevik.Reporter { }
namespace Renmevik.PresenterViewModel { }
namespace Renmevik.Presenter.Model { }
namespace Renmevik.DCPSecurityBase { }
namespace Renmevik.Library.Browsing { }
namespace Renmevik.Library.Settings { }
namespace Renmevik.ViewModel.Edit.Presenter { }
namespace Renmevik.ViewModel.Organizer.Navigation { }
namespace Renmevik.ViewModel.Session.Presenter { }
namespace Renmevik.ViewModel.Session.Tagger { }
namespace Renmevik.ViewModel.Organizer.Edit { }
namespace Renmevik.Model.Organizer { }
