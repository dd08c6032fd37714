/// <summary>
/// Pairs a prefab name with the probability of placing it.
/// </summary>
public class BiomePrefabDecoration
{
	public string m_sPrefabName;
	public float m_Prob;
	public BiomePrefabDecoration(string _prefabName, float _prob)
	{
		this.m_sPrefabName = _prefabName;
		this.m_Prob = _prob;
	}
}
