/*
 * Sets its own SpriteText to the current level, counting from one.
 */
using UnityEngine;
using DallaVo;

public class PausedLevelText : MonoBehaviour {
	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<SpriteText>().Text = "LEVEL "+(StageManager.Instance.CurrentLevel + 1);
	}
	
}
