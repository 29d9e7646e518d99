/*
 * Plays the sprite animation indexed by the current stage when started.
 */
using UnityEngine;
using DallaVo;

public class LevelTitleControl : MonoBehaviour 
{

	// Use this for initialization
	void Start ()
	{
        this.GetComponent<PackedSprite>().PlayAnim( StageManager.Instance.CurrentStage );
	}
}
