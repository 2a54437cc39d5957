/*
 * Keeps named pools of disabled prefab clones behind one static instance. Start builds, for each
 * pool entry, a child container under this object and fills it with the set number of inactive
 * clones named after the prefab. Lookups find the entry by prefab name and hand out its first
 * inactive clone; if none is free and the entry may expand, they make one more clone and record it
 * as newly made. The position overload activates and moves what it returns, while the plain one
 * leaves it inactive, so until the caller activates it, repeat calls return the same clone.
 * RemoveNewlyInstantiatedObjects destroys the recorded extras and drops destroyed entries.
 */
using System.Collections.Generic;
using UnityEngine;


public class ObjectPooler : MonoBehaviour
{
	public static ObjectPooler Instance;

	// lista obiektów do poolowania
	public List<ObjectPoolItem> itemsToPool;
	public List<GameObject> parents;
	public List<GameObject> instantiatedItems;
	private GameObject createdParent;

	// Singleton
	void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
		{
			// Destroying the whole GameObject removes a second pooler together with everything
			// attached to it.
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start()
    {
		instantiatedItems = new List<GameObject>();
		parents = new List<GameObject>();

		// tworzenie puli obiektów
		// instantluj obiekt i dodaj do listy
		foreach (ObjectPoolItem item in itemsToPool)
		{
			item.pooledObjects = new List<GameObject>();

			// Containers are added in the same order as itemsToPool, so the expansion code finds
			// an item's container by the item's index.
			createdParent = new GameObject(item.objectToPool.name);
			createdParent.transform.SetParent(this.transform);
			parents.Add(createdParent);
			for (int i = 0; i < item.amountToPool; i++)
			{
				GameObject obj = (GameObject)Instantiate(item.objectToPool, createdParent.transform);
				// Renaming drops Unity's "(Clone)" suffix, so the name comparison in the lookups
				// matches the prefab name.
				obj.name = item.objectToPool.name;
				obj.SetActive(false);
				item.pooledObjects.Add(obj);
			}
		}
		
	}

	// Zwróc obiekt o podanej nazwie
	public GameObject GetPooledObject (string name)
	{
		foreach (ObjectPoolItem item in itemsToPool)
		{
			if(item.objectToPool.name.Equals(name))
			{
				for (int i = 0; i < item.pooledObjects.Count; i++)
				{
					// The null check skips clones that were destroyed elsewhere.
					if (item.pooledObjects[i] != null && !item.pooledObjects[i].activeInHierarchy && item.pooledObjects[i].name == name)
					{
						return item.pooledObjects[i];
					}
				}
				if (item.shouldExpand)
				{
					GameObject obj = (GameObject)Instantiate(item.objectToPool, parents[itemsToPool.IndexOf(item)].transform);
					obj.name = item.objectToPool.name;
					obj.SetActive(false);
					item.pooledObjects.Add(obj);
					// Recording the extra clone lets RemoveNewlyInstantiatedObjects shrink the
					// pool back to its starting size.
					instantiatedItems.Add(obj);
					return obj;
				}

				return null;
			}
		}
		// An unknown name returns null without creating anything.
		return null;
	}

	// Zwróc obiekt o podanej nazwie oraz pozycji
	public GameObject GetPooledObject(string name, Vector3 position)
	{
		foreach (ObjectPoolItem item in itemsToPool)
		{
			if (item.objectToPool.name.Equals(name))
			{
				for (int i = 0; i < item.pooledObjects.Count; i++)
				{
					if (item.pooledObjects[i] != null && !item.pooledObjects[i].activeInHierarchy && item.pooledObjects[i].name == name)
					{
						item.pooledObjects[i].SetActive(true);
						item.pooledObjects[i].transform.position = position;
						return item.pooledObjects[i];
					}
				}
				if (item.shouldExpand)
				{
					GameObject obj = (GameObject)Instantiate(item.objectToPool, parents[itemsToPool.IndexOf(item)].transform);
					obj.name = item.objectToPool.name;
					obj.SetActive(false);
					item.pooledObjects.Add(obj);
					obj.SetActive(true);
					obj.transform.position = position;
					instantiatedItems.Add(obj);
					return obj;
				}
				return null;
			}
		}
		return null;
	}

	// Wylacz wszystkie obiekty
	public void DisableElements ()
	{
		foreach (ObjectPoolItem item in itemsToPool)
		{
			foreach(GameObject go in item.pooledObjects)
			{
				go.SetActive(false);
			}
		}
	}
	public void RemoveNewlyInstantiatedObjects()
	{
		foreach(GameObject item in instantiatedItems)
		{
			Destroy(item);
			// Each clone belongs to one pool, so this removal does nothing in the other pools.
			itemsToPool.ForEach(pool => pool.pooledObjects.Remove(item));
		}
		instantiatedItems.Clear();
		foreach (ObjectPoolItem item in itemsToPool)
		{
			// Walking backwards keeps RemoveAt from shifting entries that have not been visited
			// yet.
			for (int i = item.pooledObjects.Count - 1; i >= 0; i--)
			{
				if (item.pooledObjects[i] != null)
					Debug.Log(item.pooledObjects[i].name);
				// Unity's overloaded equality reports destroyed objects as null, so this drops
				// clones destroyed outside the pooler.
				if (item.pooledObjects[i] == null)
				{ 
					item.pooledObjects.RemoveAt(i); 
				}
			}
		}
	}

	[System.Serializable]			// Klasa przechowująca obiekty puli, ich ilość oraz czy pula ma mieć ograniczenia czy może się rozszerzać
	public class ObjectPoolItem
	{
		public GameObject objectToPool;
		public List<GameObject> pooledObjects;
		public int amountToPool;
		/// <summary>
		/// Pools grow on demand unless this is turned off in the Inspector.
		/// </summary>
		public bool shouldExpand = true;
	}
}
