/*
 * Title screen. OnStart resets count so that the next FixedUpdate starts the intro once. In the
 * intro, Blue and Red follow fixed 12-point paths while the Left and Right pieces slide outward.
 * Wait3 at 3 s collapses the center piece; Wait and Wait2 at 4 s fade in the logo and fade out,
 * enlarge and destroy Blue and Red. The extra-mode button variant follows IsNormalClear. OnNormal
 * and OnExtra write Stage and load the Play scene. OnLock opens the lock panel and onLockBack
 * closes it.
 */
using UnityEngine;

public class Title : MonoBehaviour {
	public GameObject Blue;
	public GameObject Red;
	public GameObject Logo;
	public GameObject[] Left;
	public GameObject[] Right;
	public GameObject Center;
	public GameObject Lock;
	public GameObject LockFade;
	public GameObject[] ButtonExtra;

	private Renderer spriteCenter;
	private Renderer spritePlate;
	private UISprite spriteLogo;
	private UISprite spriteBlue;
	private UISprite spriteRed;
	/// <summary>
	/// Length in seconds of the intro paths, and the delay for Wait and Wait2; Wait3 uses time - 1,
	/// so 3 s.
	/// </summary>
	private float time = 4;
	/// <summary>
	/// Gates FixedUpdate: 0 means the intro tweens are still to start.
	/// </summary>
	private int count = 1;
	
