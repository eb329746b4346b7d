/*
 * Describes one decoration item as a designer-created asset. It holds the item's slot type,
 * classification enums, rarity, sprites and variant metas, plus runtime-only state (id, pref,
 * in-use and new flags) that Unity does not serialize. GetOrder combines that state into a sort
 * key: the base priority plus a small theme offset, with large bonuses for a non-negative pref
 * content and for new items.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HappygotchiMeta", menuName = "Happygotchi/ClickerHeroes GAMIE")]
public class HappygotchiMeta : ScriptableObject
{
    public enum Subtype
	{
		None,
		Wall,
		Floor,
		Window,
		Furniture,
		WallObject,
		FloorObject
	}
	public enum Theme
	{
		None,
		Candy,
		Egypt,
		Fruit,
		Geek,
		Generic,
		Gothic,
		Halloween,
		Hawaii,
		Hearts,
		Ice,
		Japanese,
		Pirate,
		Royal,
		Space,
		Tree,
		Undersea,
		Christmas,
		Valentines,
		Party,
		SPatrick,
		Easter,
		Mexico,
		Pool,
		Beach,
		IceCream,
		School,
		DayOfTheDead
	}
	public enum Subcategory
	{
		None,
		Sofa,
		Bed,
		Table,
		TableChair,
		Closet,
		FurnitureMisc,
		Flower,
		Electronic,
		Art,
		Book,
		Music,
		Sport,
		Plush,
		Pet,
		Pillow,
		Dessert,
		Drink,
		Food,
		Light,
		FloorClock,
		FloorMirror,
		FloorMisc,
		Picture,
		Toy,
		Shelves,
		WallMirror,
		WallClock,
		WallMisc,
		Wall,
		Window,
		Curtain,
		Floor,
		Carpet
	}

	public enum Flippable
	{
		No,
		Left,
		Right,
		LocalLeft,
		LocalRight,
		CornerLeft,
		CornerRight
	}
    [Space]
    public Slot.Type type;
	public Subtype subtype;
	public Theme theme;
	public Flippable flippable;
	public Subcategory subcategory;
	/// <summary>
	/// InterfaceItem casts this to int, hiding the icon for Common (0) and using its three rarity
	/// colours for Rare, Epic and Legendary (1 to 3), so the member order matters.
	/// </summary>
	public enum Rarity
	{
		Common,
		Rare,
		Epic,
		Legendary
	}
	public Rarity rarity;
    public float orderPriority = -1.0f;
    [SerializeField]
    public Sprite thumbnail;
    public Material specialMaterial;
    /// <summary>
    /// This getter returns true for every item, whatever the asset holds.
    /// </summary>
    public bool unlocked
    {
        get
        {
            return true;
        }
    }
    public HappygotchiMeta[] versions;
    public bool conditionalBlocker;

    [System.NonSerialized]
    public bool onUse;

	public bool blockDoubleSlots;

    [System.NonSerialized]
    public int id;

    [System.NonSerialized]
    public PrefInt pref;

    [System.NonSerialized]
    public bool newItem;

    public bool[] applyMaterial;
	public bool onlyLeft;
    public bool conditionalBlockerBothSides;

	/// <summary>
	/// Returns 0 for an item with no pref. Example: orderPriority -1, Candy theme (-0.3), pref
	/// content 0 and newItem set give -1.3 + 1000000 + 2000000 = 2999998.7.
	/// </summary>
	public double GetOrder()
	{
		if (pref == null)
		{
			return 0;
		}
		double order = orderPriority + GetThemeSpecificOrder();
		// The bonuses dwarf any priority of normal size, so new items come first, then items whose
		// pref content is non-negative, then the rest.
		if (pref.content >= 0)
		{
			order += 1000000;
		}
		if (newItem)
		{
			order += 2000000;
		}
		return order;
	}

	/// <summary>
	/// Offsets step by 0.01 from -0.3 to -0.51, so a theme-only difference never outweighs a whole
	/// unit of orderPriority. Themes not listed here add nothing.
	/// </summary>
	private float GetThemeSpecificOrder()
	{
		switch (theme)
		{
			case Theme.Candy:
				return -0.3f;
			case Theme.Fruit:
				return -0.31f;
			case Theme.Gothic:
				return -0.32f;
			case Theme.Hawaii:
				return -0.33f;
			case Theme.Hearts:
				return -0.34f;
			case Theme.Ice:
				return -0.35f;
			case Theme.Japanese:
				return -0.36f;
			case Theme.Undersea:
				return -0.37f;
			case Theme.Royal:
				return -0.38f;
			case Theme.Space:
				return -0.39f;
			case Theme.Party:
				return -0.4f;
			case Theme.Valentines:
				return -0.41f;
			case Theme.SPatrick:
				return -0.42f;
			case Theme.Easter:
				return -0.43f;
			case Theme.Mexico:
				return -0.44f;
			case Theme.Pool:
				return -0.45f;
			case Theme.Beach:
				return -0.46f;
			case Theme.IceCream:
				return -0.47f;
			case Theme.School:
				return -0.48f;
			case Theme.Halloween:
				return -0.49f;
			case Theme.DayOfTheDead:
				return -0.5f;
			case Theme.Christmas:
				return -0.51f;
			default:
				return 0;
		}
	}
}
