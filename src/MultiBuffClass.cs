using System.Collections.Generic;

/// <summary>
/// Definition of a buff class: descriptive data, duration, stacking, modifiers,
/// actions and mutually exclusive buffs. Classes are registered by id.
/// </summary>
public class MultiBuffClass
{
    public readonly string Id;

    public string Name;
    public string Description;
    public string Icon;
    public string DebuffBuff;
    public string ExpiryBuff;
    /// <summary>
    /// A default of 1.0 follows the rule in MultiBuffClassAction.Execute, where a chance of 1 or
    /// more skips the random roll.
    /// </summary>
    public float DebuffBuffChance = 1.0f;
    public float ExpiryBuffChance = 1.0f;
    public EnumBuffCategoryFlags CategoryFlags;

    public enum EnumDurationMode { Automatic, Manual };
    public EnumDurationMode DurationMode;

    public float FDuration;
    public int IDuration;

    public int StackMax;
    public EnumBuffStacking StackMode;

    public List<Modifier> Modifiers = new List<Modifier>();

    public HashSet<string> Actions = new HashSet<string>();
    public HashSet<string> Mutex = new HashSet<string>();

    /// <summary>
    /// A new class allows one stack and discards repeat applications until it is configured
    /// otherwise.
    /// </summary>
    public MultiBuffClass(string id)
    {
        Id = id;
        StackMax = 1;
        StackMode = EnumBuffStacking.Discard;
    }

    public class Modifier
    {
        public EnumMultiBuffModifier TargetStat;
        public EnumMultiBuffModifierType TypeOfModifier;
        public EnumBuffCategoryFlags CategoryFlags;

        public int ModifierStackMax;

        public int ModifierIDuration;

        public int ModifierUID;

        public float ModifierFDuration;

        public float ModifierValue;

        public float ModifierFrequency;

        public float ModifierApplyTime;
    }

    /// <summary>
    /// All registered classes by id.
    /// </summary>
    public static Dictionary<string, MultiBuffClass> s_classes = new Dictionary<string, MultiBuffClass>();
    /// <summary>
    /// Returns null instead of replacing an id that is already registered, so callers must check
    /// the result.
    /// </summary>
    public static MultiBuffClass NewClass(string id)
    {
        if (s_classes.ContainsKey(id))
        {
            return null;
        }

        MultiBuffClass Class = new MultiBuffClass(id);
        s_classes[id] = Class;
        return Class;
    }

    /// <summary>
    /// Removes all registered classes
    /// </summary>
    public static void CleanupClasses()
    {
        s_classes.Clear();
    }

    /// <summary>
    /// Returns a class associated with this id. creating if it doesn't
    /// already exist
    /// </summary>
    public static MultiBuffClass FindOrCreateClass(string id)
    {
        MultiBuffClass value;
        if (s_classes.TryGetValue(id, out value))
        {
            return value;
        }

        value = new MultiBuffClass(id);
        s_classes[id] = value;
        return value;
    }

    /// <summary>
    /// Returns a class associated with this id, or null if there is none.
    /// </summary>
    public static MultiBuffClass FindClass(string id)
    {
        MultiBuffClass value;
        if (s_classes.TryGetValue(id, out value))
        {
            return value;
        }

        return null;
    }
}

/// <summary>
/// Represents an 'action' the buff will perform - does not include applying
/// Modifiers.
/// </summary>
public class MultiBuffAction
{
    /// <summary>
    /// Write puts this first. Read consumes it without branching on it, so the field order in Write
    /// and Read must stay identical.
    /// </summary>
    public const int kBinaryVersion = 0x1;

    public enum EnumCommand { Damage, Kill, Debuff, AddImmunity, SetStatValue, ResetStat };

    // Persistent fields on copy
    EnumCommand m_command;
    BuffTimer m_timer;
    BuffTimer m_applyTimer;

    // Primary persistant value
    float m_value;

    // Any 'name' associated with the action, used for debuff, setvalue, and resetvalue
    string m_name;

    // Any 'Categories' associated for a specific action, used for addimmunity
    EnumBuffCategoryFlags m_categories;

    // Remaining times this action can be executed, -1 for unlimited
    int m_remainingExecutions;

    /// <summary>
    /// Used only by Read, which fills every field from the stream.
    /// </summary>
    MultiBuffAction() { }

    /// <summary>
    /// Create action by parsing a previously determined 'predefined list' of string commands
    /// </summary>
    public MultiBuffAction(ulong currentWorldTime, string action)
    {
        // Throws FormatException for an unknown command or a malformed number.
        Parse(currentWorldTime, action);
    }

