/*
 * Wraps one DatiAnagrafici value; the header stores it as a plain field.
 */
using Fatturo.Models;
using System;

[Serializable()]
public class RappresentanteFiscale
{
    public DatiAnagrafici DatiAnagrafici;
}
