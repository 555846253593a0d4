/*
 * Protobuf wrapper for a list of SampleData, which starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	[ProtoContract]
	public class SampleDataContainer
	{
		[ProtoMember(1)]
		public List<SampleData> samples = new List<SampleData>();
	}
}
