/*
 * Registration details held as five plain string fields, with no checks.
 */
using System;

[Serializable()]
public class IscrizioneREA
{
    public string Ufficio;
    public string NumeroREA;
    public string CapitaleSociale;
    public string SocioUnico;
    public string StatoLiquidazione;
}
