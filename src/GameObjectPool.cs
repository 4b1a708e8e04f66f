/*
 * Reuses copies of component prefabs instead of creating new ones each time. pools maps a prefab's
 * instance ID to a stack of inactive copies, and instanceLink maps each handed-out copy's ID to
 * the pool it came from, so ReturnObject can push it back. Returned copies are parented under this
 * object, reset and deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPool : Singleton<GameObjectPool>
{
    private Transform cachedTransform = null;
	private Dictionary<int, PoolData> pools = new Dictionary<int, PoolData>();
	private Dictionary<int, PoolData> instanceLink = new Dictionary<int, PoolData>();

    protected override void Init()
    {
        cachedTransform = transform;
    }

    public T GetObject<T>(T prefab) where T : Component
    {
		T ret;
		PoolData pool;
		if (pools.TryGetValue(prefab.GetInstanceID(), out pool))
		{
			ret = ((PoolData<T>)pool).GetObject();
		}
		else
		{
			pool = new PoolData<T>(prefab);
			pools.Add(prefab.GetInstanceID(), pool);
			
			ret = ((PoolData<T>)pool).GetObject();
			// Only the path that creates a new pool detaches the copy; a copy popped from an
			// existing pool keeps the parent ReturnObject gave it.
			ret.transform.parent = null;
		}
		
		// Dictionary.Add throws if this ID is already linked; a copy stays linked from GetObject
		// until ReturnObject removes it.
		instanceLink.Add(ret.GetInstanceID(), pool);
		
		ret.gameObject.SetActive(true);
		return ret;
    }

    public void ReturnObject<T>(T instance) where T : Component
    {
        PoolData pool;
		// The cast needs the same T that was used when the pool was made; a different component
		// type throws.
		if (instanceLink.TryGetValue(instance.GetInstanceID(), out pool))
		{
			((PoolData<T>)pool).Add(instance);
			
            instanceLink.Remove(instance.GetInstanceID());
		}
		else if (!pools.ContainsKey(instance.GetInstanceID()))
        {
			// An unlinked object with no pool keyed by its own ID becomes the template of a new
			// pool that holds just itself.
			pool = new PoolData<T>(instance);
			((PoolData<T>)pool).Add(instance);
			
			pools.Add(instance.GetInstanceID(), pool);
        }
		
		instance.transform.parent = cachedTransform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		instance.gameObject.SetActive(false);
    }

	private class PoolData
	{
		protected Object prefab;
	}
	
	private class PoolData<T> : PoolData where T : Component
	{
		private Stack<T> objects = new Stack<T>();
		
		public PoolData(T prefab)
		{
			this.prefab = prefab;
		}
		
		public T GetObject()
		{
			if (objects.Count > 0)
			{
				return objects.Pop();
			}
			
			return (T)Instantiate(prefab);
		}
		
		public void Add(T instance)
		{
			objects.Push(instance);
		}
	}
}
