/*
 * Handles pause-menu buttons: retry and title restore normal time scale and load their scene after
 * 0.15 seconds, back unpauses through GameState_Play and removes the menu, and help loads the help
 * scene additively.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	public GameObject[] target;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnRetry()
	{
		// Time scale is restored before Invoke, whose delay runs on scaled time.
		Time.timeScale = 1.0f;
		Invoke( "toPlay", 0.15f );
	}
	
	void toPlay()
	{
		Application.LoadLevel( "Play" );
	}
	
	void OnTitle()
	{
		Time.timeScale = 1.0f;
		Invoke( "toTitle", 0.15f );
	}
	void toTitle()
	{
		Application.LoadLevel( "Title" );
	}
	
	void OnBack()
	{
        GameObject[] players;
        players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < 1; i++)
        {
            GameObject p = players[i];
            p.GetComponent<GameState_Play>().SetIsPause(false); //ポーズ前のステータスに戻す
        }

		for(int i = 0; i < target.Length; i++) {
			Destroy(target [i]);
		}
		Time.timeScale = 1.0f;
		Destroy (gameObject,0.1f);
	}
	
	void OnHelp()
	{
		Application.LoadLevelAdditiveAsync( "Help" );
	}
}
