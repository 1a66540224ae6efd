/*
 * Transmission data for an invoice, written as XML elements in the sequence set by each Order
 * value; only CodiceDestinatario raises a change notification, through the inherited
 * OnPropertyChanged.
 */
using Fatturo.Models;
using System;
using System.Xml.Serialization;

[Serializable()]
public class DatiTrasmissione : BaseClass
{
    private string _CodiceDestinatario;

    [XmlElement(Order = 1)]
    public IdTrasmittente IdTrasmittente;

    [XmlElement(Order = 2)]
    public string ProgressivoInvio;

    [XmlElement(Order = 3)]
    public string FormatoTrasmissione;

    [XmlElement(Order = 4)]
    public string CodiceDestinatario
    {

        get { return _CodiceDestinatario; }

        set
        {
            _CodiceDestinatario = value;
            // Null is stored as it is; any other value is upper-cased with the current culture, so
            // "abc1234" is kept as "ABC1234".
            if (_CodiceDestinatario != null)
                _CodiceDestinatario = _CodiceDestinatario.ToUpper();
            OnPropertyChanged("CodiceDestinatario");
        }

    }

    [XmlElement(Order = 5)]
    public ContattiTrasmittente ContattiTrasmittente;
}
