/*
 * On the first instance's Awake, loads each listed scene additively except the current one; a
 * static flag destroys any later instances, so this happens once per process.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : Singleton<SceneManager> {

	[SerializeField]
	private List<string> m_MergeScene = new List<string>();

	private static bool m_Semaphore = false;
	void Awake(){
		if( m_Semaphore )
		{
			Destroy( this.gameObject );
			return;
		}
		m_Semaphore = true;
		string currentSceneName = Application.loadedLevelName;
		foreach( var scenename in m_MergeScene )
		{	
			if( scenename == currentSceneName )
				continue;
			Application.LoadLevelAdditive( scenename );
		}
	}

}
