/*
 * Wraps one instantiated audio object and runs it as a small state machine driven by Update. Init
 * clones a prefab and takes its AudioSource. Play sets the clip and volume and starts either a
 * fade-in or plain play, while Stop or Fade2BGM start a fade-out, and Update steps the current
 * state each frame. A finished non-looping sound, an ended manual one-shot or a completed fade-out
 * calls Release, which destroys the clone and returns every field to READY through Clear, so the
 * object can be initialized again.
 */
using UnityEngine;

// サウンド再生するクラス
public class SoundObject{
	// 状態
	public enum STATE {
		READY = 0,		// 待機
		FADE_IN,		// フェードイン（最初）
		PLAY,			// 再生中
		FADE_OUT,		// フェードアウト（終わり）
		PAUSE,			// 一時停止
		FADE2_OUT,      // 切り替えフェードアウト

		NUM,
	}
	
	/// <summary>
	/// NUM after Clear, so it matches no real kind passed to Stop or Fade2BGM.
	/// </summary>
	private SoundManager.SOUND_KIND	m_SoundKind;
	private GameObject	m_Object;				// 実体化されたオブジェクト
	private AudioSource	m_AudioSource;			// 再生
	private STATE	m_State;					// 現在の状態
	/// <summary>
	/// Captured when a playing source is paused; resuming restores it.
	/// </summary>
	private STATE	m_PrevState;				// ポーズ前の状態
	private float	m_Volume;					// 再生時のボリューム
	private float	m_VolumeMax;				// フェードする時のボリューム
	private float	m_Pitch;					// 音程
	private float	m_FadeTimeMax;				// フェードタイム最大値
	private float	m_FadeTime;					// フェードはのこりタイム
	private bool	m_OneShotFlag;				// OneShot再生フラグ
	private float	m_PlayTime;					// 再生時間
	private float	m_TimeLength;				// 全体の再生時間
	private AudioClip	m_Fade2Clip;			// 切り替え後再生予定のクリップ
	private float	m_Fade2Volume;				// volume of the clip after the switch
	
	private string m_Key;						// サウンドを再生する際の名前


	public SoundObject(){
		Clear();
	}

	public void Clear(){
		m_SoundKind = SoundManager.SOUND_KIND.NUM;
		m_Object	= null;
		m_AudioSource = null;
		m_State			= STATE.READY;
		m_PrevState		= STATE.READY;
		m_Volume		= 0.0f;
		m_VolumeMax		= 0.0f;
		m_Pitch			= 1.0f;
		m_FadeTime		= 0.0f;
		m_FadeTimeMax	= 0.0f;
		m_OneShotFlag   = false;
	    m_PlayTime 		= 0.0f;
		m_TimeLength 	= 0.0f;
		m_Fade2Clip		= null;
	
		m_Key = string.Empty;
	}

	// オブジェクトを実体化して、準備させる
	public bool Init(GameObject obj){
		// Init only works on a cleared object; call Release first to reuse one that is playing.
		if( m_State != STATE.READY ) {
			return false;
		}
		if( obj == null ) {
			return false;
		}
		
		// リソースを実体化
		m_Object = (GameObject)GameObject.Instantiate(obj);
		if( m_Object == null ) {
			return false;
		}		
		
		// AudioSourceを取得
		m_AudioSource = m_Object.GetComponent<AudioSource>();
		if( m_AudioSource == null ) {
			return false;
		}

		return true;
	}
	
	// オブジェクトを開放
	public void Release(){
		if( m_AudioSource != null ) {
			m_AudioSource.Stop();
			m_AudioSource = null;
		}
		
		if( m_Object != null ) {
			GameObject.Destroy(m_Object);
			m_Object = null;
		}

		// クリア
		Clear();
	}

	// ハンドルを返す
	public int GetHandle(){
		// 0 means there is no object; otherwise the clone's Unity instance ID serves as the
		// handle.
		if( m_Object == null ) {
			return 0;
		}
		return m_Object.GetInstanceID();
	}
	
	// ポーズフラグ
	public void Pause(bool flg){
		// Only a playing source moves to PAUSE; a sound that is not playing keeps its state, so it
		// is neither restarted nor left unmanaged on resume.
		if( flg ) {
			// A READY object may have no AudioSource yet, so this returns before touching it.
			if( IsReady() ) {
				return;
			}
			if( m_AudioSource.isPlaying ) {
				m_PrevState = m_State;
				m_AudioSource.Pause();
				SetState(STATE.PAUSE);
			}
		} else {
			if( m_State != STATE.PAUSE ) {
				return;
			}
			// Resuming restores the state saved at pause, so a sound paused during a fade
			// continues that fade.
			if( !m_AudioSource.isPlaying ) {
				m_AudioSource.Play();
				SetState(m_PrevState);
				m_PrevState = STATE.READY;
			}
		}
	}
	
