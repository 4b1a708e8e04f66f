/*
 * Pins the object to the world origin while editing, not in play.
 */
using UnityEngine;

public class StageSet : MonoBehaviour {
	public int Level;

	public void OnDrawGizmos() {	//Inspectorの位置情報を更新させる

		if(Application.isPlaying) { return; }
		
		transform.position = Vector3.zero;
	}
}
