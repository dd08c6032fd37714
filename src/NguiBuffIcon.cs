/*
 * Shows a tooltip for one buff while the pointer is over its icon and, for HUD icons, fades the
 * icon out. OnHover opens the shared NGuiWdwInfoPopup, and CalcBuffValues fills its header with
 * the buff name. The body gets duration, time left, one line per stat modifier and the
 * description. While hovering, Update rebuilds that text every frame so the times count down, and
 * it hides the popup once the buff is null or expired. The timer helpers turn buff timers into
 * text, or return null when there is no timer.
 */
using System;
using UnityEngine;

public class NguiBuffIcon : MonoBehaviour
{
	public Buff buff;

	public bool IsHudIcon;

	private GameManager gameManager;

	private bool isHovering;

	private UISprite background;

	private UISprite icon;

	protected void Awake()
	{
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		// IsHudIcon is read here, so its value at Awake decides whether the fade sprites are
		// looked up; Update relies on them whenever IsHudIcon is true.
		if (this.IsHudIcon)
		{
			this.background = this.transform.parent.FindChild("BuffBg").GetComponent<UISprite>();
			this.icon = this.transform.GetComponent<UISprite>();
		}
	}

	protected void CalcBuffValues()
	{
		if (this.buff == null)
		{
			return;
		}
		string text = this.buff.Name;
		string text2 = string.Empty;
		if (this.buff.Timer != null && this.buff.Timer != BuffTimer.Null)
		{
			string text3 = text2;
			text2 = string.Concat(new string[]
			{
				text3,
				"Duration: ",
				this.timespanToString(this.buff.Timer),
				"\n"
			});
			text3 = text2;
			text2 = string.Concat(new string[]
			{
				text3,
				"Time Left: ",
				this.timeLeftToString(this.buff.Timer),
				"\n"
			});
		}
		// The bracketed codes around values are NGUI color markup, and [-] ends the color.
		if (this.buff.Modifiers != null && !this.buff.Modifiers.IsEmpty<StatModifier>())
		{
			text2 += "[e9db68]Modifiers[-]\n";
			for (int i = 0; i < this.buff.Modifiers.Count; i++)
			{
				string text4 = string.Empty;
				StatModifier statModifier = this.buff.Modifiers[i];
				EntityPlayer localPlayer = this.gameManager.World.GetLocalPlayer();
				// Only five player stats get a name; a modifier on any other stat gets an empty
				// label.
				if (this.buff.Modifiers[i].Stat == localPlayer.Stats.Health)
				{
					text4 = "Health";
				}
				else if (this.buff.Modifiers[i].Stat == localPlayer.Stats.Stamina)
				{
					text4 = "Stamina";
				}
				else if (this.buff.Modifiers[i].Stat == localPlayer.Stats.Gassiness)
				{
					text4 = "Gassiness";
				}
				else if (this.buff.Modifiers[i].Stat == localPlayer.Stats.Sickness)
				{
					text4 = "Sickness";
				}
				else if (this.buff.Modifiers[i].Stat == localPlayer.Stats.SpeedModifier)
				{
					text4 = "Movement Speed";
				}
				// A null result from the timer helpers selects the variant of each line without
				// the "for ..." part.
				string text5 = this.timespanToString(this.buff.Modifiers[i].Timer);
				if (statModifier.ClassId == EnumStatModifierClassId.StatModifierValueOT)
				{
					StatModifierValueOT statModifierValueOT = statModifier as StatModifierValueOT;
					if (text5 != null)
					{
						text2 += string.Format("{0}: [e9db68]{1} every {2} second(s) for {3}.[-]\n", new object[]
						{
							text4,
							statModifierValueOT.Value,
							statModifierValueOT.Frequency,
							text5
						});
					}
					else
					{
						text2 += string.Format("{0}: [e9db68]{1} every {2} second(s).[-]\n", text4, statModifierValueOT.Value, statModifierValueOT.Frequency);
					}
				}
				else if (statModifier.ClassId == EnumStatModifierClassId.StatModifierSetValue)
				{
					StatModifierSetValue statModifierSetValue = statModifier as StatModifierSetValue;
					// Shown as a percentage change from the stat's original value, rounded half
					// up. An original of 100 and a set value of 75 give -25, printed as "decreased
					// by 25%". A change that rounds to 0 adds no line.
					float num = statModifierSetValue.Value - statModifierSetValue.Stat.OriginalValue;
					int num2 = Mathf.FloorToInt(num / statModifierSetValue.Stat.OriginalValue * 100f + 0.5f);
					if (num2 != 0)
					{
						if (text5 != null)
						{
							if (num2 >= 0f)
							{
								text2 += string.Format("{0}: increased by [e9db68]{1}% for {2}.[-]\n", new object[]
								{
									text4,
									num2,
									text5
								});
							}
							else
							{
								text2 += string.Format("{0}: decreased by [e9db68]{1}% for {2}.[-]\n", new object[]
								{
									text4,
									-num2,
									text5
								});
							}
						}
						else if (num2 >= 0f)
						{
							text2 += string.Format("{0}: increased by [e9db68]{1}%.[-]\n", text4, num2);
						}
						else
						{
							text2 += string.Format("{0}: decreased by [e9db68]{1}%.[-]\n", text4, -num2);
						}
					}
				}
				else if (statModifier.ClassId == EnumStatModifierClassId.StatModifierModifyValue)
				{
					StatModifierModifyValue statModifierModifyValue = statModifier as StatModifierModifyValue;
					// The added amount as a percentage of the original value, with the same
					// rounding: 10 on an original of 100 gives 10%.
					int num3 = Mathf.FloorToInt(statModifierModifyValue.Value / statModifierModifyValue.Stat.OriginalValue * 100f + 0.5f);
					if (num3 != 0)
					{
						if (text5 != null)
						{
							if (num3 >= 0f)
							{
								text2 += string.Format("{0}: increased by [e9db68]{1}% for {2}.[-]\n", new object[]
								{
									text4,
									num3,
									text5
								});
							}
							else
							{
								text2 += string.Format("{0}: decreased by [e9db68]{1}% for {2}.[-]\n", new object[]
								{
									text4,
									-num3,
									text5
								});
							}
						}
						else if (num3 >= 0f)
						{
							text2 += string.Format("{0}: increased by [e9db68]{1}%.[-]\n", text4, num3);
						}
						else
						{
							text2 += string.Format("{0}: decreased by [e9db68]{1}%.[-]\n", text4, -num3);
						}
					}
				}
				else
				{
					if (statModifier.ClassId != EnumStatModifierClassId.StatModifierMax)
					{
						// Any class id outside the four handled here throws, so a new modifier
						// type needs its own branch.
						throw new Exception("Unrecognized stat modifier type!");
					}
					StatModifierMax statModifierMax = statModifier as StatModifierMax;
					if (text5 != null)
					{
						text2 += string.Format("[e9db68]{1} max {0} for {2}.[-]\n", new object[]
						{
							text4,
							statModifierMax.Value,
							text5
						});
					}
					else
					{
						text2 += string.Format("[e9db68]{1} max {0}.[-]\n", text4, statModifierMax.Value);
					}
				}
				string text6 = this.timeLeftToString(this.buff.Modifiers[i].Timer);
				if (text6 != null)
				{
					text2 += string.Format("[e9db68]Time Left: {0}[-]\n", text6);
				}
			}
		}
		if (!this.buff.Description.IsEmpty<char>())
		{
			text2 = text2 + this.buff.Description + "\n";
		}
		NGuiWdwInfoPopup.Instance.Header = text;
		NGuiWdwInfoPopup.Instance.Content = text2;
	}

