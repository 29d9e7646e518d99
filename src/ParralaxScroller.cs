/*
 * Gives parallax by moving each listed layer along x by its own fraction of the main camera's x
 * movement. LateUpdate runs after every Update, so this frame's camera move is already included.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParralaxScroller : MonoBehaviour {
	
	public List<GameObject> parralaxLayers;
	public List<float> parralaxTiming;
	private Vector3 lastCameraPosition;
	private Camera mainCamera;
	// Use this for initialization
	void Start () {
		mainCamera = Camera.main;
		lastCameraPosition = mainCamera.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 currentCameraPosition = mainCamera.gameObject.transform.position;
		float deltaX = currentCameraPosition.x - lastCameraPosition.x;
		int numLayers = parralaxLayers.Count;
		
		for(int i=0;i<numLayers;i++){
			GameObject layer     = parralaxLayers[i];
			// Read at the same index as the layers list, so this list needs at least as many
			// entries; a timing of 0.5 with a camera step of 2 moves the layer 1.
			float timingForLayer = parralaxTiming[i];
			
			Vector3 layerPosition = layer.transform.position;
			layerPosition.x       += timingForLayer*deltaX;	
			layer.transform.position = layerPosition;
		}
		lastCameraPosition = currentCameraPosition;
		
	}
}
