// Stand-in for the licensing vendor's licence server client (not served). No licence server is
// reached from here: every activation is refused. Only the members LicenseFile calls are here.
using System;

namespace ConSoft.SOLOServer.Components.ClientServices
{
    public class AuthorEncryptionKey
    {
        public AuthorEncryptionKey(string authorId, string encryptionKey, string privateKey)
        {
            AuthorId = authorId;
            EncryptionKey = encryptionKey;
            PrivateKey = privateKey;
        }

        public string AuthorId { get; private set; }
        public string EncryptionKey { get; private set; }
        public string PrivateKey { get; private set; }
    }

    public class XmlActivationService
    {
        /// <summary>
        /// Always refuses: returns false with no activation code, serial or trigger code.
        /// </summary>
        public bool ActivateInstallation(AuthorEncryptionKey key, int licenseId, string password, string activationEmail,
            int installationId, int productId, int sessionCode, int computerId, bool reserved, string version,
            string productOption, string systemId, string computerXml, string triggerAppendix,
            out int activationCodeResult, out int activationSerial, out int triggerCode, out string sessionOutput,
            out DateTime expirationDate)
        {
            activationCodeResult = 0;
            activationSerial = 0;
            triggerCode = 0;
            sessionOutput = string.Empty;
            expirationDate = DateTime.MinValue;
            return false;
        }
    }
}
