/*
 * Builds each script on its own GameObject the way a scene load would. Load fills null serialized
 * references with blank objects, then activates the object so that Awake and OnEnable run. Field
 * initializers run in declaration order before the constructor body, so Settings, GamePlay, Tray,
 * Shop, Popup and Ad exist before Bin and Hammer load.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene as the editor would have set it, built in code the way the engine's loader builds it:
/// objects, their components and serialized fields, each part a blank placeholder of its own.
/// </summary>
public class Scene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public readonly Sprite ActiveSprite = new Sprite();
    public readonly Sprite InactiveSprite = new Sprite();
    public readonly Color EmptyColor = new Color(0.5f, 0.5f, 0.5f);

    public readonly AdmostSettings Settings = ScriptableObject.CreateInstance<AdmostSettings>();
    public readonly GamePlay GamePlay = Load<GamePlay>();
    public readonly BlockTrayManager Tray = Load<BlockTrayManager>();
    public readonly Shop Shop = Load<Shop>();
    public readonly GenericPopup Popup = Load<GenericPopup>();
    public readonly BinBtn Bin;
    public readonly HammerBtn Hammer;
    /// <summary>
    /// The CanvasGroup is added before activation, so it is there when AdBtn wakes and when Program
    /// reads it.
    /// </summary>
    public readonly AdBtn Ad = Load<AdBtn>(ad => ad.gameObject.AddComponent<CanvasGroup>());

    public Scene()
    {
        // Instantiate names the copy GDPRPopup(Clone), which is the name Program and the tests
        // look for.
        Settings.GDPRPopup = new GameObject("GDPRPopup");
        Shop.SetActive(false);
        Popup.BigPrimaryBtn.AddComponent<Button>();
        Popup._container.SetActive(false);
        Bin = Load<BinBtn>(bin => Tool(bin, "Bins"));
        Hammer = Load<HammerBtn>(hammer =>
        {
            Tool(hammer, "Hammers");
            Set(hammer, "_shop", Shop);
        });
    }

    /// <summary>
    /// A missing field name makes GetField give null, so this throws; a wrong T throws
    /// InvalidCastException.
    /// </summary>
    public static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Fields).GetValue(target);

    static void Set(object target, string name, object value) => target.GetType().GetField(name, Fields).SetValue(target, value);

    void Tool(MonoBehaviour button, string popupHeader)
    {
        Set(button, "_popupHeader", popupHeader);
        Set(button, "_adRewardAmount", 3);
        Set(button, "_activeSprite", ActiveSprite);
        Set(button, "_inactiveSprite", InactiveSprite);
        Set(button, "_emptyColor", EmptyColor);
    }

    // The fields are set while the object is inactive; Awake and OnEnable follow.
    static T Load<T>(Action<T> set = null) where T : MonoBehaviour, new()
    {
        var gameObject = new GameObject(typeof(T).Name);
        // AddComponent on an inactive object sends nothing, so the set step runs before any Awake.
        gameObject.SetActive(false);
        var behaviour = gameObject.AddComponent<T>();
        set?.Invoke(behaviour);
        foreach (var field in typeof(T).GetFields(Fields))
        {
            // Non-null fields, such as those filled by set, are skipped, and so are private fields
            // without SerializeField. Strings, numbers and colours keep their defaults.
            if (field.GetValue(behaviour) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                continue;
            var type = field.FieldType;
            if (type == typeof(GameObject))
                field.SetValue(behaviour, new GameObject(field.Name));
            else if (type == typeof(Sprite))
                field.SetValue(behaviour, new Sprite());
            else if (typeof(Component).IsAssignableFrom(type))
                field.SetValue(behaviour, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(new GameObject(field.Name), null));
        }
        gameObject.SetActive(true);
        return behaviour;
    }
}
