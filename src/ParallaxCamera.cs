/*
 * Scrolls four sprite layers sideways by moving each layer's UV rectangle as time passes, at a
 * speed set by that layer's scale. camX is the sum of frame times, so after 2 seconds a layer with
 * scale 0.05 starts its UVs at x 0.1.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour 
{
	public PackedSprite layer1;
	public PackedSprite layer2;
	public PackedSprite layer3;
	public PackedSprite layer4;

	public float layer1Scale;
	public float layer2Scale;
	public float layer3Scale;
	public float layer4Scale;

	float camX;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		camX += Time.deltaTime;

		Rect layerUV = layer1.GetUVs();
		layer1.SetUVs (new Rect (camX * layer1Scale, layerUV.yMin, 1.0F, layerUV.height));

		layerUV = layer2.GetUVs();
		layer2.SetUVs (new Rect (camX * layer2Scale, layerUV.yMin, 1.0F, layerUV.height));

		layerUV = layer3.GetUVs();
		layer3.SetUVs (new Rect (camX * layer3Scale, layerUV.yMin, 1.0F, layerUV.height));

		layerUV = layer4.GetUVs();
		layer4.SetUVs (new Rect (camX * layer4Scale, layerUV.yMin, 1.0F, layerUV.height));
	}
}
