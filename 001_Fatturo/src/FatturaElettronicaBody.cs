/*
 * Body of the invoice, grouping general data, goods and services, vehicles, payments and
 * attachments. Each property setter stores the new object and raises PropertyChanged with the
 * property name; changes inside a collection raise only that collection's own events, not this
 * one. Properties marked XmlIgnore, namely DatiCassaPrevidenziale, CodiceArticolo and
 * AltriDatiGestionali, are kept for in-memory use and never reach the XML.
 */
using Fatturo.Models;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[System.Serializable()]
public class FatturaElettronicaBody
{
    private List<DatiCassaPrevidenziale> _DatiCassaPrevidenziale;
    private ObservableCollection<Allegati> _Allegati;
    private ObservableCollection<AltriDatiGestionali> _AltriDatiGestionali;
    private ObservableCollection<CodiceArticolo> _CodiceArticolo;
    private ObservableCollection<DatiPagamento> _DatiPagamento;
    private DatiVeicoli _DatiVeicoli;
    private DatiBeniServizi _DatiBeniServizi;
    private DatiGenerali _DatiGenerali;

    [XmlElement(Order = 1)]
    public DatiGenerali DatiGenerali
    {
        get
        {
            return this._DatiGenerali;
        }
        set
        {
            this._DatiGenerali = value;
            OnPropertyChanged("DatiGenerali");
        }
    }

    [XmlElement(Order = 2)]
    public DatiBeniServizi DatiBeniServizi
    {
        get
        {
            return this._DatiBeniServizi;
        }
        set
        {
            this._DatiBeniServizi = value;
            OnPropertyChanged("DatiBeniServizi");
        }
    }
    [XmlElement(Order = 3)]
    public DatiVeicoli DatiVeicoli
    {
        get
        {
            return this._DatiVeicoli;
        }
        set
        {
            this._DatiVeicoli = value;
            OnPropertyChanged("DatiVeicoli");
        }
    }
    /// <summary>
    /// XmlElement on a collection writes each item as its own DatiPagamento element with no
    /// wrapper, in list order; a null collection writes nothing.
    /// </summary>
    [XmlElement(Order = 4)]
    public ObservableCollection<DatiPagamento> DatiPagamento
    {
        get
        {
            return this._DatiPagamento;
        }
        set
        {
            this._DatiPagamento = value;
            OnPropertyChanged("DatiPagamento");
        }
    }

    /// <summary>
    /// A List rather than an ObservableCollection, so adding or removing entries sends no
    /// notification of any kind; XmlIgnore also keeps it out of the XML.
    /// </summary>
    [XmlElement(Order = 5)]
    [XmlIgnore]
    public List<DatiCassaPrevidenziale> DatiCassaPrevidenziale
    {
        get
        {
            return this._DatiCassaPrevidenziale;
        }
        set
        {
            this._DatiCassaPrevidenziale = value;
            OnPropertyChanged("DatiCassaPrevidenziale");
        }
    }

    [XmlElement(Order = 6)]
    [XmlIgnore]
    public ObservableCollection<CodiceArticolo> CodiceArticolo
    {
        get
        {
            return this._CodiceArticolo;
        }
        set
        {
            this._CodiceArticolo = value;
            OnPropertyChanged("CodiceArticolo");
        }
    }

    [XmlElement(Order = 7)]
    [XmlIgnore]
    public ObservableCollection<AltriDatiGestionali> AltriDatiGestionali
    {
        get
        {
            return this._AltriDatiGestionali;
        }
        set
        {
            this._AltriDatiGestionali = value;
            OnPropertyChanged("AltriDatiGestionali");
        }
    }

    /// <summary>
    /// As with DatiPagamento, each attachment becomes a separate Allegati element, written last
    /// because of Order 8.
    /// </summary>
    [XmlElement(Order = 8)]
    public ObservableCollection<Allegati> Allegati
    {
        get
        {
            return this._Allegati;
        }
        set
        {
            this._Allegati = value;
            OnPropertyChanged("Allegati");
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Shared by every setter; the handler is read into a local once so it cannot turn null between
    /// the test and the call.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
