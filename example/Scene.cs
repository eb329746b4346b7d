/*
 * Builds a complete example world without the editor. Each prefab is assembled between
 * EngineLoop.BeginPrefab and MakePrefab, then either registered by name in Resources or kept in a
 * local for an inspector field. Scene roots are created inactive and collected in roots. Each
 * component goes through Add, whose set callback wires shared references before Fill gives every
 * still-empty inspector field a blank from Blank and the sizes table. Only after all wiring does
 * Build activate the roots, in the order they were created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Belnoren;

/// <summary>
/// Builds what the Unity editor would hold: the main scene and the prefabs the code loads by name
/// or keeps in inspector fields. Art is blank (placeholder Sprites and Materials).
/// </summary>
public static class Scene
{
    // Array sizes the code indexes, by "Type.field" ("Type.*" for every array of a type); others are empty.
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "Interface.barcolors", 3 },
        { "Options.languagesT", 6 }, { "Options.buttons", 2 },
        { "GiftChestPopup.*", 12 },
        { "Credits.*", 8 },
        { "Consent.texts", 3 },
        { "SailorCatPopup.panels", 2 },
        { "ShareColorize.colors", 3 },
        { "Tiraja_Try.buttons", 3 },
        { "InterfaceShopStars.coloresFondo", 2 },
    };

    /// <summary>
    /// Filled by Root during Build and walked by the activation loop at the end of Build.
    /// </summary>
    static List<GameObject> roots;

    /// <summary>
    /// A fresh engine, the prefabs, then the scene; its objects wake in order and Control's Start
    /// boots the game on the first frame.
    /// </summary>
    public static void Build()
    {
        // Reset, Clear and the new roots list come before any object is made, so the activation
        // loop sees only this build's roots.
        EngineLoop.Reset();
        Resources.Clear();
        roots = new List<GameObject>();

        // The name given to Register matches the name given to Prefab, so the asset's own name
        // equals its lookup key.
        Resources.Register("dreamland", Prefab("dreamland", g => Add<Dreamland>(g)));
        Resources.Register("open", Prefab("open", g =>
        {
            Add<Unlock>(g);
            // The label objects are children of the prefab root g, not of the "buttons" child,
            // because the lambda builds them from g.
            Add<DreamlandButtons>(Child(g, "buttons"), b =>
            {
                // The name labels start hidden; DreamlandButtons shows them with the pet.
                b.namet = Hidden(Add<Text>(Child(g, "namet")));
                b.namet2 = Hidden(Add<Text>(Child(g, "namet2")));
                b.name2 = Hidden(Add<Text>(Child(g, "name2")));
            });
        }));
        Resources.Register("pinata", Prefab("pinata", g =>
        {
            // Pinata is made first so the PinataButtons callback can point at it. Left to Fill,
            // the field would get a new blank child, because the upward search in Blank looks only
            // at the owner and its parents, never at siblings.
            Pinata pinata = Add<Pinata>(Child(g, "pinata"));
            Add<PinataButtons>(Child(g, "buttons"), b => b.pinata = pinata);
        }));
        Resources.Register("normal", Prefab("normal", g => MakeBackground(g)));
        Resources.Register("openChest", Prefab("openChest", g => Add<OpenChest>(g)));
        Resources.Register("room", Prefab("room", g =>
        {
            // InterfaceRoom sits on a canvas child, while Room goes on a plain sibling.
            Add<InterfaceRoom>(Canvas(Child(g, "canvas")));
            Add<Room>(Child(g, "room"));
        }));

        // These prefabs stay in locals and reach Interface's fields further down; they are not
        // registered by name.
        GameObject options = Prefab("options", g => Add<Options>(Canvas(g)));
        GameObject credits = Prefab("credits", g =>
        {
            Canvas(Child(g, "canvas"));
            Add<Credits>(g, c =>
            {
                // Set reaches non-public fields too. Both arrays are filled before Fill runs, so
                // Fill leaves them alone. Any other array on Credits gets 8 blanks from the
                // "Credits.*" entry.
                Set(c, "miimoNames", new[] { "Member 1", "Member 4", "Member 3", "Member 2", "Member 6", "Member 7", "Member 8", "Member 9" });
                Set(c, "miimoRRSS", new[] { "@member1", "@member4", "@member3", "@member2", "@member6", "@member7", "@member8", "@member9" });
            });
        });
        GameObject store = Prefab("store", g =>
        {
            Add<Store>(Child(Canvas(g), "store"));
            Add<Loading>(Child(g, "loading"));
        });
        GameObject rate = Prefab("rate", g => Add<Rate>(Canvas(g)));
        GameObject chestPopup = Prefab("chestPopup", g => Add<ChestPopup>(Canvas(g)));
        GameObject giftChestPopup = Prefab("giftChestPopup", g => Add<GiftChestPopup>(Canvas(g)));
        GameObject sailorCatPopup = Prefab("sailorCatPopup", g => Add<SailorCatPopup>(Canvas(g)));
        GameObject shop = Prefab("shop", g => Add<InterfaceShop>(g, s =>
        {
            s.stars = Add<InterfaceShopStars>(Canvas(Child(g, "stars")), t =>
            {
                // The lists are built here because sizes has no entry for them. Fill would give
                // each of them a count of 0. Objects makes children texto0 to texto9, price0 to
                // price5 and background0 to background5.
                t.textos = Objects<Text>(t.gameObject, "texto", 10);
                t.starsPrices = Objects<Text>(t.gameObject, "price", 6);
                t.backgrounds = Objects<Image>(t.gameObject, "background", 6);
            }).gameObject;
            s.chests = Add<InterfaceShopChests>(Canvas(Child(g, "chests"))).gameObject;
            // The chests panel starts inactive inside the prefab, while the stars panel stays
            // active.
            s.chests.SetActive(false);
        }));
        // Text 0 is the title, 1 the age question (step 1), 2 the consent question (step 2).
        GameObject consent = Prefab("consent", g => Add<Consent>(Canvas(g), c =>
        {
            c.step1 = Child(g, "step1");
            c.step2 = Hidden(Child(g, "step2"));
            // The texts array is set before Fill, which skips non-empty arrays, so the
            // "Consent.texts" size of 3 is not used here.
            c.texts = new[] { Add<Text>(Child(g, "title")), Add<Text>(Child(c.step1, "age")), Add<Text>(Child(c.step2, "consent")) };
        }));
        // An empty prefab; it only has to exist so the beacon's field refers to something.
        GameObject analytics = Prefab("GameAnalytics", g => { });

        // The scene.
        GameObject camera = Root("Main Camera");
        // Camera.main finds the camera by this tag, and CameraController reads and changes its
        // orthographicSize.
        camera.tag = "MainCamera";
        Add<Camera>(camera, c => c.orthographicSize = 7.302968f);

        // Both fields refer to the same Background, which is built on a child of the Scenario
        // root.
        Add<Scenario>(Root("Scenario"), s => s.background = s.normalBackground = MakeBackground(Child(s.gameObject, "background")));
        // These roots are kept in locals because Interface's fields cannot find them through Fill.
        // They are separate roots, not parents of the Interface root.
        HShare hshare = Add<HShare>(Root("HShare"));
        FlashFX flash = Add<FlashFX>(Root("FlashFX"), f =>
        {
            f.flash = Hidden(Add<Image>(Child(f.gameObject, "flash")));
            f.veil = Hidden(Child(f.gameObject, "veil"));
        });
        Overveil overveil = Add<Overveil>(Root("Overveil"), o => o.veil = Hidden(Add<Image>(Child(o.gameObject, "veil"))));
        Add<BelnorenBeacon>(Root("BelnorenBeacon"), b =>
        {
            b.consentPrefab = consent;
            b.gameAnalyticsPrefab = analytics;
        });
        Add<Purchases>(Root("Purchases"));

        GameObject ui = Canvas(Root("Interface"));
        // The Interface canvas root is given a sizeDelta of 1080 by 1920.
        ui.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        Interface face = Add<Interface>(ui, i =>
        {
            // share and hshare refer to the same HShare component.
            i.hshare = i.share = hshare;
            i.flash = flash;
            i.overveil = overveil;
            i.tirajas = MakeTirajas(Child(ui, "tirajas"));
            i.gameVeil = Hidden(Add<Image>(Child(ui, "gameVeil")));
            // The field holds the GameObject of the SureLeave, not the component. Control.Update
            // activates it when Escape is pressed on the bare game screen.
            i.sureExit = Hidden(Add<SureLeave>(Child(ui, "sureExit")).gameObject);
            i.pauseScreen = Hidden(Child(ui, "pauseScreen"));
            // A second camera, disabled and untagged, so Camera.main keeps returning the main
            // camera.
            i.shareCam = Add<Camera>(Child(ui, "shareCam"), c => c.enabled = false);

            // Child 0 of the end buttons is the next-game button, the default pulse.
            i.endGameButtons = Hidden(Child(ui, "endGameButtons"));
            // This child has no field. Only its position as the first child of endGameButtons
            // matters, so creating it after its siblings would change which button is child 0.
            Child(i.endGameButtons, "next");
            i.endGameRate = Child(i.endGameButtons, "rate");
            i.endGameShare = Child(i.endGameButtons, "share");
            i.endGameRanking = Child(i.endGameButtons, "ranking");
            i.endGameChests = Child(i.endGameButtons, "chests");
            i.endGameChestsNumber = Add<Text>(Child(i.endGameChests, "endGameChestsNumber"));

            i.store = store;
            i.options = options;
            i.credits = credits;
            i.rate = rate;
            i.chestPopup = chestPopup;
            i.giftChestPopup = giftChestPopup;
            i.sailorCatPopup = sailorCatPopup;
            i.shopPrefab = shop;
        });
        // Control is the last root created, and its set callback gives it the Interface built
        // above. Control.Start later calls ui.DoStart.
        Add<Control>(Root("Control"), c => c.ui = face);

        foreach (GameObject g in roots)
        {
            // The roots wake in creation order: the camera first, Control last.
            g.SetActive(true);
        }
    }

    static Background MakeBackground(GameObject g)
    {
        // The ShareColorize goes on the same object as the Background. Its three colours are set
        // explicitly, so the "ShareColorize.colors" size is not used.
        return Add<Background>(g, b => b.colorize = Add<ShareColorize>(g, c => c.colors = new[] { new Color(0.4f, 0.7f, 0.9f, 1f), new Color(0.9f, 0.6f, 0.7f, 1f), new Color(0.5f, 0.8f, 0.5f, 1f) }));
    }

    // The seven banners in TirajasControl's order, each with its TirajaGraphic and Button.
    static TirajasControl MakeTirajas(GameObject g)
    {
        return Add<TirajasControl>(g, t =>
        {
            // The IAP banner lives under its own holder. It is built before the array so the
            // Bonus2 callback can refer to it, and its graphic index 5 matches its slot in the
            // array.
            Tiraja_IAP iap = Banner<Tiraja_IAP>(Child(g, "iapHolder"), 5);
            // Built early, both for the TryText callback and for the loop below. Its buttons array
            // already holds three blanks, from "Tiraja_Try.buttons", filled in by Fill inside
            // Banner.
            Tiraja_Try tryBanner = Banner<Tiraja_Try>(g, 3);
            t.tirajas = new Tiraja[]
            {
                Banner<Tiraja_Pinata>(g, 0),
                Banner<Tiraja_Bonus2>(g, 1, b => b.iap = iap),
                Banner<Tiraja_Dreamland>(g, 2),
                tryBanner,
                Banner<Tiraja_Store>(g, 4),
                iap,
                Banner<Tiraja_TryText>(g, 6, b => b.tryTiraja = tryBanner.gameObject),
            };
            // The trial buttons offer Cat, Dog and Frog.
            for (int i = 0; i < tryBanner.buttons.Length; i++)
            {
                // buttons[0] gets 1, which is Cat in Control.Characters; buttons[2] gets 3, Frog.
                tryBanner.buttons[i].index = i + 1;
            }
        });
    }

    static T Banner<T>(GameObject parent, int index, Action<T> set = null) where T : Tiraja
    {
        // The banner object is named after its type, for example "Tiraja_Pinata".
        GameObject g = Child(parent, typeof(T).Name);
        Add<Button>(g);
        // Button and TirajaGraphic are added before T. Any field of T that Blank resolves by its
        // upward search then finds them on this same object, and no new children are made.
        Add<TirajaGraphic>(g, t => t.index = index);
        // The banner's own set callback runs before Fill, like every other call to Add.
        return Add(g, set);
    }

    // ---- building blocks ----

    // A scene root, kept inactive until the whole scene is built (so Awake sees the fields set).
    static GameObject Root(string name)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        // Deactivated at once, so nothing added later wakes before the end of Build.
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    // A prefab asset: build fills its root (nothing in it wakes).
    static GameObject Prefab(string name, Action<GameObject> build)
    {
        // Every object created between these two calls belongs to the prefab. Build returns
        // whatever MakePrefab gives back for the root.
        EngineLoop.BeginPrefab();
        GameObject g = new GameObject(name, typeof(RectTransform));
        build(g);
        return EngineLoop.MakePrefab(g);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the child's local position and scale rather than its world ones.
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static GameObject Canvas(GameObject g)
    {
        // Returns g so calls can be chained, as in Child(Canvas(g), "store").
        g.AddComponent<Canvas>();
        return g;
    }

    static T Hidden<T>(T o) where T : UnityEngine.Object
    {
        // Accepts either a component or a GameObject, and hides the GameObject that holds it.
        GameObject g = o is Component c ? c.gameObject : o as GameObject;
        g.SetActive(false);
        return o;
    }

    static List<GameObject> Objects<T>(GameObject parent, string name, int count) where T : Component
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Children are named name plus an index starting at 0. The list holds their
            // GameObjects, not the components.
            list.Add(Add<T>(Child(parent, name + i)).gameObject);
        }
        return list;
    }

    static void Set(object target, string field, object value)
    {
        // A name that matches no field makes GetField return null, and the SetValue call then
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Adds a component, lets set wire what must point at shared objects or hold values, then
    /// fills every inspector field still unset with a blank.
    /// </summary>
    public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
    {
        // When g already holds a component of this type, that component is used again instead of a
        // second one being added.
        T c = (T)Add(g, typeof(T));
        if (set != null)
        {
            set(c);
        }
        // Fill runs after set, so every field the callback wired counts as set and is kept.
        Fill(c);
        return c;
    }

    static Component Add(GameObject g, Type type)
    {
        return g.GetComponent(type) ?? g.AddComponent(type);
    }

    // Inspector fields: public or [SerializeField], not static, not [HideInInspector], not [NonSerialized].
    static void Fill(Component c)
    {
        // Walks from the concrete type up through its base types and stops at the first type from
        // the engine's own assembly. With DeclaredOnly, each field is handled once, on the type
        // that declares it. An inherited field is therefore looked up in sizes under its base
        // type's name.
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // For example, Control.currentScore has [HideInInspector] and is skipped. A
                // readonly field is skipped as well.
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                object value = f.GetValue(c);
                // Only null values and empty arrays are replaced. Value-type fields always box to
                // non-null and are kept, and so is an existing List, even an empty one, or any
                // initialised object such as Control.coins.
                if (value != null && !(value is Array a && a.Length == 0 && f.FieldType.IsArray))
                {
                    continue;
                }
                int n;
                // The exact key is tried first, then the type's wildcard. With neither entry,
                // TryGetValue leaves n at 0. For example, any array on GiftChestPopup gets 12
                // entries.
                if (!sizes.TryGetValue(t.Name + "." + f.Name, out n))
                {
                    sizes.TryGetValue(t.Name + ".*", out n);
                }
                object blank = Blank(f.FieldType, c.gameObject, f.Name, n);
                // A null blank, for a ScriptableObject or an unhandled type, leaves the field as
                // it was.
                if (blank != null)
                {
                    f.SetValue(c, blank);
                }
            }
        }
    }

    // A GameObject or component gets its own child (in a holder, so code may use its parent); a
    // game component already above is reused.
    static object Blank(Type type, GameObject owner, string name, int count)
    {
        if (type == typeof(GameObject))
        {
            // Gives owner/name/name, so the blank's parent is a holder of its own, not the owner.
            return Child(Child(owner, name), name);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Game types and Canvas are first looked for on the owner itself and then on each
            // parent, and the nearest match wins. A component built under the Interface root, for
            // example, finds the Interface already added there.
            if (type.Assembly != typeof(Component).Assembly || type == typeof(Canvas))
            {
                for (Transform p = owner.transform; p != null; p = p.parent)
                {
                    Component up = p.gameObject.GetComponent(type);
                    if (up != null)
                    {
                        return up;
                    }
                }
            }
            GameObject g = Child(Child(owner, name), name);
            // Every GameObject here is created with a RectTransform, so transform fields just take
            // the new object's transform.
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return g.transform;
            }
            Component c = Add(g, type);
            // The new component is filled in turn, so its own empty fields also get blanks.
            Fill(c);
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            return null;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // Other engine objects, such as Sprites and Materials, come from their parameterless
            // constructor and are named after the field.
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type == typeof(AnimationCurve))
        {
            // The curve goes 1, then 1.2 at 0.25, then back to 1 at 0.5.
            return new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.25f, 1.2f), new Keyframe(0.5f, 1f));
        }
        if (type.IsArray)
        {
            Type e = type.GetElementType();
            Array array = Array.CreateInstance(e, count);
            for (int i = 0; i < count; i++)
            {
                // Elements are named name0, name1 and so on. They get a count of 0, so a nested
                // array comes out empty. A null element leaves that slot at its default value.
                object item = Blank(e, owner, name + i, 0);
                if (item != null)
                {
                    array.SetValue(item, i);
                }
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                // Every entry is added, so the list always has exactly count items.
                list.Add(Blank(type.GetGenericArguments()[0], owner, name + i, 0));
            }
            return list;
        }
        return null;
    }
}
