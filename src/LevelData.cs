/*
 * On wake, hands this level's start point and AI waypoint container to LevelManager.Instance,
 * which must already exist.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

    public Transform _PlayerPos;
    public RCC_AIWaypointsContainer _navContainer;

    void Awake()
    {
        LevelManager.Instance._posStar = _PlayerPos;
        LevelManager.Instance._navContainerLM = _navContainer;
    }
}
