/*
 * Holds one invoice line and keeps its total in step with price and quantity. Most setters store
 * the value and call OnPropertyChanged, which, for Quantita or PrezzoUnitario, multiplies the two
 * when both are set and writes the total as a dot-decimal string before notifying listeners. Plain
 * fields such as TipoCessionePrestazione and the auto-property Ritenuta send no notification.
 * Members marked XmlIgnore stay in memory only; the rest are written in their Order sequence.
 */
using Fatturo.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

[Serializable()]
public class DettaglioLinee : INotifyPropertyChanged
{
    #region Public Properties
    private int numeroLinea;
    private string descrizione;
    private string unitaMisura;
    private string quantita;
    private string dataInizioPeriodo;
    private string dataFinePeriodo;
    private string prezzoUnitario;
    private string prezzoTotale;
    private string aliquotaIVA;
    private bool aRitenuta;
    private string natura;
    private bool aCassa;

    [XmlElement(Order = 1)]
    public int NumeroLinea
    {
        get { return numeroLinea; }
        set { numeroLinea = value; OnPropertyChanged("NumeroLinea"); }
    }

    [XmlElement(Order = 2)]
    public string TipoCessionePrestazione;

    [XmlElement(Order = 3)]
    public List<CodiceArticolo> CodiceArticolo;

    [XmlElement(Order = 4)]
    public string Descrizione
    {
        get { return descrizione; }
        set { descrizione = value; OnPropertyChanged("Descrizione"); }
    }

    [XmlElement(Order = 5)]
    public string Quantita
    {
        get { return quantita; }
        set { quantita = value; OnPropertyChanged("Quantita"); }
    }

    [XmlElement(Order = 6)]
    public string UnitaMisura
    {
        get { return unitaMisura; }
        set { unitaMisura = value; OnPropertyChanged("UnitaMisura"); }
    }

    [XmlElement(Order = 7)]
    public string DataInizioPeriodo
    {
        get { return dataInizioPeriodo; }
        set { dataInizioPeriodo = value; OnPropertyChanged("DataInizioPeriodo"); }
    }

    [XmlElement(Order = 8)]
    public string DataFinePeriodo
    {
        get { return dataFinePeriodo; }
        set { dataFinePeriodo = value; OnPropertyChanged("DataFinePeriodo"); }
    }

    [XmlElement(Order = 9)]
    public string PrezzoUnitario
    {
        get { return prezzoUnitario; }
        set { prezzoUnitario = value; OnPropertyChanged("PrezzoUnitario"); }
    }
    /// <summary>
    /// Recomputes the total before raising the event for propertyName, so listeners see
    /// PrezzoTotale change first. While XmlSerializer reads a line, Quantita (order 5) and
    /// PrezzoUnitario (order 9) are set before PrezzoTotale (order 11), so a total present in the
    /// XML replaces the computed one.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {

        if (propertyName.Equals("Quantita") || propertyName.Equals("PrezzoUnitario"))
            if (prezzoUnitario != null && quantita != null)
            {
                string prezzoU = prezzoUnitario;
                string quantit = quantita;
                string prezzoT;

                // Either input may use a dot or a comma as its decimal mark; turning dots into
                // commas lets the Italian culture parse both. If either parse fails, the stored
                // total is left as it was.
                prezzoU = prezzoU.Replace(".", ",");
                quantit = quantit.Replace(".", ",");
                CultureInfo italiano = CultureInfo.GetCultureInfo("it-IT");
                decimal prezzoUni, qant;
                if (Decimal.TryParse(prezzoU, NumberStyles.Number, italiano, out prezzoUni) && Decimal.TryParse(quantit, NumberStyles.Number, italiano, out qant))
                {
                    // Rounds to cents with halves going away from zero: price 0.335 times quantity
                    // 3 is 1.005, which becomes 1.01.
                    decimal prezzo = Math.Round((prezzoUni * qant), 2, MidpointRounding.AwayFromZero);
                    prezzoT = String.Format(italiano, "{0:N2}", prezzo);
                    // The Italian N2 form uses dots for thousands and a comma for decimals;
                    // dropping the dots and then swapping the comma turns "2.469,00" into
                    // "2469.00".
                    prezzoT = prezzoT.Replace(".", "");
                    prezzoT = prezzoT.Replace(",", ".");
                    prezzoTotale = prezzoT;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PrezzoTotale"));
                }
            }

        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }


    /// <summary>
    /// XmlIgnore keeps the discount out of the XML both when writing and when reading.
    /// </summary>
    [XmlElement(Order = 10)]
    [XmlIgnore]
    public ScontoMaggiorazione ScontoMaggiorazione;

    [XmlElement(Order = 11)]
    public string PrezzoTotale
    {
        get { return prezzoTotale; }
        set { prezzoTotale = value; OnPropertyChanged("PrezzoTotale"); }
    }

    [XmlElement(Order = 12)]
    public string AliquotaIVA
    {
        get { return aliquotaIVA; }
        set { aliquotaIVA = value; OnPropertyChanged("AliquotaIVA"); }
    }

    /// <summary>
    /// Flag kept in memory only; XmlIgnore leaves it out of the XML.
    /// </summary>
    [XmlIgnore]
    [XmlElement(Order = 13)]
    public bool ARitenuta
    {
        get { return aRitenuta; }
        set { aRitenuta = value; OnPropertyChanged("ARitenuta"); }
    }

    /// <summary>
    /// Auto-property: unlike its neighbours, setting it raises no PropertyChanged.
    /// </summary>
    [XmlElement(Order = 14)]
    public string Ritenuta
    {
        get;
        set;
    }

    [XmlElement(Order = 15)]
    public string Natura
    {
        get { return natura; }
        set { natura = value; OnPropertyChanged("Natura"); }
    }

    [XmlElement(Order = 16)]
    public string RiferimentoAmministrazione;


    [XmlElement(Order = 17)]
    public List<AltriDatiGestionali> AltriDatiGestionali;

    /// <summary>
    /// Like ARitenuta, an in-memory flag that XmlIgnore leaves out of the XML.
    /// </summary>
    [XmlIgnore]
    [XmlElement(Order = 18)]
    public bool ACassa
    {
        get { return aCassa; }
        set { aCassa = value; OnPropertyChanged("ACassa"); }
    }
    #endregion


    public event PropertyChangedEventHandler PropertyChanged;
}
