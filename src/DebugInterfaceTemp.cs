/*
 * Extends the base debug controls with extra shortcuts, run after the base checks, and each one
 * plays a button click. A custom input toggles the local player's god mode whenever the debug menu
 * or flying is enabled. With the debug menu enabled, keypad keys pressed without left Shift pause,
 * slow or speed up the game clock, or toggle enemy movement. God mode is read straight from the
 * entity's flag.
 */
using AudioManager;
using InControl;
using UnityEngine;

public class DebugInterfaceTemp : DebugInterface
{
    public DebugInterfaceTemp()
    {
    }

    public override void CheckAdditionalGameControls(World _world)
    {
        base.CheckAdditionalGameControls(_world);
        bool bDebugEnabled = GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled);
        // Either setting allows the god mode toggle, so flying alone permits it without the debug
        // menu.
        if (bDebugEnabled || GameStats.GetBool(EnumGameStats.IsFlyingEnabled))
        {
            if (CustomInputs.Instance.isInputDown[15])
            {
                AudioManager.AudioManager.PlayButtonClick();
                _world.GetLocalPlayer().god_mode_onoff = !_world.GetLocalPlayer().god_mode_onoff;
            }
        }
        if (bDebugEnabled)
        {
            if (!Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                AudioManager.AudioManager.PlayButtonClick();
                // This acts as a pause toggle. At 0.5 it pauses to 0, and the next press gives 1 -
                // 0 = 1, so the earlier speed is not restored.
                if (Time.timeScale > 0f)
                {
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f - Time.timeScale;
                }
            }
            if (!Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                AudioManager.AudioManager.PlayButtonClick();
                // Steps of 0.05, floored at 0. From 0.03 the result is 0, not a negative scale.
                Time.timeScale = Mathf.Max(Time.timeScale - 0.05f, 0f);
            }
            if (!Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                AudioManager.AudioManager.PlayButtonClick();
                // Capped at 2, so from 1.98 the result is 2.
                Time.timeScale = Mathf.Min(Time.timeScale + 0.05f, 2f);
            }
            if (!Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.KeypadMultiply))
            {
                AudioManager.AudioManager.PlayButtonClick();
                GamePrefs.Set(EnumGamePrefs.DebugStopEnemiesMoving, !GamePrefs.GetBool(EnumGamePrefs.DebugStopEnemiesMoving));
            }
        }
    }

    /// <summary>
    /// Returns true whatever DebugMenuEnabled holds, so callers see the menu as always enabled.
    /// </summary>
    public override bool IsDebugMenuEnabled()
    {
        return true;
    }

    public override bool IsGodMode(EntityAlive _entity)
    {
        return _entity.god_mode_onoff;
    }
}
