using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    /// <summary>
    /// One summary per distinct VAT rate. The amounts are text supplied by the caller and are not
    /// summed here. Only EsigibilitaIVA notifies views.
    /// </summary>
    [Serializable()]
    public class DatiRiepilogo : BaseClass
    {
        private string _EsigibilitaIVA;

        /// <summary>
        /// Aliquota IVA applicata alle operazioni descritte nei blocchi di riferimento
        /// </summary>
        [XmlElement(Order = 1)]
        public string AliquotaIVA;

        /// <summary>
        /// Natura della non imponibilità. Da valorizzare solo se alle voci del documento è applicata
        /// l’aliquota IVA Zero
        /// </summary>
        [XmlElement(Order = 2)]
        public string Natura;

        /// <summary>
        /// Oltre all’imponibile è prevista un’unica tipologia di spese accessorie (ad esempio spese di trasporto), somma di tutti i campi “PrezzoTotale” per i quali “AliquotaIVA” sia identica.
        /// </summary>
        [XmlElement(Order = 3)]
        public string SpeseAccessorie;

        /// <summary>
        /// Eventuali arrotondamenti apportati a tutti campi PrezzoTotale con AliquotaIVA identica sommati insieme
        /// </summary>
        [XmlElement(Order = 4)]
        public string Arrotondamento;

        /// <summary>
        /// Somma di tutti i campi “PrezzoTotale” per i quali “AliquotaIVA” sia identica. Se non si tratta di operazioni in parte soggette ad IVA e in parte non soggette, in questo importo deve coincidere con la voce “Imponibile” di cui al paragrafo 3.2.2.3. Normalmente ogni corrispettivo che viene assoggettato ad IVA deve essere coperto da esazione dell’imposta.
        ///</summary>
        [XmlElement(Order = 5)]
        public string ImponibileImporto;

        /// <summary>
        /// Somma di tutti i campi “Imposta” per i quali “AliquotaIVA” sia identica
        ///</summary>
        [XmlElement(Order = 6)]
        public string Imposta;

        [XmlElement(Order = 7)]
        public string EsigibilitaIVA
        {
            get
            {
                return _EsigibilitaIVA;
            }
            set
            {
                _EsigibilitaIVA = value;
                OnPropertyChanged("EsigibilitaIVA");
            }
        }

        /// <summary>
        /// In presenza di “Natura” N3.3 : Riferimento alle norme di legge per le operazioni non
        /// soggette al pagamento delle imposte
        /// </summary>
        [XmlElement(Order = 8)]
        public string RiferimentoNormativo;
    }
}
