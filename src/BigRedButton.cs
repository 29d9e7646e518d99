/*
 * Simulates a physical push button whose body is a separate rigidbody. A collision reported
 * through ButtonCollision starts position checking, and Update then pushes the body upward and
 * clamps its local y between -40 and 0. Reaching the bottom registers a press and returning to the
 * top registers a release. A press freezes the body as kinematic, and only with buttonPopsBackUp
 * does a timer later free it to rise again. Each press or release plays or stops the listed
 * animations, or invokes RemoteActivate or RemoteDeactivate by name on the listed scripts.
 */
using UnityEngine;

public class BigRedButton : MonoBehaviour {
	public float speedOfButtonRaising = 50.0f;
	
	private const float maxButtonYPos = 0f;
	private const float minButtonYPos = -40f;
	
	public GameObject button;
	
	public System.Collections.Generic.List<Animation> animationsToTriggerOnDown;
	public System.Collections.Generic.List<Animation> animationsToTriggerOnUp;
	
	public System.Collections.Generic.List<MonoBehaviour> scriptsToTriggerOnDown;
	public System.Collections.Generic.List<MonoBehaviour> scriptsToTriggerOnUp;
	
	/// <summary>
	/// True while a press can still be registered; false from the bottom press until the body is
	/// back at the top.
	/// </summary>
	bool waitingToBeTriggeredOnButtonDown = true;
	public bool activateOnButtonDown = true;
	public bool usingAnimations = false;
	public bool useSeperateUpAnimations = false;
	
	/// <summary>
	/// Set by a collision or by the pop-back timer; while true, Update drives the body upward and
	/// watches both limits.
	/// </summary>
	bool checkButtonPosition = false;
	
	public bool buttonPopsBackUp = false;
	
	public bool triggerActionOnButtonUp = false;
	public bool activateOnButtonUp = false;
	public bool toggleActivateOnButtonUp = false;
	
	float buttonXPos;
	
	public bool toggleActivateOnButtonDown = false;
	
	public float durationButtonStaysPressedDown = 0f;
	float buttonTimer;
	
	void Awake() {
		// A non-positive duration is replaced so the pop-back timer always starts positive and the
		// countdown branch runs.
		if (this.durationButtonStaysPressedDown <= 0f) {
			this.durationButtonStaysPressedDown = 0.05f;
		}
	}
	
	void Start() {
		// Captured once; Update restores this x every frame so the body only moves vertically.
		this.buttonXPos = this.button.transform.localPosition.x;
	}
	
	private void PushButtonUp() {
		button.rigidbody.AddRelativeForce(Vector2.up * speedOfButtonRaising);
	}
	
