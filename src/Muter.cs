/*
 * Keeps a single mute flag reachable through a lazily found instance that survives scene loads.
 */
using UnityEngine;

public class Muter : MonoBehaviour
{
    private static Muter instance;
    public bool isMuted;
    public GameObject muterObj;

    public static Muter Instance
    {
        get
        {
            // On first access this searches the scene for a Muter and, if none exists, creates one
            // on a new GameObject.
            if (instance == null)
            {
                instance = FindObjectOfType<Muter>();
                if (instance == null)
                {
                    instance = new GameObject().AddComponent<Muter>();
                }
            }
            return instance;
        }
        set => instance = value;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Mute()
    {
        isMuted = true;
    }

    public void Unmute()
    {
        isMuted = false;
    }

    public bool IsMuted()
    {
        return isMuted;
    }
}
