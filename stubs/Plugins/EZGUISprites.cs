// Stands in for EZ GUI / SpriteManager 2 (Above and Beyond Software): a small working replacement
// of the sprites, text, buttons and screen placement that the scripts call. Nothing is drawn.
using UnityEngine;

/// <summary>
/// A named animation of a PackedSprite (the frames themselves are art, not kept here).
/// </summary>
public class UVAnimation
{
	public string name;
}

/// <summary>
/// A sprite from a packed atlas: a list of animations of which one is current, a colour, a size and UVs.
/// </summary>
public class PackedSprite : MonoBehaviour
{
	public UVAnimation[] animations = new UVAnimation[0];
	public Color color = Color.white;
	public float width;
	public float height;

	Rect uvs = new Rect(0f, 0f, 1f, 1f);
	int curAnimIndex = -1;

	// Host/test side: the index of the current animation (-1 before any).
	public int CurrentAnimIndex { get { return curAnimIndex; } }

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// An index with no animation changes nothing.
	public void PlayAnim(int index)
	{
		if (index < 0 || index >= animations.Length)
		{
			Debug.LogWarning("PackedSprite " + name + ": no animation " + index);
			return;
		}
		curAnimIndex = index;
	}

	public void PlayAnim(string animName)
	{
		for (int i = 0; i < animations.Length; i++)
		{
			if (animations[i] != null && animations[i].name == animName)
			{
				PlayAnim(i);
				return;
			}
		}
		Debug.LogWarning("PackedSprite " + name + ": no animation \"" + animName + "\"");
	}

	// Stops on the frame shown; the current animation stays.
	public void StopAnim()
	{
	}

	public Rect GetUVs()
	{
		return uvs;
	}

	public void SetUVs(Rect uv)
	{
		uvs = uv;
	}
}

/// <summary>
/// A line of text drawn from a font atlas.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

/// <summary>
/// A button. A tap reaches the game through the host (Host.Press), as EZ GUI invokes a handler by name.
/// </summary>
public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL,
		ACTIVE
	}

	public float width;

	// ACTIVE while the player holds the button: set by the host while its finger is on it.
	public CONTROL_STATE controlState { get; set; }
}

/// <summary>
/// A button that acts on press, with a tint colour.
/// </summary>
public class UIActionBtn : UIButton
{
	public Color color = Color.white;

	public void SetColor(Color c)
	{
		color = c;
	}
}

/// <summary>
/// Places its object at a position on the screen, from its bottom-left corner or its centre.
/// </summary>
public class EZScreenPlacement : MonoBehaviour
{
	public enum HORIZONTAL_ALIGN
	{
		NONE,
		SCREEN_CENTER
	}

	public enum VERTICAL_ALIGN
	{
		NONE,
		SCREEN_CENTER
	}

	public struct RelativeTo
	{
		public HORIZONTAL_ALIGN horizontal;
		public VERTICAL_ALIGN vertical;
	}

	// Pixels from the anchor (x right, y up); z is the distance in front of the camera.
	public Vector3 screenPos;
	public RelativeTo relativeTo;

	// Takes the main camera and moves the object to screenPos on it.
	public void SetCamera()
	{
		Camera cam = Camera.main;
		float x = screenPos.x;
		float y = screenPos.y;
		if (relativeTo.horizontal == HORIZONTAL_ALIGN.SCREEN_CENTER)
			x += Screen.width / 2f;
		if (relativeTo.vertical == VERTICAL_ALIGN.SCREEN_CENTER)
			y += Screen.height / 2f;

		transform.position = cam.ScreenToWorldPoint(new Vector3(x, y, screenPos.z));
	}
}
