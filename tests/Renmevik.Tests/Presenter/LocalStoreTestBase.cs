using System;
using System.IO;
using Renmevik.Model.LocalPresenter;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// Points TxManager, one store for the process, at a fresh folder for each test. The test
    /// classes that derive from it are put in one collection ("LocalStore"), so xunit runs them
    /// one after another.
    /// </summary>
    public abstract class LocalStoreTestBase : IDisposable
    {
        protected readonly string m_libraryPath = Path.Combine(Path.GetTempPath(), "presenter-tests-" + Guid.NewGuid().ToString("N"));

        protected LocalStoreTestBase()
        {
            TxManager.Instance.LibraryPath = m_libraryPath;
            TxManager.Instance.MediaBasePath = m_libraryPath;
        }

        public void Dispose()
        {
            if (Directory.Exists(m_libraryPath))
            {
                Directory.Delete(m_libraryPath, true);
            }
        }
    }
}
