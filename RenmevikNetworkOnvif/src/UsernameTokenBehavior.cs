/*
 * Registers itself in ApplyClientBehavior as a client message inspector, so BeforeSendRequest runs
 * for every outgoing request on that endpoint. Each call draws a fresh nonce, builds the creation
 * time, hashes the three byte strings and attaches a SecurityHeader with user name, digest, nonce
 * and created. The nested header class only serialises those four strings. The remaining endpoint
 * hooks and AfterReceiveReply do nothing.
 */
using System;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Xml;

namespace Renmevik.Network.Onvif
{
    /// <summary>
    /// Adds to every request the WS-Security UsernameToken that ONVIF devices authenticate with:
    /// the password as a digest, Base64(SHA-1(nonce + created + password)), where created is the
    /// camera's clock (this machine's clock plus the known difference).
    /// </summary>
    internal class UsernameTokenBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// Namespace of the Security, UsernameToken, Username, Password and Nonce elements.
        /// </summary>
        private const string WSSE_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        /// <summary>
        /// Used only for the Created element.
        /// </summary>
        private const string WSU_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        /// <summary>
        /// Type attribute on Password marking its value as a digest rather than plain text.
        /// </summary>
        private const string PASSWORD_DIGEST = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";
        private const string BASE64_BINARY = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";

        public UsernameTokenBehavior(string userName, string password, TimeSpan cameraClockDelta)
        {
            m_userName = userName;
            // A null password becomes empty so that Encoding.UTF8.GetBytes in BeforeSendRequest
            // does not throw.
            m_password = password ?? String.Empty;
            // Added to UtcNow on each request; a camera ninety seconds ahead would be given a
            // delta of +00:01:30.
            m_cameraClockDelta = cameraClockDelta;
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The same instance serves every request, so the fields are shared and all of them are
            // readonly.
            clientRuntime.ClientMessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // A new nonce per request gives a different digest even for the same password within
            // the same second.
            byte[] nonce = RandomNumberGenerator.GetBytes(16);
            // A fixed invariant-culture pattern, so the thread's culture cannot change the digits;
            // the result is always 24 characters.
            string created = (DateTime.UtcNow + m_cameraClockDelta).ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
            byte[] createdBytes = Encoding.UTF8.GetBytes(created);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(m_password);
            // The order nonce, created, password is part of the digest; with an 8-byte password
            // the input is 16 + 24 + 8 = 48 bytes.
            byte[] digestInput = new byte[nonce.Length + createdBytes.Length + passwordBytes.Length];
            nonce.CopyTo(digestInput, 0);
            createdBytes.CopyTo(digestInput, nonce.Length);
            passwordBytes.CopyTo(digestInput, nonce.Length + createdBytes.Length);

            // The raw nonce bytes are hashed but sent as Base64, while created is sent as exactly
            // the string that was hashed, so the device can recompute the same digest.
            request.Headers.Add(new SecurityHeader(m_userName, Convert.ToBase64String(SHA1.HashData(digestInput)), Convert.ToBase64String(nonce), created));
            // No correlation state, since AfterReceiveReply does nothing with it.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        private class SecurityHeader : MessageHeader
        {
            public SecurityHeader(string userName, string digest, string nonce, string created)
            {
                m_userName = userName;
                m_digest = digest;
                m_nonce = nonce;
                m_created = created;
            }

            public override string Name
            {
                get { return "Security"; }
            }

            public override string Namespace
            {
                get { return WSSE_NS; }
            }

            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                // The base MessageHeader writes the enclosing Security element from Name and
                // Namespace; this writes only its UsernameToken child.
                writer.WriteStartElement("wsse", "UsernameToken", WSSE_NS);
                writer.WriteElementString("wsse", "Username", WSSE_NS, m_userName);
                writer.WriteStartElement("wsse", "Password", WSSE_NS);
                writer.WriteAttributeString("Type", PASSWORD_DIGEST);
                writer.WriteString(m_digest);
                writer.WriteEndElement();
                writer.WriteStartElement("wsse", "Nonce", WSSE_NS);
                writer.WriteAttributeString("EncodingType", BASE64_BINARY);
                writer.WriteString(m_nonce);
                writer.WriteEndElement();
                // Created is the only element in the wsu namespace.
                writer.WriteElementString("wsu", "Created", WSU_NS, m_created);
                // Closes UsernameToken.
                writer.WriteEndElement();
            }

            private readonly string m_userName;
            private readonly string m_digest;
            private readonly string m_nonce;
            private readonly string m_created;
        }

        private readonly string m_userName;
        private readonly string m_password;
        private readonly TimeSpan m_cameraClockDelta;
    }
}
