/*
 * Wraps one DatiAnagrafici value as a plain public field, nothing more.
 */
using Fatturo.Models;
using System;

[Serializable()]
public class TerzoIntermediarioOSoggettoEmittente
{
    public DatiAnagrafici DatiAnagrafici;
}
