/*
 * Builds a hub layout from the hub and lot sizes, a path block and a path width, and returns its
 * lots, paths and exit points.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IHubGenerator
{
    void Init(Vector2 _hubSize, Vector2 _lotSize, BlockValue _pathMaterial, float _pathWidth);

    List<BiomeCell.Lot> GetLots();

    List<BiomeCell.Path> GetPaths();

    List<Vector2> GetHubExitPoints();
}
