using System;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Gets the share code of an item through a share URL retriever. The server copy shared is the
  /// item's own for a server item, the one it is synchronized with for a local item; a local item
  /// not synchronized yet, or a signed-out session, cannot be shared (NotPermitted).
  /// </summary>
  public class LocalShareItem : BindableObject, ILocalShareItem
  {
    #region Fields

    private readonly ISessionManager m_sessionManager;
    private readonly IShareUrlDataRetriever m_shareUrlRetriever;
    private IPresenterItem m_presenterItem;
    private State m_status = State.NotReady;
    private string m_shareCode;

    #endregion

    public LocalShareItem(ISessionManager sessionManager, IShareUrlDataRetriever shareUrlRetriever)
    {
      m_sessionManager = Guard.ArgumentNull("sessionManager", sessionManager);
      m_shareUrlRetriever = Guard.ArgumentNull("shareUrlRetriever", shareUrlRetriever);
    }

    #region ILocalShareItem Members

    public IPresenterItem PresenterItem
    {
      get { return m_presenterItem; }
      set
      {
        m_presenterItem = value;
        RaisePropertyChanged("PresenterItem");
        ShareCode = null;
        RetrieveShareCode();
      }
    }

    public State Status
    {
      get { return m_status; }
      private set
      {
        if (m_status != value)
        {
          m_status = value;
          RaisePropertyChanged("Status");
        }
      }
    }

    public string ShareCode
    {
      get { return m_shareCode; }
      private set
      {
        if (m_shareCode != value)
        {
          m_shareCode = value;
          RaisePropertyChanged("ShareCode");
        }
      }
    }

    #endregion

    /// <summary>
    /// The server copy of the item, or null when it has none.
    /// </summary>
    private DCPReference RemoteReference
    {
      get
      {
        var synchronization = m_presenterItem as IPresenterItemSynchronization;
        if (synchronization != null)
        {
          return synchronization.HasBeenSynchronized ? synchronization.RemoteContentReference : null;
        }
        return m_presenterItem.ContentReference;
      }
    }

    private async void RetrieveShareCode()
    {
      if (m_presenterItem == null)
      {
        Status = State.NotReady;
        return;
      }

      DCPReference reference = RemoteReference;
      if (reference == null || !m_sessionManager.IsUserLoggedIn)
      {
        Status = State.NotPermitted;
        return;
      }

      IPresenterItem item = m_presenterItem;
      Status = State.Permitted;
      try
      {
        Status = State.Committed;
        string shareCode = await m_shareUrlRetriever.RetrieveShareUrlAsync(reference, m_sessionManager);
        if (item != m_presenterItem)
        {
          return;
        }
        Status = State.HasShareCode;
        ShareCode = shareCode;
      }
      catch (Exception)
      {
        if (item == m_presenterItem)
        {
          Status = State.Failed;
        }
      }
    }
  }
}
