/*
 * Lets the user pick an XML file and a certificate, then signs the file into a .p7m through
 * CBouncyCastle. The file box starts from the main window's CurInvoicePa, and a browse dialog can
 * replace it. Four buttons fetch a certificate by different routes and all pass it to
 * SetCertificate, the only writer of m_cCertificate and its display text. Signing reads both the
 * file text and that field and refuses to run until both are set.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Fatturo.Classes;
using Microsoft.Win32;

namespace Fatturo.View.Pages
{
    /// <summary>
    /// Logica di interazione per SignInvoicePage.xaml: firma CAdES (.p7m) di un file XML, di norma
    /// l'ultima fattura PA salvata, con un certificato scelto tramite CBouncyCastle.
    /// </summary>
    public partial class SignInvoicePage : Page
    {
        private X509Certificate2 m_cCertificate;

        public SignInvoicePage()
        {
            InitializeComponent();
            m_txtFile.EditValue = App.m_cMainWnd.CurInvoicePa;
        }

        private void SetCertificate(X509Certificate2 cCertificate)
        {
            m_cCertificate = cCertificate;
            // A null result still overwrites the field, so an earlier certificate is dropped and
            // signing stays blocked until another is found.
            m_txtCertificate.Text = cCertificate != null ? cCertificate.Subject : "Nessun certificato trovato";
        }

        private void m_btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog cDialog = new OpenFileDialog();
            cDialog.Filter = "Fattura elettronica (*.xml)|*.xml";
            if (cDialog.ShowDialog() == true)
            {
                m_txtFile.EditValue = cDialog.FileName;
            }
        }

        private void m_btnStore_Click(object sender, RoutedEventArgs e)
        {
            SetCertificate(CBouncyCastle.GetCertificateWithGui());
        }

        private void m_btnAddressBook_Click(object sender, RoutedEventArgs e)
        {
            SetCertificate(CBouncyCastle.GetCertificateFromAddressBookWithGui());
        }

        private void m_btnSmartCard_Click(object sender, RoutedEventArgs e)
        {
            // Only the smart card route is guarded: if the lookup throws, SetCertificate is never
            // reached and the current certificate stays as it was.
            try
            {
                SetCertificate(CBouncyCastle.GetDefaultCertificateStoredOnTheCard());
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Smart card non disponibile.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void m_btnSerial_Click(object sender, RoutedEventArgs e)
        {
            // Spaces are removed and letters uppercased before the lookup, so "0a 1b" is searched
            // as "0A1B".
            SetCertificate(CBouncyCastle.GetCertificate(m_txtSerial.Text.Replace(" ", "").ToUpper()));
        }

        private void m_btnSign_Click(object sender, RoutedEventArgs e)
        {
            string csFile = m_txtFile.Text;
            // An empty file box or no certificate stops here, before CBouncyCastle is called.
            if (m_cCertificate == null || String.IsNullOrEmpty(csFile))
            {
                DXMessageBox.Show("Scegliere il file da firmare e un certificato", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            try
            {
                CBouncyCastle.SignP7M(m_cCertificate, csFile);
                // The reported name is built here by appending ".p7m" to the input path, for
                // example "C:\f.xml" becomes "C:\f.xml.p7m"; it is not returned by SignP7M.
                DXMessageBox.Show("File firmato: " + csFile + ".p7m", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Firma non riuscita.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
