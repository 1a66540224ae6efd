/*
 * Delivery address for the transport data, all parts held as plain strings.
 */
using System;

[Serializable()]
public class IndirizzoResa
{
    public string Indirizzo;
    public string NumeroCivico;
    public string CAP;
    public string Comune;
    public string Provincia;
    public string Nazione;
}
