/*
 * Animates seven letter objects rising past this object in a staggered wave. SpeedUpStart spawns
 * each letter as a child 3 units below, at its own x offset, and gives it two upward moves of 3.4
 * units, so it rises, pauses briefly, then rises again.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{

		public GameObject font1;
		public GameObject font2;
		public GameObject font3;
		public GameObject font4;
		public GameObject font5;
		public GameObject font6;
		public GameObject font7;
		/// <summary>
		/// Duration in seconds of each upward move.
		/// </summary>
		float time = 1f;
		float y_offset = -3;
		float y_up = 3.4f;

		float delay = 0.1f;
		/// <summary>
		/// Multiplier on delay that sets when the second moves begin: 0.1 * 11 = 1.1 s, plus each
		/// letter's own stagger.
		/// </summary>
		float delay_offset = 11;
		
	
		
		void Start ()
		{

		}

		void Update ()
		{
		}

		void SpeedUpStart ()
		{
		
				GameObject effect;
				Vector3 vec3;
				vec3 = transform.position;
				// Letter k (1 to 7) starts its first move at 0.1 * k s and ends it at 0.1 * k + 1
				// s, 0.4 units above this object. Its second move starts at 1.1 + 0.1 * k s, 0.1 s
				// later, and ends 3.8 units above. For font1 that is 0.1 to 1.1 s, then 1.2 to 2.2
				// s.
				effect = Instantiate (font1, new Vector3 (vec3.x - 0.8f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 1));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay));

				effect = Instantiate (font2, new Vector3 (vec3.x - 0.6f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 2));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 2));
		
				effect = Instantiate (font3, new Vector3 (vec3.x - 0.4f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 3));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 3));		

				effect = Instantiate (font4, new Vector3 (vec3.x - 0.2f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 4));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 4));		

				effect = Instantiate (font5, new Vector3 (vec3.x - 0.0f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 5));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 5));		
		
				// Letters sit 0.2 apart from -0.8 to 0.0. The step widens to 0.4 before font6 and
				// returns to 0.2 before font7.
				effect = Instantiate (font6, new Vector3 (vec3.x + 0.4f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 6));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 6));		
			
				effect = Instantiate (font7, new Vector3 (vec3.x + 0.6f, vec3.y + y_offset, vec3.z), Quaternion.identity) as GameObject;
				effect.transform.parent = this.transform;
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * 7));
				iTween.MoveBy (effect, iTween.Hash ("y", y_up, "time", time, "delay", delay * delay_offset + delay * 7));		
				
		}

	

}