	// The intro plays as soon as the title opens; OnStart2 skips it.
	void Start() {
		OnStart ();
	}
	// Normal mode begins with the tutorial (stage 0) until it is cleared; the play state stores IsNormalClear
	// on the first play, which is the tutorial's how-to.
	void OnNormal() {
		// HasKey is true for any stored IsNormalClear, even 0, so once the key exists normal mode
		// skips the tutorial.
		bool tutorialDone = PlayerPrefs.GetInt ("isTutorialClear") == 1 || PlayerPrefs.HasKey ("IsNormalClear");
		PlayerPrefs.SetInt ("Stage", tutorialDone ? 1 : 0);
		Application.LoadLevel ("Play");
	}
	void OnExtra() {
		PlayerPrefs.SetInt ("Stage", 2);
		Application.LoadLevel ("Play");
	}
	public void OnLock() {
		Lock.SetActive (true);
		LockFade.SetActive (true);
		// The lock panel grows from 0.001 to full size over 0.5 s.
		LockFade.transform.localScale = new Vector3 (0.001f, 0.001f, 1f);
		iTween.ScaleTo (LockFade,iTween.Hash ("x",1f,"y",1f,"time",0.5f));
	}
	/// <summary>
	/// Skips the intro: stops its timers, removes the intro objects and shows the logo at once. The null
	/// checks cover objects already destroyed by the intro's own timers.
	/// </summary>
	public void OnStart2() {
		// This cancels every pending Invoke on this component, including Wait, Wait2 and Wait3, so
		// the intro callbacks never run.
		CancelInvoke ();
		Lock.SetActive (false);
		LockFade.SetActive (false);
		// The logo is made visible directly, because Wait will not run.
		spriteLogo.alpha = 1;
		if(Blue!=null)	Destroy(Blue);
		if(Red!=null)	Destroy(Red);
		if(Center!=null)	Destroy(Center);
		if(Right[0]!=null)	Destroy(Right[0]);
		if(Right[1]!=null)	Destroy(Right[1]);
		if(Left[0]!=null)	Destroy(Left[0]);
		if(Left[1]!=null)	Destroy(Left[1]);
		if (PlayerPrefs.GetInt ("IsNormalClear") == 1) {
			ButtonExtra [0].SetActive (false);
			ButtonExtra [1].SetActive (true);
		} else {
			ButtonExtra [0].SetActive (true);
			ButtonExtra [1].SetActive (false);
		}
	}
	public void OnStart() {
		Lock.SetActive (false);
		LockFade.SetActive (false);
		// A zero here starts the intro tweens on the next FixedUpdate.
		count = 0;
		//スプライトレンダラーを取得
		spriteCenter = Center.GetComponent<UnityEngine.Renderer> ();
		spriteLogo = Logo.GetComponent<UISprite> ();
		// The logo stays hidden until Wait runs at 4 s.
		spriteLogo.alpha = 0;
		// ButtonExtra[1] shows only when IsNormalClear is 1; otherwise ButtonExtra[0] shows.
		if (PlayerPrefs.GetInt ("IsNormalClear") == 1) {
			ButtonExtra [0].SetActive (false);
			ButtonExtra [1].SetActive (true);
		} else {
			ButtonExtra [0].SetActive (true);
			ButtonExtra [1].SetActive (false);
		}
		// Wait3 runs one second before Wait and Wait2, so the center piece starts collapsing while
		// Blue and Red are still moving.
		Invoke("Wait",time);
		Invoke("Wait2",time);
		Invoke("Wait3",time -1);
	}
	void FixedUpdate() {
		if(count == 0)
		{
			// Setting count to 1 at once limits the tweens to one start per OnStart.
			count = 1;
			// Each point keeps the object's own z. The linear path takes time (4 s) and ends at
			// (-0.616, 7.03) for Blue and (0.055, 7.03) for Red.
			Vector3[] path = new Vector3[12];
			path[0].Set(-1.3f, 7.3f, Blue.transform.position.z);
			path[1].Set(-1.3f, 7.1f, Blue.transform.position.z);
			path[2].Set(-1.3f, 7.0f, Blue.transform.position.z);
			path[3].Set(-1.3f, 7.1f, Blue.transform.position.z);
			path[4].Set(-1.3f, 7.0f, Blue.transform.position.z);
			path[5].Set(-1.3f, 7.0f, Blue.transform.position.z);
			path[6].Set(-1.3f, 7.3f, Blue.transform.position.z);
			path[7].Set(-1.3f, 7.4f, Blue.transform.position.z);
			path[8].Set(-1.2f, 7.3f, Blue.transform.position.z);
			path[9].Set(-1.0f, 7.1f, Blue.transform.position.z);
			path[10].Set(-0.8f, 7.3f, Blue.transform.position.z);
			path[11].Set( -0.616f	, 7.03f	, Blue.transform.position.z);
			iTween.MoveTo(Blue,iTween.Hash("time",time,"path", path,"easetype",iTween.EaseType.linear));
			Vector3[] path2 = new Vector3[12];
			path2[0].Set(0.7f, 7.2f, Red.transform.position.z);
			path2[1].Set(0.7f, 7.1f, Red.transform.position.z);
			path2[2].Set(0.7f, 7.3f, Red.transform.position.z);
			path2[3].Set(0.7f, 7.4f, Red.transform.position.z);
			path2[4].Set(0.7f, 7.4f, Red.transform.position.z);
			path2[5].Set(0.7f, 7.4f, Red.transform.position.z);
			path2[6].Set(0.7f, 7.1f, Red.transform.position.z);
			path2[7].Set(0.7f, 7.1f, Red.transform.position.z);
			path2[8].Set(0.6f, 7.28f, Red.transform.position.z);
			path2[9].Set(0.4f, 7.24f, Red.transform.position.z);
			path2[10].Set(0.2f, 6.90f, Red.transform.position.z);
			path2[11].Set( 0.055f, 7.03f, Red.transform.position.z);
			iTween.MoveTo(Red,iTween.Hash("time",time,"path", path2,"easetype",iTween.EaseType.linear));
			
			// Left[0] and Right[0] start at once; Left[1] and Right[1] start after 1 s. Each piece
			// scales in x and is nudged 0.1 outward, then slides 2 units outward over 3.5 s:
			// negative x on the left, positive on the right.
			iTween.ScaleTo(Left[0],iTween.Hash("x",1f,"time",0.20f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Left[0],iTween.Hash("x",-0.1f,"time",0.20f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Left[0],iTween.Hash("x",-2f,"time",3.5f,"easetype",iTween.EaseType.linear));
			iTween.ScaleTo(Left[1],iTween.Hash("x",90f,"time",0.20f,"delay",1f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Left[1],iTween.Hash("x",-0.1f,"time",0.10f,"delay",1f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Left[1],iTween.Hash("x",-2f,"time",3.5f,"easetype",iTween.EaseType.linear,"delay",1f));
			
			iTween.ScaleTo(Right[0],iTween.Hash("x",90f,"time",0.20f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Right[0],iTween.Hash("x",0.1f,"time",0.20f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Right[0],iTween.Hash("x",2f,"time",3.5f,"easetype",iTween.EaseType.linear));
			iTween.ScaleTo(Right[1],iTween.Hash("x",1f,"time",0.20f,"delay",1f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Right[1],iTween.Hash("x",0.1f,"time",0.10f,"delay",1f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(Right[1],iTween.Hash("x",2f,"time",3.5f,"easetype",iTween.EaseType.linear,"delay",1f));
			
		}
	}
	void LeftControll(){
		
	}
	void RightControll(){
		
	}
	void Wait(){
		// The logo tweens to opaque white over 2 s, and its alpha is also set to 1 at once.
		Color c = new Color (1,1,1,1);
		TweenColor.Begin (Logo, 2, c);
		spriteLogo.alpha = 1;
	}
	
	void Wait2(){
		// Both colors have alpha 0, so Blue and Red fade out while growing to 120 over 2 s. They
		// are destroyed at 2 s, when both tweens end.
		Color c = new Color (0.05882353f, 0.59607846f, 0.827451f, 0f);
		Color d = new Color (0.91764706f, 0.03137255f, 0.043137256f, 0);
		TweenColor.Begin (Blue, 2, c);
		TweenColor.Begin (Red, 2, d);
		iTween.ScaleTo(Blue,iTween.Hash("y",120f,"x",120f,"time",2f));
		iTween.ScaleTo(Red,iTween.Hash("y",120f,"x",120f,"time",2f));
		Destroy(Blue,2);
		Destroy(Red, 2);
	}
	
	void Wait3(){
		iTween.ScaleTo(Center,iTween.Hash("y",0f,"time",2f));
		iTween.MoveBy(Center,iTween.Hash("y",-0.25f,"time",2f));
		// Only alpha changes: the center keeps its material's RGB and fades over 1.5 s, while it
		// flattens to zero height and drops 0.25 over 2 s before being destroyed.
		Color c = new Color (spriteCenter.material.color.r, spriteCenter.material.color.g, spriteCenter.material.color.b, 0);
		TweenColor.Begin (Center, 1.5f, c);
		Destroy(Center,2);
	}
	void Update()
	{
		
	}
	void onLockBack(){
		// The lock panel shrinks over 0.2 s, and LockFalse hides it when the shrink ends.
		iTween.ScaleTo (LockFade, iTween.Hash ("x",0.001f,"y",0.001f,"time",0.2f));
		Invoke ("LockFalse", 0.2f);
	}
	
	void LockFalse(){
		Lock.SetActive (false);
		LockFade.SetActive (false);
	}
	void OnNormalLock(){
		// The LockNormal scene loads additively, so the title stays loaded beneath it.
		Application.LoadLevelAdditiveAsync ("LockNormal");
	}
}
