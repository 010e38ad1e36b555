// Stand-in for the back-end's data: the accounts (with their licences and outside sign-in
// links), the open sessions, the products (each with its activation signing key) and the device
// activations. Kept in memory; everything starts empty and is set up through the admin calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace BackEndServer
{
    public class Account
    {
        public int AccountId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string AvatarUrl { get; set; }
        public string AvatarBackgroundColor { get; set; }
        public byte[] PasswordSalt { get; set; }
        public byte[] PasswordHash { get; set; }
        public long PersonalChannelId { get; set; }
        /// <summary>Product id to the end of the licence (null: no end).</summary>
        public Dictionary<Guid, DateTime?> Licenses { get; } = new Dictionary<Guid, DateTime?>();
        /// <summary>Outside sign-in links: "provider/user id".</summary>
        public HashSet<string> ExternalLogins { get; } = new HashSet<string>();
        /// <summary>The automatic login ids given to the account's devices (one each until it signs out).</summary>
        public HashSet<string> AutomaticLoginIds { get; } = new HashSet<string>();
    }

    public class Product
    {
        public Guid ProductId { get; set; }
        public RSA SigningKey { get; set; }
        public int MaxActivations { get; set; }
        public long RefreshPeriodSeconds { get; set; }
    }

    public class BackEndStore
    {
        public Account CreateAccount(string userName, string password)
        {
            lock (m_lock)
            {
                if (m_accounts.Any(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("An account of that name exists.");
                var account = new Account
                {
                    AccountId = m_accounts.Count + 1,
                    UserName = userName,
                    PasswordSalt = RandomNumberGenerator.GetBytes(16),
                };
                account.PasswordHash = Hash(password, account.PasswordSalt);
                account.AvatarBackgroundColor = AvatarColors[account.AccountId % AvatarColors.Length];
                m_accounts.Add(account);
                return account;
            }
        }

        public Product CreateProduct(Guid productId, int maxActivations, long refreshPeriodSeconds)
        {
            lock (m_lock)
            {
                var product = new Product { ProductId = productId, SigningKey = RSA.Create(2048), MaxActivations = maxActivations, RefreshPeriodSeconds = refreshPeriodSeconds };
                m_products[productId] = product;
                return product;
            }
        }

        public Account FindAccount(int accountId)
        {
            lock (m_lock)
                return m_accounts.FirstOrDefault(a => a.AccountId == accountId);
        }

        /// <summary>The account of a user name and password, or null.</summary>
        public Account CheckCredentials(string userName, string password)
        {
            lock (m_lock)
            {
                Account account = m_accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));
                if (account == null || password == null)
                    return null;
                return CryptographicOperations.FixedTimeEquals(account.PasswordHash, Hash(password, account.PasswordSalt)) ? account : null;
            }
        }

        public Account FindByAutomaticLoginId(string automaticLoginId)
        {
            lock (m_lock)
                return string.IsNullOrEmpty(automaticLoginId) ? null : m_accounts.FirstOrDefault(a => a.AutomaticLoginIds.Contains(automaticLoginId));
        }

        public Account FindByExternalLogin(int provider, string userId)
        {
            lock (m_lock)
                return m_accounts.FirstOrDefault(a => a.ExternalLogins.Contains(provider + "/" + userId));
        }

        /// <summary>
        /// Opens a session: a new security token, with the device's automatic login id (the one it
        /// signed in by, else a new one); gives both.
        /// </summary>
        public (string Token, string AutomaticLoginId) OpenSession(Account account, string automaticLoginId)
        {
            lock (m_lock)
            {
                string token = NewId();
                automaticLoginId = automaticLoginId ?? NewId();
                m_sessions[token] = (account.AccountId, automaticLoginId);
                account.AutomaticLoginIds.Add(automaticLoginId);
                return (token, automaticLoginId);
            }
        }

        /// <summary>Closes a session (the device signs out): its automatic login id signs in no more.</summary>
        public bool CloseSession(string token)
        {
            lock (m_lock)
            {
                if (token == null || !m_sessions.Remove(token, out var session))
                    return false;
                FindAccount(session.AccountId)?.AutomaticLoginIds.Remove(session.AutomaticLoginId);
                return true;
            }
        }

        public Account FindBySecurityToken(string token)
        {
            lock (m_lock)
                return token != null && m_sessions.TryGetValue(token, out var session) ? FindAccount(session.AccountId) : null;
        }

        public Product FindProduct(Guid productId)
        {
            lock (m_lock)
                return m_products.TryGetValue(productId, out Product product) ? product : null;
        }

        /// <summary>
        /// Records the device as activated for the account's licence of the product; false when
        /// the licence's device quota is used up by other devices.
        /// </summary>
        public bool TryAddActivation(Account account, Product product, string deviceId)
        {
            lock (m_lock)
            {
                var key = (account.AccountId, product.ProductId);
                if (!m_activations.TryGetValue(key, out HashSet<string> devices))
                    m_activations[key] = devices = new HashSet<string>();
                if (devices.Contains(deviceId))
                    return true;
                if (devices.Count >= product.MaxActivations)
                    return false;
                devices.Add(deviceId);
                return true;
            }
        }

        /// <summary>
        /// The activation code: base64 of the JSON payload, ".", base64 of its RSA SHA-256
        /// signature by the product's key.
        /// </summary>
        public static string SignActivation(Product product, string deviceId, int accountId, DateTime issuedUtc)
        {
            var payload = new
            {
                ProductId = product.ProductId,
                DeviceId = deviceId,
                AccountId = accountId,
                IssuedUtc = issuedUtc,
                RefreshPeriodSeconds = product.RefreshPeriodSeconds,
                Features = new object[0],
            };
            byte[] data = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(payload));
            byte[] signature = product.SigningKey.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(data) + "." + Convert.ToBase64String(signature);
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
        }

        private static string NewId()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        }

        /// <summary>The colours given in turn to new accounts, behind their initial.</summary>
        private static readonly string[] AvatarColors = { "#1E88E5", "#43A047", "#E53935", "#FB8C00", "#8E24AA", "#00897B" };

        private readonly object m_lock = new object();
        private readonly List<Account> m_accounts = new List<Account>();
        private readonly Dictionary<string, (int AccountId, string AutomaticLoginId)> m_sessions = new Dictionary<string, (int AccountId, string AutomaticLoginId)>();
        private readonly Dictionary<Guid, Product> m_products = new Dictionary<Guid, Product>();
        private readonly Dictionary<(int, Guid), HashSet<string>> m_activations = new Dictionary<(int, Guid), HashSet<string>>();
    }
}
