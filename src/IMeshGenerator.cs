// Turns chunks into MeshBuilder geometry (ChunkMeshGenerator and its terrain subclass).
public interface IMeshGenerator
{
}