	// 待機中かチェック
	public bool IsReady(){
		if( m_State == STATE.READY ) {
			return true;
		}
		return false;
	}
	
	// サウンド種別がしていされているかチェック
	public bool IsSounKind(SoundManager.SOUND_KIND kind) {
		if( m_SoundKind == kind ) {
			return true;
		}
		return false;
	}
	
	// 再生している名前をチェックする
	public bool IsSoundName(string str) {
		if( IsReady() ) {
			return false;
		}
		
		if( m_Key != str) {
			return false;
		}
		
		return true;
	}


	// 再生している名前をチェックする
	public bool IsPlayCheck(string str, ref float time)
	{
		if (IsReady())
		{
			return false;
		}

		if(m_Key == str)
		{
			time = GetPlayTime();
			return true;
		}

		if(m_Fade2Clip != null && m_Key == str)
		{
			time = GetPlayTime();
			return true;
		}


		return false;
	}
	
	// 表示時間を取り出す
	public float GetPlayTime(){
		return m_PlayTime;
	}

	// 再生する
	public bool Play(SoundManager.SOUND_KIND kind, string key, AudioClip clip, float fadeTime, float volume, bool loop){
		// 再生情報を格納
		m_SoundKind = kind;
		// Fade time and volume are stored twice: the Max values are the fade's endpoints and the
		// others its running values.
		m_FadeTime = fadeTime;
		m_FadeTimeMax = m_FadeTime;
		m_VolumeMax = volume;
		m_Volume = m_VolumeMax;
		m_Key = key;

		// AudioSource側にも情報を渡す
		m_AudioSource.clip = clip;
		m_AudioSource.volume = m_Volume;
		m_AudioSource.pitch = m_Pitch;
		m_AudioSource.loop = loop;
		SetState( STATE.PLAY );

		// フェードする場合はフェードを入れる
		if(m_FadeTime > 0.0f){
			// With a fade, the source starts silent and ExecFadeIn raises it; without one, it
			// starts at full volume in PLAY.
			m_AudioSource.volume = 0.0f;
			SetState( STATE.FADE_IN );
		}

		// 手動でOneShot再生をするらしい
		bool oneShot = false;
		// Manual one-shot applies only to a non-looping SE sound. Its end is detected
		// when m_PlayTime reaches clip.length.
		if(kind == SoundManager.SOUND_KIND.SE && loop == false) {
			oneShot = true;
		}

		if(oneShot) {
			m_OneShotFlag = true;
			m_PlayTime = 0.0f;
			m_TimeLength = clip.length;
			m_AudioSource.PlayOneShot(clip, m_Volume);		
		} else {
			m_OneShotFlag = false;
			// 再生
			m_AudioSource.Play();
		}
		
		return true;
	}
	
	// 停止する
	public bool Stop(SoundManager.SOUND_KIND kind, float fadeTime) {
		if( IsReady() ) {
			return false;
		}
		if( !IsSounKind(kind) ) {
			return false;
		}
		// フェードタイムが０e以下ならすぐに削除する
		if( fadeTime <= 0.0f ) {
			Release();	
		} else {
			// フェードアウトが設定されていたら止める
			m_FadeTime = fadeTime;
			m_FadeTimeMax = m_FadeTime;
			m_VolumeMax = m_Volume;
			SetState(STATE.FADE_OUT);	// 止める
		}
		
		return true;;
	}
	
	// ボリュームを取得する
	public float GetVolume() {
		return  m_AudioSource.volume;
	}

	// ボリュームを設定する
	public bool SetVolume(float volume) {
		if( IsReady() ) {
			return false;
		}
		m_VolumeMax = volume;
		m_Volume = volume;
		m_AudioSource.volume = m_Volume;
		return true;
	}
	// pitchを設定する
	public bool SetPitch(float pitch) {
		if( IsReady() ) {
			return false;
		}
		// Pitch is clamped to the range -3 to 3; for example, 4.5 becomes 3, with a warning when
		// debug logging is on.
		if(pitch > 3.0f){
			pitch = 3.0f;
			if(Property.debugLog)UnityEngine.Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
		}
		
		if(pitch < -3.0f){
			pitch = -3.0f;
			if(Property.debugLog)UnityEngine.Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
		}
		m_Pitch = pitch;
		m_AudioSource.pitch = m_Pitch;
		return true;
	}
	
