/*
 * Loads BGM and SE clips from Resources into two key-indexed tables and plays them through a fixed
 * pool of 64 SoundObject slots. A play call checks that the key is not already playing, takes a
 * free slot, looks up the clip and volume, binds the slot to the source object for the channel and
 * returns the slot's handle. Later calls find a slot by handle or by key name, and m_LastBGMName
 * keeps the last key asked for on each of the four BGM channels so StopBGM and PauseAll can act
 * without a key. Update mutes all audio while the native layer reports a nonzero state and ticks
 * every slot each frame.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SoundSetting
{
	public AudioClip	Clip = null;
	public float		Volume = 1.0f;
	/// <summary>
	/// Load sets this to the key's hash; FadeBGM(int) finds a BGM key by it.
	/// </summary>
	public int			UniqueNumber = -1;
}

public class SoundManager : MonoBehaviour {

	public enum SOUND_KIND {
		BGM_00,		//!<BGM00
		BGM_01,		//!<BGM01
		BGM_02,		//!<BGM02
		BGM_03,		//!<BGM03
		MAX_BGM_NUM,//!<BGM MAXNUM
		/// <summary>
		/// SE shares value 4 with MAX_BGM_NUM, so it selects the fifth source in GetAudioSource,
		/// and NUM is 5.
		/// </summary>
		SE = MAX_BGM_NUM,
		NUM,
	}

	/// <summary>
	/// Returned by PlaySound and PlayBGM on failure; PlaySE returns 0 instead.
	/// </summary>
	public const int ERROR_HANDLE = -1;

	private const int BufferSize = 64;

	private Dictionary<string ,SoundSetting>	m_SEs = new Dictionary<string ,SoundSetting>();

	private Dictionary<string ,SoundSetting>	m_BGMs = new Dictionary<string ,SoundSetting>();

	public SoundObject[]	m_Object = new SoundObject[BufferSize];

	[SerializeField]
	private GameObject	m_BGM00Source = null;

	[SerializeField]
	private GameObject	m_BGM01Source = null;

	[SerializeField]
	private GameObject	m_BGM02Source = null;

	[SerializeField]
	private GameObject	m_BGM03Source = null;

	[SerializeField]
	private GameObject	m_SESource = null;

	/// <summary>
	/// One entry per BGM channel, indexed by (int)kind; an empty string means no name is recorded.
	/// </summary>
	private string[] m_LastBGMName = Enumerable.Repeat(string.Empty, (int)SOUND_KIND.MAX_BGM_NUM).ToArray();

	public GameObject GetAudioSource( SOUND_KIND kind )
	{
		GameObject[] source =  new GameObject[]{
			m_BGM00Source,
			m_BGM01Source,
			m_BGM02Source,
			m_BGM03Source,
			m_SESource
		};
		// The array order matches enum values 0–4; NUM or any larger value is out of range and
		// throws.
		return source[(int)kind];

	}

	public GameObject GetSESource()
	{
		return m_SESource;
	}


	/** 待ち受け関数 **/

	/*! @brief      Awake関数
	 * 
	 *  @param	void
	 * 
	 *  @return     void
	 * 
	 */
	private void Awake()
	{
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			// Every slot is filled before Start runs, so loops such as GetWork and Update call
			// slots without null checks.
			m_Object[i] = new SoundObject();
		}
	}

	/*! @brief      Start関数
	 * 
	 *  @param	void
	 * 
	 *  @return     void
	 * 
	 */
	private void Start()
	{
		SoundList list = App.GameControl.SoundList;
		
		if(list == null) {
			return;
		}
		
		foreach (SoundList.InnerClass _class in list.Param)
		{
			if (_class.SoundType == SoundList.SOUND_TYPE.BGM)
			{
				LoadBGM(_class.SoundKey,_class.AssetPath, _class.Volume);
			}
			else
			{
				LoadSE(_class.SoundKey,_class.AssetPath, _class.Volume);
			}
		}
	}

	/*! @brief	Update関数
	 * 
	 *  @param [in]	void
	 * 
	 *  @return     void
	 * 
	 */
	private void Update()
	{
		// A nonzero value from the native layer pauses and mutes the global listener; zero
		// restores both.
		if (Native.getSoundResume() == 0)
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.pause = true;
			AudioListener.volume = 0;
		}

		for(var i = 0; i < m_Object.Length ; i ++ )
		{
			m_Object[i].Update();
		}
	}

	private SoundObject GetWork()
	{
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			// The first ready slot wins; null means all 64 are busy, and callers then give up.
			if( m_Object[i].IsReady() == true )
			{
				return m_Object[i];
			}
		}

		return null;
	}

	private string GetBGMKey(int handle)
	{
		// FirstOrDefault yields null when no BGM has this hash; if two keys share a hash, the one
		// the dictionary enumerates first is returned.
		var key = (from entry in m_BGMs
		           where entry.Value.UniqueNumber == handle
		           select entry.Key).FirstOrDefault();
		
		return key;
	}

	private SoundSetting GetSoundSetting(string key, SOUND_KIND kind)
	{
		// SE reads the SE table and every other kind reads the BGM table.
		if(kind == SOUND_KIND.SE){
			if(!m_SEs.ContainsKey(key)) return null;
			return m_SEs[key];
		}else{
			if(!m_BGMs.ContainsKey(key)) return null;
			return m_BGMs[key];
		}
	}

	/// <summary>
	/// Each check fails with ERROR_HANDLE: the key already playing in any slot, no free slot, no
	/// loaded entry or clip, no source object for the kind, or a failed Init or Play. True is
	/// passed where PlaySE passes its loop flag.
	/// </summary>
	private int PlaySound( string key , SOUND_KIND kind, float fadeTime = 1.0f)
	{
		// サウンドが再生されてないかチェック
		if( CheckPlay( key ) == true ) return ERROR_HANDLE;

		SoundObject	workObject = GetWork();
		if( workObject == null ) return ERROR_HANDLE;
		
		SoundSetting setting = GetSoundSetting(key, kind);
		if( setting == null ) return ERROR_HANDLE;
		
		if( setting.Clip == null ) return ERROR_HANDLE;
		
		var source = GetAudioSource( kind );
		if( source == null ) return ERROR_HANDLE;
		
		if( workObject.Init( source ) == false ) return ERROR_HANDLE;
		if( workObject.Play( kind, key, setting.Clip, fadeTime, setting.Volume, true ) == false ) return ERROR_HANDLE;

		return workObject.GetHandle();
	}


	public int PlayBGM( string str ,float fadeTime= 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00 )
	{
		if(!SaveData.SystemSaveData.BGEnabled) return ERROR_HANDLE;

		// The name is recorded before playing, so StopBGM with no key can still target it even
		// when this play fails because the key is already playing.
		m_LastBGMName[(int)kind] = str;
		return PlaySound(str, kind, fadeTime);
	}

	public void RetryPlayBGM( string str )
	{
		if(!SaveData.SystemSaveData.BGEnabled) return;

		// Stopping any pending WaitPlay first means only the latest retry waits.
		StopCoroutine("WaitPlay");
		StartCoroutine("WaitPlay", str);
	}

	// Waits until the BGM of that name has stopped (its fade-out has freed the slot), then plays it again.
	private IEnumerator WaitPlay( string str )
	{
		while( CheckPlay( str ) == true )
		{
			yield return null;
		}
		PlayBGM( str );
	}

	public bool FadeBGM( int uniqueNumber , float fadeTime= 1.0f )
	{
		var key = GetBGMKey(uniqueNumber);
		if( key == null ) return false;
		// A key found by hash is always faded on channel BGM_00.
		return FadeBGM( key, fadeTime, SOUND_KIND.BGM_00 );
	}

	public bool FadeBGM( string key, float fadeTime= 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00 )
	{
		if(!SaveData.SystemSaveData.BGEnabled) return false;

		// Recorded before any check, so even a failed fade changes what StopBGM and PauseAll use
		// for this channel.
		m_LastBGMName[(int)kind] = key;
		// サウンドがなってないか
		if( CheckPlay(key) == true ) return false;
		
		SoundSetting setting = GetSoundSetting(key, kind);
		if( setting == null ) return false;
		
		if( setting.Clip == null ) return false;

		// The first slot already on this channel crossfades to the new clip; if none is found the
		// key starts with PlayBGM, and true is returned whatever PlayBGM returns.
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			if( m_Object[i].IsSounKind(kind) == true )
			{
				return m_Object[i].Fade2BGM( key, setting.Clip, fadeTime, setting.Volume, kind );
			}
		}
		
		PlayBGM(key, fadeTime, kind);
		return true;
	}

	public bool StopBGM(string key = "" ,float fadeTime= 1.0f, SOUND_KIND kind = SOUND_KIND.BGM_00)
	{
		// An empty key means the recorded name for the channel, which is cleared before any check,
		// so it is cleared even when nothing stops.
		if(key == string.Empty){
			key = m_LastBGMName[(int)kind];
			m_LastBGMName[(int)kind] = string.Empty;
		}

		if( CheckPlay(key) == false ) return false;

		SoundSetting setting = GetSoundSetting(key, kind);
		if( setting == null ) return false;
		
		if( setting.Clip == null ) return false;

		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			// Only the first slot that matches both channel and key is stopped.
			if(m_Object[i].IsSounKind(kind) == true &&
			   m_Object[i].IsSoundName( key ) == true )
			{
				return m_Object[i].Stop( kind, fadeTime );
			}
		}
		
		return false;
	}

	public bool PauseBGM(string key = "" ,bool pause = false, SOUND_KIND kind = SOUND_KIND.BGM_00)
	{
		if(!SaveData.SystemSaveData.BGEnabled) return false;

		// Unlike StopBGM, an empty key is not replaced by the recorded name.
		if( CheckPlay(key) == false ) return false;
		
		SoundSetting setting = GetSoundSetting(key, kind);
		if( setting == null ) return false;
		
		if( setting.Clip == null ) return false;
		
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			if(m_Object[i].IsSounKind(kind) == true &&
			   m_Object[i].IsSoundName( key ) == true )
			{
				m_Object[i].Pause( pause );
				return true;
			}
		}
		
		return false;
	}

	public int PlaySE( string key, float volume = -1.0f, float fadeTime = 0.0f, bool loop = false)
	{
		// Failures in this method return 0, not ERROR_HANDLE, so 0 means no sound started.
		if(!SaveData.SystemSaveData.SEEnabled) return 0;

		float t = 0;
		// A non-looping request is dropped when the same key is already playing and the smallest
		// time its slots report is under 0.5; at 0.7 a second, overlapping copy starts.
		int ret = 0;
		// サウンドがなってないか
		if( CheckPlay(key, ref t) == true &&
			loop == false &&
		    t < 0.5 )
		    	return 0;
		
		SoundSetting setting = GetSoundSetting(key, SOUND_KIND.SE);
		if( setting == null ) return ret;
		
		if( setting.Clip == null ) return ret;
		
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			SoundObject	obj = null;
			obj = m_Object[i];

			if( obj.IsReady() == true ) continue;
			if( obj.IsSounKind( SOUND_KIND.SE ) == false ) continue;
			
		}

		SoundObject	workObject = GetWork();
		if( workObject == null ) return ret;
		
		if( workObject.Init( m_SESource ) == false ) return ret;
		// A negative volume, such as the default -1, means the volume loaded for the key.
		if( workObject.Play( SOUND_KIND.SE ,key,  setting.Clip, fadeTime, volume < 0.0f ? setting.Volume : volume, loop  ) == false ) return ret;
		
		return workObject.GetHandle();
	}

	private SoundObject GetSoundObject(int handle)
	{
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			// Ready slots are skipped, so only slots still in use can match a handle.
			if(m_Object[i] == null || m_Object[i].IsReady()) continue;
			if(m_Object[i].GetHandle() == handle)
			{
				return m_Object[i];
			}
		}
		
		return null;
	}

	public bool StopSE( int handle, float fade = 0.0f )
	{
		SoundObject	obj = GetSoundObject(handle);
		if(obj == null) return false;

		obj.Stop( SOUND_KIND.SE, fade );
		return true;
	}

	public bool SetVolume(int handle, float volume)
	{
		SoundObject	obj = GetSoundObject(handle);
		if(obj == null) return false;

		obj.SetVolume( volume );

		return true;
	}

	public float GetVolume(int handle)
	{
		SoundObject	obj = GetSoundObject(handle);
		// 0 is returned for an unknown handle, the same value a silent sound reports.
		if(obj == null) return 0;
		
		return obj.GetVolume();
	}

	public bool SetPitch(int handle, float pitch)
	{
		SoundObject	obj = GetSoundObject(handle);
		if(obj == null) return false;
		
		obj.SetPitch( pitch );
		
		return true;
	}

	public bool SetPitch(string str, float pitch)
	{
		SoundObject	obj = null;
		bool ret = false;
	
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			obj = m_Object[i];
			if( obj == null ) continue;

			// Every slot with this name gets the pitch, whatever its kind and without an IsReady
			// check.
			if( obj.IsSoundName( str ) == true )
			{
				obj.SetPitch( pitch );
				ret = true;
			}
		}
		
		return ret;
	}

	public bool PauseSE( int handle, bool pause )
	{
		SoundObject	obj = GetSoundObject(handle);
		if(obj == null) return false;
		
		obj.Pause( pause );
		return true;
	}

	public void StopSE( string str, float fade = 0.0f )
	{
		
		SoundObject	obj = null;
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			obj = m_Object[i];
			if( obj == null ) continue;
			
			// Every slot with this name is stopped, each with SE passed as the kind.
			if( obj.IsSoundName( str ) == true )
			{
				obj.Stop( SOUND_KIND.SE, fade );
			}
		}
	}

	public void PauseAll(bool flg)
	{
		// false restores each channel with FadeBGM and no fade, true stops each with StopBGM;
		// StopBGM with a non-empty key keeps the recorded name, so a later PauseAll(false)
		// restarts the same BGM.
		if(!flg){
			for (var i = 0; i < m_LastBGMName.Length; i++)
			{
				FadeBGM(m_LastBGMName[i], 0f, (SOUND_KIND)i);
			}
		}else{
			for (var i = 0; i < m_LastBGMName.Length; i++)
			{
				StopBGM(m_LastBGMName[i], 0f, (SOUND_KIND)i);
			}
		}
	}

	public void StopAll()
	{
		// Every recorded BGM name is cleared before all 64 slots are released.
		m_LastBGMName = Enumerable.Repeat(string.Empty, (int)SOUND_KIND.MAX_BGM_NUM).ToArray();

		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			m_Object[i].Release();
		}
	}

	public void Stop( SOUND_KIND kind, float fadeTime )
	{
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			m_Object[i].Stop( kind , fadeTime );
		}
	}

	public bool CheckPlay(string str)
	{
		float t = 0;
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			if( m_Object[i].IsPlayCheck( str, ref t) == true ) return true;
		}

		return false;
	}

	public bool CheckPlay(string str, ref float time)
	{
		float nowtime = 0;
		// Only times below 1000 count, and time is written only for a smaller value, so it keeps
		// the caller's value when no slot matches; slots reporting 0.8 and 0.3 leave time at 0.3.
		float temp = 1000;
		bool ret = false;
		for( var i = 0 ; i < m_Object.Length ; i ++ )
		{
			if( m_Object[i].IsPlayCheck( str, ref nowtime) == true )
			{
				if(nowtime < temp)
				{
					temp = nowtime;
					time = temp;
					ret = true;
					
				}
			}
		}
		
		return ret;
	}

	[System.Serializable]
	public class SoundKeyValuePair : System.IComparable< SoundKeyValuePair >
	{
		public string			ID = string.Empty;
		public AudioClip		Object = null;
		public float			Volume = 1.0f;
		public bool 			Loop = false;
		public int				UniqueNumber = -1;
		
		public SoundKeyValuePair(){
			ID = string.Empty;
			Object = null;
			Volume = 1f;
			Loop = false;
			UniqueNumber = -1;
		}

		public string	GetID()
		{
			return ID;
		}
		
		public int CompareTo(SoundKeyValuePair other)
		{
			return ID.CompareTo(other.ID);
		}
	}

	//--------------------外部から利用する関数------------------------------//

	public bool LoadBGM( string key, string path,  float volume = 1.0f)
	{
		// Paths resolve under Sound in Resources: key "a" with path "b" loads "Sound/BGM/b" and
		// stores it under "a".
		return Load( key, @"BGM/" + path, ref m_BGMs, volume );
	}
	
	public bool LoadBGM( string key ) 
	{
		return Load( key, @"BGM/" + key, ref m_BGMs );
	}
	
	public bool LoadSE( string key ) 
	{
		return Load( key, @"SE/" + key, ref m_SEs );
	}

	public bool LoadSE( string key, string path,  float volume = 1.0f) 
	{
		return Load( key, @"SE/" + path, ref m_SEs, volume );
	}


	private bool Load( string key, string path, ref Dictionary<string ,SoundSetting> buff, float volume = 1.0f )
	{
		AudioClip temp = null;
		bool isSound = false;
		temp = (AudioClip)Resources.Load(@"Sound/" + path, typeof(AudioClip));
		// Resources.Load gives null for a missing or non-audio asset, and then nothing is stored.
		if(temp == null)	return false;
		SoundSetting setting = new SoundSetting();
		setting.Clip = temp;
		setting.Volume = volume;
		setting.UniqueNumber = key.GetHashCode();
		// Add throws if the key is already loaded, so a key can be loaded again only after its release.
		buff.Add(key, setting);
		isSound = true;
		if(isSound == false)
		{
			Resources.UnloadAsset( temp );
			temp = null;
			
			return false;
		}
		
		temp = null;
		return true;
	}

	/// <summary>
	/// ReleaseBGM stops the key only on BGM_00 with no fade, ReleaseSE stops every slot with that
	/// name, and then the entry is removed.
	/// </summary>
	public bool ReleaseBGM( string str ) { StopBGM(str, 0f); return Release( str, ref m_BGMs ); }
	public bool ReleaseSE( string str ) { StopSE(str); return Release( str, ref m_SEs ); }
	private bool Release( string str, ref Dictionary<string ,SoundSetting> buff)
	{
		if(!buff.ContainsKey(str))	return false;
		// The entry is removed, so play calls fail until the key is loaded again.
		buff.Remove(str);
		return true;
	}


}
