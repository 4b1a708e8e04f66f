/*
 * Fades the start color of this object's particle system from nearly opaque to transparent, one
 * step per frame over 29 frames, then destroys the object 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class GetCrystal : MonoBehaviour
{

		ParticleSystem partcile;
		// Use this for initialization
		void Start ()
		{
				partcile = this.gameObject.GetComponent<ParticleSystem> ();
				StartCoroutine ("Wait");
		}

		// Update is called once per frame
		void Update ()
		{

		}

		IEnumerator Wait ()
		{
				float size = 30;
				for (int i=1; i<size; i++) {
						this.particleSystem.startColor = new Color (1, 1, 1, 1 - (float)i / size);
						yield return null;
				}
				partcile.startColor = new Color (1, 1, 1, 0);
				Destroy (this.gameObject, 0.7f);
		}
	
}
