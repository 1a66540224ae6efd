/*
 * Vehicle data kept as two string fields, with no notification or checks.
 */
using System;

[Serializable()]
public class DatiVeicoli
{
    public string Data;

    public string TotalePercorso;

}