    /// <summary>
    /// Execute the action
    /// </summary>
    public void Execute(MultiBuff buff, float dt, ulong worldTime)
    {
        // The overall timer is ticked before the completion check, so an expired timeout stops the
        // action on this same call.
        if(m_timer != null)
        {
            m_timer.Tick(dt, worldTime);
        }

        // Once the action has expired or exhausted its number executions everything else stops
        if (IsComplete)
        {
            return;
        }

        // Without an apply timer, the action runs on every Execute call until its executions are
        // used up.
        if(m_applyTimer != null)
        {
            m_applyTimer.Tick(dt, worldTime);
        }

        // Do not proceed while action still timing out
        if (m_applyTimer != null && !m_applyTimer.Expired)
        {
            return;
        }

        // Execute the action
        if (m_applyTimer != null)
        {
            // Reset before running, so the next interval counts from this execution.
            m_applyTimer.Reset();
        }
        ExecuteInternal(buff);
    }

    /// <summary>
    /// Runs the command if executions remain
    /// </summary>
    void ExecuteInternal(MultiBuff buff)
    {
        // A count of 0 means exhausted. A count of -1 means unlimited and is never decremented.
        if (m_remainingExecutions == 0)
        {
            return;
        }

        if (m_remainingExecutions > 0)
        {
            m_remainingExecutions--;
        }

        switch (m_command) {
            case EnumCommand.Damage:
                Damage(buff);
                break;
            case EnumCommand.Debuff:
                Debuff(buff);
                break;
            case EnumCommand.AddImmunity:
                AddImmunity(buff);
                break;
            case EnumCommand.Kill:
                Kill(buff);
                break;
            case EnumCommand.SetStatValue:
                SetValue(buff);
                break;
            case EnumCommand.ResetStat:
                ResetValue(buff);
                break;
        }
    }

    /// <summary>
    /// Handles damage 'commands'
    /// </summary>
    private void Damage(MultiBuff buff)
    {
        // God mode skips the damage, but ExecuteInternal has already counted the execution.
        if (DebugInterface.Instance.IsGodMode(buff.Entity))
        {
            return;
        }

        EnumDamageSourceType targetSource = EnumDamageSourceType.Undef;
        // Uses the first of the low 11 category bits that maps to a damage source. If none maps,
        // the source stays Undef. Example: with bits 2 and 5 set, category 2 is tried first.
        for(int i = 0; i < 11; i++)
        {
            if(((1 << i) & (int) buff.CategoryFlags) != 0)
            {
                targetSource = Buff.CategoryToDamageSource((EnumBuffCategory)i);
                if(targetSource != EnumDamageSourceType.Undef)
                {
                    break;
                }
            }
        }

        // The cast truncates toward zero, so a value of 2.9 deals 2 damage.
        buff.Entity.DamageEntity(
            new DamageSource(targetSource),
            (int) m_value );
    }

    /// <summary>
    /// Sets an arbitrary stat to a value
    /// </summary>
    private void SetValue(MultiBuff buff)
    {
        buff.Entity.Stats.SetValue(m_name, m_value);
    }

    private void ResetValue(MultiBuff buff)
    {
        buff.Entity.Stats.ResetValue(m_name);
    }

    /// <summary>
    /// Adds all immunity to an entity
    /// </summary>
    private void AddImmunity(MultiBuff buff)
    {
        buff.Entity.Stats.AddImmunity(m_categories);
    }

    /// <summary>
    /// Applies the specific debuff
    /// </summary>
    private void Debuff(MultiBuff buff)
    {
        buff.Entity.Stats.Debuff(m_name);
    }

    /// <summary>
    /// Kills
    /// </summary>
    private void Kill(MultiBuff buff)
    {
        // As with damage, god mode skips the kill but the single execution is still spent.
        if (DebugInterface.Instance.IsGodMode(buff.Entity))
        {
            return;
        }

        buff.Entity.Kill(DamageResponse.New(true));
    }

    /// <summary>
    /// Returns true if we should remove the action from the buff object,
    /// signalling no further actions will be applied
    /// </summary>
    public bool IsComplete
    {
        get
        {
            // Immunity only
            if(m_command == EnumCommand.AddImmunity)
            {
                // An immunity action never completes, so it stays on the buff until OnBuffRemoved
                // lifts the immunity.
                return false;
            }

            // Complete once the overall timer has expired or a finite count reaches zero. A count
            // of -1 never completes by count.
            return ( m_timer != null && m_timer.Expired ) || ( m_remainingExecutions != -1 && m_remainingExecutions < 1);
        }
    }

    public void OnBuffRemoved(EntityAlive entity)
    {
        // Only immunity is undone here. Damage, set values and debuffs that were already applied
        // remain.
        if (m_command == EnumCommand.AddImmunity)
        {
            entity.Stats.RemoveImmunity(m_categories);
        }
    }

