using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows
{
    /// <summary>
    /// Logica di interazione per DocumentWindow.xaml (DataContext DocumentWindowViewModel): il documento
    /// Word appena stampato, da convertire in PDF o aprire.
    /// </summary>
    public partial class DocumentWindow : DXWindow
    {
        public DocumentWindow(string printedDocument)
        {
            InitializeComponent();
            m_txtDocument.Text = printedDocument;
        }
    }
}
