/*
 * Field initializers run in textual order before the static constructor, so every path is built
 * under Folder before any file is written. The constructor signs both leaves with the CA's own
 * private key through Issue, which gives each leaf a fresh key pair and writes the certificate and
 * key as PEM. All files exist before any test first reads a path field.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace OpenSSLNET.Tests
{
    /// <summary>
    /// PEM files made once per run in a temporary folder: a CA, a server and a client certificate
    /// that it signed, their keys, and one key that matches neither.
    /// </summary>
    internal static class TestCertificates
    {
        /// <summary>
        /// Declared first, because the path fields below are combined with it during
        /// initialization.
        /// </summary>
        public static readonly string Folder = Directory.CreateTempSubdirectory("opensslnet").FullName;
        public static readonly string CaFile = Path.Combine(Folder, "ca.pem");
        public static readonly string ServerCert = Path.Combine(Folder, "server.pem");
        public static readonly string ServerKey = Path.Combine(Folder, "server.key");
        public static readonly string ClientCert = Path.Combine(Folder, "client.pem");
        public static readonly string ClientKey = Path.Combine(Folder, "client.key");
        public static readonly string OtherKey = Path.Combine(Folder, "other.key");

        static TestCertificates()
        {
            using RSA caKey = RSA.Create(2048);
            var request = new CertificateRequest("CN=Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // A critical CA basic constraint, so OpenSSL accepts this certificate as the issuer
            // when it verifies the client chain.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            using X509Certificate2 ca = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(2));
            File.WriteAllText(CaFile, ca.ExportCertificatePem());
            Issue(ca, "CN=localhost", ServerCert, ServerKey);
            Issue(ca, "CN=Test Client", ClientCert, ClientKey);
            using RSA other = RSA.Create(2048);
            // A separate 2048-bit key that signs nothing, used to test that a mismatched key is
            // rejected.
            File.WriteAllText(OtherKey, other.ExportPkcs8PrivateKeyPem());
        }

        private static void Issue(X509Certificate2 ca, string subject, string certFile, string keyFile)
        {
            using RSA key = RSA.Create(2048);
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using X509Certificate2 cert = request.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1), RandomNumberGenerator.GetBytes(8));
            File.WriteAllText(certFile, cert.ExportCertificatePem());
            // Keys are written as PKCS#8 PEM, which both the OpenSSL key loader and
            // CreateFromPemFile read.
            File.WriteAllText(keyFile, key.ExportPkcs8PrivateKeyPem());
        }
    }
}
