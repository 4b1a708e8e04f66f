/*
 * Shared popup spawner. Each public method plays the popup sound and instantiates one prefab at
 * this object's position. ScaleChange grows that prefab from 0.001 to 0.4 over 0.7 s, shrinks it
 * toward 0.008 from 0.9 s on, and destroys it at 1.2 s.
 */
using UnityEngine;
using System.Collections;

public class PopUp : Singleton<PopUp>
{
		public GameObject SpeedUpObj;
		public GameObject TutorialObj;
		public GameObject StartObj;
		public GameObject HardModeObj;
		public GameObject LevelUpObj;

		public GameObject MessageBasePrefab;

		public Color[] MessageColors;

		float MaxSize = 0.4f;
		float speed = 0.7f;

		void Start ()
		{
		}

		void ScaleChange (GameObject obj)
		{
				obj.transform.localScale = new Vector3 (0.001f, 0.001f, 1);		
				iTween.ScaleTo (obj, iTween.Hash ("x", MaxSize, "y", MaxSize, "time", speed));
				// The delay starts the shrink 0.2 s after the growth ends; both tweens are set up
				// in this one call.
				iTween.ScaleTo (obj, iTween.Hash ("x", 0.008f, "y", 0.008f, "time", speed / 2, "delay", speed + 0.2f));		
				Destroy (obj, 1.2f);
		}

		//tutorial
		public void TutorialPop ()
		{
				GameOverSEController.popUp ();
				ScaleChange (Instantiate (TutorialObj, transform.position, Quaternion.identity) as GameObject);
		}

		//level up
		public void ShowPopUp (int LevelIndex)
		{
				LevelUpPop ();
		}

	
		//start
		public void StartPop ()
		{
				GameOverSEController.popUp ();
				// The start popup appears 0.1 s after its sound, while the other popups appear at
				// once.
				StartCoroutine ("Wait");
		}
		IEnumerator Wait ()
		{
				yield return new WaitForSeconds (0.1f);

				ScaleChange (Instantiate (StartObj, transform.position, Quaternion.identity) as GameObject);		
		}


		//HardMode
		public void HardModePop ()
		{
				GameOverSEController.popUp ();
				ScaleChange (Instantiate (HardModeObj, transform.position, Quaternion.identity) as GameObject);		
		}

		//Level up
		public void LevelUpPop ()
		{
				GameOverSEController.popUp ();
				ScaleChange (Instantiate (LevelUpObj, transform.position, Quaternion.identity) as GameObject);		
		}

		void Update ()
		{	
		}
}