    /// <summary>
    /// Binary chunk read write methods
    /// </summary>
    public void Write(System.IO.BinaryWriter stream)
    {
        // Field order must match Read exactly.
        stream.Write(kBinaryVersion);
        stream.Write((byte) m_command);
        stream.Write(m_value);
        stream.Write((int) m_categories);
        stream.Write(m_remainingExecutions);
        // A null name is written as empty, and Read turns empty back into null.
        stream.Write(m_name ?? string.Empty);
        if(m_timer != null)
        {
            m_timer.Write(stream);
        }
        else
        {
            // BuffTimer.Null fills the slot, so the stream always holds two timers. Read maps it
            // back to null.
            BuffTimer.Null.Write(stream);
        }

        if(m_applyTimer != null)
        {
            m_applyTimer.Write(stream);
        }
        else
        {
            BuffTimer.Null.Write(stream);
        }
    }

    public static MultiBuffAction Read(System.IO.BinaryReader stream)
    {
        int version = stream.ReadInt32();
        MultiBuffAction action = new MultiBuffAction();
        action.m_command = (EnumCommand) stream.ReadByte();
        action.m_value = stream.ReadSingle();
        action.m_categories = (EnumBuffCategoryFlags) stream.ReadInt32(); 
        action.m_remainingExecutions = stream.ReadInt32();
        action.m_name = stream.ReadString();
        if(action.m_name.IsEmpty())
        {
            action.m_name = null;
        }

        action.m_timer = BuffTimer.Read(stream);
        action.m_applyTimer = BuffTimer.Read(stream);
        if(action.m_timer == BuffTimer.Null)
        {
            action.m_timer = null;
        }

        if (action.m_applyTimer == BuffTimer.Null)
        {
            action.m_applyTimer = null;
        }

        return action;
    }

    /// <summary>
    /// Parses valid definitions of the buff actions.
    ///
    /// Expects the form 
    /// <command>(<value|commaDelimitedlist>)
    ///
    /// Times suffixed with 't' are expressed in ticks, otherwise in seconds
    /// </summary>
    /// <param name="action">The action to be decoded/initialized.</param>
    void Parse(ulong currentWorldTime, string action)
    {
        // Lower-casing makes commands case-insensitive, and it also lower-cases stat and debuff
        // names.
        action = action.Trim().ToLower();

        // Parse out commands that require no additional arguments
        if(action == "kill")
        {
            m_command = EnumCommand.Kill;
            m_remainingExecutions = 1;
            return;
        }

        // All remaining 'commands' have one or more arguments that must be parsed
        // (could be a single argument - amount of damage or a CSV of modifier types)
        if (action.StartsWith("damage("))
        {
            m_command = EnumCommand.Damage;
            ParseDamage(currentWorldTime, action);
        } else if (action.StartsWith("addimmunity(")) {
            m_command = EnumCommand.AddImmunity;
            m_categories = ParseImmunity(action);
            m_remainingExecutions = 1;
        } else if (action.StartsWith("debuff(")) {
            m_command = EnumCommand.Debuff;
            // The last character is dropped as the closing ')'. Example: "debuff(stunned)" gives
            // "stunned".
            m_name = action.Substring("debuff(".Length, action.Length - "debuff(".Length - 1);
            m_remainingExecutions = 1;
        } else if(action.StartsWith("setvalue("))
        {
            m_command = EnumCommand.SetStatValue;
            ParseUpdateStat(action);
            m_remainingExecutions = 1;
        } else if(action.StartsWith("resetvalue("))
        {
            m_command = EnumCommand.ResetStat;
            ParseResetStat(action);
            m_remainingExecutions = 1;
        } else {
            // Any form not matched above is rejected here, including a bare name without
            // parentheses.
            throw new System.FormatException("Unrecognized buff action '" + action + "'");
        }
    }

