/*
 * Abstract base for organizer module view models that tracks a Large or Small layout, starting at
 * Large, and exposes it both as the enum and as two bool flags for binding.
 * DisplayOrganizerModuleLayout goes through the protected layout setter, which notifies all three
 * properties, and CanDisplayOrganizerModuleLayout gates that change. Activate and Init are empty
 * virtual hooks, and IsActivated reports true unless overridden.
 */
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
  public abstract class OrganizerModuleViewModel: ViewModelBase,
                                                  IOrganizerModuleViewModel,
                                                  IActivatableViewModel
  {
    #region Fields
    private OrganizerModuleLayoutEnum m_organizerModuleLayoutEnum;
    #endregion

    #region Constructors
    protected OrganizerModuleViewModel() : base()
    {
      m_organizerModuleLayoutEnum = OrganizerModuleLayoutEnum.Large;    
    }
    #endregion

    #region IOrganizerModuleViewModel Implementation

    public virtual OrganizerModuleLayoutEnum OrganizerModuleLayout
    {
      get { return m_organizerModuleLayoutEnum; }
      // Also notifies the two bool properties, because they read this same field and bindings
      // would otherwise keep showing the old layout.
      protected set
      {
        m_organizerModuleLayoutEnum = value;
        RaisePropertyChanged("OrganizerModuleLayout");
        RaisePropertyChanged("IsOrganizerModuleLayoutLarge");
        RaisePropertyChanged("IsOrganizerModuleLayoutSmall");
      }
    }

    public bool IsOrganizerModuleLayoutLarge
    {
      get
      {
        return (m_organizerModuleLayoutEnum == OrganizerModuleLayoutEnum.Large);
      }
    }

    public bool IsOrganizerModuleLayoutSmall
    {
      get
      {
        return (m_organizerModuleLayoutEnum == OrganizerModuleLayoutEnum.Small);
      }
    }

    #endregion

    #region IActivatableViewModel implementation

    public virtual bool IsActivated
    {
      get { return true; }
    }

    public virtual void Activate(bool isActive)
    {
    }

    #endregion

    #region Public Methods
    public virtual void DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
    {
      OrganizerModuleLayout = organizerModuleLayout;
    }

    /// <summary>
    /// False only when the requested layout is already the current one, e.g. Large requested while
    /// Large is shown.
    /// </summary>
    public bool CanDisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
    {
      return (organizerModuleLayout != m_organizerModuleLayoutEnum);
    }

    public virtual void Init(OrganizerInitParams organizerInitParams)
    {
    }
    #endregion
  }
}
