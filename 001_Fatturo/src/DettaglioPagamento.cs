/*
 * One payment detail entry, written to XML in the sequence set by its Order values. Five
 * properties raise PropertyChanged through a local handler, and ImportoPagamento also rewrites the
 * amount into a dot-decimal form with two places; the remaining public fields are plain and send
 * no notification.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

[Serializable()]
public class DettaglioPagamento
{
    private string modalitaPagamento;
    private string dataRiferimentoTerminiPagamento;
    private string dataScadenzaPagamento;
    private string importoPagamento;
    private string iban;

    /// <summary>
    /// Plain fields such as this one are serialized but raise no change notification.
    /// </summary>
    [XmlElement(Order = 1)]
    public string Beneficiario;

    [XmlElement(Order = 2)]
    public string ModalitaPagamento
    {
        get { return modalitaPagamento; }
        set { modalitaPagamento = value; OnPropertyChanged("ModalitaPagamento"); }
    }

    [XmlElement(Order = 3)]
    public string DataRiferimentoTerminiPagamento
    {
        get { return dataRiferimentoTerminiPagamento; }
        set { dataRiferimentoTerminiPagamento = value; OnPropertyChanged("DataRiferimentoTerminiPagamento"); }
    }

    [XmlElement(Order = 4)]
    public string GiorniTerminiPagamento;

    [XmlElement(Order = 5)]
    public string DataScadenzaPagamento
    {
        get { return dataScadenzaPagamento; }
        set { dataScadenzaPagamento = value; OnPropertyChanged("DataScadenzaPagamento"); }
    }

    [XmlElement(Order = 6)]
    public string ImportoPagamento
    {

        get { return importoPagamento; }

        // Parsing and formatting use the thread's current culture. With an Italian culture,
        // "1234.5" becomes "1234,5", parses to 1234.5, formats as "1.234,50", and is stored as
        // "1234.50".
        set
        {
            try
            {
                String tempStringa = value;
                tempStringa = tempStringa.Replace(".", ",");
                decimal newImporto = Convert.ToDecimal(tempStringa);
                string importo = newImporto.ToString("N2");
                importo = importo.Replace(".", "");
                importo = importo.Replace(",", ".");
                importoPagamento = importo;
            }
            catch
            {
                // Null (Replace throws on it) or text that does not convert, such as "abc", is
                // stored unchanged, and the notification below still follows.
                importoPagamento = value;
            }
            OnPropertyChanged("ImportoPagamento");
        }

    }

    [XmlElement(Order = 7)]
    public string CodUfficioPostale;

    [XmlElement(Order = 8)]
    public string CognomeQuietanzante;

    [XmlElement(Order = 9)]
    public string NomeQuietanzante;

    [XmlElement(Order = 10)]
    public string CFQuietanzante;

    [XmlElement(Order = 11)]
    public string TitoloQuietanzante;

    [XmlElement(Order = 12)]
    public string IstitutoFinanziario;

    [XmlElement(Order = 13)]
    public string IBAN
    {
        get { return iban; }
        set { iban = value; OnPropertyChanged("IBAN"); }
    }

    [XmlElement(Order = 14)]
    public string ABI;

    [XmlElement(Order = 15)]
    public string CAB;

    [XmlElement(Order = 16)]
    public string BIC;

    [XmlElement(Order = 17)]
    public string ScontoPagamentoAnticipato;

    [XmlElement(Order = 18)]
    public string DataLimitePagamentoAnticipato;

    [XmlElement(Order = 19)]
    public string PenalitaPagamentiRitardati;

    [XmlElement(Order = 20)]
    public string DataDecorrenzaPenale;

    [XmlElement(Order = 21)]
    public string CodicePagamento;
    #region Public Properties

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Copies the event into a local first, so a handler removed on another thread between the
    /// check and the call cannot leave a null to invoke.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion
}
