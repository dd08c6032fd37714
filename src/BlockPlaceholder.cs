/// <summary>
/// A block whose properties are a name of "unknown." plus its BlockId and the default material.
/// </summary>
public class BlockPlaceholder : Block
{
	public BlockPlaceholder()
	{
	}

	public override void ParseProperties()
	{
		this.SetBlockName("unknown." + this.BlockId);
		this.Material = BlockMaterial.DefaultMaterial;
	}
}
