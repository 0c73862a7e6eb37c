using System;
using System.IO;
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

    /// <summary>
    /// Reads PEM blocks and RSA private keys (PKCS#1, or PKCS#8 wrapping PKCS#1) for Certificate.
    /// </summary>
    internal static class CPemHelper
    {
        /// <summary>
        /// The DER bytes of the first block of that kind, null when the text holds none.
        /// </summary>
        public static byte[] GetBytesFromPEM(string szPem, PemStringType myType)
        {
            string[] aLabels = myType == PemStringType.Certificate
                ? new string[] { "CERTIFICATE" }
                : new string[] { "RSA PRIVATE KEY", "PRIVATE KEY" };
            foreach (string szLabel in aLabels)
            {
                string szHeader = "-----BEGIN " + szLabel + "-----";
                string szFooter = "-----END " + szLabel + "-----";
                int nStart = szPem.IndexOf(szHeader, StringComparison.Ordinal);
                if (nStart < 0)
                    continue;
                nStart += szHeader.Length;
                int nEnd = szPem.IndexOf(szFooter, nStart, StringComparison.Ordinal);
                if (nEnd < 0)
                    continue;
                return Convert.FromBase64String(szPem.Substring(nStart, nEnd - nStart).Trim());
            }
            return null;
        }

        /// <summary>
        /// An RSA provider holding the private key of a PKCS#1 RSAPrivateKey or a PKCS#8
        /// PrivateKeyInfo.
        /// </summary>
        public static RSACryptoServiceProvider DecodeRsaPrivateKey(byte[] aKey)
        {
            BinaryReader myReader = new BinaryReader(new MemoryStream(aKey));
            ReadTag(myReader, 0x30);
            ReadLength(myReader);
            ReadInteger(myReader);                            // version
            if (myReader.PeekChar() == 0x30)
            {
                // PKCS#8: AlgorithmIdentifier, then the PKCS#1 key as an OCTET STRING.
                ReadTag(myReader, 0x30);
                myReader.ReadBytes(ReadLength(myReader));
                ReadTag(myReader, 0x04);
                return DecodeRsaPrivateKey(myReader.ReadBytes(ReadLength(myReader)));
            }
            RSAParameters myParams = new RSAParameters();
            myParams.Modulus = ReadInteger(myReader);
            myParams.Exponent = ReadInteger(myReader);
            // The provider wants D as long as the modulus and the CRT values half as long.
            int nLen = myParams.Modulus.Length;
            myParams.D = PadLeft(ReadInteger(myReader), nLen);
            myParams.P = PadLeft(ReadInteger(myReader), nLen / 2);
            myParams.Q = PadLeft(ReadInteger(myReader), nLen / 2);
            myParams.DP = PadLeft(ReadInteger(myReader), nLen / 2);
            myParams.DQ = PadLeft(ReadInteger(myReader), nLen / 2);
            myParams.InverseQ = PadLeft(ReadInteger(myReader), nLen / 2);
            RSACryptoServiceProvider myRsa = new RSACryptoServiceProvider();
            myRsa.ImportParameters(myParams);
            return myRsa;
        }

        private static void ReadTag(BinaryReader myReader, byte nTag)
        {
            if (myReader.ReadByte() != nTag)
                throw new CryptographicException("Invalid private key encoding");
        }

        private static int ReadLength(BinaryReader myReader)
        {
            int nLength = myReader.ReadByte();
            if ((nLength & 0x80) != 0)
            {
                int nBytes = nLength & 0x7F;
                nLength = 0;
                for (int i = 0; i < nBytes; i++)
                    nLength = (nLength << 8) | myReader.ReadByte();
            }
            return nLength;
        }

        /// <summary>
        /// An INTEGER's bytes, big-endian, without the sign byte.
        /// </summary>
        private static byte[] ReadInteger(BinaryReader myReader)
        {
            ReadTag(myReader, 0x02);
            byte[] aValue = myReader.ReadBytes(ReadLength(myReader));
            int nSkip = 0;
            while (nSkip < aValue.Length - 1 && aValue[nSkip] == 0)
                nSkip++;
            byte[] aResult = new byte[aValue.Length - nSkip];
            Array.Copy(aValue, nSkip, aResult, 0, aResult.Length);
            return aResult;
        }

        private static byte[] PadLeft(byte[] aValue, int nLength)
        {
            if (aValue.Length >= nLength)
                return aValue;
            byte[] aResult = new byte[nLength];
            Array.Copy(aValue, 0, aResult, nLength - aValue.Length, aValue.Length);
            return aResult;
        }
    }
}
