/*
 * Holds a level number and a lock flag, set together through SetData.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

	public int level;
	public bool isLock;

	public void SetData(int level, bool isLock)
	{
		this.level = level;
		this.isLock = isLock;
	}
}
