/*
 * Number and date of a main invoice, both kept as unchecked strings.
 */
using System;

[Serializable()]
public class FatturaPrincipale
{
    public string NumeroFatturaPrincipale;
    public string DataFatturaPrincipale;
}
