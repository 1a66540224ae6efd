/*
 * Header of the invoice: transmission data, supplier, fiscal representative, customer and issuing
 * party, serialized in that order. The three object properties notify through the
 * OnPropertyChanged inherited from BaseClass, while RappresentanteFiscale and SoggettoEmittente
 * are plain fields and do not.
 */
using System.Xml.Serialization;
using Fatturo.Models;

[System.Serializable()]
public class FatturaElettronicaHeader : BaseClass
{
    private DatiTrasmissione _DatiTrasmissione;
    private CedentePrestatore _CedentePrestatore;
    private CessionarioCommittente m_cCessionarioCommittente;

    [XmlElement(Order = 1)]
    public DatiTrasmissione DatiTrasmissione
    {
        get
        {
            return this._DatiTrasmissione;
        }
        set
        {
            this._DatiTrasmissione = value;
            OnPropertyChanged("DatiTrasmissione");
        }
    }

    [XmlElement(Order = 2)]
    public CedentePrestatore CedentePrestatore
    {
        get
        {
            return this._CedentePrestatore;
        }
        set
        {
            this._CedentePrestatore = value;
            this.OnPropertyChanged("CedentePrestatore");

        }
    }

    [XmlElement(Order = 3)]
    public RappresentanteFiscale RappresentanteFiscale;

    [XmlElement(Order = 4)]
    public CessionarioCommittente CessionarioCommittente
    {
        get
        {
            return this.m_cCessionarioCommittente;
        }
        set
        {
            this.m_cCessionarioCommittente = value;
            OnPropertyChanged("CessionarioCommittente");
        }
    }

    /// <summary>
    /// Plain string written last, after the customer block; assigning it sends no notification.
    /// </summary>
    [XmlElement(Order = 5)]
    public string SoggettoEmittente;

}
