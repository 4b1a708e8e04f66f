/*
 * Clears every object tagged DeleteObj at startup, caches the pause button and the player, and
 * resets the shared stage counter. SwitchStage shows exactly one StageSet chosen from the static
 * loopNum, which wall.Wait also resets. Update disables the pause button while GameController
 * reports a pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGenerator : Singleton<MapGenerator> {

	public GameObject finishObj;
	public GameObject finishMoveObj;
	public GameObject pointObj;

	GameObject[] objects = new GameObject[10000];
	/// <summary>
	/// Shared by all instances and set back to zero both here in Init and by wall.Wait on game
	/// over.
	/// </summary>
	public static int loopNum = 0;
	public List<StageSet> StageSets;

	private GameObject player;
	private float x;
	private int[] stageFlag;
	private int numObObjects;

	private UIButton pauseButton;

	void Start () {
		Init ();
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube (transform.position, new Vector3 (100, 40, 1));
	}

	void Init() {

		// 消したい障害物をすべて消す
		GameObject[] deleteObjs = GameObject.FindGameObjectsWithTag("DeleteObj");
		for(int i = 0; i < deleteObjs.Length; i++) {
			Destroy (deleteObjs [i]);
		}

		if (pauseButton == null) {
			pauseButton = GameObject.Find ("Pause Button").GetComponent<UIButton> ();
		}

		if (player == null) {
			player = GameObject.Find ("Player1");
			if (player == null) {
				player = GameObject.Find ("Player1(Clone)");
			}
		}
		loopNum = 0;
		stageFlag = new int[4];
	}

	public void SwitchStage() {
		foreach (StageSet ss in StageSets) {
			ss.gameObject.SetActive (false);
		}
		// StageSets must be non-empty because its Count divides loopNum. With 3 sets and loopNum
		// 4, loopIndex is 1 and stageIndex is 1, so the second set is shown mirrored by an x scale
		// of -1; every odd pass through the list is mirrored.
		int loopIndex = loopNum / StageSets.Count;
		int stageIndex = loopNum % StageSets.Count;
		Debug.Log (loopNum + ":" + stageIndex);
		StageSets [stageIndex].gameObject.SetActive (true);
		if (loopIndex % 2 == 1) {
			StageSets [stageIndex].transform.localScale = new Vector3 (-1, 1, 1);
		} else {
			StageSets [stageIndex].transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	// Update is called once per frame
	void Update () {
		if (GameController.CheckPause()) {
			pauseButton.isEnabled = false;
		} else {
			pauseButton.isEnabled = true;
		}
		if (player != null) {
			x = player.transform.position.x;
			if (x > -80 && stageFlag [0] == 0) {
			}
			if (x > -50 && stageFlag [1] == 0) {
			}
		}
	}

	public void resetStage() {
		stageFlag = new int[4];
		SwitchStage ();
	}

	public static void gradationWall(GameObject wall){
	}
}
