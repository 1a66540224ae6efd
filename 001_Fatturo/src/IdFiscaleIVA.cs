/*
 * VAT identifier: only IdCodice raises a change notification, through the inherited
 * OnPropertyChanged; IdPaese is a plain field.
 */
using Fatturo.Models;
using System;

[Serializable()]
public class IdFiscaleIVA : BaseClass
{
    public string IdPaese;
    private string m_csIdCodice;
    public string IdCodice
    {
        get
        {

            return m_csIdCodice;

        }
        set
        {
            m_csIdCodice = value;
            OnPropertyChanged("IdCodice");
        }
    }
}