	void Update () {
		
		
		Vector3 pos = button.transform.localPosition;
		if (this.checkButtonPosition) {
			bool pushButtonUp = true;
			button.rigidbody.AddRelativeForce(Vector2.up * speedOfButtonRaising);

			if (pos.y >= maxButtonYPos) {
				pos.y = maxButtonYPos;
				button.transform.rigidbody.velocity = Vector3.zero;
				if (this.waitingToBeTriggeredOnButtonDown == false) {
					this.waitingToBeTriggeredOnButtonDown = true;
					if (triggerActionOnButtonUp == true) {
						ButtonStateChanged(false);
					}
				}
				this.checkButtonPosition = false;
				
			} else if (pos.y <= minButtonYPos) {
				pos.y = minButtonYPos;
				button.transform.rigidbody.velocity = Vector3.zero;
				if (this.waitingToBeTriggeredOnButtonDown == true) {
					// just pushed the button down
					this.waitingToBeTriggeredOnButtonDown = false;
					// Skips the extra PushButtonUp on the frame the press registers, so the body
					// stays at the bottom.
					pushButtonUp = false;					
					
					this.checkButtonPosition = false;
					// Kinematic freezes the body and makes ButtonCollision ignore hits; without
					// buttonPopsBackUp the timer never starts, so the button stays down.
					button.transform.rigidbody.isKinematic = true;
					if (this.buttonPopsBackUp) {
						buttonTimer = durationButtonStaysPressedDown;
					} 
					ButtonStateChanged(true);
				}
			}
	
			if (pushButtonUp == true && this.buttonTimer <= 0.0f) {
				PushButtonUp();

			}
	
			pos.x = 0;
			this.button.transform.localPosition = pos;
		} else if (this.buttonTimer > 0f) {
			buttonTimer -= Time.deltaTime;
			if (buttonTimer <= 0f) {
				button.transform.rigidbody.isKinematic = false;
				buttonTimer = 0f;
				checkButtonPosition = true;
			}
		}
		
		// This clamp runs every frame whatever the state, zeroing linear and angular velocity at
		// either limit.
		pos = button.transform.localPosition;
		if (pos.y > maxButtonYPos) {
			pos.y = maxButtonYPos;
			button.transform.rigidbody.velocity = Vector3.zero;
			button.transform.rigidbody.angularVelocity = Vector3.zero;
		} else if (pos.y < minButtonYPos) {
			pos.y = minButtonYPos;
			button.transform.rigidbody.velocity = Vector3.zero;
			button.transform.rigidbody.angularVelocity = Vector3.zero;
		}
		pos.x = buttonXPos;
		button.transform.localPosition = pos;
	}
	
	public void ButtonCollision(Collision other) {
		
		if (button.transform.rigidbody.isKinematic == true) {
			return;
		}
		
		this.checkButtonPosition = true;
	}
	
	void ButtonStateChanged(bool buttonDown) {

		if (buttonDown == true) {
			TriggerButtonDownAction(activateOnButtonDown);
			// Flipped after the action, so with the flag starting true, successive presses go
			// activate, deactivate, activate.
			if (this.toggleActivateOnButtonDown == true) {
					this.activateOnButtonDown = !this.activateOnButtonDown;
			}
			Constants.IncStat(Constants.STATSButtonsPushed);
		} else {
			TriggerButtonUpAction(activateOnButtonUp);
			if (this.toggleActivateOnButtonUp == true) {
				this.activateOnButtonUp = !this.activateOnButtonUp;
			}
		}
	}
	
	void TriggerButtonDownAction(bool activate) {
		if (usingAnimations) {
			if (animationsToTriggerOnDown.Count > 0) {
				if (activate == true) {
					foreach (Animation anim in animationsToTriggerOnDown) {
						anim.Play();
					}
				} else {
					foreach (Animation anim in animationsToTriggerOnDown) {
						anim.Stop();
					}
				}
			}
			
		} else {
			if (scriptsToTriggerOnDown.Count > 0) {
				foreach (MonoBehaviour script in scriptsToTriggerOnDown) {
				if (script != null) {
					// Calls the method by name with no delay; HammerMill defines both names.
					script.Invoke((activate==true)?"RemoteActivate":"RemoteDeactivate", 0);
				}
				}
			}
		}
	}
	void TriggerButtonUpAction(bool activate) {
		// The release reuses the down animations unless separate ones are chosen, while scripts
		// always come from scriptsToTriggerOnUp.
		System.Collections.Generic.List<Animation> upAnimations = useSeperateUpAnimations ? animationsToTriggerOnUp : animationsToTriggerOnDown;
		if (usingAnimations) {
			if (upAnimations.Count > 0) {
				if (activate == true) {
					foreach (Animation anim in upAnimations) {
						anim.Play();
					}
				} else {
					foreach (Animation anim in upAnimations) {
						anim.Stop();
					}
				}
			}
			
		} else {
			if (scriptsToTriggerOnUp.Count > 0) {
				foreach (MonoBehaviour script in scriptsToTriggerOnUp) {
					if (script != null) {
						script.Invoke((activate==true)?"RemoteActivate":"RemoteDeactivate", 0);				
					}
				}
			}
		}
	}
}
