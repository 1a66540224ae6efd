/*
 * Type, percentage and amount of a line adjustment, all kept as strings.
 */
using System;

[Serializable()]
public class ScontoMaggiorazione
{
    public string Tipo;
    public string Percentuale;
    public string Importo;
}
