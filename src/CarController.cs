/*
 * Tunes a player or AI car built on the RCC controller and reports level events from it. Start
 * sets speed limits and engine values by level. Update and a self-restarting coroutine set the
 * AI's maximum speed from StaticVariables flags. Trigger and chain-break events end the level
 * through GameController while the game state is GamePlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;

public class CarController : MonoBehaviour {

    [Header("AI Related:")]
    public bool isAICar = false;

    private RCC_AICarController _AICarScript;
    private float m_fRandomVariationTime = 0;
    private RCC_CarControllerV3 _carControllerScript;

    public GameObject obj_FireEffects;
    private Vector3 _velocity;
    private float _fCarSpeed = 20;

	void Start ()
    {
        StaticVariables.isStartAI = false;
        _carControllerScript = GetComponent<RCC_CarControllerV3>();
        if (isAICar)
        {
            _AICarScript = GetComponent<RCC_AICarController>();
            SetDifficultyBasedOnLevels();
            // AI cars start at zero maximum speed and move only once Update or the coroutine
            // raises it.
            _fCarSpeed = 0;
            _AICarScript.maximumSpeed = _fCarSpeed;
            
        }


        // Levels 1 and 2 cap speed at 26 with fixed engine values, and the AI gets more torque and
        // RPM than the player; later levels only set the cap to 75.
        if (StaticVariables.iSelectedLevel <= 2)
        {
            _carControllerScript.maxspeed = 26f;
            if (!isAICar)
            {
                _carControllerScript.engineTorque = 1500;
                _carControllerScript.brakeTorque = 7000;
                _carControllerScript.maxEngineRPM = 3500;
                _carControllerScript.minEngineRPM = 750;

            }
            else
            {
                _carControllerScript.engineTorque = 2000;
                _carControllerScript.brakeTorque = 7000;
                _carControllerScript.maxEngineRPM = 4500;
                _carControllerScript.minEngineRPM = 1000;
            }

        }
        else
        {
            _carControllerScript.maxspeed = 75f;
        }


    }

    void Update()
    {
        if (!isAICar)
            return;

        if (StaticVariables.iSelectedLevel <= 2)
        {
            _AICarScript.maximumSpeed = _fCarSpeed;
            _AICarScript.inBrakeZone = StaticVariables.b_IsBreak;
            if (!StaticVariables.b_IsMove && _fCarSpeed > 0)
            {
                // Eases toward zero by a deltaTime fraction each frame, so the AI slows gradually
                // instead of stopping; for example, 25 at 60 fps becomes about 24.58.
                _fCarSpeed = Mathf.Lerp(_fCarSpeed, 0, Time.deltaTime);
            }
            else if (StaticVariables.b_IsMove && _fCarSpeed < 25)
            {
                _fCarSpeed = 25f;
            }
        }
        else if (StaticVariables.isStartAI && _fCarSpeed < 15)
        {
            // In later levels the AI stays at zero until isStartAI is set. It is then lifted to at
            // least 15, and the coroutine raises it from there.
            _fCarSpeed = 15;
            _AICarScript.maximumSpeed = _fCarSpeed;
        }    
    }

    
    void SetDifficultyBasedOnLevels()
    {
        m_fRandomVariationTime = Random.Range(3f, 5f);
        StartCoroutine(ChangeAfterDelay());
    }

    private IEnumerator ChangeAfterDelay()
    {
        yield return new WaitForSeconds(m_fRandomVariationTime);
        m_fRandomVariationTime = Random.Range(5f, 8f);
        if (StaticVariables.iSelectedLevel > 2 && StaticVariables.isStartAI )
        {
            // The int overload excludes the upper bound, so each step adds 3 or 4; from 15, the 30
            // cap is reached after four or five steps.
            _fCarSpeed += Random.Range(3, 5);
        }
        if (_fCarSpeed > 30)
        {
            _fCarSpeed = 30;
        }
         _AICarScript.maximumSpeed = _fCarSpeed;
        StartCoroutine(ChangeAfterDelay());
    }

    void OnTriggerEnter(Collider _col)
    {
        if (StaticVariables.mGameState != eGAMESTATE.GamePlay)
            return;

        if (_col.CompareTag("EndPoint") && !isAICar)
        {
            // Moving the state away from GamePlay first makes every later trigger and OnChainBroke
            // return early, so the level ends once.
            StaticVariables.mGameState = eGAMESTATE.None;
            GameController.Instance.ShowLevelComplete();
        }
        else if (_col.CompareTag("CheckPoint") && !isAICar)
        {
            UIHandler.Instance.UpdateCheckPoint(_col.transform);
        }
        else if (_col.CompareTag("Coin"))
        {
            // Either car collects coins; the coin is deactivated and its collider disabled so it
            // cannot be counted twice.
            Instantiate(GameController.Instance.obj_CoinParticle, _col.gameObject.transform.position, Quaternion.identity);
            UIHandler.Instance.UpdateReward();
            _col.gameObject.SetActive(false);
	        _col.enabled = false;
        }
    }

    public void OnChainBroke()
    {
        if (StaticVariables.mGameState != eGAMESTATE.GamePlay)
            return;

        // Every CarController receives this call, but only the first one changes the state, so
        // ShowLevelFail runs once.
        StaticVariables.mGameState = eGAMESTATE.None;
        GameController.Instance.ShowLevelFail();
    }

    public void OnLC()
    {
        if (isAICar)
        {
            _AICarScript.maximumSpeed = 3;
        }
        _carControllerScript.canControl = false;
        Rigidbody[] _allChildRigid = GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody _rigid in _allChildRigid)
        {
            _rigid.drag = 1f;
        }
        GetComponent<Rigidbody>().drag = 1f;
    }

    public void OnLF()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.DroneBlast);
        }
        OnLC();
    }

    public void OnPause(bool isPause)
    {
        gameObject.GetComponent<Rigidbody>().isKinematic=isPause;        
    }
}
