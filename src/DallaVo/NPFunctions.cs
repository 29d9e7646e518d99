/*
 * Enables or disables the MeshRenderer on a GameObject and on its direct children only; deeper
 * descendants and objects without a MeshRenderer are left untouched.
 */
using UnityEngine;

namespace DallaVo
{
	public class NPFunctions : MonoBehaviour
	{
		public static void ToggleRenderer(GameObject gameObject, bool enabled)
		{
			Transform parentTransform = gameObject.transform;
			MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
			
			if(meshRenderer)
			{
				meshRenderer.enabled = enabled;
			}
			
			foreach(Transform child in parentTransform)
			{
				MeshRenderer childRenderer = child.gameObject.GetComponent<MeshRenderer>();
				
				if(childRenderer != null)
				{
					childRenderer.enabled = enabled;
				}
			}
		}
	}
}
