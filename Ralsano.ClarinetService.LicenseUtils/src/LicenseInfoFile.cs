using System;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Ralsano.ClarinetService.LicenseUtils.SoftwareKey;

namespace Ralsano.ClarinetService.LicenseUtils
{
    /// <summary>
    /// The licence details of this installation: the text a user sends to support for a manual
    /// activation, and the registration sent to the licence server after an online one.
    /// </summary>
    public class LicenseInfoFile
    {
        /// <summary>
        /// The endpoint in the host's config (system.serviceModel/client) that reaches the licence server.
        /// </summary>
        public const string EndpointName = "SoftwareKey.XmlLicenseServiceSoap";

        private readonly LicenseInfo m_Info;

        public LicenseInfoFile(LicenseInfo info)
        {
            m_Info = info;
        }

        private XElement Registration()
        {
            return new XElement("Registration",
                new XElement("LicenseID", m_Info.LicenseID),
                new XElement("Password", m_Info.Password),
                new XElement("UserCode1", m_Info.UserCode1),
                new XElement("UserCode2", m_Info.UserCode2),
                new XElement("Computer", Environment.MachineName),
                new XElement("Date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// <summary>
        /// Sends the registration through XmlLicenseServiceSoap. An unreachable server or a refusal
        /// (a fault, or no answer) surfaces as an exception with its message.
        /// </summary>
        public void UploadRegistrationInfo()
        {
            var factory = new ChannelFactory<XmlLicenseServiceSoap>(EndpointName);
            try
            {
                XmlNode answer = factory.CreateChannel().UpdateRegistrationS(Registration().ToString());
                if (answer == null)
                {
                    throw new InvalidOperationException("The licence server did not accept the registration.");
                }
            }
            finally
            {
                factory.Abort();
            }
        }

        /// <summary>
        /// The licence details text, one "name: value" line each.
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (XElement item in Registration().Elements())
            {
                if (item.Name != "Password")
                {
                    text.AppendLine(item.Name + ": " + item.Value);
                }
            }
            return text.ToString();
        }
    }
}
