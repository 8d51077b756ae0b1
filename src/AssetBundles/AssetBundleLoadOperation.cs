/*
 * Asset-bundle load operations are enumerators, so a coroutine can yield one and resume once
 * IsDone reports true. MoveNext only polls IsDone, so progress has to come from Update being
 * called elsewhere. The simulation variant wraps an object that is already available and is done
 * at once.
 */
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{
				return null;
			}
		}
		
		public bool MoveNext()
		{
			return !IsDone();
		}
		
		public void Reset()
		{
		}
		
		abstract public bool Update();
		
		abstract public bool IsDone();
	}

	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation 
	{
		abstract public T GetAsset<T>() where T : UnityEngine.Object;
	}

	// Returns the loaded asset synchronously (so immediately).
	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation (Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T>()
		{
			// The as cast gives null when the stored object is not a T.
			return m_SimulatedObject as T;
		}

		public override bool Update ()
		{
			return false;
		}

		public override bool IsDone ()
		{
			return true;
		}
	}
}
