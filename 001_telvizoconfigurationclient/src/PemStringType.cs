using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Kind of PEM block: a certificate or an RSA private key.
    /// </summary>
    public enum PemStringType
    {
        Certificate,
        RsaPrivateKey
    }
}
