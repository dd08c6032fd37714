// Stand-in for the UI plug-in: SpringPanel, which moves a scrolled panel to a position; no panel is drawn, so it holds where to.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	public static SpringPanel Begin(GameObject _go, Vector3 _pos, float _strength)
	{
		SpringPanel sp = _go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = _go.AddComponent<SpringPanel>();
		}
		sp.target = _pos;
		sp.strength = _strength;
		return sp;
	}
}