	// フェード後切り替えする
	public bool Fade2BGM(string str, 
						 AudioClip clip, 
						 float fadeTime, 
						 float volume, 
						 SoundManager.SOUND_KIND kind) {        
		// どうにかして再生中のマネージャを取得する
		SoundManager p_manag = App.Sound;

		// フェードタイムが０e以下ならすぐに削除する
		if( fadeTime <= 0.0f ) {
			// Release comes first because Init refuses anything but READY; the new clip then
			// starts looping at full volume with no fade.
			Release();
			Init(p_manag.GetAudioSource(kind));
			Play(kind, str, clip, fadeTime, volume, true);
			return true;
		}

		// 再生中で種別が違う場合は作り直す
		if( (!IsReady()) && (IsSounKind(kind) == false)) {
			Release();
			Init(p_manag.GetAudioSource(kind));
			Play(kind, str, clip, fadeTime, volume, true);
			return true;
		}

		// Otherwise the current clip fades out from its current volume over fadeTime. Then
		// m_Fade2Clip plays, fading in to volume over the same time.
		m_FadeTime = fadeTime;
		m_FadeTimeMax = m_FadeTime;
		m_VolumeMax = m_Volume;
		m_Fade2Volume = volume;
		m_Fade2Clip = clip;
		m_Key = str;
		
		 SetState(STATE.FADE2_OUT);	// 止める
	
		return true;
	}
	
	// 更新（ここで再生する]
	public void Update(){
		// READY and PAUSE have no case, so nothing advances while the object is waiting or paused.
		switch( m_State ) {
		case STATE.FADE_IN:
			ExecFadeIn();
			break;
		case STATE.PLAY:
			ExecPlay();
			break;
		case STATE.FADE_OUT:
			ExecFadeOut();
			break;
		
		case STATE.FADE2_OUT:
			ExecFade2Out();
			break;
		}
	}

	/// <summary>
	/// Returns true after releasing the object; callers must stop at once because the AudioSource
	/// is gone.
	/// </summary>
	private bool CheckSound()
	{
		// マニュアルＯｎｅし再生するとき
		if (m_OneShotFlag == true)
		{
			// 再生時間が終わっていたら削除
			if (m_PlayTime >= m_TimeLength)
			{
				Release();
				return true;
			}
		}
		else if(m_AudioSource.loop == false && m_AudioSource.isPlaying == false)
		{
			Release();
			return true;
		}

		return false;
	}
	

	private void ExecFadeIn(){
		if (CheckSound())
		{
			return;
		}

		// フェードタイムを減らす
		m_FadeTime -= Time.deltaTime;
		if( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}
		
		// Volume ramps linearly. With a 2 s fade to 0.8, after 0.5 s the ratio is (2 - 1.5) / 2 =
		// 0.25 and the volume 0.2; FADE_IN is entered only with a positive fade time, so the
		// divisor is never 0.
		float ratio	 = ((m_FadeTimeMax - m_FadeTime) / m_FadeTimeMax);
		m_Volume = m_VolumeMax * ratio;
		m_AudioSource.volume = m_Volume;
		
		// タイムが０になってたら再生
		if( m_FadeTime <= 0.0f ) {
			SetState( STATE.PLAY );
		}
	}
	
	private void ExecPlay(){

		// マニュアルＯＮＥＳＨＯＴのとき
		if( m_OneShotFlag ) {
			// m_PlayTime advances only in PLAY, so time spent fading in or paused does not count
			// toward a one-shot's length.
			m_PlayTime += Time.deltaTime;
			if( m_PlayTime >= m_TimeLength ) {
				m_PlayTime = m_TimeLength;
			}
		}

		if (CheckSound())
		{
			return;
		}
	}
	
	private void ExecFadeOut(){
		if (CheckSound())
		{
			return;
		}

		// フェードタイムを減らす
		m_FadeTime -= Time.deltaTime;
		if( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}
		
		// The ratio falls from 1 to 0, taking the volume from the level captured in Stop down to
		// silence before the object is released; Stop enters this state only with a positive fade
		// time.
		float ratio	 = ((m_FadeTime) / m_FadeTimeMax);
		m_Volume = m_VolumeMax * ratio;
		m_AudioSource.volume = m_Volume;

		if( m_FadeTime <= 0.0f ) {
			Release();
		}

	}


	private void ExecFade2Out(){
		if(CheckSound()) {
			return;
		}

		// フェードタイムを減らす
		m_FadeTime -= Time.deltaTime;
		if( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}
		
		float ratio	 = ((m_FadeTime) / m_FadeTimeMax);
		m_Volume = m_VolumeMax * ratio;
		m_AudioSource.volume = m_Volume;
		// タイムが０になってたら再生
		if( m_FadeTime <= 0.0f ) {
			// The new clip reuses the same fade length for its fade-in and always loops; Play
			// leaves m_Pitch as it is, so any pitch already set carries over.
			if(Play(m_SoundKind, m_Key, m_Fade2Clip, m_FadeTimeMax, m_Fade2Volume, true) == false) {
				Release();			
			}
		}
	}



	// 状態を変更する
	private void SetState(STATE state){
		m_State = state;
	}

	public void SetKind()
	{
	}
}
