/*
 * A list of child Exchange entries that XML serialization names "child_exchanges".
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrivaTra.Core
{
	[XmlType("child_exchanges")]
	public class ChildExchanges : List<Exchange>
	{
		public ChildExchanges() : base()
		{
		}
	}
}
