/*
 * Builds, converts, saves and finds X.509 certificates, combining BouncyCastle for key generation,
 * PEM parsing and PKCS#12 output with the .NET certificate store and file loaders.
 * sConvertPEMsToP12 and Generator.GenerateP12 both end in sSaveP12, which writes the PKCS#12 file.
 * sLoad accepts either a file path or a '*'-prefixed search string; sFormatStoreSearch builds such
 * strings and sLoadFromStore performs the search. Generator creates self-signed RSA certificates
 * from its properties and a SecureRandom, which can be seeded with bytes from
 * sCreateRandomSeedFromSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Lorletor.Utils.Properties;
using Lorletor.Utils.XML;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace Lorletor.Utils
{
    public static class Certificates
    {
        /// <summary>
        /// Key names used in the ';'-separated store search strings that sFormatStoreSearch writes
        /// and sLoad parses.
        /// </summary>
        public const string SERIALNUMBER = "SerialNumber";
        public const string FRIENDLYNAME = "FriendlyName";
        public const string STORELOCATION = "StoreLocation";
        public const string ISSUEDTO = "IssuedTo";
        public const string CURRENTUSER = "CurrentUser";
        public const string LOCALMACHINE = "LocalMachine";

        /// <summary>
        /// Every certificate found across all input files is added in file order, while a later key
        /// pair replaces an earlier one, so only the last key read is saved. The one password both
        /// decrypts encrypted PEM keys and protects the output file. PEM objects that are neither
        /// certificates nor key pairs are skipped.
        /// </summary>
        public static void sConvertPEMsToP12(string outPath, string friendlyName, string password, params string[] inPaths)
        {
            password = (password ?? string.Empty);

            var certEntries = new List<X509CertificateEntry>();
            AsymmetricCipherKeyPair privateKey = null;
            IPasswordFinder pwdFinder = new PasswordStore(password.ToCharArray());

            foreach (var inPath in inPaths)
            {
                using (StreamReader textReader = File.OpenText(inPath))
                {
                    // The password finder is consulted only when the reader meets an encrypted
                    // object.
                    PemReader pemReader = new PemReader(textReader, pwdFinder);

                    object readObj;
                    while ((readObj = pemReader.ReadObject()) != null)
                    {
                        if (readObj is X509Certificate)
                        {
                            certEntries.Add(new X509CertificateEntry((X509Certificate)readObj));
                        }
                        else if (readObj is AsymmetricCipherKeyPair)
                        {
                            privateKey = (AsymmetricCipherKeyPair)readObj;
                        }
                    }

                    textReader.Close();
                }
            }

            // With no key found, sSaveP12 stores the certificates as separate entries instead of
            // as a key chain.
            sSaveP12(outPath, friendlyName, certEntries.ToArray(), (privateKey != null) ? privateKey.Private : null, password);
        }

        public static AsymmetricCipherKeyPair sGenerateRSAKeys(SecureRandom rand, KEYLENGTH keyLength)
        {
            var generator = new RsaKeyPairGenerator();
            // The enum value is the modulus size in bits, e.g. Bits_2048 passes 2048.
            generator.Init(new KeyGenerationParameters(rand, (int)keyLength));
            return generator.GenerateKeyPair();
        }

        public static void sSaveP12(string outPath, string friendlyName, X509CertificateEntry[] certChain, AsymmetricKeyParameter privateKey, string password)
        {
            password = (password ?? string.Empty);

            var store = new Pkcs12StoreBuilder().Build();

            // With a key, the certificates are stored as that key's chain under friendlyName.
            // Without one, the first certificate is stored under friendlyName and each later one
            // under friendlyName followed by its number, e.g. "Name 2", so none overwrites another.
            if (privateKey != null)
            {
                store.SetKeyEntry(friendlyName, new AsymmetricKeyEntry(privateKey), certChain);
            }
            else
            {
                for (int i = 0; i < certChain.Length; ++i)
                    store.SetCertificateEntry((i == 0) ? friendlyName : friendlyName + " " + (i + 1), certChain[i]);
            }

            // File.Create truncates any existing file at outPath.
            using (FileStream stream = File.Create(outPath))
            {
                // The SecureRandom supplies the salts used when encrypting the store with the
                // password.
                store.Save(stream, password.ToCharArray(), new SecureRandom());
                stream.Flush();
                stream.Close();
            }
        }

        public static void sSaveCert(string outPath, System.Security.Cryptography.X509Certificates.X509Certificate cert)
        {
            using (FileStream stream = File.Create(outPath))
            {
                // X509ContentType.Cert exports only the DER certificate, with no private key.
                byte[] data = cert.Export(X509ContentType.Cert);
                stream.Write(data, 0, data.Length);
                stream.Flush();
                stream.Close();
            }
        }

        public static void sSaveCertPEM(string outPath, Org.BouncyCastle.X509.X509Certificate cert)
        {
            using (StreamWriter stw = new StreamWriter(File.Create(outPath)))
            {
                stw.WriteLine("-----BEGIN CERTIFICATE-----");
                // The whole base64 body goes on a single line instead of being wrapped into short
                // lines.
                stw.WriteLine(Convert.ToBase64String(cert.GetEncoded()));
                stw.WriteLine("-----END CERTIFICATE-----");

                stw.Flush();
                stw.Close();
            }
        }

        /// <summary>
        /// A null criterion is ignored, but an empty one is still compared; the call throws only
        /// when all three are null or empty. The first certificate in store order matching every
        /// given criterion is returned, otherwise CertNotExists is thrown.
        /// </summary>
        public static X509Certificate2 sLoadFromStore(StoreLocation location, string searchSerialNumber, string searchFriendlyName, string searchIssuedTo)
        {
            if (string.IsNullOrEmpty(searchSerialNumber) && string.IsNullOrEmpty(searchFriendlyName) && string.IsNullOrEmpty(searchIssuedTo))
                throw new Exception(Resources.CertNotExists);

            X509Store root = new X509Store(location);
            root.Open(OpenFlags.ReadOnly);

            // Spaces are removed so a serial number copied in spaced byte groups, e.g. "0A 1B", is
            // compared as "0A1B".
            searchSerialNumber = (searchSerialNumber == null) ? null : searchSerialNumber.Replace(" ", string.Empty);

            var certs = root.Certificates.GetEnumerator();
            while (certs.MoveNext())
            {
                var cert = certs.Current;

                bool? isSerialNoMatch = null;
                bool? isFriendlyNameMatch = null;
                bool? isIssuedToMatch = null;

                if (searchSerialNumber != null)
                    isSerialNoMatch = cert.SerialNumber.EqualsI(searchSerialNumber);

                if (searchFriendlyName != null)
                    isFriendlyNameMatch = cert.FriendlyName.EqualsI(searchFriendlyName);

                if (searchIssuedTo != null)
                    isIssuedToMatch = cert.GetIssuedTo().EqualsI(searchIssuedTo);

                // A criterion left null stays null and counts as a match through the ?? true.
                if ((isSerialNoMatch ?? true) && (isFriendlyNameMatch ?? true) && (isIssuedToMatch ?? true))
                    return cert;
            }

            throw new Exception(Resources.CertNotExists);
        }

        /// <summary>
        /// A string starting with '*' is a store search such as
        /// "*StoreLocation=LocalMachine;SerialNumber=0A1B"; anything else is a file path opened
        /// with or without the password. With ensurePrivateKey, a certificate lacking a private key
        /// is rejected.
        /// </summary>
        public static X509Certificate2 sLoad(string pathOrStoreSearch, string password, bool ensurePrivateKey = false)
        {
            X509Certificate2 certificate;

            if (pathOrStoreSearch.StartsWith("*"))
            {
                StoreLocation? location = null;
                string searchSerialNumber = null;
                string searchFriendlyName = null;
                string searchIssuedTo = null;

                try
                {
                    // An empty part, e.g. from a trailing ';' or a bare "*", matches no key and so
                    // fails as a format error.
                    foreach (var searchPart in pathOrStoreSearch.Substring(1).Split(';'))
                    {
                        if (searchPart.StartsWithI(STORELOCATION + '='))
                        {
                            string loc = searchPart.Substring(STORELOCATION.Length + 1).Trim();
                            if (loc.EqualsI(CURRENTUSER))
                                location = StoreLocation.CurrentUser;
                            else if (loc.EqualsI(LOCALMACHINE))
                                location = StoreLocation.LocalMachine;
                            else
                                throw new Exception();
                        }
                        else if (searchPart.StartsWithI(SERIALNUMBER + '='))
                        {
                            searchSerialNumber = searchPart.Substring(SERIALNUMBER.Length + 1).Trim();
                        }
                        else if (searchPart.StartsWithI(FRIENDLYNAME + '='))
                        {
                            searchFriendlyName = searchPart.Substring(FRIENDLYNAME.Length + 1).Trim();
                        }
                        else if (searchPart.StartsWithI(ISSUEDTO + '='))
                        {
                            searchIssuedTo = searchPart.Substring(ISSUEDTO.Length + 1).Trim();
                        }
                        else
                            throw new Exception();
                    }

                    // A location plus at least one non-empty criterion are both required.
                    if (!location.HasValue || (string.IsNullOrEmpty(searchSerialNumber) && string.IsNullOrEmpty(searchFriendlyName) && string.IsNullOrEmpty(searchIssuedTo)))
                        throw new Exception();
                }
                catch
                {
                    // Every parse failure above becomes a single FormatException; errors from the
                    // store lookup below are raised outside this block and reach the caller
                    // unchanged.
                    throw new FormatException(Resources.InvalidCertStore);
                }

                certificate = sLoadFromStore(location.Value, searchSerialNumber, searchFriendlyName, searchIssuedTo);
            }
            else
            {
                if (string.IsNullOrEmpty(password))
                    certificate = new X509Certificate2(pathOrStoreSearch);
                else
                    certificate = new X509Certificate2(pathOrStoreSearch, password);
            }

            if (ensurePrivateKey && !certificate.HasPrivateKey)
                throw new Exception(Resources.NoPrivateKeyFoud);

            return certificate;
        }

        /// <summary>
        /// Produces the string form that sLoad parses. Locations other than the two named ones are
        /// written with ToString, while sLoad parses only CurrentUser and LocalMachine. Only
        /// non-null criteria are included.
        /// </summary>
        public static string sFormatStoreSearch(StoreLocation location, string searchSerialNumber, string searchFriendlyName, string searchIssuedTo)
        {
            var args = new List<string>();

            if (location == StoreLocation.CurrentUser)
                args.Add(STORELOCATION + '=' + CURRENTUSER);
            else if (location == StoreLocation.LocalMachine)
                args.Add(STORELOCATION + '=' + LOCALMACHINE);
            else
                args.Add(STORELOCATION + '=' + location.ToString());

            if (searchSerialNumber != null)
                args.Add(SERIALNUMBER + '=' + searchSerialNumber);

            if (searchFriendlyName != null)
                args.Add(FRIENDLYNAME + '=' + searchFriendlyName);

            if (searchIssuedTo != null)
                args.Add(ISSUEDTO + '=' + searchIssuedTo);

            return '*' + string.Join(";", args);
        }

        /// <summary>
        /// Being an iterator, the store is opened only when enumeration begins, not when this
        /// method is called.
        /// </summary>
        public static IEnumerable<X509Certificate2> sGetStoreCertificates(StoreLocation location)
        {
            var store = new X509Store(location);
            store.Open(OpenFlags.ReadOnly);

            var certs = store.Certificates.GetEnumerator();
            while (certs.MoveNext())
            {
                yield return certs.Current;
            }
        }

        public static IEnumerable<byte> sCreateRandomSeedFromSystem()
        {
            return sCreateRandomSeedFromSystem(0);
        }

        /// <summary>
        /// Collects clock, GUID, thread, process and drive data into a byte list. With length 0 the
        /// whole list is returned as is. Otherwise it is padded with RandomNumberGenerator bytes
        /// when short and cut to length: the time and GUID parts give 60 bytes and process data
        /// adds 12, so length 32 returns the first 32 of at least 72 bytes, while length 100 with
        /// no drive data appends 28 random bytes.
        /// </summary>
        public static IEnumerable<byte> sCreateRandomSeedFromSystem(int length)
        {
            var enc = System.Text.Encoding.UTF8;
            var buff = new List<byte>();

            // Data from time
            buff.AddRange(BitConverter.GetBytes(Environment.TickCount));
            buff.AddRange(BitConverter.GetBytes(DateTime.Now.Ticks));
            buff.AddRange(Guid.NewGuid().ToByteArray());
            buff.AddRange(Guid.NewGuid().ToByteArray());
            buff.AddRange(Guid.NewGuid().ToByteArray());

            // Data from thread and process
            try
            {
                buff.AddRange(BitConverter.GetBytes(Thread.CurrentThread.ManagedThreadId));
                using (var process = Process.GetCurrentProcess())
                {
                    buff.AddRange(BitConverter.GetBytes(process.Id));
                    buff.AddRange(BitConverter.GetBytes(process.SessionId));
                }
            }
            catch { }

            // Data from drives
            try
            {
                foreach (var drive in DriveInfo.GetDrives())
                {
                    // Each drive has its own try, so one failing drive does not stop the others
                    // from contributing.
                    try
                    {
                        if (!drive.IsReady) continue;
                        // Only the drive letter is passed, e.g. "C" for "C:\".
                        buff.AddRange(enc.GetBytes(Windows.sGetDriveSerialNo(drive.Name.Substring(0, 1))));
                        buff.AddRange(enc.GetBytes(drive.VolumeLabel));
                        buff.AddRange(enc.GetBytes(drive.DriveFormat));
                        buff.AddRange(BitConverter.GetBytes((int)drive.DriveType));
                        buff.AddRange(BitConverter.GetBytes(drive.AvailableFreeSpace));
                        buff.AddRange(BitConverter.GetBytes(drive.TotalFreeSpace));
                    }
                    catch { }
                }
            }
            catch { }

            // Expand if necessary
            if (length > 0 && buff.Count < length)
            {
                var extra = new byte[length - buff.Count];
                using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                    rng.GetBytes(extra);
                buff.AddRange(extra);
            }

            return (length > 0) ? buff.Take(length) : buff;
        }

        #region Auxiliary Types
        public enum KEYLENGTH
        {
            Bits_1024 = 1024,
            Bits_2048 = 2048,
        }

        /// <summary>
        /// Hands out a copy of the password on each call, so changes a caller makes to the returned
        /// array leave the stored one unchanged for later calls.
        /// </summary>
        private class PasswordStore : IPasswordFinder
        {
            private readonly char[] mPassword;
            public PasswordStore(char[] password)
            {
                mPassword = password;
            }

            public char[] GetPassword()
            {
                return (char[])mPassword.Clone();
            }
        }

        /// <summary>
        /// Holds subject fields and settings for a self-signed certificate. The defaults are empty
        /// strings, country "UK", a 2048-bit key and an expiry one year after construction in UTC.
        /// </summary>
        public class Generator
        {
            public string FriendlyName { get; set; }
            public string CommonName { get; set; }
            public string Email { get; set; }
            public string Organization { get; set; }
            public string Department { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string Country { get; set; }
            public KEYLENGTH KeyLength { get; set; }
            public DateTime Expire { get; set; }

            public Generator()
            {
                FriendlyName = string.Empty;
                CommonName = string.Empty;
                Email = string.Empty;
                Organization = string.Empty;
                Department = string.Empty;
                City = string.Empty;
                State = string.Empty;
                Country = "UK";
                KeyLength = KEYLENGTH.Bits_2048;
                Expire = DateTime.UtcNow.AddYears(1);
            }

            public void GenerateP12(byte[] randSeed, string outPath, string password)
            {
                var rand = new SecureRandom(randSeed);
                GenerateP12(rand, outPath, password);
            }

            /// <summary>
            /// Refuses to overwrite an existing file, then generates the certificate and key and
            /// saves both under FriendlyName, with double quotes turned into single quotes.
            /// </summary>
            public void GenerateP12(SecureRandom rand, string outPath, string password)
            {
                if (File.Exists(outPath))
                    throw new Exception(Resources.FileAlreadyExists);

                X509Certificate cert;
                AsymmetricCipherKeyPair keys;

                Generate(rand, out cert, out keys);

                Certificates.sSaveP12(
                    outPath,
                    xFilterQuotes(FriendlyName),
                    new X509CertificateEntry[] { new X509CertificateEntry(cert) },
                    keys.Private,
                    password
                );
            }

            public void Generate(byte[] randSeed, out X509Certificate cert, out AsymmetricCipherKeyPair keys)
            {
                Generate(new SecureRandom(randSeed), out cert, out keys);
            }

            /// <summary>
            /// The key pair is generated first and the same random source then supplies the serial
            /// number and the signing randomness. Issuer and subject share one name, so the
            /// certificate signs itself.
            /// </summary>
            public void Generate(SecureRandom rand, out X509Certificate cert, out AsymmetricCipherKeyPair keys)
            {
                var generator = new X509V3CertificateGenerator();

                keys = Certificates.sGenerateRSAKeys(rand, KeyLength);

                var dn = new X509Name(xGenerateDN());

                generator.SetSerialNumber(BigInteger.ValueOf(Math.Abs(rand.NextLong())));
                generator.SetIssuerDN(dn);
                // Starting validity a day back keeps the certificate valid on a clock running up
                // to a day behind.
                generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                generator.SetNotAfter(Expire);
                generator.SetSubjectDN(dn);
                generator.SetPublicKey(keys.Public);
                // Both KEYLENGTH members exceed 128, so either one selects SHA-256 with RSA.
                generator.SetSignatureAlgorithm((((int)KeyLength) > 128) ? PkcsObjectIdentifiers.Sha256WithRsaEncryption.Id : PkcsObjectIdentifiers.MD5.Id);

                cert = generator.Generate(keys.Private, rand);
            }

            /// <summary>
            /// Every field appears even when empty, e.g. "E=" with no value. Each value has its
            /// quotes replaced and then its special characters escaped, so an Organization of
            /// "North, South" becomes "O=North\, South".
            /// </summary>
            private string xGenerateDN()
            {
                return string.Format(
                    "CN={0},E={1},O={2},OU={3},L={4},ST={5},C={6}",
                    xEscapeDN(xFilterQuotes(CommonName)), xEscapeDN(xFilterQuotes(Email)), xEscapeDN(xFilterQuotes(Organization)), xEscapeDN(xFilterQuotes(Department)),
                    xEscapeDN(xFilterQuotes(City)), xEscapeDN(xFilterQuotes(State)), xEscapeDN(xFilterQuotes(Country))
                );
            }

            /// <summary>
            /// Only backslash, comma and plus are prefixed with a backslash; other characters pass
            /// unchanged.
            /// </summary>
            private string xEscapeDN(string value)
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in value)
                {
                    if (c == '\\' || c == ',' || c == '+')
                        sb.Append('\\');
                    sb.Append(c);
                }
                return sb.ToString();
            }

            private string xFilterQuotes(string orig)
            {
                return orig.Replace('"', '\'');
            }
        }
        #endregion
    }
}
