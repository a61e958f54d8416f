// Estrutura de grafo ponderado com os métodos
// necessários para implementar Dijsktra

using System.Collections;

//grafo de 0 até n-1
namespace al
{
	/// <summary>
	/// Undirected graph over vertices 0 to numVertex-1, kept as a flat list of edges, so each
	/// neighbor lookup scans every edge.
	/// </summary>
	public class Graph
	{
		ArrayList edges;
		int _numVertexes;
		
		public Graph(int numVertex)
		{
			_numVertexes=numVertex;
			edges=new ArrayList(numVertex);
		}
		
		public void addEdge(int node1, int node2, int weight)
		{
			Edge e;
			// Each edge is stored with the larger vertex in node1, so removeEdge matches either
			// argument order.
			if(node1>node2)
			{
				e.node1=node1;
				e.node2=node2;
			}
			else
			{
				e.node2=node1;
				e.node1=node2;
			}
			e.weight=weight;
			edges.Add(e);
		}
		
		public ArrayList getNeighbors(int vertex)
		{
			ArrayList resultado=new ArrayList(_numVertexes);
			
			for(int i=0;i<edges.Count;i++)
			{
				Edge e=(Edge)edges[i];
				if(e.node1==vertex)
				{
					resultado.Add(e.node2);
				}
				// A self-loop matches both tests and lists the vertex twice; weights are not
				// returned.
				if(e.node2==vertex)
				{
					resultado.Add(e.node1);	
				}
			}
			
			return resultado;
		}
		
		public void removeEdge(int node1,int node2)
		{
			if(node2>node1)
			{
				int temp=node2;
				node2=node1;
				node1=temp;
			}
			for(int i=0;i<edges.Count;i++)
			{
				Edge e=(Edge)edges[i];
				if(e.node1==node1 && e.node2==node2)
				{
					edges.RemoveAt(i);
				}
			}
		}
		
		public int getNumVertexes()
		{
			return _numVertexes;
		}
	}
}
