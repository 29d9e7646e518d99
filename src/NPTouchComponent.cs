using UnityEngine;
using DallaVo;

/// <summary>
/// Base for touch handlers; subclasses override only the events they need.
/// </summary>
public class NPTouchComponent : MonoBehaviour {
	/// <summary>
	/// Return true to "retain" the touch (ownsTouch = true).
	/// </summary>
	public virtual bool touchDown(NPTouch touch) {
	
		return false;
	}
	
	public virtual bool touchMove(NPTouch touch) {
		
		return false;
	}
	
	public virtual bool touchUp(NPTouch touch) {

		return false;
	}
	
	public virtual void touchesUpdated() {
		
	}
	
	/// <summary>
	/// A cancelled touch is handled as a touch up by default, so overrides of touchUp also cover
	/// cancels.
	/// </summary>
	public virtual void touchCancel(NPTouch touch) {
		touchUp(touch);
	}
}