    void ParseUpdateStat(string arg)
    {
        if (arg.EndsWith(")"))
        {
            arg = arg.Substring("setvalue(".Length, arg.Length - "setvalue(".Length - 1);
        }

        string[] args = arg.Split(',');
        // Exactly two parts are required, so a comma inside the name fails. Example:
        // "setvalue(health, 50)" gives name "health" and value 50.
        if(args.Length != 2)
        {
            throw new System.FormatException("Buff action 'setvalue' requires stat name and value: setvalue(name, value) ')'");
        }

        m_name = args[0].Trim();
        // Uses the invariant culture, so "0.5" parses the same in every locale.
        m_value = float.Parse(args[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }
    
    void ParseResetStat(string arg)
    {
        if (arg.EndsWith(")"))
        {
            arg = arg.Substring("resetvalue(".Length, arg.Length - "resetvalue(".Length - 1).Trim();
        }

        m_name = arg;
    }

    EnumBuffCategoryFlags ParseImmunity(string arg)
    {
        if(!arg.EndsWith(")"))
        {
            throw new System.FormatException("Buff action 'immunity' missing closing ')'");
        }

        arg = arg.Substring("addimmunity(".Length, arg.Length - "addimmunity(".Length - 1);
        return ParseCategories(arg);
    }

    void ParseDamage(ulong currentWorldTime, string buffAction)
    {
        if (!buffAction.EndsWith(")"))
        {
            throw new System.FormatException("Buff action 'damage' missing closing ')'");
        }

        // Strip 'damage(' and the terminating ')'
        buffAction = buffAction.Substring(7, buffAction.Length - 8);

        // Example: "damage(5, 2, 30, 3)" splits into amount 5, interval 2, timeout 30 and count 3.
        string[] args = buffAction.Split(',');

        // Only really need one argument for this minimally
        if (args.Length < 1)
        {
            throw new System.FormatException("Buff action 'damage' is missing amount argument!");
        }

        // Trim all the incoming
        for(int i = 0; i < args.Length; i++)
        {
            args[i] = args[i].Trim();
        }

        m_value = float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);

        // Without further arguments the damage is applied once
        m_remainingExecutions = 1;
        if(args.Length < 2)
        {
            return;
        }

        // INTERVAL between executions
        m_remainingExecutions = -1;
        // With an interval, the action repeats without limit unless a fourth argument caps it. A
        // trailing 't' means ticks, which are multiplied by 10 before scheduling. Example: "3t"
        // schedules every 30.
        if (args[1][args[1].Length - 1] == 't') // Assume a time duration represented in whole ticks
        {
            string ticks = args[1].Substring(0, args[1].Length - 1);
            m_applyTimer = new BuffTimerScheduled(currentWorldTime, int.Parse(ticks) * 10);
        }
        else // Assume a float duration in seconds
        {
            m_applyTimer = new BuffTimerDuration(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture));
        }

        // ACTION TIMEOUT
        if (args.Length < 3)
        {
            return;
        }

        if (args[2][args[2].Length - 1] == 't')
        {
            string ticks = args[2].Substring(0, args[2].Length - 1);
            int duration = int.Parse(ticks);
            // A zero or negative timeout leaves m_timer null, so the action never times out.
            if (duration > 0)
            {
                m_timer = new BuffTimerScheduled(currentWorldTime, duration * 10);
            }
        }
        else
        {
            float duration = float.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture);
            if (duration > 0.0f)
            {
                m_timer = new BuffTimerDuration(duration);
            }
        }

        // OPTIONAL: Iterations, number of times to apply this damage action
        if (args.Length < 4)
        {
            return;
        }

        // Example: "damage(5, 2, 30, 3)" deals 5 every 2 seconds, at most 3 times, and stops early
        // if 30 seconds pass first.
        m_remainingExecutions = int.Parse(args[3]);

        // Check for quasi-negative here for ease of parsing
        if (m_remainingExecutions < 1)
        {
            // A count of zero or less means unlimited, the same as leaving the count out.
            m_remainingExecutions = -1;
        }
    }
    
    /// <summary>
    /// Parses a comma delimited list of buff categories
    /// </summary>
    public static EnumBuffCategoryFlags ParseCategories(string types)
    {
        // An empty entry matches no case and throws, so an empty list fails. Duplicates are
        // harmless because flags are OR-ed. Example: "bleeding, sickness" gives Bleeding |
        // Sickness.
        EnumBuffCategoryFlags value = EnumBuffCategoryFlags.None;
        string[] type = types.Split(',');
        foreach(string str in type)
        {
            string param = str.Trim();
            switch(param.ToLower()) {
                case "sickness":
                    value |= EnumBuffCategoryFlags.Sickness;
                    break;
                case "disease":
                    value |= EnumBuffCategoryFlags.Disease;
                    break;
                case "armorup":
                    value |= EnumBuffCategoryFlags.ArmorUp;
                    break;
                case "armordown":
                    value |= EnumBuffCategoryFlags.ArmorDown;
                    break;
                case "staminaup":
                    value |= EnumBuffCategoryFlags.StaminaUp;
                    break;
                case "staminadown":
                    value |= EnumBuffCategoryFlags.StaminaDown;
                    break;
                case "healthup":
                    value |= EnumBuffCategoryFlags.HealthUp;
                    break;
                case "healthdown":
                    value |= EnumBuffCategoryFlags.HealthDown;
                    break;
                case "speedmodifier":
                    value |= EnumBuffCategoryFlags.SpeedModifier;
                    break;
                case "bleeding":
                    value |= EnumBuffCategoryFlags.Bleeding;
                    break;
                case "drowning":
                    value |= EnumBuffCategoryFlags.Drowning;
                    break;
                default:
                    throw new System.Exception("Unrecognized modify type '" + param + "'");
            }
        }

        return value;
    }
}
