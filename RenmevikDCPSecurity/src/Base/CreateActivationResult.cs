namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The server's answer to an activation request; on success the signed activation code that
    /// the device keeps (see ActivationHelpers).
    /// </summary>
    public class CreateActivationResult
    {
        public int OperationStatusAsInt { get; set; }

        public CreateActivationOperationStatusEnum OperationStatusFromInt
        {
            get { return (CreateActivationOperationStatusEnum)OperationStatusAsInt; }
        }

        public string ActivationCode { get; set; }
    }
}
