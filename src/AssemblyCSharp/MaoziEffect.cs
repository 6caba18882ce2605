/*
 * Loads the maozi prefab from Resources and parents it under the given anchor, keeping the
 * prefab's own local position, rotation and scale.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	/**
	 * 先将贴图放在这，再调整位置
	 */
	public class MaoziEffect
	{
		private const int  NORMAL_DISTANCE = 100 ;

		private GameObject mMaozi ;
		private GameObject mParentAnchor ;
		public MaoziEffect (GameObject parentAnchor)
		{
			mParentAnchor = parentAnchor ;
			mMaozi = Object.Instantiate(Resources.Load("prefabs/maozi")) as GameObject;
			mMaozi.transform.SetParent(parentAnchor.transform , false);
		}
	}
}
