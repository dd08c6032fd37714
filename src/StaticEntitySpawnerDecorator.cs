/*
 * Holds the level's static entity spawners grouped by chunk key, loads and saves them as an XML
 * file, and gives each chunk its spawners when the chunk is decorated. It also serves as the
 * editor's selection-box callback. Each spawner box is named by the spawner's position string, and
 * each callback parses that name back into a position to find the spawner in its chunk's list.
 * Moves, resizes and deletes keep the chunk's own spawner list, the per-chunk dictionary and the
 * boxes in step. Activating a box shows a second box for the trigger area.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class StaticEntitySpawnerDecorator : ISelectionBoxCallback, IDynamicDecorator
{
    private World world;
    /// <summary>
    /// Keyed by the chunk key of the spawner's x and z. Add creates lists on demand, and the move
    /// and delete paths drop a key once its list becomes empty.
    /// </summary>
    private Dictionary<long, EntitySpawnerList> chunkEntitySpawnerLists = new Dictionary<long, EntitySpawnerList>();

    public StaticEntitySpawnerDecorator(World _world)
    {
        world = _world;

        Log.Out("SelectionBoxManager.Instance: " + SelectionBoxManager.Instance);
        if (SelectionBoxManager.Instance != null)
        {
            // Registers the spawner box category, visible only in the editor, and a separate
            // trigger-area category; both send their callbacks to this object.
            SelectionBoxManager.Instance.AddCategory("EntitySpawner", SelectionBoxManager.ColEntitySpawnerActive, SelectionBoxManager.ColEntitySpawnerInactive, SelectionBoxManager.ColEntitySpawnerFaceSel, true, "EntitySpawner", this);
            SelectionBoxManager.Instance.SetVisible("EntitySpawner", _world.IsEditor() == true);
            SelectionBoxManager.Instance.AddCategory("EntitySpawnerTriggerArea", SelectionBoxManager.ColEntitySpawnerTrigger, SelectionBoxManager.ColEntitySpawnerTrigger, SelectionBoxManager.ColEntitySpawnerTrigger, false, null, this);
        }
    }

    /// <summary>
    /// Loads the entity spawners of a level from its entityspawners.xml file.
    /// </summary>
    /// <param name="_path">What directory to find the level in.</param>
    /// <param name="_levelName">The level whose spawners are loaded.</param>
    public bool Load(string _path, string _levelName)
    {
        // A missing file returns false. Once the file exists the method returns true even when
        // parsing fails; that failure is only logged.
        if (!GameUtils.FileExists(_path + "/" + _levelName + "/entityspawners.xml"))
        {
            return false;
        }
        try
        {
            EntitySpawnerList spawners = new EntitySpawnerList();

            XmlLoader xmlLoader = new XmlLoader(_path, _levelName + "/entityspawners.xml");
            foreach (XmlNode node in xmlLoader.document.DocumentElement)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name.Equals("entityspawner"))
                {
                    XmlElement element = (XmlElement)node;

                    string className = element.GetAttribute("class");
                    if (!EntitySpawnerClass.list.ContainsKey(className))
                    {
                        // An unknown class aborts the whole load. This happens before the Clear
                        // below, so the spawners already held are kept.
                        throw new Exception("Entity spawner class '" + className + "' not found!");
                    }

                    spawners.Add(new EntitySpawner(
                        className,
                        new Vector3i(GameUtils.ParseVector3(element.GetAttribute("pos"))),
                        new Vector3i(GameUtils.ParseVector3(element.GetAttribute("size"))),
                        int.Parse(element.GetAttribute("trigger"))
                    ));

                }
            }

            // Replaces all held spawners. Add with false files each spawner by chunk without
            // touching chunks or boxes.
            chunkEntitySpawnerLists.Clear();
            foreach (EntitySpawner es in spawners)
            {
                Add(es, false);
            }
        }
        catch (Exception ex)
        {
            Log.Error("Loading entity spawners file for level '" + _levelName + "': " + ex.Message);
        }

        return true;
    }

    /// <summary>
    /// Flattens all chunk lists and writes one element per spawner, with vectors in their string
    /// form, which is the format Load parses back. Any exception is logged and returns false.
    /// </summary>
    public bool Save(string _path, string _levelName)
    {
        EntitySpawnerList spawners = new EntitySpawnerList();
        foreach (EntitySpawnerList esList in chunkEntitySpawnerLists.Values)
        {
            spawners.AddRange(esList);
        }

        try
        {
            StreamWriter writer = new StreamWriter(_path + "/" + _levelName + "/entityspawners.xml");
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            writer.WriteLine("<entityspawners>");

            foreach (EntitySpawner es in spawners)
            {
                writer.WriteLine("    <entityspawner class=\"" + es.entitySpawnerClassName + "\" pos=\"" + es.position + "\" size=\"" + es.size + "\" trigger=\"" + es.triggerDiameter + "\"/>");
            }

            writer.WriteLine("</entityspawners>");
            writer.Close();

            return true;
        }
        catch (Exception ex)
        {
            Log.Error(ex.ToString());
            return false;
        }
    }

    // -------------- dynamic decorator stuff ----------------

    public void DecorateChunk(World _world, Chunk _chunk, System.Random _random)
    {
        // Copies the spawners stored under this chunk's key into the chunk's own list; a chunk
        // with no entry is left unchanged.
        long key = _chunk.Key;
        EntitySpawnerList esList = null;
        if (chunkEntitySpawnerLists.TryGetValue(key, out esList))
        {
            for (int i = 0; i < esList.Count; i++)
            {
                _chunk.GetEntitySpawners().Add(esList[i]);
            }
        }
    }

    public string Add(EntitySpawner _es, bool _bAddToChunkAndAddBoundingBox)
    {
        // Spawners whose x and z fall in the same chunk share one key and one list.
        long key = WorldChunkCache.MakeChunkKey(World.toChunkXZ(_es.position.x), World.toChunkXZ(_es.position.z));
        EntitySpawnerList esList = null;
        if (!chunkEntitySpawnerLists.TryGetValue(key, out esList))
        {
            esList = new EntitySpawnerList();
            chunkEntitySpawnerLists.Add(key, esList);
        }
        esList.Add(_es);

        // With the flag set and the chunk loaded, the spawner is also added to the chunk and given
        // a box named by its position, and that name is returned. Otherwise null is returned,
        // although the spawner stays stored.
        if (_bAddToChunkAndAddBoundingBox)
        {
            Chunk chunk = (Chunk)world.GetChunkFromWorldPos(_es.position);
            if (chunk != null)
            {
                chunk.GetEntitySpawners().Add(_es);
                string name = "" + _es.position;
                SelectionBoxManager.Instance.AddSelectionBox("EntitySpawner", name, _es.position - _es.size * 0.5f, _es.size);
                return name;
            }
        }

        return null;
    }

    /// <summary>
    /// Empties each cached chunk's spawner list but keeps the dictionary, so
    /// CopyAllSpawnersIntoWorld can put the spawners back. Copying without clearing first would add
    /// each spawner twice.
    /// </summary>
    public void CleanAllSpawnersFromWorld(World _world)
    {
        List<Chunk> array = _world.ChunkCache.GetChunkArrayCopySync();
        for (int j = 0; j < array.Count; j++)
        {
            Chunk chunk = (Chunk)array[j];
            chunk.GetEntitySpawners().Clear();
        }
    }

    // put the entityspawners back onto chunks
    public void CopyAllSpawnersIntoWorld(World _world)
    {
        // Chunks missing from the cache are skipped.
        foreach (long key in chunkEntitySpawnerLists.Keys)
        {
            Chunk c = (Chunk)_world.ChunkCache.GetChunkSync(key);
            if (c != null)
            {
                c.GetEntitySpawners().AddRange(chunkEntitySpawnerLists[key]);
            }
        }
    }

    public bool OnSelectionBoxActivated(string _category, string _name, bool _bActivated)
    {
        // Returns true even when no spawner matches the name.
        EntitySpawner spawner = _getFromSelectionName(_name);
        if (spawner == null)
        {
            return true;
        }

        if (_bActivated)
        {
            // Uses the same trigger-area size as EntitySpawnerWindow: the diameter on x and z, the
            // spawner height plus 2 on y, centred on the position.
            Vector3i size_ = new Vector3i(spawner.triggerDiameter, spawner.size.y + 2, spawner.triggerDiameter);
            SelectionBoxManager.Instance.AddSelectionBox("EntitySpawnerTriggerArea", "" + _name, spawner.position - size_ * 0.5f, size_);
        }
        else
        {
            SelectionBoxManager.Instance.Remove("EntitySpawnerTriggerArea", "" + _name);
        }

        return true;
    }

    public EntitySpawner Get(string _name)
    {
        return _getFromSelectionName(_name);
    }

    private EntitySpawner _getFromSelectionName(string _selBoxName)
    {
        // Returns the first spawner in the parsed position's chunk list whose position equals it,
        // or null when there is none.
        Vector3i blockPos = Vector3i.Parse(_selBoxName);
        long chunkKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(blockPos.x), World.toChunkXZ(blockPos.z));
        EntitySpawnerList esList = null;
        if (chunkEntitySpawnerLists.TryGetValue(chunkKey, out esList))
        {
            for (int i = 0; i < esList.Count; i++)
            {
                if (esList[i].position.Equals(blockPos))
                {
                    return esList[i];
                }
            }
        }
        return null;
    }

    // --------------- SelectionBoxCallback ----------------

    public void OnSelectionBoxMoved(string _category, string _name, Vector3 _moveVector)
    {
        EntitySpawner spawner = _getFromSelectionName(_name);
        if (spawner == null)
        {
            return;
        }

        Vector3i oldPos = spawner.position;
        // The box is moved and renamed to the new position string at once, because later callbacks
        // find the spawner by parsing that name.
        spawner.position += new Vector3i(_moveVector);
        SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, spawner.position - spawner.size * 0.5f, spawner.size);
        SelectionBoxManager.Instance.Rename(_category, _name, "" + spawner.position);

        // The trigger-area box still carries the old name, so it is moved and renamed along with
        // the spawner box.
        Vector3i size_ = new Vector3i(spawner.triggerDiameter, spawner.size.y + 2, spawner.triggerDiameter);
        SelectionBoxManager.Instance.SetPositionAndScale("EntitySpawnerTriggerArea", _name, spawner.position - size_ * 0.5f, size_);
        SelectionBoxManager.Instance.Rename("EntitySpawnerTriggerArea", _name, "" + spawner.position);

        // did we move over a chunk border?
        long oldKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(oldPos.x), World.toChunkXZ(oldPos.z));
        long newKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(spawner.position.x), World.toChunkXZ(spawner.position.z));
        if (newKey != oldKey)
        {
            // Only when the chunk key changes is the spawner moved between the two chunks' own
            // lists and then refiled in the dictionary by Add under the new key.
            Chunk oldChunk = (Chunk)world.GetChunkFromWorldPos(oldPos);
            oldChunk.GetEntitySpawners().Remove(spawner);

            Chunk newChunk = (Chunk)world.GetChunkFromWorldPos(spawner.position);
            newChunk.GetEntitySpawners().Add(spawner);

            EntitySpawnerList esList = null;
            if (chunkEntitySpawnerLists.TryGetValue(oldKey, out esList))
            {
                for (int i = 0; i < esList.Count; i++)
                {
                    if (esList[i].position.Equals(spawner.position))
                    {
                        esList.RemoveAt(i);
                        if (esList.Count == 0)
                        {
                            chunkEntitySpawnerLists.Remove(oldKey);
                        }
                        break;
                    }
                }
            }

            Add(spawner, false);
        }
    }


    public void OnSelectionBoxSized(string _category, string _name, int _dTop, int _dBottom, int _dNorth, int _dSouth, int _dEast, int _dWest)
    {
        EntitySpawner spawner = _getFromSelectionName(_name);
        if (spawner == null)
        {
            return;
        }

        // Only the east, top and north deltas are used, at four units per step, and the box stays
        // centred, so it grows on both sides. Each axis is kept at least 3; size 5 with _dEast -1
        // becomes 1 and is raised to 3.
        spawner.size += new Vector3i(_dEast * 4, _dTop * 4, _dNorth * 4);
        if (spawner.size.x < 3) spawner.size.x = 3;
        if (spawner.size.y < 3) spawner.size.y = 3;
        if (spawner.size.z < 3) spawner.size.z = 3;

        SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, spawner.position - spawner.size * 0.5f, spawner.size);
    }

    public bool OnSelectionBoxDelete(string _category, string _name)
    {
        EntitySpawner spawner = _getFromSelectionName(_name);
        if (spawner == null)
        {
            return false;
        }

        // Removes the spawner from its chunk and from the dictionary list, matched by position. An
        // emptied list drops its key, and false is returned only when the name matches no spawner.
        Chunk chunk = (Chunk)world.GetChunkFromWorldPos(spawner.position);
        chunk.GetEntitySpawners().Remove(spawner);

        long chunkKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(spawner.position.x), World.toChunkXZ(spawner.position.z));
        EntitySpawnerList esList = null;
        if (chunkEntitySpawnerLists.TryGetValue(chunkKey, out esList))
        {
            for (int i = 0; i < esList.Count; i++)
            {
                if (esList[i].position.Equals(spawner.position))
                {
                    esList.RemoveAt(i);
                    if (esList.Count == 0)
                    {
                        chunkEntitySpawnerLists.Remove(chunkKey);
                    }
                    break;
                }
            }
        }

        return true;
    }

    public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
    {
        // Only hiding the box and showing its properties are offered.
        return _criteria == EnumSelectionBoxAvailabilities.CanSetInvisible || _criteria == EnumSelectionBoxAvailabilities.CanShowProperties;
    }

    public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
    {
        string category, name;
        // The window is toggled only when the selection is an entity spawner box; _bVisible is not
        // consulted.
        if (SelectionBoxManager.Instance.GetSelected(out category, out name))
        {
            if (category.Equals("EntitySpawner"))
            {
                _windowManager.SwitchVisible(EntitySpawnerWindow.WindowName);
            }
        }
    }

    public List<EntitySpawner> GetSpawners()
    {
        // Builds a fresh flat list from all chunk lists on each call, in dictionary order.
        List<EntitySpawner> list = new List<EntitySpawner>();
        foreach (EntitySpawnerList esList in chunkEntitySpawnerLists.Values)
        {
            list.AddRange(esList);
        }
        return list;
    }
}
