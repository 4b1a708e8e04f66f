/*
 * Serialized sound table read by SoundManager.Start: each entry gives a key, a resource path and a
 * volume, and its SOUND_TYPE decides whether it is loaded as BGM or as SE.
 */
using UnityEngine;

public class SoundList : DataClassBase
{
	public enum SOUND_TYPE
	{
		BGM = 0,
		SE,
		/// <summary>
		/// SoundManager.Start loads any type other than BGM, including this count value, as SE.
		/// </summary>
		MAX_NUM,
	}

	[System.Serializable]
	public class InnerClass
	{
		[SerializeField]
		private SoundList.SOUND_TYPE	m_SoundType;
		
		[SerializeField]
		private string 			      	m_SoundKey = string.Empty;

		[SerializeField]
		private string 					m_AssetPath = string.Empty;
		
		[SerializeField]
		private float 				    m_Volume = 1f;
		
		public SoundList.SOUND_TYPE		SoundType{
			get{ return m_SoundType; }
			set{ m_SoundType = value; }
		}
		
		public string SoundKey{
			get{ return m_SoundKey; }
			set{ m_SoundKey = value; }
		}

		public string AssetPath{
			get{ return m_AssetPath; }
			set{ m_AssetPath = value; }
		}
		
		public float Volume{
			get{ return m_Volume; }
			set{ m_Volume = value; }
		}
	}

	[SerializeField]
	private InnerClass[] m_Param;

	public InnerClass[] Param{
		get{ return m_Param; }
	}
}
