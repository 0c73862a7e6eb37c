using System;
using System.Security.Cryptography.X509Certificates;

namespace telvizo.configuration.client
{
    /// <summary>
    /// A client certificate from PEM texts: the certificate and its RSA private key (PemStringType
    /// and CPemHelper read them). The password is the one of the certificate data.
    /// </summary>
    public class Certificate
    {
        private string m_szCertPem;
        private string m_szKeyPem;
        private string m_szPassword;

        public Certificate(string certPem, string keyPem, string password)
        {
            m_szCertPem = certPem;
            m_szKeyPem = keyPem;
            m_szPassword = password;
        }

        /// <summary>
        /// The certificate, with the private key attached unless bCertOnly is set.
        /// </summary>
        public X509Certificate2 GetCertificateFromPEMstring(bool bCertOnly)
        {
            byte[] aCert = CPemHelper.GetBytesFromPEM(m_szCertPem, PemStringType.Certificate);
            if (aCert == null)
                throw new ArgumentException("No PEM certificate found", "certPem");
            X509Certificate2 myCert = new X509Certificate2(aCert, m_szPassword);
            if (bCertOnly)
                return myCert;

            byte[] aKey = CPemHelper.GetBytesFromPEM(m_szKeyPem, PemStringType.RsaPrivateKey);
            if (aKey == null)
                throw new ArgumentException("No PEM RSA private key found", "keyPem");
            return myCert.CopyWithPrivateKey(CPemHelper.DecodeRsaPrivateKey(aKey));
        }
    }
}
