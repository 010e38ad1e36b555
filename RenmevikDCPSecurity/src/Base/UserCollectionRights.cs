namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// What the signed-in user may do in a collection.
    /// </summary>
    public class UserCollectionRights
    {
        public bool CanPromoteMatch { get; set; }
        public bool CanRemoveMatch { get; set; }
    }
}
