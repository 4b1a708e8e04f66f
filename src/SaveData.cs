/*
 * Holds a single SystemSaveField instance in memory and persists it through SerializeHelper and
 * PlayerPrefs. Both Save overloads first stamp CustomSaveDataVersion with the current custom key,
 * so Load<T> can refuse custom data written under another Property.SAVE_VERSION. Load and Load<T>
 * replace the in-memory system data only when deserialization returns something, so on a first run
 * the defaults stay in place.
 */
using UnityEngine;
using System;

public static class SaveData
{
    /// <summary>
    /// Part of the system key: changing it points Load at a key with no stored data, so the
    /// defaults are kept.
    /// </summary>
    const int SYSTEM_SAVEDATA_VERSION = 10;

    //=========================================================================
    // ■■■■ システムSAVEDATA
    //=========================================================================
    //

    [Serializable]
    public class SystemSaveField
    {
        /// <summary>
        /// Holds the custom key that was current at the last Save; Load&lt;T&gt; compares against
        /// it.
        /// </summary>
        string m_CustomSaveDataVersion;
        public string CustomSaveDataVersion { get { return m_CustomSaveDataVersion; } set { m_CustomSaveDataVersion = value; } }

        bool m_BGMEnabled = true;
        public bool BGEnabled {
            get { return m_BGMEnabled; }
            set { m_BGMEnabled = value; }
        }

        bool m_SEEnabled = true;
        public bool SEEnabled {
            get { return m_SEEnabled; }
            set { m_SEEnabled = value; }
        }

        //-------------------------------------------------------------------------
        // ▽▽▽▽ プレイ回数
        //-------------------------------------------------------------------------
        //
        int m_PlayCount;
        /// <summary>
        /// Read by RewardManager, where it is taken modulo the boot interval.
        /// </summary>
        public int PlayCount { get { return m_PlayCount; } set { m_PlayCount = value; } }

        int m_InstalledAppCount;
        /// <summary>
        /// 0 means no install baseline has been recorded yet.
        /// </summary>
        public int InstalledAppCount { get { return m_InstalledAppCount; } set { m_InstalledAppCount = value; } }

        //-------------------------------------------------------------------------
        // ▲▲▲▲ プレイ回数
        //-------------------------------------------------------------------------
        //

        //-------------------------------------------------------------------------
        // ▽▽▽▽ ランキングポイント
        //-------------------------------------------------------------------------
        //
        string m_UserName = null;
        /// <summary>
        /// Starts as null, not an empty string.
        /// </summary>
        public string UserName { get { return m_UserName; } set { m_UserName = value; } }

        int m_CurrentRankingPoint;
        public int CurrentRankingPoint { get { return m_CurrentRankingPoint; } set { m_CurrentRankingPoint = value; } }

        int m_CurrentRankingPoint2;
        /// <summary>
        /// Score sent for ranking id 1, while CurrentRankingPoint goes to ranking id 0.
        /// </summary>
        public int CurrentRankingPoint2 { get { return m_CurrentRankingPoint2; } set { m_CurrentRankingPoint2 = value; } }

        TRACK_RECORD m_TrackRecord = TRACK_RECORD.NONE;
        /// <summary>
        /// A lower value is a better record. A weekly rank from 1 to 10 is cast directly (rank 3
        /// becomes THIRD) and replaces the record only when lower or when it is still NONE.
        /// </summary>
        public TRACK_RECORD TrackRecord { get { return m_TrackRecord; } set { m_TrackRecord = value; } }

        //-------------------------------------------------------------------------
        // ▲▲▲▲ ランキングポイント
        //-------------------------------------------------------------------------
        //

        bool m_RegisterFlag = false;
        public bool RegisterFlag { get { return m_RegisterFlag; } set { m_RegisterFlag = value; } }

        DateTime m_OldPlayDate;
        public DateTime OldPlayDate { get { return m_OldPlayDate; } set { m_OldPlayDate = value; } }

