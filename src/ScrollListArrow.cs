/*
 * Update hides this arrow's renderer when the snapped item is at the end the arrow points to.
 * Scroll moves one item that way at scrollSpeed, and Start snaps to item 1 at once.
 */
using UnityEngine;

public class ScrollListArrow : MonoBehaviour
{
	private enum Disable
	{
		Left, Right, None
	}
	public UIScrollList scrollList;
	public bool leftArrow;
	public bool rightArrow;
	public float scrollSpeed = 0.75f;
	Disable disable = Disable.None;
	
	public void Start()
	{
		scrollList.ScrollToItem(1, 0f);
	}
	
	public void Update()
	{
		
		// Index 0 is tested first, so in a one-item list only the left arrow hides.
		if( scrollList.SnappedItem.Index == 0 )
		{
			disable = Disable.Left;
		}
		else if( scrollList.SnappedItem.Index == scrollList.Count-1 )
			disable = Disable.Right;
		else
		{
			disable = Disable.None;
		}
		switch( disable )
		{
		case Disable.Left:
			if( leftArrow )
			{ 
				renderer.enabled = false;
				
			}
			else
				renderer.enabled = true;
			break;
		case Disable.Right:
			if( rightArrow )
				
				renderer.enabled = false;
			
			else
				renderer.enabled = true;
			break;
		case Disable.None:
			renderer.enabled = true;
			break;
		}
	}
	
	public void Scroll()
	{
		IUIListObject item = scrollList.SnappedItem;
		
		if( item != null )
		{
			// Any arrow without leftArrow set scrolls right, whatever rightArrow holds.
			if( leftArrow )
			{
				int itemIndex = item.Index - 1;
				// This bound keeps the target within 0 to Count-1, so pressing at either end does
				// nothing.
				if( itemIndex >= 0 )
					scrollList.ScrollToItem( itemIndex, scrollSpeed );
			}
			else
			{
				int itemIndex = item.Index + 1;
				if( itemIndex < scrollList.Count )
					scrollList.ScrollToItem( itemIndex, scrollSpeed );
			}
		}
	}
}
