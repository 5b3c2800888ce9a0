/*
 * Runs one level session. Awake spawns the selected car at the level's start point and points the
 * RCC camera at it, and a delayed call raises joint break forces. A resume respawns the car at a
 * given point and restores the AI's waypoint. Level end and pause are broadcast to every
 * CarController and to the camera script found in the scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {

    public static GameController Instance;
    
    public GameObject obj_CoinParticle;
    public GameObject [] _cars;

    private CharacterJoint[] _jointsInGame;
    private GameObject _EnabledCar;
    private RCC_Camera _scrCamera;
    private int wayPointCount;
    private Transform _resumePt;

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnDisable()
    {
        if (Instance)
        {
            Instance = null;
        }
    }

    void Awake()
    {
        StaticVariables.mGameState = eGAMESTATE.GamePlay;
        // Set unconditionally, so this instance replaces any earlier one; OnEnable only fills an
        // empty slot.
        Instance = this;
        // Relies on LevelManager.Instance._posStar already being set when this Awake runs.
        SetCarData(LevelManager.Instance._posStar);     
    }

    void SetCarData(Transform _posObj)
    {
        // iSelectedCar is 1-based, so car 1 uses _cars[0].
        _EnabledCar = Instantiate(_cars[StaticVariables.iSelectedCar-1], _posObj.position, _posObj.rotation);
        _EnabledCar.SetActive(true);
        _scrCamera = FindObjectOfType<RCC_Camera>();
        // The camera follows the child holding CameraRotationScripts, not the prefab root.
        _scrCamera.playerCar = _EnabledCar.GetComponentInChildren<CameraRotationScripts>().transform;
        _jointsInGame = _EnabledCar.GetComponentsInChildren<CharacterJoint>();
    }

    void Start()
    {
        // Until this runs, the joints keep the break force set on the prefab.
        Invoke("SetJointAfterDelay", 1f);
       
    }

    void SetJointAfterDelay()
    {
        foreach (CharacterJoint _joint in _jointsInGame)
        {
            _joint.breakForce = 100000;
        }
    }

    public void OnResumeGameSuccess(Transform posObj)
    {
        _resumePt = posObj;
        Invoke("ResumeAfterDelay", 0.2f);
    }

    /// <summary>
    /// The resume point is lifted by 1 while the new car spawns, so it lands above the ground, and
    /// lowered again; the AI's waypoint index is saved before it is destroyed.
    /// </summary>
    void ResumeAfterDelay()
    {
        // Kept before SetCarData overwrites _EnabledCar, so the old car can be destroyed after the
        // new one exists.
        GameObject _oldCar = _EnabledCar;
        GameObject _aI = GameObject.Find("CarAI");
        wayPointCount = _aI.GetComponent<RCC_AICarController>().currentWaypoint;
        _resumePt.position = new Vector3(_resumePt.position.x, _resumePt.position.y+1f, _resumePt.position.z);
        SetCarData(_resumePt);
        _resumePt.position = new Vector3(_resumePt.position.x, _resumePt.position.y-1f, _resumePt.position.z);
        Invoke("SetJointAfterDelay", 0.1f);
        Destroy(_oldCar);
        Destroy(_aI);
        StaticVariables.mGameState = eGAMESTATE.GamePlay;
        // Destroy takes effect at frame end, so SetPoint waits 0.1 s before looking up "CarAI"
        // again and giving it the saved waypoint index.
        Invoke("SetPoint", 0.1f);
    }

    void SetPoint()
    {
        GameObject _aI = GameObject.Find("CarAI");
        _aI.GetComponent<RCC_AICarController>().SetCurrentWayPoint(wayPointCount);
    }

    public void ShowLevelFail()
    {
        SetLFCinematic();
        UIHandler.Instance.ShowLevelFail();
    }

    public void ShowLevelComplete()
    {
        SetLCCinematic();  
        UIHandler.Instance.ShowLevelComplete();
    }

    public void OnPause()
    {
        CarController[] _carControllerScripts = FindObjectsOfType<CarController>();
        foreach (CarController _scr in _carControllerScripts)
        {
            _scr.OnPause(true);
        }
    }

    public void OnResume()
    {
        CarController[] _carControllerScripts = FindObjectsOfType<CarController>();
        foreach (CarController _scr in _carControllerScripts)
        {
            _scr.OnPause(false);
        }
    }

    void SetLCCinematic()
    {        
        // The coroutine runs on GameController, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(FindObjectOfType<EndPointScript>().waitforblast());

        // FindObjectOfType returns one instance, so only one CameraRotationScripts in the scene
        // gets the cinematic.
        FindObjectOfType<CameraRotationScripts>().OnLevelComplete();
        CarController[] _carControllerScripts = FindObjectsOfType<CarController>();
        foreach (CarController _scr in _carControllerScripts)
        {
            _scr.OnLC();
        }
    }

    void SetLFCinematic()
    {
        FindObjectOfType<CameraRotationScripts>().OnLevelFailed();
        CarController[] _carControllerScripts = FindObjectsOfType<CarController>();
        foreach (CarController _scr in _carControllerScripts)
        {
            _scr.OnLF();
        }
    }
}
