/*
 * A designer-created asset that groups an avatar sprite, an item meta, child categories and lists
 * of slot types, subtypes, themes and subcategories.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Category", menuName = "Category")]
public class Category : ScriptableObject
{
	[SerializeField]
	public Sprite avatar;
	public HappygotchiMeta meta;
	public Category[] categories;
	public Slot.Type[] slot;
	public HappygotchiMeta.Subtype[] criteria;
	public HappygotchiMeta.Theme[] theme;
	public HappygotchiMeta.Subcategory[] subcategory;
	[System.NonSerialized]
	float position;
}
