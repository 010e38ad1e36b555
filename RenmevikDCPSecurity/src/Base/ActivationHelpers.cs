using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// Checks activation codes issued by the server. A code is "PAYLOAD.SIGNATURE": the payload is
    /// base64 of a JSON object (ProductId, DeviceId, AccountId, IssuedUtc, RefreshPeriodSeconds and
    /// Features, each a FeatureId and a Signature), signed with the product's private key (RSA,
    /// SHA-256, PKCS#1). Each feature's signature covers "FeatureId|DeviceId|AccountId" and is made
    /// with that feature's private key. Public keys are base64 SubjectPublicKeyInfo.
    /// </summary>
    public class ActivationHelpers
    {
        /// <summary>
        /// Verifies the code against the product's public key and keeps its payload for
        /// <see cref="VerifyFeature"/>.
        /// </summary>
        public VerifyActivationCodeResult VerifyActivationCode(string serializedActivationCode, string productPublicKey)
        {
            m_payload = null;
            var result = new VerifyActivationCodeResult { OperationStatus = VerifyActivationCodeOperationStatusEnum.Malformed };

            string[] parts = (serializedActivationCode ?? string.Empty).Split('.');
            if (parts.Length != 2)
                return result;

            byte[] payloadBytes;
            byte[] signature;
            try
            {
                payloadBytes = Convert.FromBase64String(parts[0]);
                signature = Convert.FromBase64String(parts[1]);
            }
            catch (FormatException)
            {
                return result;
            }

            if (!Verify(payloadBytes, signature, productPublicKey))
            {
                result.OperationStatus = VerifyActivationCodeOperationStatusEnum.InvalidSignature;
                return result;
            }

            ActivationPayload payload;
            try
            {
                payload = JsonSerializer.Deserialize<ActivationPayload>(payloadBytes);
            }
            catch (JsonException)
            {
                return result;
            }
            if (payload == null)
                return result;

            m_payload = payload;
            result.OperationStatus = VerifyActivationCodeOperationStatusEnum.Success;
            result.ProductId = payload.ProductId;
            result.DeviceId = payload.DeviceId;
            result.AccountId = payload.AccountId;
            result.IssuedUtc = payload.IssuedUtc;
            result.ActivationRefreshPeriod = TimeSpan.FromSeconds(payload.RefreshPeriodSeconds);
            return result;
        }

        /// <summary>
        /// Gives the feature id when the last verified code activates that feature for this device
        /// and account (its signature checks out with the feature's public key), else Guid.Empty.
        /// </summary>
        public Guid VerifyFeature(Guid featureId, string featurePublicKey, string deviceId, int accountId)
        {
            if (m_payload == null || m_payload.Features == null || m_payload.DeviceId != deviceId || m_payload.AccountId != accountId)
                return Guid.Empty;

            foreach (ActivationFeature feature in m_payload.Features)
            {
                if (feature.FeatureId != featureId || string.IsNullOrEmpty(feature.Signature))
                    continue;

                byte[] signed = Encoding.UTF8.GetBytes(string.Format("{0}|{1}|{2}", featureId, deviceId, accountId));
                byte[] signature;
                try
                {
                    signature = Convert.FromBase64String(feature.Signature);
                }
                catch (FormatException)
                {
                    return Guid.Empty;
                }
                return Verify(signed, signature, featurePublicKey) ? featureId : Guid.Empty;
            }
            return Guid.Empty;
        }

        private static bool Verify(byte[] data, byte[] signature, string publicKey)
        {
            using (RSA rsa = RSA.Create())
            {
                try
                {
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                }
                catch (Exception e) when (e is FormatException || e is CryptographicException)
                {
                    return false;
                }
                return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        private class ActivationPayload
        {
            public Guid ProductId { get; set; }
            public string DeviceId { get; set; }
            public int AccountId { get; set; }
            public DateTime IssuedUtc { get; set; }
            public long RefreshPeriodSeconds { get; set; }
            public List<ActivationFeature> Features { get; set; }
        }

        private class ActivationFeature
        {
            public Guid FeatureId { get; set; }
            public string Signature { get; set; }
        }

        private ActivationPayload m_payload;
    }
}
