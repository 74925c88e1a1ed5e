/*
 * Exchange list that the service's Extract deserializes each API XML response into.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrivaTra.Core
{
	[XmlType("exchanges")]
	public class Exchanges : List<Exchange>
	{
		public Exchanges() : base()
		{
		}
	}
}
