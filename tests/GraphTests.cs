/*
 * Checks both the static and the instance form of al.Dijsktra on a six-node graph. The expected
 * results are node lists that leave out the source and name the target last.
 */
using System.Collections;
using al;
using Xunit;

/// <summary>Shortest paths on an al.Graph with al.Dijsktra.</summary>
public class GraphTests
{
	static Graph Square()
	{
		// 0 - 1 - 2 and 0 - 3 - 4 - 2: the short way round is through 1.
		Graph g = new Graph(6);
		g.addEdge(0, 1, 5);
		g.addEdge(1, 2, 5);
		g.addEdge(0, 3, 1);
		g.addEdge(3, 4, 1);
		g.addEdge(4, 2, 1);
		return g;
	}

	[Fact]
	public void FindsTheFewestEdgesPathWithoutTheSource()
	{
		// The expected paths go by edge count: 0-1-2 is chosen though its third addEdge arguments
		// add up to 10, against 3 for 0-3-4-2.
		Assert.Equal(new ArrayList { 1, 2 }, Dijsktra.perform(Square(), 0, 2));
		Assert.Equal(new ArrayList { 3, 4 }, new Dijsktra(Square()).perform(0, 4));
	}

	[Fact]
	public void ARemovedEdgeReroutesAndAnIsolatedTargetHasNoPath()
	{
		Graph g = Square();
		// Removing (2, 1) cuts the edge added as (1, 2), so the path falls back to 3, 4, 2. Node 5
		// has no edges at all, which gives an empty result.
		g.removeEdge(2, 1);
		Assert.Equal(new ArrayList { 3, 4, 2 }, Dijsktra.perform(g, 0, 2));
		Assert.Empty(Dijsktra.perform(g, 0, 5));
	}
}
