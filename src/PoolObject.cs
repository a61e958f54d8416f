/*
 * Keeps a fixed-size array of objects of type T, created up front, each paired with an
 * availability flag, and hands them out and takes them back. aquireObject scans forward from
 * _nextAvailableIndex for a free slot and marks it used. recycleObject finds the instance by
 * reference, marks it free, and can move _nextAvailableIndex back so the next acquire reaches it.
 * _numAvailableObjects counts the free slots. When no free slot is found, aquireObject returns
 * null, or a new object if shoulCreateOnMiss is set and the count is zero.
 */
using UnityEngine;

public class PoolObject<T> where T : Object {
	/// <summary>
	/// Factory that fills the pool in the constructor and, with shoulCreateOnMiss, makes extra
	/// objects when the pool is empty.
	/// </summary>
	public delegate T CreateObject();
	private class PoolPointer<P> {
		public bool available;
		public P instance;
		public PoolPointer (P obj){
			available = true;
			instance = obj;
		}
	}

	private PoolPointer<T>[] _objects;
	private int _numAvailableObjects;
	private int _maxNumObjects;
	private int _nextAvailableIndex;
	/// <summary>
	/// recycleObject starts searching just after this index; the initial -1 makes the search cover
	/// the whole array.
	/// </summary>
	private int _earlyAvailableIndex;
	public bool shoulCreateOnMiss;
	private CreateObject _createCallback;
	public PoolObject(int initialMaxObjects, CreateObject createFunc) {
		_maxNumObjects = initialMaxObjects;
		_objects = new PoolPointer<T>[_maxNumObjects];

		for (int i=0; i<_maxNumObjects; i++) {
			T obj = createFunc();
			_objects[i] = new PoolPointer<T>(obj);
			_objects[i].available = true;
		}
		_nextAvailableIndex = 0;
		_numAvailableObjects = initialMaxObjects;
		_createCallback = createFunc;
		_earlyAvailableIndex = -1;
	}

	public T aquireObject() {
	
		if(_numAvailableObjects > 0) {
	
			// The scan does not wrap around, so slots before _nextAvailableIndex are skipped; this
			// is why recycleObject lowers that index when it frees an earlier slot.
			for(int i=_nextAvailableIndex; i<_maxNumObjects; i++) {

				if(_objects[i] == null) {

					if(shoulCreateOnMiss) {
						_objects[i].instance = _createCallback();
					}
	
				} else if(_objects[i].available ) {
					_objects[i].available = false;
					_numAvailableObjects --;
					_nextAvailableIndex ++;
					// Example: with 4 slots, taking slot 3 moves the index to 4, which wraps it to
					// 0.
					if(_nextAvailableIndex == _maxNumObjects) {
						_nextAvailableIndex = 0;
					}
					if(i <= _earlyAvailableIndex) {
						_earlyAvailableIndex = i - 1;
					}


					return _objects[i].instance;
				}
	
			}
		} else if(shoulCreateOnMiss){
			// Objects created here are not stored in the pool's array.
			return _createCallback();
		}
		return null;
	}

	public bool hasAvailableObjects() {
		return _numAvailableObjects > 0;
	}

	public bool recycleObject(T instance) {
	
		// When every slot is already free, recycling returns false at once.
		if(_numAvailableObjects == _maxNumObjects) {
			return false;
		}
	
		for(int i = _earlyAvailableIndex + 1; i < _maxNumObjects; i++) {
	
			if(_objects[i].instance == null) {
				continue;
			} else if(_objects[i].instance == instance) {
	
				_objects[i].available = true;
	
				if(i < _nextAvailableIndex) {
					_nextAvailableIndex = i;
				} 
				//case where index is already cleared up (otherwise loop crashes when it doesn't find any clear ones)
				else if(_objects[_nextAvailableIndex].instance != null && !_objects[_nextAvailableIndex].available) {
					_nextAvailableIndex = i;
				}
	
				_numAvailableObjects ++;
				
				if(i == _earlyAvailableIndex + 1) {
					_earlyAvailableIndex ++;
				}
				return true;
			}
		}
	
		Debug.Break();
	
		return false;
	}
}
