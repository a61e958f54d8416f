/*
 * Value type holding two node indices and an integer weight.
 */
namespace al
{
	internal struct Edge
	{
		public int node1;
		public int node2;
		public int weight;
	}
}
