/*
 * Holds one touch record built from either a Unity Touch or a mouse position, so callers can treat
 * both inputs the same way. It tracks the start, previous and current positions, the time alive
 * and whether the touch has become a drag. The constructors set the starting state. After that,
 * UpdateTouch or UpdateMouse must be called once per frame to advance the phase, accumulate
 * Time.deltaTime and latch the moved flag.
 */
using System;
using UnityEngine;

public class NPTouch
{

	//---Parameter-------------------------------

	private int _tapCount;

	private TouchPhase _touchPhase;

	private Vector2 _position;

	private Vector2 _lastPosition;

	private Vector2 _startPosition;

	private float _timeAlive;

	private bool _moved;

	private NPTouchComponent _parent;

	private int _fingerId;

	private bool _usingMouseEvents;

	//--Constructors------------------------------

	public NPTouch(Touch touch)
	{
		_usingMouseEvents = false;

		// make a copy of the given Touch

		_tapCount = touch.tapCount;
		_touchPhase = touch.phase;
		_position = touch.position;
		_lastPosition = _position;
		_startPosition = _position;
		_timeAlive = 0;
		_moved = false;
		_parent = null;
		_fingerId = touch.fingerId;
	}

	public NPTouch (Vector3 mousePosition)
	{
		_usingMouseEvents = true;
		
		_tapCount = 1;
		_touchPhase = TouchPhase.Began;
		_position = new Vector2(mousePosition.x, mousePosition.y);
		_lastPosition = _position;
		_startPosition = _position;
		_timeAlive = 0;
		_moved = false;
		_parent = null;
		_fingerId = 0;
	}

	//-----------------------------------

	public NPTouchComponent parent
	{
		get { return _parent; }
		set { _parent = value; }
	}

	public int fingerId
	{
		get { return _fingerId; }
		// This setter and those of the read-only properties below ignore the assigned value; state
		// changes only through the constructors and the Update methods.
		set {  }
	}

	public bool usingMouseEvents
	{
		get { return _usingMouseEvents; }
		set {  }
	}

	public Vector2 position
	{
		get { return _position; }
		set { }
	}

	public Vector2 startPosition
	{
		get { return _startPosition; }
		set { }
	}

	public float timeAlive
	{
		get { return _timeAlive; }
		set { }
	}

	public int tapCount
	{
		get { return _tapCount; }
		set { }
	}

	public TouchPhase phase
	{
		get { return _touchPhase; }
		set { }
	}

	public bool moved
	{
		get { return _moved; }
		set { _moved = value; }
	}

	//--Methods-------------------------------

	public void UpdateTouch(Touch touch)
	{
		_tapCount = touch.tapCount;
		_touchPhase = touch.phase;
		_lastPosition = _position;
		_position = touch.position;
		_timeAlive += Time.deltaTime;
		// moved latches: once HasMoved reports a drag it stays true unless reset through the
		// setter. For example, start (100,100) and position (107,108) are about 10.6 apart and
		// count as a drag, while (106,108) is exactly 10 apart and does not.
		if (!_moved) _moved = HasMoved();
	}

	public void UpdateMouse(Vector3 mousePosition, bool mouseUpEvent)
	{
		// The phase defaults to Stationary on each call. A mouse-up overrides movement and reports
		// Ended; otherwise any position change reports Moved.
		_touchPhase = TouchPhase.Stationary;
		_lastPosition = _position;

		_position.x = mousePosition.x;
		_position.y = mousePosition.y;	

	    _timeAlive += Time.deltaTime;
		if (!_moved) _moved = HasMoved();
		
		if (mouseUpEvent == true) // record mouse up as an ended touch
			_touchPhase = TouchPhase.Ended;
		else if (!Vector2.Equals(_position, _lastPosition))
			_touchPhase = TouchPhase.Moved;
	}

	//-------------------------
	// Check to see if the touch is considered drag (i.e. started in one position and ended in another )
	private bool HasMoved()
	{
		// measure distance from start position
		float moveDistance = Vector2.Distance(_startPosition, _position);

		// if it's more than 10 pizels considered drag
		if (moveDistance > 10f)
			return true;

		return false;
	}
}
