/*
 * Fills the character window with the local player's name, deaths, kills, score, crafted-recipe
 * count and a derived level, and keeps a grid of buff icons in step with the player's buffs. Awake
 * caches the labels, writes the first values and builds icons for the buffs present at that time;
 * OnEnable rewrites the counters and the level each time the window is shown. Icons are clones of
 * the grid's first child, and buffs mirrors buffIcons so a buff can be checked for an icon by
 * reference. Update and the buff add and remove callbacks keep the two lists matched. Protection
 * values are read from seven equipment slots into per-slot label arrays.
 */
using System;
using NSpeex;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NGuiWdwCharacter : MonoBehaviour, IEntityBuffsChanged
{
    #region LocalVariables
    public Transform lblPlayerName;
    public Transform lblLivesLostValue;
    public Transform lblPlayerKillsValue;
    public Transform lblZombieKillsValue;
    public Transform lblTotalScoreValue;
    public Transform lblLevelValue;
    public Transform sprLevelPercentage;
    public Transform lblKnownRecipes;
    public Transform Preview2D;
    public Transform Preview3D;
    public NGuiInvGridEquipment headSlot;
    public NGuiInvGridEquipment eyeSlot;
    public NGuiInvGridEquipment faceSlot;
    public NGuiInvGridEquipment chestSlot;
    public NGuiInvGridEquipment handSlot;
    public NGuiInvGridEquipment legSlot;
    public NGuiInvGridEquipment footSlot;

    /// <summary>
    /// CalcDisplayProtectionValues indexes each array by armor type 0 to 4, so each array needs at
    /// least five labels.
    /// </summary>
    public UILabel[] uiLblHeadValues;
    public UILabel[] uiLblEyesValues;
    public UILabel[] uiLblFaceValues;
    public UILabel[] uiLblChestValues;
    public UILabel[] uiLblHandsValues;
    public UILabel[] uiLblLegsValues;
    public UILabel[] uiLblFeetValues;
    public UILabel[] uiLblOverallValues;

    protected UILabel uiPlayerName;
    protected UILabel uiLivesLost;
    protected UILabel uiPlayerKills;
    protected UILabel uiZombieKills;
    protected UILabel uiTotalScore;
    protected UILabel uiLevelValue;
    protected UILabel uiLblKnownRecipes;
    protected UISprite uiLevelPercentage;
    protected GUIWindowManager windowManager;
    protected GameManager gameManager;

    protected EntityPlayer localPlayer;

    public UIGrid buffGrid;
    /// <summary>
    /// Parallel to buffIcons: each buff that has an icon appears here once, so Update can check
    /// membership with Contains instead of scanning the icons.
    /// </summary>
    protected List<Buff> buffs;
    protected List<NguiBuffIcon> buffIcons;
    #endregion

    protected void Awake()
    {
        windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));

        Transform wnd = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character);

        // Awake reads the local player directly, so the window must be created after the world has
        // one.
        localPlayer = gameManager.World.GetLocalPlayer();

        if (lblPlayerName != null)
        {
            uiPlayerName = lblPlayerName.GetComponent<UILabel>();
            uiPlayerName.text = localPlayer.EntityName.ToUpper();
        }
        if (lblLivesLostValue != null)
        {
            uiLivesLost = lblLivesLostValue.GetComponent<UILabel>();
            uiLivesLost.text = localPlayer.Died.ToString();
        }
        if (lblPlayerKillsValue != null)
        {
            uiPlayerKills = lblPlayerKillsValue.GetComponent<UILabel>();
            uiPlayerKills.text = localPlayer.KilledPlayers.ToString();
        }
        if (lblZombieKillsValue != null)
        {
            uiZombieKills = lblZombieKillsValue.GetComponent<UILabel>();
            uiZombieKills.text = localPlayer.KilledZombies.ToString();
        }
        if (lblTotalScoreValue != null)
        {
            uiTotalScore = lblTotalScoreValue.GetComponent<UILabel>();
            uiTotalScore.text = localPlayer.Score.ToString();
        }
        if (lblKnownRecipes != null)
        {
            uiLblKnownRecipes = lblKnownRecipes.GetComponent<UILabel>();
            uiLblKnownRecipes.text = GetKnownRecipeCount().ToString();
        }

        if (lblLevelValue != null)
            uiLevelValue = lblLevelValue.GetComponent<UILabel>();

        if (sprLevelPercentage != null)
            uiLevelPercentage = sprLevelPercentage.GetComponent<UISprite>();

        if (Preview2D != null)
        {
            string tex = GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture);
            // Keeps only the text after the last slash, so "a/b/skin" becomes "skin"; with no
            // slash, LastIndexOf gives -1 and the whole string is kept. The matching child of
            // Preview2D, if there is one, is switched on.
            tex = tex.Substring(tex.LastIndexOf("/") + 1);

            Transform prevTex = Preview2D.FindChild(tex);
            if (prevTex != null)
                prevTex.gameObject.SetActive(true);
        }

        if (localPlayer != null)
        {
            localPlayer.Stats.AddBuffChangedDelegate(this);
        }

        buffIcons = new List<NguiBuffIcon>();
        buffs = new List<Buff>();

        if (buffGrid != null)
        {
            List<Buff> entityBuffs = gameManager.World.GetLocalPlayer().Stats.Buffs;
            for (int i = 0; i < entityBuffs.Count; i++)
            {
                // The grid's first child acts as the template. Each clone is reparented, reset to
                // the grid origin at unit scale and given a 32-unit collider before Reposition
                // lays the grid out.
                Transform newBuffIcon = Instantiate(buffGrid.transform.GetChild(0)) as Transform;
                NguiBuffIcon buffIcon = newBuffIcon.GetComponent<NguiBuffIcon>();
                buffIcon.buff = entityBuffs[i];
                UISprite sprite = newBuffIcon.GetComponent<UISprite>();
                sprite.spriteName = entityBuffs[i].Icon;
                buffIcons.Add(buffIcon);
                buffs.Add(entityBuffs[i]);

                newBuffIcon.parent = buffGrid.transform;
                newBuffIcon.transform.localPosition = Vector3.zero;
                newBuffIcon.transform.localScale = Vector3.one;

                newBuffIcon.GetComponent<BoxCollider>().size = Vector3.one * 32;

                newBuffIcon.gameObject.SetActive(true);
            }
            buffGrid.Reposition();
        }
    }

    protected void OnEnable()
    {
        uiLivesLost.text = localPlayer.Died.ToString();
        uiPlayerKills.text = localPlayer.KilledPlayers.ToString();
        uiZombieKills.text = localPlayer.KilledZombies.ToString();
        uiTotalScore.text = localPlayer.Score.ToString();

        uiLblKnownRecipes.text = GetKnownRecipeCount().ToString();

        // Level points are 40 per killed player, 20 per killed zombie and 20 per crafted recipe;
        // every 1000 points is one level and the remainder fills the bar. Example: 2 players, 30
        // zombies and 15 recipes give 80 + 600 + 300 = 980, so level 0 with the bar at 0.98.
        int pts = 0;
        pts += localPlayer.KilledPlayers * 40;
        pts += localPlayer.KilledZombies * 20;
        pts += GetKnownRecipeCount() * 20;

        int lvl = pts / 1000;
        float perc = pts / 1000.0f - lvl;

        uiLevelValue.text = lvl.ToString();
        uiLevelPercentage.fillAmount = perc;
    }

    protected void Update()
    {
        // Expired icons are collected first and removed in a second loop, so buffIcons is not
        // changed while it is being iterated.
        List<NguiBuffIcon> del = new List<NguiBuffIcon>();
        for (int i = 0; i < buffIcons.Count; i++)
        {
            if (buffIcons[i].buff.Expired)
                del.Add(buffIcons[i]);
        }
        for (int i = 0; i < del.Count; i++)
        {
            Destroy(del[i].gameObject);
            buffIcons.Remove(del[i]);
            buffs.Remove(del[i].buff);
        }

        if (buffGrid != null)
        {
            // Adds icons for player buffs that are not yet listed. A buff already added through
            // EntityBuffAdded is in buffs, so it does not get a second icon.
            List<Buff> entityBuffs = gameManager.World.GetLocalPlayer().Stats.Buffs;
            for (int i = 0; i < entityBuffs.Count; i++)
            {
                if (!buffs.Contains(entityBuffs[i]))
                {
                    Transform newBuffIcon = Instantiate(buffGrid.transform.GetChild(0)) as Transform;
                    NguiBuffIcon buffIcon = newBuffIcon.GetComponent<NguiBuffIcon>();
                    UISprite sprite = newBuffIcon.GetComponent<UISprite>();
                    sprite.spriteName = entityBuffs[i].Icon;
                    buffIcon.buff = entityBuffs[i];
                    buffIcons.Add(buffIcon);

                    newBuffIcon.parent = buffGrid.transform;
                    newBuffIcon.transform.localPosition = Vector3.zero;
                    newBuffIcon.transform.localScale = Vector3.one;

                    newBuffIcon.GetComponent<BoxCollider>().size = Vector3.one * 32;

                    newBuffIcon.gameObject.SetActive(true);
                    buffs.Add(entityBuffs[i]);
                }
            }
            buffGrid.Reposition();
        }
    }

    protected int GetKnownRecipeCount()
    {
        // Counts the entries in the crafted list, so the recipe label and the level points reflect
        // recipes crafted at least once.
        return CraftingManager.AlreadyCraftedList.Count;
    }

    protected void CalcDisplayProtectionValues()
    {
        // Loops over armor types 0 to 4 and, for each type, over all seven equipment slots,
        // writing each slot's percentage into that slot's label at the type's index. The overall
        // label for the type gets the seven-slot sum divided by 5.
        for (int i = 0; i < 5; i++)
        {
            float totalProt = 0f;
            for (int j = 0; j < 7; j++)
            {
                int protValue = GetInvGridFromSlotID(j).GetPercentProtectionValue((EnumArmorTypes)i);
                GetLabelListFromSlotID(j)[i].text = protValue.ToString();
                totalProt += protValue;
            }
            uiLblOverallValues[i].text = (totalProt / 5.0f).ToString();

        }
    }

    #region IEntityBuffsChanged implementation
    public void EntityBuffAdded(Buff _buff)
    {
        Transform newBuffIcon = Instantiate(buffGrid.transform.GetChild(0)) as Transform;
        NguiBuffIcon buffIcon = newBuffIcon.GetComponent<NguiBuffIcon>();
        UISprite sprite = newBuffIcon.GetComponent<UISprite>();
        sprite.spriteName = _buff.Icon;
        buffIcon.buff = _buff;
        buffIcons.Add(buffIcon);

        newBuffIcon.parent = buffGrid.transform;
        newBuffIcon.transform.localPosition = Vector3.zero;
        newBuffIcon.transform.localScale = Vector3.one;

        newBuffIcon.GetComponent<BoxCollider>().size = Vector3.one * 32;

        newBuffIcon.gameObject.SetActive(true);
        buffs.Add(_buff);
        buffGrid.Reposition();
    }

    public void EntityBuffRemoved(Buff _buff)
    {
        // Finds the icon by buff reference, destroys it and drops it from both lists so they stay
        // matched.
        NguiBuffIcon buffIcon = buffIcons.Find(x => x.buff == _buff);
        Destroy(buffIcon.gameObject);
        buffIcons.Remove(buffIcon);
        buffs.Remove(buffIcon.buff);
        buffGrid.Reposition();
    }
    #endregion
        
    #region Helper stuff

    protected UILabel[] GetLabelListFromSlotID(int _id)
    {
        // Ids 0 to 6 map to head, eyes, face, chest, hands, legs and feet; any other id returns
        // the overall labels.
        if (_id == 0)
            return uiLblHeadValues;
        if (_id == 1)
            return uiLblEyesValues;
        if (_id == 2)
            return uiLblFaceValues;
        if (_id == 3)
            return uiLblChestValues;
        if (_id == 4)
            return uiLblHandsValues;
        if (_id == 5)
            return uiLblLegsValues;
        if (_id == 6)
            return uiLblFeetValues;
        return uiLblOverallValues;
    }

    protected NGuiInvGridEquipment GetInvGridFromSlotID(int _id)
    {
        // Uses the same 0 to 6 order as GetLabelListFromSlotID; any other id returns null.
        if (_id == 0)
            return headSlot;
        if (_id == 1)
            return eyeSlot;
        if (_id == 2)
            return faceSlot;
        if (_id == 3)
            return chestSlot;
        if (_id == 4)
            return handSlot;
        if (_id == 5)
            return legSlot;
        if (_id == 6)
            return footSlot;
        return null;
    }
    #endregion
}
