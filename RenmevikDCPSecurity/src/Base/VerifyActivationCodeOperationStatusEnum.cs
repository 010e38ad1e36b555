namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// The outcome of checking a stored activation code.
    /// </summary>
    public enum VerifyActivationCodeOperationStatusEnum
    {
        Success = 0,
        /// <summary>The code is not in the activation code form.</summary>
        Malformed = 1,
        /// <summary>The signature does not match the product's public key.</summary>
        InvalidSignature = 2,
    }
}
