/*
 * A list of grouped Exchange entries that XML serialization names "grouped_exchanges".
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrivaTra.Core
{
	[XmlType("grouped_exchanges")]
	public class GroupedExchanges : List<Exchange>
	{
		public GroupedExchanges() : base()
		{
		}
	}
}
