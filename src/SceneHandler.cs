/*
 * Loads scenes asynchronously by an enum value whose SceneAttribute supplies one scene name per
 * aspect ratio. The coroutine reports progress on each fixed update and then a final 1. It then
 * shifts CurrentScene into LastScene, raises onChangeScene with both, and logs the listed scenes
 * to analytics.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Scene handler.
/// </summary>
public class SceneHandler : MonobehavourSingleton<SceneHandler>
{	
	#region Fields
	public SceneType CurrentScene;
	public SceneType LastScene;
	#endregion

	#region Events
	public event System.Action<SceneType, SceneType> onChangeScene;
	public event System.Action<float> onProgress;
	#endregion
	
	#region MonoBehaviour methods
	#endregion
	
	#region Methods
	protected override void Init()
	{
	}

	public void Load(SceneType scene, bool isLoadAdd = false)
	{
		StartCoroutine(_LoadScene(scene, isLoadAdd));
	}
	
	IEnumerator _LoadScene(SceneType scene, bool isLoadAdd)
	{
		var att = scene.GetCustomAttribute<SceneAttribute>();
		// On 4:3 screens the 4:3 name is used; the one-argument attribute constructor leaves that
		// name null.
		var sceneName = (Utility.IsScreen4_3) ? att.levelName4_3 : att.levelName16_9;
		
		var changeScene = (isLoadAdd) 
			? Application.LoadLevelAdditiveAsync(sceneName)
			: Application.LoadLevelAsync(sceneName);
		
		while (!changeScene.isDone)
		{
			if (onProgress != null)
				onProgress(changeScene.progress);
			yield return new WaitForFixedUpdate();
		}
		
		// The loop exits once isDone without reporting the last value, so 1 is sent separately
		// here.
		if (onProgress != null)
			onProgress(1f);
		
		// Updated only after loading completes, so during a load CurrentScene still names the
		// previous scene.
		LastScene = CurrentScene;
		CurrentScene = scene;
		if (onChangeScene != null)
			onChangeScene(LastScene, CurrentScene);

		// Scenes not listed here are not logged.
		switch(CurrentScene)
		{
			case SceneType.MainMenu:
			case SceneType.ModeSelect:
			case SceneType.LevelSelect:
			case SceneType.Gameplay:
			case SceneType.WinScene:
				GoogleAnalytics.Instance.LogScreen(CurrentScene.ToString());
				break;
		}
	}
	#endregion
}

#region Scene attribute class
public class SceneAttribute : Attribute
{
	public string levelName16_9;
	public string levelName4_3;
	
	public SceneAttribute(string levelName)
	{
		this.levelName16_9 = levelName;
	}
	
	public SceneAttribute(string levelName, string levelName4_3)
	{
		this.levelName16_9 = levelName;
		this.levelName4_3 = levelName4_3;
	}
}
#endregion
