/// <summary>
/// Input widget kinds: Dropdown is 0 and Textbox is 1.
/// </summary>
public enum GOInputType
{
	Dropdown,
	Textbox
}
