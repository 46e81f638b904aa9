using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager staticscript_gameMgr;

    void OnEnable()
    {
        staticscript_gameMgr = this;
    }

    // A watched video lets the player go on with the level.
    public void After_VideoSuccess()
    {
        Debug.Log("Level resumed after the video");
    }
}
