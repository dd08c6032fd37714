/*
 * Loads and tears down the game's static world data from XML configuration: materials, mesh
 * texture atlases, blocks, buffs, items, entity classes, groups, sounds, recipes, loot, entity
 * groups and spawners. Init2 runs the loads once unless forced, in an order where later steps
 * build on earlier ones. Cleanup releases the data and clears the done flag, so the next Init2
 * reloads everything.
 */
using System;
using UnityEngine;
public class WorldStaticData
{
	private static bool bInitDone;
    public static void Init2(bool _bForce, MeshDescriptionCollection _mdc, bool _bDediServer)
    {
        // A repeated call without _bForce only logs and returns; with _bForce set, everything is
        // loaded again over the existing data.
        if (!_bForce && WorldStaticData.bInitDone)
        {
            Log.Out("WorldStaticData.Init() was already done");
            return;
        }
        MicroStopwatch microStopwatch = new MicroStopwatch();
        WorldStaticData.LoadSection("materials");
        MeshDescription.meshes = new MeshDescription[_mdc.meshes.Length];
        for (int i = 0; i < _mdc.meshes.Length; i++)
        {
            // Each mesh names its atlas class by type name; if Type.GetType cannot resolve it, it
            // returns null and Activator.CreateInstance throws.
            Type type = Type.GetType(_mdc.meshes[i].TextureAtlasClass);
            TextureAtlas textureAtlas = (TextureAtlas)Activator.CreateInstance(type);
            // The third argument is false on a dedicated server.
            textureAtlas.LoadTextureAtlas(i, _mdc, !_bDediServer);
            MeshDescription.meshes[i] = _mdc.meshes[i];
            MeshDescription.meshes[i].Init(i, textureAtlas);
        }
        WorldStaticData.LoadSection("blocks");
        WorldStaticData.LoadSection("buffs");
        // Runs after blocks: the items section first creates items from the loaded blocks, then
        // post-initializes the blocks.
        WorldStaticData.LoadSection("items");
        WorldStaticData.LoadSection("entityclasses");
        GroupsFromXml.CreateGroups(new XmlLoader("groups"));
        SoundsFromXml.CreateSounds(new XmlLoader("sounds"));
        RecipesFromXml.LoadRecipies(new XmlLoader(GameUtils.GetRelativePath("Data/Config"), "recipes.xml"));
        LootContainer.InitStatic();
        LootFromXml.LoadLootContainers(new XmlLoader("loot"));
        EntityGroupsFromXml.LoadEntityGroups(new XmlLoader("entitygroups").document);
        EntitySpawnerClassesFromXml.LoadEntitySpawnerClasses(new XmlLoader("spawning").document);
        EntityFactory.InitStatic();
        WorldStaticData.bInitDone = true;
        Log.Out(string.Format("WorldStaticData.Init() needed {0:F3}ms", GameUtils.MillisToSeconds(microStopwatch.ElapsedMilliseconds)));
    }
	private static void LoadSection(string _name)
	{
		WorldStaticData.LoadXmlSection(_name, new XmlLoader(_name));
	}
	/// <summary>
	/// Dispatches on the exact, case-sensitive section name, and unknown names do nothing. Some
	/// sections run a static init step before parsing.
	/// </summary>
	public static void LoadXmlSection(string _name, XmlLoader _xmlFile)
	{
		if (_name.Equals("materials"))
		{
			AIDirectorData.InitStatic();
			MaterialsFromXml.CreateMaterials(_xmlFile);
		}
		else if (_name.Equals("blocks"))
		{
			Block.InitializeBlocks();
			BlocksFromXml.CreateBlocks(_xmlFile);
		}
		else if (_name.Equals("buffs"))
		{
			BuffsFromXml.CreateBuffs(_xmlFile);
		}
		else if (_name.Equals("items"))
		{
			ItemBase.InitStatic();
			ItemsFromXml.CreateItemsFromBlocks();
			ItemsFromXml.CreateItems(_xmlFile);
			Block.PostInitializeBlocks();
			ItemBase.LateInitAll();
		}
		else if (_name.Equals("entityclasses"))
		{
			EntityClassesFromXml.LoadEntityClasses(_xmlFile);
		}
	}
	/// <summary>
	/// Only blocks, items and entityclasses have cleanup here; the AI director data loaded with
	/// materials is cleaned under blocks.
	/// </summary>
	public static void CleanupSection(string _name)
	{
		if (_name.Equals("blocks"))
		{
			AIDirectorData.Cleanup();
			MultiBuffClass.CleanupClasses();
			Block.ClearBlocks();
		}
		else if (_name.Equals("items"))
		{
			ItemBase.Cleanup();
		}
		else if (_name.Equals("entityclasses"))
		{
			EntitySpawnerClass.Cleanup();
		}
	}
	public static void Cleanup()
	{
		WorldStaticData.CleanupSection("blocks");
		WorldStaticData.CleanupSection("items");
		WorldStaticData.CleanupSection("entityclasses");
		AudioManager.AudioManagerConfig.Cleanup();
		CraftingManager.Cleanup();
		Groups.Cleanup();
		LootContainer.Cleanup();
		EntityClass.Cleanup();
		EntityGroups.Cleanup();
		EntityFactory.Cleanup();
		// Atlases are released before the mesh array is cleared, since they are reached only
		// through it.
		MeshDescription[] array = MeshDescription.meshes;
		for (int i = 0; i < array.Length; i++)
		{
			MeshDescription meshDescription = array[i];
			meshDescription.TextureAtlas.Cleanup();
		}
		MeshDescription.ClearMeshes();
		WorldStaticData.bInitDone = false;
	}
}
