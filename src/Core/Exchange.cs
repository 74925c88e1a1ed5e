/*
 * Maps an exchange element from an XML response onto properties through XmlSerializer attributes,
 * so the element names, not the property names, decide what binds. The nested location,
 * availability and related-exchange lists bind to their own types. After deserialization fills
 * ErrorCode, GetErrorMessage turns that number into readable text.
 */
using System;
using System.Xml.Serialization;

namespace BrivaTra.Core
{
    [XmlType("exchange")]
    public class Exchange
    {
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("code")]
        public string Code { get; set; }
        [XmlElement("parent_code")]
        public string ParentCode { get; set; }
        [XmlElement("parent_type")]
        public string ParentType { get; set; }
        [XmlElement("querymatch")]
        public string QueryMatch { get; set; }
        [XmlElement("exact_phone_match")]
        public int ExactPhoneMatch { get; set; }
        [XmlElement("exact_phone_match_list")]
        public string ExactPhoneMatchList { get; set; }
        /// <summary>
        /// The availability element is read as a list whose items are provider elements. If the
        /// response lacks that element, the property is left at its default.
        /// </summary>
        [XmlArray("availability")]
        [XmlArrayItem("provider")]
        public Availability Availability { get; set; }
        [XmlElement("location")]
        public ExchangeLocation Location { get; set; }
        /// <summary>
        /// When the errorcode element is absent this stays 0, which GetErrorMessage reports as no
        /// error.
        /// </summary>
        [XmlElement("errorcode")]
        public int ErrorCode { get; set; }
        [XmlArray("child_exchanges")]
        [XmlArrayItem("exchange")]
        public ChildExchanges ChildExchanges { get; set; }
        [XmlArray("grouped_exchanges")]
        [XmlArrayItem("exchange")]
        public GroupedExchanges GroupedExchanges { get; set; }
        
        #region Helper Methods
        
        /// <summary>
        /// Gets the exchange error message.
        /// </summary>
        /// <returns>
        /// The error message associated with the returned results.
        /// </returns>
        public string GetErrorMessage()
        {
            // Codes 0 to 5 each map to a fixed message. For example, an ErrorCode of 4 yields the
            // invalid exchange code text, and code 2 is worded as a warning.
            switch(this.ErrorCode)
            {
                case 0:
                    return "No error";
                case 1:
                    return "Exchange not found";
                case 2:
                    return "Exchange location not found (warning)";
                case 3:
                    return "Input invalid (phone number)";
                case 4:
                    return "Input invalid (exchange code)";
                case 5:
                    return "Input invalid (geographic code)";
                // A negative value or one above 5 lands here and returns text instead of throwing.
                default:
                    return "Unknown error code";
            }
        }
        
        #endregion
        
        /// <summary>
        /// The response's message element is stored in the property named String.
        /// </summary>
        [XmlElement("message")]
        public string String { get; set; }
    }
}
