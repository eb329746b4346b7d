/*
 * An asset that holds the full array of item metas.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HappygotchiMetaList", menuName = "Happygotchi/ClickerHeroes GAMIE - MetaList")]
public class HappygotchiMetaList : ScriptableObject
{
	public HappygotchiMeta[] allMetas;
}
