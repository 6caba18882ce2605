/*
 * Spawns a free-standing copy of a hidden template each time Trigger is called, registers it with
 * the manager and starts it at this object's pose.
 */
using UnityEngine;

public class IndependenceObjectCreatorOnTrigger : MonoBehaviour, ARFaceObjectTriggerResponseForAction.ITrigger
{
	public IndependenceObject originIndependenceObject;
	///手动指定manager,管理独立物体的组件，
	///第一次1手机用attach根目录添加,只添加一次，以后新创建的手机直接拖拽
	public ARFaceObjectsManager manager;
	Transform pureTrans;

	void Awake(){
		pureTrans = transform;
		// The template stays inactive so only clones appear; Instantiate copies that inactive
		// state.
		originIndependenceObject.gameObject.SetActive(false);
	}

	public void Trigger ()
	{
		GameObject go = GameObject.Instantiate (originIndependenceObject.gameObject);
		IndependenceObject io = go.GetComponent<IndependenceObject> ();
		// The clone gets the manager's list and is added to it, so manager must be set before the
		// first trigger.
		io.managerList=manager.independenceObjectGroupList;
		manager.independenceObjectGroupList.Add (io);
		Transform cloneTrans = go.transform;
		// Detaching first makes the copied position and rotation world values; scale copies this
		// object's local scale.
		cloneTrans.parent=null;
		cloneTrans.position=pureTrans.position;
		cloneTrans.rotation=pureTrans.rotation;
		cloneTrans.localScale=pureTrans.localScale;
		io.MarkClone ();
		io.Run ();
	}
}