        /// <summary>
        /// Default or MinValue means no post is waiting for a reward.
        /// </summary>
        DateTime m_SNSPostDate;
        public DateTime SNSPostDate { get { return m_SNSPostDate; } set { m_SNSPostDate = value; } }

        DateTime m_SNSRewardDate;
        /// <summary>
        /// Default means no social reward has been granted yet.
        /// </summary>
        public DateTime SNSRewardDate { get { return m_SNSRewardDate; } set { m_SNSRewardDate = value; } }
    }

    /// <summary>
    /// Starts with the field defaults until Load replaces it.
    /// </summary>
    private static SystemSaveField m_SystemSave = new SystemSaveField();
    public static SystemSaveField SystemSaveData { get { return m_SystemSave; } set { m_SystemSave = value; } }

    //=========================================================================
    // ■■■■ 戦績
    //=========================================================================
    //

    public enum TRACK_RECORD
    {
        /// <summary>
        /// Set to -1 so that MASTER is 0 and FIRST through TENTH equal 1 through 10, matching the
        /// ranks that are cast into this enum.
        /// </summary>
        NONE = -1,
        MASTER,     // 試練を乗り越えし者
        FIRST,      // 第一の試練
        SECOND,     // 第二の試練
        THIRD,      // 第三の試練
        FOURTH,     // 第四の試練
        FIFTH,      // 第五の試練
        SIXTH,      // 第六の試練
        SEVENTH,    // 第七の試練
        EIGHTH,     // 第八の試練
        NINTH,      // 第九の試練
        TENTH,      // 第十の試練
        MAX_NUM,    // 上限
    }

    //=========================================================================
    // ■■■■ セーブデータのキー生成用
    //=========================================================================
    //

    public static string CreateCustomSaveDataKey() { return "SaveData_" + Property.SAVE_VERSION; }

    /// <summary>
    /// Produces "SystemSaveData_10" with the current constant.
    /// </summary>
    public static string CreateSystemSaveDataKey() { return "SystemSaveData_" + SYSTEM_SAVEDATA_VERSION; }

    //=========================================================================
    // ■■■■ セーブ・ロード
    //=========================================================================
    //

    public static void Save()
    {
        SystemSaveData.CustomSaveDataVersion = CreateCustomSaveDataKey();

        SerializeHelper.Serialize( CreateSystemSaveDataKey(), m_SystemSave );
        // Writes the PlayerPrefs changes to storage so that a crash does not lose them.
        PlayerPrefs.Save();
    }

    public static void Save<T>( T custom_savedata ) where T : class
    {
        SystemSaveData.CustomSaveDataVersion = CreateCustomSaveDataKey();

        // The system data is written first so that its version stamp matches the custom data
        // written next.
        SerializeHelper.Serialize( CreateSystemSaveDataKey(), m_SystemSave );

        SerializeHelper.Serialize( CreateCustomSaveDataKey(), custom_savedata );
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        //システムデータは必ずロードする
        SystemSaveField temp;
        temp = SerializeHelper.Deserialize<SystemSaveField>( CreateSystemSaveDataKey() );

        // Null, for instance when nothing is stored yet, leaves the current in-memory data in
        // place.
        if( temp != null )
        {
            m_SystemSave = temp;
        }
    }

    public static T Load<T>() where T : class
    {
        SystemSaveField temp;
        temp = SerializeHelper.Deserialize<SystemSaveField>( CreateSystemSaveDataKey() );

        //システムデータは必ずロードする
        if( temp != null )
        {
            m_SystemSave = temp;
        }

        string custom_save_version;
        custom_save_version = CreateCustomSaveDataKey();
        // This is also true on a first run, where the version is still unset, so callers must
        // handle null.
        if( SystemSaveData.CustomSaveDataVersion != custom_save_version )
            //バージョンが違う場合はNULLを返す。
        {
            if( false == Property.release )
            {
                Debug.LogError( "Save Data Version is Defferent" );
            }
            return null;
        }

        return SerializeHelper.Deserialize<T>( CreateCustomSaveDataKey() );
    }
}
