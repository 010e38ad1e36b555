namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The server's answer to a sign-in: on success the security token that later calls carry, the
    /// automatic login id for the next start and the user.
    /// </summary>
    public class CreateSecurityTokenResult
    {
        public int OperationStatusAsInt { get; set; }

        public CreateSecurityTokenOperationStatusEnum OperationStatusFromInt
        {
            get { return (CreateSecurityTokenOperationStatusEnum)OperationStatusAsInt; }
        }

        public string SecurityToken { get; set; }
        public string AutomaticLoginId { get; set; }
        public UserInfo UserInfo { get; set; }
    }
}
