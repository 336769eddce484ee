using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace IxmeLix5
{
    /// <summary>
    /// A certificate given as text: PEM ("-----BEGIN CERTIFICATE-----") or plain Base64 of a DER
    /// certificate or of a PKCS#12 file (which also holds the private key used for signing).
    /// A text that can't be read leaves Certificate null and the reason in Exception.
    /// </summary>
    public partial class clsCertificate
    {
        public clsCertificate(string text)
        {
            try
            {
                string b64 = Regex.Replace(text ?? "", "-----[^-]+-----|\\s", "");
                Certificate = new X509Certificate2(Convert.FromBase64String(b64), (string)null, X509KeyStorageFlags.Exportable);
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
        }

        public X509Certificate2 Certificate { get; private set; }
        public Exception Exception { get; private set; }
    }
}
