/*
 * Keeps one level list alive across scene loads and exposes it through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {


    [System.Serializable]
    public struct Level
    {
        public string m_LevelName;
        public bool m_IsLocked;
    }

    public List<Level> m_Levels;

    private static LevelManager ms_Instance;

    public static LevelManager Instance
    {
        get
        {
            return ms_Instance;
        }
    }


	// Use this for initialization
	void Start () {
        // A second copy logs an error but still replaces the instance.
        if (ms_Instance)
        {
            Debug.LogError("Multiple LevelManager, this is not normal");
        }

        ms_Instance = this;
        DontDestroyOnLoad(ms_Instance);
    }
}
