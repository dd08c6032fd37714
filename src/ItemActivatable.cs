public class ItemActivatable : ItemBase
{
    public ItemActivatable()
    {
    }

    //if item is activated
    public override bool IsActivated(ItemValue _value)
    {
        // Bit 0 of meta is the activation flag.
        return (_value.meta & 1) == 1;
    }

    //set item to activated
    public override void SetActivated(ref ItemValue _value, bool _activated)
    {
        if (_activated)
            _value.meta |= 1;
        else
            _value.meta &= 254;
    }
}
