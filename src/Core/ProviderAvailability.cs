/*
 * Describes one provider entry in an availability list, binding maximum speed as an integer and
 * the enablement fields as plain strings.
 */
using System.Xml.Serialization;

namespace BrivaTra.Core
{
    [XmlType("provider")]
    public class ProviderAvailability
    {
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("maxspeed")]
        public int MaxSpeed { get; set; }
        /// <summary>
        /// XmlSerializer reads this as xs:boolean, so only true, false, 1 or 0 parse and any other
        /// text fails deserialization.
        /// </summary>
        [XmlElement("sio")]
        public bool SelfInstallOption { get; set; }
        [XmlElement("enabled_adsl")]
        public string AdslEnablement { get; set; }
        [XmlElement("enabled_10mbps")]
        public string AdslEnablement10Mbps { get; set; }
    }
    
}
