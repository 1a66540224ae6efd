/*
 * Country and code of the transmitting party, held as plain string fields.
 */
using System;

[Serializable()]
public class IdTrasmittente
{
    public string IdPaese;
    public string IdCodice;
}
