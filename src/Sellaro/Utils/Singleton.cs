/*
 * Lazy scene lookup for a single component of type T: Instance searches the scene on first use and
 * throws unless exactly one object of type T is found. The cache is a static field, so each T has
 * its own, and DestroyInstance destroys the object without clearing that field.
 */
using System;
using UnityEngine;

namespace Sellaro.Utils
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _Instance;
		public static bool IsInitialized { get { return _Instance != null; } }

		public static T Instance
		{
			get
			{
                TryCreate();
				return _Instance;
			}
		}

	    public static void TryCreate()
        {
            if (!IsInitialized)
            {
                var objects = FindObjectsOfType<T>();

                if (objects != null)
                {
                    if (objects.Length != 1)
                    {
                        throw new Exception(typeof(T).Name + ": not found on scene!");
                    }
                }

                _Instance = objects[0];
            }
        }

	    public static void DestroyInstance()
	    {
            if (IsInitialized && _Instance != null)
            {
                Destroy(_Instance.gameObject);
            }
        }
	}
}
