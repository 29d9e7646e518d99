using UnityEngine;

/// <summary>
/// Advances this object's PackedSprite through animation indexes 0 to maxFrames-1, one step each
/// time maxTime seconds pass, wrapping back to 0.
/// </summary>
public class LoadingBarAnimation : MonoBehaviour 
{
	private float	timer ;
	public float	maxTime ;
	private int		frame ;
	public int		maxFrames ;

	// Update is called once per frame
	void Update () 
	{
	    timer += Time.deltaTime;
		if (timer >= maxTime)
		{
			timer = 0;
			gameObject.GetComponent<PackedSprite>().PlayAnim(frame);
			// With maxFrames 4 the sequence played is 0, 1, 2, 3, 0, and so on.
			if(frame == maxFrames - 1)
			{
				frame = 0;
			}
			else 
			{
				frame++;
			}
		}
	}
}
