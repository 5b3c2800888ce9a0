/*
 * Holds game-wide state as static fields shared across scenes. Progress, selection, coins and
 * sound are kept in PlayerPrefs through properties that read or write the stored value on every
 * access.
 */
using UnityEngine;
using System.Collections.Generic;


public static class StaticVariables
{
    /// <summary>
    /// Together the three lists hold each level from 1 to 20 once, cycling snow, green, night;
    /// LevelManager maps a level to its index in its list.
    /// </summary>
    public static List<int> SnowLevelsArray = new List<int>{ 1, 4, 7, 10, 13, 16, 19 };
	public static List<int> GreenLevelsArray = new List<int>{ 2, 5, 8, 11, 14, 17, 20 };
	public static List<int> NightLevelsArray = new List<int>{ 3, 6, 9, 12, 15, 18 };
    private static string strCarsUnlocked = "CCVB_CarsUnlocked";
    private static string str_SoundStatus = "CCVB_Sound";
    public static string sSceneToBeLoaded = "ControlTest";
    /// <summary>
    /// CarController ignores triggers and chain breaks unless this is GamePlay; GameController sets
    /// it back to GamePlay on Awake and on resume.
    /// </summary>
    public static eGAMESTATE mGameState = eGAMESTATE.GamePlay;
    public static bool isStartAI = false;
    
    
    #region OtherGameVariables
    
    public static int iSelectedLevel = 1;
    private static string strUnlockedLevels = "CCVB_UnlockedLevels";
    private static string strSelectedCar = "CCVB_SelectedCar";
    private static string strCoinCount = "CCVB_CoinCount";
    public static int iTotalLevels = 20;

    public static int iUnlockedLevels
    {
        get { return PlayerPrefs.GetInt(strUnlockedLevels, 1); }
        set {PlayerPrefs.SetInt(strUnlockedLevels, value); }
    }

    public static int iSelectedCar
    {
        get { return PlayerPrefs.GetInt(strSelectedCar, 1); }
        // Defaults to 1 and is 1-based; GameController subtracts 1 to index its car prefabs.
        set { PlayerPrefs.SetInt(strSelectedCar, value); }
    }

    public static int iTotalCoins
    {
        get { return PlayerPrefs.GetInt(strCoinCount,100); }
        set { PlayerPrefs.SetInt(strCoinCount, value); }
    }

    public static string strUnlockedCars
    {
        get { return PlayerPrefs.GetString(strCarsUnlocked,"1000000"); }
        set { PlayerPrefs.SetString(strCarsUnlocked, value); }
    }
    
    public static bool b_isShowLevelSelection = false;
    public static bool b_isShowCharacterSelection = false;
    public static bool b_isShowTutorial = false;

    public static int iSoundStatus
    {
        get { return PlayerPrefs.GetInt(str_SoundStatus, 1); }
        set { PlayerPrefs.SetInt(str_SoundStatus, value); }
    }

    public static int iCoin_Free = 500;
    public static int iCoin_ShopVideo = 1000;
    public static int iCoin_Shop1 = 5000;
    public static int iCoin_Shop2 = 12500;
    public static int iCoin_Shop3 = 35000;
    public static int iCoin_Shop4 = 65000;
    public static int iCoin_Shop5 = 110500;

    /// <summary>
    /// AI cars in levels 1 and 2 read these each frame to set their speed and brake zone.
    /// </summary>
    public static bool b_IsMove = false;
    public static bool b_IsBreak = false;

    #endregion
}
