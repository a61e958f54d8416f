/*
 * Static helpers turn an untyped ArrayList into a typed array and shrink an array by dropping its
 * null entries, keeping the order of the items kept.
 */
using UnityEngine;
using System.Collections;

public class ArrayListUtilsScript : MonoBehaviour
{
	public static T[] convertToArray<T>(ArrayList list)
	{
		// An empty list gives null, not an empty array.
		if(list.Count == 0)
		{
			return null;
		}
		
		T[] arrayObjects = new T[list.Count];
		
		for(int i=0; i < list.Count; i++)
		{
			// Elements that are not of type T are skipped, so their slot keeps default(T).
			if(list[i] is T)
			{
				arrayObjects[i] = (T)list[i];
			}
		}
		
		if(arrayObjects.Length < list.Count)
		{
			T[] realSizeArrayObjects = new T[arrayObjects.Length];
			Debug.LogWarning("Input arraylist contains objects not of type " + typeof(T));
			
			for(int i=0; i < arrayObjects.Length; i++)
			{
				realSizeArrayObjects[i] = arrayObjects[i];
			}
			
			
			return realSizeArrayObjects;
		}
		
		return arrayObjects;
	}
	
	public static T[] compactArray<T>(T[] array)
	{
		
		//count the not null items of the array
		int numReal=0;
		for(int i=0; i < array.Length;++i)
		{
			if(array[i] != null)
			{
				numReal++;
			}
		}
		
		//copy to a new array of the right size
		
		T[] retorno = new T[numReal];
		// j is the next free slot in the result, so non-null items are packed at the front in
		// their original order.
		int j=0;
		for(int i=0; i < array.Length;++i)
		{
			if(array[i] != null)
			{
				retorno[j] = array[i];
				j++;
			}
		}
		
		return retorno;
	}
}
