/*
 * Editor window showing the properties of the entity spawner whose selection box is selected.
 * InitializeWindow fills the class list with non-dynamic spawner classes and resolves the selected
 * box name to a spawner through the StaticEntitySpawnerDecorator. DrawWindowContents runs each GUI
 * frame; it lets the user change the trigger diameter and class, and prints the chosen class's
 * Day(0) settings. Edits are assigned to the spawner that the decorator returned.
 */
using UnityEngine;

public class EntitySpawnerWindow : GuiWindow
{
    private GUICompList classList;
    private GUICompList spareList;
    private GameManager gameManager;
    /// <summary>
    /// Hides the base WindowName so the decorator can toggle this window by its type name.
    /// </summary>
    public new static string WindowName = typeof(EntitySpawnerWindow).Name;

    /// <summary>
    /// Set only in InitializeWindow. It stays null when nothing is selected or the name matches no
    /// spawner, and then only the base contents are drawn.
    /// </summary>
    private EntitySpawner spawner;

    public EntitySpawnerWindow(GameManager _gm)
        : base(WindowName, 580, 430, true)
    {
        gameManager = _gm;
    }

    public override void DrawWindowContents(bool _inputActive)
    {
        base.DrawWindowContents(_inputActive);

        if (spawner == null)
        {
            return;
        }

        GUILayout.BeginVertical();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.Label("Entity Spawner props:");
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Trigger diameter (" + spawner.triggerDiameter + "):", GUILayout.Width(180));
        GUILayout.Space(5);
        // The float slider value is truncated to an int, giving diameters from 1 to 320.
        int val2 = (int)GUILayout.HorizontalSlider(spawner.triggerDiameter, 1, 320, GUILayout.Width(350));
        if (val2 != spawner.triggerDiameter)
        {
            // The trigger box is the diameter wide on x and z, two taller than the spawner, and
            // centred on its position; diameter 40 with height 5 gives 40 x 7 x 40. Its name is
            // the position string, the same name the decorator uses.
            Vector3i size_ = new Vector3i(val2, spawner.size.y + 2, val2);
            SelectionBoxManager.Instance.SetPositionAndScale("EntitySpawnerTriggerArea", "" + spawner.position, spawner.position - size_ * 0.5f, size_);
            spawner.triggerDiameter = val2;
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Entity spawner class:", GUILayout.Width(180));
        GUILayout.Space(5);
        classList.OnGUILayout();
        // The list selection is copied to the spawner every frame, so choosing an entry changes
        // the class at once.
        spawner.entitySpawnerClassName = classList.SelectedEntry;
        GUILayout.EndHorizontal();

        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        // Each label looks up the current class name in EntitySpawnerClass.list and shows its
        // Day(0) settings, so the name must be a key of that list.
        GUILayout.Label("Is Territorial: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).bTerritorial);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Territorial Range: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).territorialRange);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Entity group: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).entityGroupName);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Time to spawn: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).spawnAtTimeOfDay);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Attack trigger player at once: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).bAttackPlayerImmediately);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Delay to next spawn: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).delayBetweenSpawns);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Number alive: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).totalAlive);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Delay to next wave: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).delayToNextWave);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Number per wave: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).totalPerWaveMin + "-" + EntitySpawnerClass.list[spawner.entitySpawnerClassName].Day(0).totalPerWaveMax);
        GUILayout.EndHorizontal();


        GUILayout.EndVertical();
    }

    public override void InitializeWindow()
    {
        // Rebuilt on every initialisation. Dynamic spawner classes are left out, so they cannot be
        // chosen here.
        classList = new GUICompList(new Rect(0, 0, 350, 100));
        foreach (string entityname in EntitySpawnerClass.list.Keys)
        {
            if (!EntitySpawnerClass.list[entityname].bDynamicSpawner)
                classList.AddLine(entityname);
        }

        string selCat, selName;
        if (SelectionBoxManager.Instance.GetSelected(out selCat, out selName))
        {
            StaticEntitySpawnerDecorator ses = gameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator() as StaticEntitySpawnerDecorator;
            // The selected box's name is a position string, which Get parses to find the spawner.
            spawner = ses.Get(selName);

            if (spawner != null)
            {
                // Preselects the spawner's current class, since DrawWindowContents copies the list
                // selection back to the spawner each frame.
                classList.SelectEntry(spawner.entitySpawnerClassName);
            }
        }
    }

    public override void CleanupWindow()
    { }
}
