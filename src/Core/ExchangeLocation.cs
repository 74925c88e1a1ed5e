/*
 * Holds the geographic part of an exchange record, bound from its location element, with every
 * value, including latitude and longitude, kept as raw text.
 */
using System.Xml.Serialization;

namespace BrivaTra.Core
{
    [XmlType("location")]
    public class ExchangeLocation
    {
        [XmlElement("province")]
        public string Province { get; set; }
        [XmlElement("district")]
        public string District { get; set; }
        [XmlElement("suburb")]
        public string Suburb { get; set; }
        /// <summary>
        /// The element name acccuracy must match the response's spelling exactly for this value to
        /// bind.
        /// </summary>
        [XmlElement("acccuracy")]
        public string Acccuracy { get; set; }
        [XmlElement("latitude")]
        public string Latitude { get; set; }
        [XmlElement("longitude")]
        public string Longitude { get; set; }
    }
}
