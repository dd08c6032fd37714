/*
 * Component that keeps a ChunkCluster reference on a Unity GameObject.
 */
using UnityEngine;

public class WorldRefMono : MonoBehaviour
{
	public ChunkCluster ChunkCluster;
}
