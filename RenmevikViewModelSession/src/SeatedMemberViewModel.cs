/*
 * Wraps a UserInfo given at construction, which is exposed read-only, together with a selection
 * flag. Setting IsSelected stores the flag and notifies bindings on every assignment.
 */
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements ISeatedMemberViewModel
    /// </summary>
    public class SeatedMemberViewModel : DisposableViewModelBase, ISeatedMemberViewModel
    {
        private UserInfo m_userInfo;

        private bool m_isSelected;

        public SeatedMemberViewModel (UserInfo userInfo)
        {
            m_userInfo = userInfo;
        }

        /// <summary>
        /// Adds no cleanup of its own beyond the base class. The wrapped UserInfo is not disposed
        /// here.
        /// </summary>
        protected override void DisposeDerived ()
        {
            base.DisposeDerived ();
        }

        /// <see cref="ISeatedMemberViewModel.UserInfo"/>
        public UserInfo UserInfo
        {
            get { return m_userInfo; }
        }

        /// <see cref="ISeatedMemberViewModel.IsSelected"/>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                m_isSelected = value;
                RaisePropertyChanged ("IsSelected");
            }
        }
    }
}
