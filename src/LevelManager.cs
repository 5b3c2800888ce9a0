/*
 * Activates the level object for the selected level and then the game manager object. It also
 * holds the start point and waypoint container that level objects register.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public static LevelManager Instance;

    public bool IsTesting = false;
    public int iLevelNo;
    public GameObject obj_GameManager;
    public Transform _posStar;
    public GameObject [] _Levels;

    public RCC_AIWaypointsContainer _navContainerLM;

    void Awake()
    {
        Instance = this;        
    }

    void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDisable()
    {
        if (Instance)
        {
            Instance = null;
        }
    }


    void Start()
    {
        iLevelNo = getLevelNo();
        // The level is switched on before obj_GameManager, so Awake code in the level's objects
        // runs first.
        _Levels[iLevelNo].SetActive(true);
	    obj_GameManager.SetActive(true);
       
    }

    int getLevelNo()
    {
        // Levels are spread over three themed lists, and the index within a list picks from
        // _Levels. For example, level 8 is at index 2 of GreenLevelsArray, and levels 7 and 9 also
        // give 2.
        if(StaticVariables.SnowLevelsArray.Contains(StaticVariables.iSelectedLevel))
        {
            return StaticVariables.SnowLevelsArray.IndexOf(StaticVariables.iSelectedLevel);
        }

	    if(StaticVariables.GreenLevelsArray.Contains(StaticVariables.iSelectedLevel))
        {
            return StaticVariables.GreenLevelsArray.IndexOf(StaticVariables.iSelectedLevel);
        }

	    if(StaticVariables.NightLevelsArray.Contains(StaticVariables.iSelectedLevel))
        {
            return StaticVariables.NightLevelsArray.IndexOf(StaticVariables.iSelectedLevel);
        }
    
        return 0;
    }

    
}
