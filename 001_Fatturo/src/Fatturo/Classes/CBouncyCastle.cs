/*
 * Finds X.509 certificates in the current user's Windows certificate stores and uses one to sign a
 * file. Certificates are found in three ways: a system selection dialog, an exact serial-number
 * match, or a match against the public key read from a smart card's key container. SignP7M takes a
 * certificate from any of these and writes a CMS envelope beside the source file. The methods
 * share no state, and each one opens and closes its own store.
 */
namespace Fatturo.Classes
{
    using System;
    using System.Security.AccessControl;
    using System.Windows;
    using System.Security.Cryptography;

    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Pkcs;
    using System.Security;
    using System.Linq;

    internal class CBouncyCastle
    {

        /// <summary>
        /// Opens the personal store and shows the system picker with an empty title and message,
        /// allowing only one choice. Returns the chosen certificate, or null when nothing was
        /// picked.
        /// </summary>
        public static X509Certificate2 GetCertificateWithGui()
        {
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadWrite);
            X509Certificate2Collection x509Certificates = x509Store.Certificates;
            X509Certificate2 objResult = null;

            X509Certificate2Collection selectedCertificates = X509Certificate2UI.SelectFromCollection(x509Certificates, "", "", X509SelectionFlag.SingleSelection);
            // Count is zero when the user cancels the dialog, so objResult stays null.
            if (selectedCertificates.Count > 0)
            {
                X509Certificate2Enumerator certificateEnumerator = selectedCertificates.GetEnumerator();
                // An enumerator starts before the first element, so MoveNext must run before
                // Current holds the selected certificate.
                certificateEnumerator.MoveNext();
                objResult = certificateEnumerator.Current;
            }
            x509Store.Close();
            return objResult;
        }

        /// <summary>
        /// Works like GetCertificateWithGui, but reads the read-only AddressBook store, which holds
        /// other parties' certificates, and gives the dialog a title and a message.
        /// </summary>
        public static X509Certificate2 GetCertificateFromAddressBookWithGui()
        {
            X509Store x509Store = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection x509Certificates = x509Store.Certificates;
            X509Certificate2 objResult = null;

            X509Certificate2Collection selectedCertificates = X509Certificate2UI.SelectFromCollection(x509Certificates, "Certificates", "Select one to sign", X509SelectionFlag.SingleSelection);
            if (selectedCertificates.Count > 0)
            {
                X509Certificate2Enumerator certificateEnumerator = selectedCertificates.GetEnumerator();
                certificateEnumerator.MoveNext();
                objResult = certificateEnumerator.Current;
            }
            x509Store.Close();
            return objResult;
        }

        /// <summary>
        /// Firma il file con il certificato e scrive accanto &lt;file&gt;.p7m: busta CAdES-BES con il
        /// contenuto incluso (SHA-256 e attributo signing-certificate-v2).
        /// </summary>
        public static void SignP7M(X509Certificate2 card, string sourcepath)
        {
            // Passing false embeds the file content inside the envelope rather than producing a
            // detached signature. The whole file is read into memory.
            SignedCms signedCms = new SignedCms(new ContentInfo(System.IO.File.ReadAllBytes(sourcepath)), false);
            // The signer is identified in the envelope by issuer name and serial number.
            CmsSigner signer = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, card);
            signer.DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1");
            // Only the signer's own certificate is included, not its chain.
            signer.IncludeOption = X509IncludeOption.EndCertOnly;
            // The signing time comes from the local clock when the signature is made and is
            // covered by the signature.
            signer.SignedAttributes.Add(new Pkcs9SigningTime());

            // SigningCertificateV2 ::= SEQUENCE { SEQUENCE OF ESSCertIDv2 { certHash OCTET STRING } },
            // con l'algoritmo di hash predefinito (SHA-256) omesso.
            byte[] certHash;
            using (SHA256 sha256 = SHA256.Create())
            {
                // The hash covers the DER bytes of the certificate, so a verifier can bind the
                // signature to exactly this certificate.
                certHash = sha256.ComputeHash(card.RawData);
            }
            // The header bytes are fixed, so they fit only the SHA-256 hash computed just above.
            byte[] signingCertificate = new byte[] { 0x30, 0x26, 0x30, 0x24, 0x30, 0x22, 0x04, 0x20 }.Concat(certHash).ToArray();
            // Being a signed attribute, this value is protected by the signature itself.
            signer.SignedAttributes.Add(new AsnEncodedData(new Oid("1.2.840.113549.1.9.16.2.47"), signingCertificate));

            // Passing false lets the key provider prompt the user, for example for a PIN, instead
            // of failing when it needs interaction.
            signedCms.ComputeSignature(signer, false);
            // The output path is the source path plus ".p7m", and any existing file with that name
            // is overwritten.
            System.IO.File.WriteAllBytes(sourcepath + ".p7m", signedCms.Encode());
        }

        /// <summary>
        /// Matches the serial number by exact, case-sensitive string comparison. Returns the first
        /// match, or null when none is found.
        /// </summary>
        public static X509Certificate2 GetCertificate(string _certSn)
        {
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);

            X509Certificate2 objResult = (from t in x509Store.Certificates.Cast<X509Certificate2>() where t.SerialNumber == _certSn select t).FirstOrDefault();

            x509Store.Close();
            return objResult;
        }

        /// <summary>
        /// A general form of the picker methods in which the caller chooses the store, the location
        /// and the dialog text. Returns null if the user cancels.
        /// </summary>
        public static X509Certificate2 selectCert(StoreName store, StoreLocation location, string windowTitle, string windowMsg)
        {
            X509Certificate2 objResult = null;

            X509Store x509Store = new X509Store(store, location);
            x509Store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection selectedCertificates = X509Certificate2UI.SelectFromCollection(x509Store.Certificates,
                                                                       windowTitle,
                                                                       windowMsg,
                                                                       X509SelectionFlag.SingleSelection);
            if (selectedCertificates.Count > 0)
            {
                X509Certificate2Enumerator certificateEnumerator = selectedCertificates.GetEnumerator();
                certificateEnumerator.MoveNext();
                objResult = certificateEnumerator.Current;
            }
            x509Store.Close();
            return objResult;
        }

        public static X509Certificate2 GetDefaultCertificateStoredOnTheCard()
        {
            // The PIN is copied character by character into a SecureString, which the key
            // container parameters require.
            SecureString pass = new SecureString();
            foreach (char pinChar in "<SMARTCARD_PIN>")
            {
                pass.AppendChar(pinChar);
            }
            // Opens the card's default key container with the PIN and exports only its public
            // parameters as XML, which become the key to search for.
            string cardPublicKeyXml = new RSACryptoServiceProvider(new CspParameters(1, "Bit4id Universal Middleware Provider", "Fatturo", new CryptoKeySecurity(), pass)
            {
                KeyPassword = pass,
                Flags = CspProviderFlags.UseDefaultKeyContainer
            }).ToXmlString(false);
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly throws if the store does not exist instead of creating it.
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 c = enumerator.Current;
                // A certificate qualifies when its public key exports to the same XML as the
                // card's key and Windows holds a private key for it. The first match is returned.
                if (c.PublicKey.Key.ToXmlString(false) == cardPublicKeyXml
                   && c.HasPrivateKey)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
