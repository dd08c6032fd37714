/// <summary>
/// Reading the item teaches a recipe; Title and Description tell which.
/// </summary>
public class ItemActionLearnRecipe : ItemAction
{
	public string Title;

	public string Description;
}
