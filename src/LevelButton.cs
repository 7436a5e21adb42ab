/*
 * A menu button whose label text serves as the level name. OnClick passes that name to the onClick
 * callback, which LevelSelection assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using AdvancedInspector;

public class LevelButton : MonoBehaviour {

	[Inspect]
	public string levelName
	{
		get
		{
			return GetComponentInChildren<Text>().text;
		}

		set
		{
			GetComponentInChildren<Text>().text = value;
		}
	}

	public Action<string> onClick;

	public void OnClick () {
		onClick(levelName);
	}

}
