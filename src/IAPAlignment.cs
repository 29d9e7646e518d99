/*
 * After any in-app purchase has been recorded, the first OnEnable raises up to three objects by
 * their own Y offsets, skipping null ones.
 */
using UnityEngine;

public class IAPAlignment : MonoBehaviour 
{
	public GameObject alignerOne;
	public GameObject alignerTwo;
	public GameObject alignerThree;
	public float YOffsetOne;
	public float YOffestTwo;
	public float YOffsetThree;
	
	/// <summary>
	/// Once set, the latch stays true, so re-enabling never stacks the offsets. With YOffsetOne of
	/// 0.5, alignerOne moves from y 2 to 2.5 only once.
	/// </summary>
	bool hasEnabled = false;
	void OnEnable()
	{
		if(PurchaseManager.Instance.purchasedIAPBefore && !hasEnabled)
		{
			hasEnabled = true;
			
			if(alignerOne != null)
			{
				alignerOne.transform.position = new Vector3(	alignerOne.transform.position.x,
																alignerOne.transform.position.y + YOffsetOne,
																alignerOne.transform.position.z);
			}
			
			if(alignerTwo != null)
			{
				alignerTwo.transform.position = new Vector3(	alignerTwo.transform.position.x,
																alignerTwo.transform.position.y + YOffestTwo,
																alignerTwo.transform.position.z);
			}
			
			if(alignerThree != null)
			{
				alignerThree.transform.position = new Vector3(	alignerThree.transform.position.x,
																alignerThree.transform.position.y + YOffsetThree,
																alignerThree.transform.position.z);
			}
		}
	}
}
