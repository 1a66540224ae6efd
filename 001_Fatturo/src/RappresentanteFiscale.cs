using System;

[Serializable()]
public class RappresentanteFiscale
{
    public DatiAnagrafici DatiAnagrafici;
}
