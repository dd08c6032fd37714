using System.IO;

// The package members for the atmosphere data that NetPackage.cs reads, writes and applies.
public partial class WorldDataPackage
{
	private AtmosphereBlend biomeIntensity;

	public override PackageType GetPackageType()
	{
		return this.GetPackageType2();
	}

	public override void Read(BinaryReader _reader)
	{
		this.Read2(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		this.Write2(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		this.ApplyToWorld(_world, _netConnectionCallback);
	}

	public override int GetEstimatedPackageSize()
	{
		return this.GetDataSize();
	}
}
