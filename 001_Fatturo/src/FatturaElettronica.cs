/*
 * Root of the electronic invoice: a versione XML attribute plus header and body elements, each
 * replaced through a setter that raises PropertyChanged so a bound view can follow the change.
 */
using System.Xml.Serialization;
using System.ComponentModel;

[System.Serializable()]
public class FatturaElettronica
{
    private FatturaElettronicaBody _FatturaElettronicaBody;
    private FatturaElettronicaHeader _FatturaElettronicaHeader;

    /// <summary>
    /// Written as an attribute on the root element rather than as a child element; assigning it
    /// raises no notification.
    /// </summary>
    [XmlAttribute("versione")]
    public string versione;

    public FatturaElettronicaHeader FatturaElettronicaHeader
    {
        get
        {
            return this._FatturaElettronicaHeader;
        }
        set
        {
            this._FatturaElettronicaHeader = value;
            OnPropertyChanged("FatturaElettronicaHeader");
        }
    }

    public FatturaElettronicaBody FatturaElettronicaBody
    {
        get
        {
            return this._FatturaElettronicaBody;
        }
        set
        {
            this._FatturaElettronicaBody = value;
            OnPropertyChanged("FatturaElettronicaBody");
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create the root object while
    /// reading.
    /// </summary>
    public FatturaElettronica()
    {
    }
}
