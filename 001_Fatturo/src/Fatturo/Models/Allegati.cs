/*
 * Holds one invoice attachment for XML serialization and data binding. NomeAttachment and
 * DescrizioneAttachment raise PropertyChanged with their own names when set, while the
 * auto-properties change silently. Percorso carries XmlIgnore as well as XmlElement, so
 * XmlSerializer skips it and the written elements run NomeAttachment, AlgoritmoCompressione,
 * FormatoAttachment, DescrizioneAttachment, Attachment.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fatturo.Models
{
    /// <summary>
    /// Attachment data for the invoice, with change notification for the bound views.
    /// </summary>
    [Serializable()]
    public class Allegati : INotifyPropertyChanged
    {
        private string nome;
        private string descrizione;

        [XmlElement(Order = 1)]
        public string NomeAttachment
        {
            get
            {
                return nome;
            }
            set
            {
                nome = value;
                // The string must match the property name exactly, or listeners bound to
                // NomeAttachment do not refresh.
                OnPropertyChanged("NomeAttachment");
            }
        }
        [XmlElement(Order = 2)]
        public string AlgoritmoCompressione { get; set; }
        [XmlElement(Order = 3)]
        public string FormatoAttachment { get; set; }
        [XmlElement(Order = 4), XmlIgnore]
        public string Percorso { get; set; }
        [XmlElement(Order = 5)]
        public string DescrizioneAttachment
        {
            get
            {
                return descrizione;
            }
            set
            {
                descrizione = value;
                OnPropertyChanged("DescrizioneAttachment");
            }
        }
        [XmlElement(Order = 6)]
        public string Attachment { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The null check and the call both use this one local copy, so removing the last
            // handler between them cannot leave a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
