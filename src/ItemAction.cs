using System.Collections.Generic;

/// <summary>
/// What an item does when used or attacked with; BuffActions are the buffs it may give.
/// </summary>
public class ItemAction
{
	public List<MultiBuffClassAction> BuffActions;
}
