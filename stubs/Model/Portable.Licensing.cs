// Stand-in for Portable.Licensing 1.1.0, written from DeviceService's calls. A licence is plain XML:
//   <License><ProductFeatures><Feature name="...">value</Feature></ProductFeatures><Signature>...</Signature></License>
// Signature is the base64 RSA SHA-256 signature of the License element without it (unformatted, UTF-8),
// checked with a base64 RSA public key blob.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Portable.Licensing.Validation;

namespace Portable.Licensing
{
    public class License
    {
        private readonly XElement xml;

        private License(XElement xml)
        {
            this.xml = xml;
            ProductFeatures = new LicenseAttributes(xml.Element("ProductFeatures"));
        }

        public LicenseAttributes ProductFeatures { get; private set; }

        public static License Load(string xmlData)
        {
            return new License(XElement.Parse(xmlData));
        }

        internal bool VerifySignature(string publicKey)
        {
            var signedData = new XElement(xml);
            signedData.Elements("Signature").Remove();
            var data = Encoding.UTF8.GetBytes(signedData.ToString(SaveOptions.DisableFormatting));
            var signature = Convert.FromBase64String((string)xml.Element("Signature"));

            using (var rsa = new RSACryptoServiceProvider())
            {
                // This stub checks an RSA signature against a base64 CSP key blob.
                // Portable.Licensing itself verifies an ECDSA signature over SHA-256 with a
                // DER-encoded public key, so licences signed by the real library fail here.
                rsa.ImportCspBlob(Convert.FromBase64String(publicKey));
                return rsa.VerifyData(data, "SHA256", signature);
            }
        }
    }

    public class LicenseAttributes
    {
        private readonly XElement xml;

        internal LicenseAttributes(XElement xml)
        {
            this.xml = xml;
        }

        public string Get(string key)
        {
            return xml?.Elements("Feature").Where(f => (string)f.Attribute("name") == key).Select(f => f.Value).FirstOrDefault();
        }
    }
}

namespace Portable.Licensing.Validation
{
    public interface IValidationFailure
    {
        string Message { get; set; }
        string HowToResolve { get; set; }
    }

    public class GeneralValidationFailure : IValidationFailure
    {
        public string Message { get; set; }
        public string HowToResolve { get; set; }
    }

    public static class LicenseValidationExtensions
    {
        public static LicenseValidationChain Validate(this License license)
        {
            return new LicenseValidationChain(license);
        }
    }

    public class LicenseValidationChain
    {
        private readonly License license;
        private readonly List<IValidationFailure> failures = new List<IValidationFailure>();

        internal LicenseValidationChain(License license)
        {
            this.license = license;
        }

        public LicenseValidationChain AssertThat(Predicate<License> predicate, IValidationFailure failure)
        {
            if (!predicate(license))
            {
                failures.Add(failure);
            }

            return this;
        }

        public LicenseValidationChain And()
        {
            return this;
        }

        public LicenseValidationChain Signature(string publicKey)
        {
            bool valid;
            try
            {
                valid = license.VerifySignature(publicKey);
            }
            catch (Exception)
            {
                valid = false;
            }

            if (!valid)
            {
                failures.Add(new GeneralValidationFailure
                {
                    Message = "The licence signature does not match its data.",
                    HowToResolve = "The licence file was altered or signed with another key: obtain a new licence.",
                });
            }

            return this;
        }

        public IEnumerable<IValidationFailure> AssertValidLicense()
        {
            return failures;
        }
    }
}
