// Dijsktra graph shortest path algorithm

using System.Collections;

//grafo de 0 até n-1
namespace al
{
	/// <summary>
	/// Breadth-first distances: every edge counts as 1, and edge weights are ignored.
	/// </summary>
	public class Dijsktra
	{
		Graph graph;
		int[] dist;
		int[] previous;
		ArrayList q;
		ArrayList result;
		
		public Dijsktra(Graph g)
		{
			int v=g.getNumVertexes();
			dist  =  new int[v];
			previous= new int[v];
			q=new ArrayList();
			graph=g;
			result=new ArrayList(v);
			
		}
		
		/// <summary>
		/// Returns the path from source to target, excluding source and including target. The
		/// result list is reused, so a later call overwrites it.
		/// </summary>
		public ArrayList perform(int source,int target)
		{
			
			int numVertexes = graph.getNumVertexes();
			
			q.Clear();
			result.Clear();
			
			// previous[source] is never set, but the walk back stops on source before reading it.
			dist[source]=0;
			//initialize set Q
			for(int v=0;v<numVertexes;v++)
			{
				if(v!=source)
				{
					dist[v]=int.MaxValue;
					previous[v]=-1;
				}
				q.Add(v);
			}
			
			while(q.Count!=0)
			{
				//find vertex in Q with min dis[u]
				int u=-1;
				int minDist=int.MaxValue;
				// Linear scan, O(V) per pick, so the whole search is O(V^2) plus the neighbour
				// checks.
				foreach(int vnum in q)
				{
					if(dist[vnum]<minDist)
					{
						u=vnum;
						minDist=dist[u];
					}
				}
				
				//remaining vertexes are unreachable
				if(u==-1)
					return result;
				
				q.Remove(u);
				
				//found the target
				if(u==target)
					break;
				
				//get neighbors of the current vertex u
				ArrayList neighbors=graph.getNeighbors(u);
				
				for(int i=0;i<neighbors.Count;i++)
				{
					int neighbor=(int)neighbors[i];
					
					//only take into account neighbors in Q
					bool check=false;
					for(int j=0;j<q.Count;j++)
					{
						if((int)q[j]==neighbor)
						{
							check=true;
							break;
						}
					}
					
					if(!check)
						continue;
					
					// Unreachable vertices are never picked (they have MaxValue), so dist[u]+1
					// cannot overflow.
					int alt=dist[u]+1;
					if(alt<dist[neighbor])
					{
						dist[neighbor]=alt;
						previous[neighbor]=u;
					}
					
				}
				
			}
			
			int vertex = target;
			while(true)
			{
				if(vertex==source)
					break;
				
				result.Add(vertex);
				vertex=previous[vertex];
			}
			
			result.Reverse();
			
			return result;
		}
		
		/// <summary>
		/// Same as the instance version but allocates fresh arrays on every call.
		/// </summary>
		public static ArrayList perform(Graph graph,int source,int target)
		{
			
			int numVertexes = graph.getNumVertexes();
			ArrayList q=new ArrayList();
			ArrayList result=new ArrayList();
			
			int[] dist;
			int[] previous;
			dist=new int[numVertexes];
			previous=new int[numVertexes];
			
			dist[source]=0;
			//initialize set Q
			for(int v=0;v<numVertexes;v++)
			{
				if(v!=source)
				{
					dist[v]=int.MaxValue;
					previous[v]=-1;
				}
				q.Add(v);
			}
			
			while(q.Count!=0)
			{
				//find vertex in Q with min dis[u]
				int u=-1;
				int minDist=int.MaxValue;
				foreach(int vnum in q)
				{
					if(dist[vnum]<minDist)
					{
						u=vnum;
						minDist=dist[u];
					}
				}
				
				//remaining vertexes are unreachable
				if(u==-1)
					return result;
				
				q.Remove(u);
				
				//found the target
				if(u==target)
					break;
				
				//get neighbors of the current vertex u
				ArrayList neighbors=graph.getNeighbors(u);
				
				for(int i=0;i<neighbors.Count;i++)
				{
					int neighbor=(int)neighbors[i];
					
					//only take into account neighbors in Q
					bool check=false;
					for(int j=0;j<q.Count;j++)
					{
						if((int)q[j]==neighbor)
						{
							check=true;
							break;
						}
					}
					
					if(!check)
						continue;
					
					int alt=dist[u]+1;
					if(alt<dist[neighbor])
					{
						dist[neighbor]=alt;
						previous[neighbor]=u;
					}
					
				}
				
			}
			
			int vertex = target;
			while(true)
			{
				if(vertex==source)
					break;
				
				result.Add(vertex);
				vertex=previous[vertex];
			}
			
			result.Reverse();
			
			return result;
		}
	}
}
