namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the edition contexts that changes to content are made in (who makes them, on what).
    /// </summary>
    public interface IEditionContextFactory : Renmevik.Model.Session.IEditionContextFactory
    {
        Renmevik.Library.Web.EditionContext CreateSessionEditionContext();
        Renmevik.Library.Web.EditionContext CreateMatchEditionContext(IPresenterItemMatch match);
        Renmevik.Library.Web.EditionContext CreateChannelEditionContext(IPresenterItemChannel channel);
    }
}
