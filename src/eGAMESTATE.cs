/*
 * Names the game's screens and play phases as one enum, so each state has its own value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.Purchasing;
using WelraLor;
using UnityEngine.Advertisements;
public enum eGAMESTATE
{
	/// <summary>
	/// As the first member, None is zero, the default for any unassigned variable of this type.
	/// </summary>
	None,
	Menu,
	CarSelection,
	Store,
	Shop,
	LevelSelection,
	Instruction,
	GamePlay,
	Pause,
	LevelFail,
	LevelComplete,
	LCCamera,
	Settings,
	Credits,
	FreeCash,
	RetriveLevel,
    Rate,
}
