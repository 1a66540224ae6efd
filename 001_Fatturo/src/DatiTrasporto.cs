/*
 * Transport details held as plain public fields, the nested carrier data and delivery address
 * included; every value, weights and dates too, is a string, and none of them raises a change
 * notification.
 */
using Fatturo.Models;
using System;
using System.Xml.Serialization;

[Serializable()]
public class DatiTrasporto
{
    public DatiAnagraficiVettore DatiAnagraficiVettore;

    public string CausaleTrasporto;

    public string NumeroColli;

    public string Descrizione;

    public string UnitaMisuraPeso;

    public string PesoLordo;

    public string PesoNetto;

    public string DataOraRitiro;

    public string DataInizioTrasporto;

    public string TipoResa;

    public IndirizzoResa IndirizzoResa;

    public string DataOraConsegna;
}
