public class ItemToggle : ItemActivatable
{
    public ItemToggle()
    {
    }

    /// <summary>
    /// Flips bit 0 through IsActivated and SetActivated, so any overrides of those are used.
    /// </summary>
    public void Toggle(ref ItemValue _item)
    {
        //inverting the state of a light -> set it on if off  vice versa
        bool b_switch;
       
        if (IsActivated(_item)){
        	b_switch = false;
        }else
        {
        	b_switch = true;
        }
        
        SetActivated(ref _item, b_switch);
    }

}
