/*
 * Lazily creates a GameObject carrying this component on first access to Instance. Awake calls
 * DontDestroyOnLoad, so the object survives scene loads. Start and Update are empty.
 */
using UnityEngine;
using System;

public class MonoBehaviourSingleton : MonoBehaviour
{
	private static MonoBehaviourSingleton mInstance = null;
	private static System.Object _lock = new System.Object();
	
	public static MonoBehaviourSingleton Instance 
	{
		get
		{
			if(mInstance == null)
			{
				lock (_lock)
				{
			        GameObject singleton = new GameObject("MonoBehaviourSingleton_ClassContainer");
			        mInstance = singleton.AddComponent<MonoBehaviourSingleton>();					
				}
			}
			
			return mInstance;
		}
	}
	
	void Awake()
	{
	    DontDestroyOnLoad (this);
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