	private string timespanToString(int timeSec)
	{
		// Game time counts 24000 units per day and 1000 per hour, shown with one tenth digit.
		// 50000 gives 2 days with 2000 left; 2000 / 24000 * 10 + 0.5 floors to 1, so the text is
		// "2.1 game day(s)". 2500 gives "2.5 game hour(s)".
		int num = timeSec / 24000;
		timeSec -= num * 24000;
		if (num > 0)
		{
			// Remainders of 23000 and more are pinned to 9 rather than rounded, and the hour
			// branch does the same from 900.
			if ((float)timeSec >= 23000f)
			{
				return string.Format("{0}.{1} game day(s)", num, 9);
			}
			return string.Format("{0}.{1} game day(s)", num, (int)Mathf.Floor((float)timeSec / 24000f * 10f + 0.5f));
		}
		else
		{
			int num2 = timeSec / 1000;
			timeSec -= num2 * 1000;
			if ((float)timeSec >= 900f)
			{
				return string.Format("{0}.{1} game hour(s)", num2, 9);
			}
			return string.Format("{0}.{1} game hour(s)", num2, (int)Mathf.Floor((float)timeSec / 1000f * 10f + 0.5f));
		}
	}

	private string timespanToString(BuffTimer timer)
	{
		if (timer == null || timer == BuffTimer.Null)
		{
			return null;
		}
		// Duration timers count real seconds rounded half up, so 4.5 becomes 5. Any other timer is
		// cast to BuffTimerScheduled and read as game time.
		if (timer is BuffTimerDuration)
		{
			return string.Format("{0} second(s)", Mathf.FloorToInt((timer as BuffTimerDuration).Duration + 0.5f));
		}
		return this.timespanToString((timer as BuffTimerScheduled).Duration);
	}

	private string timeLeftToString(BuffTimer timer)
	{
		if (timer == null || timer == BuffTimer.Null)
		{
			return null;
		}
		if (timer is BuffTimerDuration)
		{
			return string.Format("{0} second(s)", Mathf.FloorToInt((timer as BuffTimerDuration).TimeLeft + 0.5f));
		}
		return this.timespanToString((timer as BuffTimerScheduled).TimeLeft);
	}

	protected void Update()
	{
		if (this.buff == null || (this.buff != null && this.buff.Expired))
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
		else if (this.isHovering)
		{
			this.CalcBuffValues();
		}
		if (this.IsHudIcon)
		{
			// Alpha drops by 0.05 per second, so a fully opaque icon fades out in 20 seconds and
			// its object is then destroyed.
			float num = Time.deltaTime * 0.05f;
			this.background.alpha -= num;
			this.icon.alpha -= num;
			if (this.icon.alpha <= 0f)
			{
				UnityEngine.Object.Destroy(this.icon.gameObject);
			}
		}
	}

	protected void OnDisable()
	{
		// Hides the shared popup only if this icon had it open through hovering.
		if (this.isHovering)
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}

	protected void OnHover(bool _isOver)
	{
		this.isHovering = _isOver;
		if (_isOver)
		{
			// Opens with the name and an empty body, which CalcBuffValues fills straight after.
			NGuiWdwInfoPopup.Instance.Show(this.buff.Name, string.Empty);
			this.CalcBuffValues();
		}
		else
		{
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}
}
