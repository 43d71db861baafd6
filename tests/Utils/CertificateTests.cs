/*
 * Tests certificate helpers inside a fresh temporary folder that the constructor creates and
 * Dispose deletes recursively. sMakeCert issues throwaway certificates with a chosen common name.
 * One test writes two certificates as PEM files, converts them into a password-protected PKCS#12
 * file, and reads their common names back through BouncyCastle. The other test removes a store's
 * folder after opening it, then checks that Add throws an IO error and records nothing.
 */
using System;
using System.IO;
using System.Linq;
using Lorletor.Utils;
using Org.BouncyCastle.Pkcs;
using Xunit;

namespace Dallatia.Tests.Utils
{
    /// <summary>
    /// Certificate files of 019: the PEM to PKCS#12 conversion and the certificate store.
    /// </summary>
    public class CertificateTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each test instance gets its own
        /// folder.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "certtests-" + Guid.NewGuid().ToString("N"));

        public CertificateTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            if (Directory.Exists(mDir))
                Directory.Delete(mDir, true);
        }

        private static Org.BouncyCastle.X509.X509Certificate sMakeCert(string commonName)
        {
            var gen = new Certificates.Generator { CommonName = commonName, KeyLength = Certificates.KEYLENGTH.Bits_1024 };
            // Only the certificate is returned; the generated keys are dropped.
            gen.Generate(Guid.NewGuid().ToByteArray(), out var cert, out var keys);
            return cert;
        }

        [Fact]
        public void ConvertingPemsWithoutAKeyKeepsEveryCertificate()
        {
            string pem1 = Path.Combine(mDir, "one.pem"), pem2 = Path.Combine(mDir, "two.pem"), p12 = Path.Combine(mDir, "out.p12");
            Certificates.sSaveCertPEM(pem1, sMakeCert("one"));
            Certificates.sSaveCertPEM(pem2, sMakeCert("two"));

            Certificates.sConvertPEMsToP12(p12, "Site", "pw", pem1, pem2);

            var store = new Pkcs12StoreBuilder().Build();
            using (var stream = File.OpenRead(p12))
                store.Load(stream, "pw".ToCharArray());
            var names = store.Aliases.Cast<string>().Select(a => store.GetCertificate(a).Certificate.SubjectDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN)[0]);
            // The names are sorted before comparing because the test does not rely on alias order.
            Assert.Equal(new[] { "one", "two" }, names.Cast<string>().OrderBy(n => n));
        }

        [Fact]
        public void AddingToAStoreWhoseFolderIsGoneFailsAndKeepsNothing()
        {
            // The DER encoding turns the BouncyCastle certificate into the .NET type that the
            // store takes.
            var cert = new System.Security.Cryptography.X509Certificates.X509Certificate(sMakeCert("host").GetEncoded());
            string folder = Path.Combine(mDir, "store");
            var store = new CertificateStore();
            store.Open(folder);
            // A non-recursive delete throws if the folder is not empty, so Open must leave it
            // empty.
            Directory.Delete(folder);

            Assert.ThrowsAny<IOException>(() => store.Add(cert));
            Assert.False(store.Exists(cert));
        }
    }
}
