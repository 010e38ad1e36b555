using System;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Raised when a sign-in fails: either the server refused it (loginResponse set, exception
    /// null) or the call itself failed (exception set).
    /// </summary>
    public delegate void LoginFailedHandler(object sender, CreateSecurityTokenResult loginResponse, Exception exception);
}
