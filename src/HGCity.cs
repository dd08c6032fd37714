/*
 * Lays out a city hub inside a biome cell from a seed. Init runs two steps in a fixed order.
 * First, a grid of city blocks is placed around a position; blocks too close to the cell edge are
 * dropped, and four highway paths are traced around each kept block. Second, each kept block is
 * split into four quadrant lots, with commercial, residential or industrial prefabs that fit the
 * biome and the city township. The getters then hand back the blocks and lots together, the path
 * list and the exit point list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class HGCity : IHubGenerator
{
    /// <summary>
    /// Filled by CreatePathOutline and read by CreateCityBlocks, so the outline step must run
    /// first.
    /// </summary>
    private List<BiomeCell.Lot> m_CityBlocks;
    private List<BiomeCell.Lot> m_InnerLots;
    private List<BiomeCell.Path> m_Paths;
    private List<Vector2> m_HubExitPoints;

    /// <summary>
    /// Holds twice the block count passed to Init on each axis.
    /// </summary>
    private Vector2 m_HubSize;
    private BiomeCell m_BiomeCell;
    private Vector2 m_Position;
    private Vector2 m_BlockSize;

    private int m_Seed;
    /// <summary>
    /// Counts how many inner lots each prefab name has been given, and is reset on every
    /// CreateCityBlocks call.
    /// </summary>
    private Dictionary<string, int> m_SelectedPrefabs;
    private BiomeCell.TownshipType m_Type;

    /// <summary>
    /// Only creates the empty lists and stores the inputs; the getters return empty results until
    /// Init has run.
    /// </summary>
    public HGCity(BiomeCell _biomeCell, Vector2 _position, int _seed)
    {
        m_CityBlocks = new List<BiomeCell.Lot>();
        m_Paths = new List<BiomeCell.Path>();

        m_InnerLots = new List<BiomeCell.Lot>();
        m_HubExitPoints = new List<Vector2>();

        m_BiomeCell = _biomeCell;
        m_Position = _position;
        m_Seed = _seed;
    }

    /// <summary>
    /// Set information for hub generator to use
    /// </summary>
    public void Init(Vector2 _hubSizeInCityBlocks, Vector2 _blockSize, BlockValue _pathMaterial, float _pathWidth)
    {
        // Set before CreateCityBlocks runs, because its lowercase name is matched against each
        // prefab's allowed townships.
        m_Type = BiomeCell.TownshipType.City;
        // The doubling is halved again in CreatePathOutline, and the loop runs from -n to n-1. For
        // example, an input of (3, 2) gives 6 columns (-3..2) and 4 rows (-2..1).
        m_HubSize = _hubSizeInCityBlocks * 2;
        m_BlockSize = _blockSize;

        CreatePathOutline(_pathMaterial, _pathWidth / 2);
        CreateCityBlocks(5, 65);
    }

    private void CreatePathOutline(BlockValue _pathMaterial, float _halfPathWidth) //Create roads around hub
    {
        // One seeded sequence is used for the whole grid, so the same seed gives the same block
        // prefabs in the same order.
        Random random = new Random(m_Seed);

        // The step between block centers is the block size plus one full path width. For example,
        // a 60-unit block with a path width of 8 (half 4) gives a pitch of 68.
        var blockSize = new Vector2(m_BlockSize.x + _halfPathWidth * 2, m_BlockSize.y + _halfPathWidth * 2);

        int num1 = (int)(m_HubSize.x / 2.0);
        int num2 = (int)(m_HubSize.y / 2.0);
        for (var index1 = -num1; index1 < num1; ++index1)
        {
            for (var index2 = -num2; index2 < num2; ++index2)
            {
                var _blockCenterPos = new Vector2(m_Position.x + index1 * blockSize.x, m_Position.y + index2 * blockSize.y);
                var _cityBlockData = new BiomeCell.Lot();

                var biomeName = m_BiomeCell.Definition.Name.ToLower();
                var allPrefabs = BiomeGrid.Instance.PrefabDecorator.GetAllPrefabs();

                // Keeps CityBlock prefabs whose allowed biome list is empty or names this biome,
                // and whose disallowed list is empty or does not name it.
                var valueKeys = allPrefabs.Keys.Where(k =>
                    allPrefabs[k].prefabType.Equals(BiomeCell.LotType.CityBlock.ToString())
                    && ((allPrefabs[k].GetAllowedBiomes().Length == 0 ||
                     allPrefabs[k].GetAllowedBiomes().Contains(biomeName))
                    && (allPrefabs[k].GetDisallowedBiomes().Length == 0 ||
                    !(allPrefabs[k].GetDisallowedBiomes().Contains(biomeName))))
                    ).ToList();

                // This is drawn before the edge test, so skipped cells still use up a number.
                // Moving the test earlier changes every later pick for the same seed. An empty key
                // list makes the key lookup below throw.
                int index3 = random.Next(0, valueKeys.Count());

                _cityBlockData.PrefabName = valueKeys[index3];
                // The minimum corner is center - pitch/2 + 2·half = center - block/2 + half. With
                // center 0, block 60 and half 4 this gives -26..34, so each block is shifted by
                // half a path width toward positive x and y.
                _cityBlockData.WorldLotRect = new Rect(_blockCenterPos.x - blockSize.x / 2 + _halfPathWidth * 2,
                    _blockCenterPos.y - blockSize.y / 2 + _halfPathWidth * 2, m_BlockSize.x, m_BlockSize.y);

                _cityBlockData.MinCorner = _cityBlockData.WorldLotRect.min;
                _cityBlockData.MaxCorner = _cityBlockData.WorldLotRect.max;

                _cityBlockData.Type = BiomeCell.LotType.CityBlock;
                _cityBlockData.Height = 64f;

                // True only when the block center lies more than 1.5 block widths from the cell's
                // nearest edge, which is 90 units for a 60-unit block. Blocks that fail this test
                // are not kept.
                var isPartOfHubEdge = m_BiomeCell.GetDistanceFromClosestEdge(_cityBlockData.WorldLotRect.center) > m_BlockSize.x * 1.5f;

                if (!isPartOfHubEdge)
                    continue;

                m_CityBlocks.Add(_cityBlockData);

                var offset1 = _halfPathWidth;
                var offset2 = _halfPathWidth;

                // The four paths run top (left to right), right (down), bottom (right to left) and
                // left (up). Each sits half a path width outside the rect and reaches past the
                // corners so the paths meet. In the example, this block's right path lies at x=38,
                // the same line as the left path of the next block (min 42).
                HubGenerationHelper.CreatePathFromTo(new Vector2(_cityBlockData.MinCorner.x - offset2, _cityBlockData.MaxCorner.y + offset1), new Vector2(_cityBlockData.MaxCorner.x + offset2, _cityBlockData.MaxCorner.y + offset1), _halfPathWidth, _pathMaterial, BiomeCell.PathType.Highway, ref m_Paths);
                HubGenerationHelper.CreatePathFromTo(new Vector2(_cityBlockData.MaxCorner.x + offset1, _cityBlockData.MaxCorner.y + offset2), new Vector2(_cityBlockData.MaxCorner.x + offset1, _cityBlockData.MinCorner.y - offset2), _halfPathWidth, _pathMaterial, BiomeCell.PathType.Highway, ref m_Paths);
                HubGenerationHelper.CreatePathFromTo(new Vector2(_cityBlockData.MaxCorner.x + offset2, _cityBlockData.MinCorner.y - offset1), new Vector2(_cityBlockData.MinCorner.x - offset2, _cityBlockData.MinCorner.y - offset1), _halfPathWidth, _pathMaterial, BiomeCell.PathType.Highway, ref m_Paths);
                HubGenerationHelper.CreatePathFromTo(new Vector2(_cityBlockData.MinCorner.x - offset1, _cityBlockData.MinCorner.y - offset2), new Vector2(_cityBlockData.MinCorner.x - offset1, _cityBlockData.MaxCorner.y + offset2), _halfPathWidth, _pathMaterial, BiomeCell.PathType.Highway, ref m_Paths);
            }
        }
    }

    /// <summary>
    /// Splits every kept block into four quadrant lots. The _lotPadding value is used as an inset
    /// from the block's corner and from its center.
    /// </summary>
    private void CreateCityBlocks(int _lotPadding, int _lotHeight)
    {
        m_SelectedPrefabs = new Dictionary<string, int>();
        var yaw = _lotPadding;

        var biomeName = m_BiomeCell.Definition.Name.ToLower();
        var allPrefabs = BiomeGrid.Instance.PrefabDecorator.GetAllPrefabs();
        // Each quadrant is half the block minus 6 per axis, so a 60-unit block gives 24. A prefab
        // passes if its x/z footprint fits either way round.
        var lotSize = new Vector2((m_BlockSize.x / 2) - 6, (m_BlockSize.y / 2) - 6);

        var valueKeys = allPrefabs.Keys.Where(k =>
                    (allPrefabs[k].GetAllowedBiomes().Length == 0 || allPrefabs[k].GetAllowedBiomes().Contains(biomeName))
                    && (allPrefabs[k].GetDisallowedBiomes().Length == 0 || !(allPrefabs[k].GetDisallowedBiomes().Contains(biomeName)))
                    && (allPrefabs[k].prefabType.Equals(BiomeCell.LotType.Commercial.ToString())
                    || allPrefabs[k].prefabType.Equals(BiomeCell.LotType.Residential.ToString())
                    || allPrefabs[k].prefabType.Equals(BiomeCell.LotType.Industrial.ToString()))
                    && ((allPrefabs[k].size.x <= lotSize.x && allPrefabs[k].size.z <= lotSize.y) || (allPrefabs[k].size.x <= lotSize.y && allPrefabs[k].size.z <= lotSize.x))
                    && allPrefabs[k].GetAllowedTownships().Contains(m_Type.ToString().ToLower())
                    ).ToList();

        if (valueKeys.Count == 0) //No prefabs found to place in inner area of hub
            return;

        for (var index1 = 0; index1 < m_CityBlocks.Count; index1++)
        {
            var _cityBlockData = m_CityBlocks[index1];
            // The seed is m_Seed times the block index; a seed of 7 gives 0, 7, 14 and so on. The
            // first block is always seeded with 0, whatever m_Seed is.
            var random = new Random(m_Seed * index1);
            int index2 = random.Next(0, valueKeys.Count());
            // A prefab already counted more than once is replaced by one more draw. That
            // replacement is taken as it is, and its count is not updated.
            if (m_SelectedPrefabs.ContainsKey(valueKeys[index2]))
            {
                if (m_SelectedPrefabs[valueKeys[index2]] > 1) //prefab has already been used twice, find new prefab
                    index2 = random.Next(0, valueKeys.Count());
                else
                    m_SelectedPrefabs[valueKeys[index2]]++;
            }
            else
            {
                m_SelectedPrefabs.Add(valueKeys[index2], 1);
            }

            var lot = new BiomeCell.Lot();
            lot.PrefabName = valueKeys[index2];
            // The bottom-left quadrant: x and y start at MinCorner plus the padding, and each side
            // is the half block minus twice the padding. With a 60-unit block and padding 5, the
            // lot spans min+5..min+25, leaving 5 units before the center.
            lot.WorldLotRect = new Rect(_cityBlockData.MinCorner.x + yaw, _cityBlockData.MinCorner.y + yaw, _cityBlockData.MaxCorner.x - _cityBlockData.WorldLotRect.center.x - yaw * 2, _cityBlockData.MaxCorner.y - _cityBlockData.WorldLotRect.center.y - yaw * 2);
            lot.Height = _lotHeight;
            lot.RoadDirection = 3;

            // Each quadrant takes its next draws from the same per-block sequence, so the order of
            // quadrants changes which prefab each one gets.
            index2 = random.Next(0, valueKeys.Count());
            if (m_SelectedPrefabs.ContainsKey(valueKeys[index2]))
            {
                if (m_SelectedPrefabs[valueKeys[index2]] > 1) //prefab has already been used twice, find new prefab
                    index2 = random.Next(0, valueKeys.Count());
                else
                    m_SelectedPrefabs[valueKeys[index2]]++;
            }
            else
                m_SelectedPrefabs.Add(valueKeys[index2], 1);

            var lot1 = new BiomeCell.Lot();
            lot1.PrefabName = valueKeys[index2];
            // The bottom-right quadrant starts at the block center's x.
            lot1.WorldLotRect = new Rect(_cityBlockData.WorldLotRect.center.x + yaw, _cityBlockData.MinCorner.y + yaw, _cityBlockData.MaxCorner.x - _cityBlockData.WorldLotRect.center.x - yaw * 2, _cityBlockData.MaxCorner.y - _cityBlockData.WorldLotRect.center.y - yaw * 2);
            lot1.Height = _lotHeight;
            lot1.RoadDirection = 0;

            index2 = random.Next(0, valueKeys.Count());
            if (m_SelectedPrefabs.ContainsKey(valueKeys[index2]))
            {
                if (m_SelectedPrefabs[valueKeys[index2]] > 1) //prefab has already been used twice, find new prefab
                    index2 = random.Next(0, valueKeys.Count());
                else
                    m_SelectedPrefabs[valueKeys[index2]]++;
            }
            else
                m_SelectedPrefabs.Add(valueKeys[index2], 1);

            var lot2 = new BiomeCell.Lot();
            lot2.PrefabName = valueKeys[index2];
            // The top-left quadrant starts at the block center's y.
            lot2.WorldLotRect = new Rect(_cityBlockData.MinCorner.x + yaw, _cityBlockData.WorldLotRect.center.y + yaw, _cityBlockData.MaxCorner.x - _cityBlockData.WorldLotRect.center.x - yaw * 2, _cityBlockData.MaxCorner.y - _cityBlockData.WorldLotRect.center.y - yaw * 2);
            lot2.Height = _lotHeight;
            lot2.RoadDirection = 2;

            index2 = random.Next(0, valueKeys.Count());
            if (m_SelectedPrefabs.ContainsKey(valueKeys[index2]))
            {
                if (m_SelectedPrefabs[valueKeys[index2]] > 1) //prefab has already been used twice, find new prefab
                    index2 = random.Next(0, valueKeys.Count());
                else
                    m_SelectedPrefabs[valueKeys[index2]]++;
            }
            else
                m_SelectedPrefabs.Add(valueKeys[index2], 1);

            var lot3 = new BiomeCell.Lot();
            lot3.PrefabName = valueKeys[index2];
            // The top-right quadrant starts at the block center on both axes.
            lot3.WorldLotRect = new Rect(_cityBlockData.WorldLotRect.center.x + yaw, _cityBlockData.WorldLotRect.center.y + yaw, _cityBlockData.MaxCorner.x - _cityBlockData.WorldLotRect.center.x - yaw * 2, _cityBlockData.MaxCorner.y - _cityBlockData.WorldLotRect.center.y - yaw * 2);
            lot3.Height = _lotHeight;
            lot3.RoadDirection = 1;

            // The lots are added in groups of four per block: bottom-left (direction 3),
            // bottom-right (0), top-left (2), top-right (1).
            m_InnerLots.Add(lot);
            m_InnerLots.Add(lot1);
            m_InnerLots.Add(lot2);
            m_InnerLots.Add(lot3);
        }
    }

    public List<BiomeCell.Lot> GetLots()
    {
        // A new list is built on each call, with all city blocks first and their inner lots after
        // them.
        var _lots = new List<BiomeCell.Lot>();
        _lots.AddRange(m_CityBlocks);
        _lots.AddRange(m_InnerLots);

        return _lots;
    }

    public List<BiomeCell.Path> GetPaths()
    {
        // Returns the internal list itself, so changes a caller makes to it also change the list
        // this generator holds.
        return m_Paths;
    }

    public List<Vector2> GetHubExitPoints()
    {
        // Like GetPaths, this returns the internal list directly rather than a copy.
        return m_HubExitPoints;
    }
}
