/*
 * Accesses StageManager.Instance once on Awake and keeps no reference to it.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using DallaVo;

public class MenuSceneManager : MonoBehaviour {

	public UIPanelManager uiPanelManager;
	private void Awake () {
		
		StageManager stageManager = StageManager.Instance;
	}
}
