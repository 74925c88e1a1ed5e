/*
 * A list of provider availability entries that XML serialization names "availability".
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrivaTra.Core
{
	[XmlType("availability")]
	public class Availability : List<ProviderAvailability>
	{
		public Availability() : base()
		{
		}
	}
}
