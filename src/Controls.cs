/*
 * Builds two input action maps, UI and Player, entirely in code, and wraps each in a nested class
 * that adds one named InputAction per property in its constructor and enables or disables the
 * whole map at once. Callers reach actions through the UI and Player properties and must enable
 * each map they need themselves. Disable and Dispose turn both maps off, and Dispose does nothing
 * beyond that. AddAction is called with no binding, so each action starts with no controls bound.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, in the shape the Input System generates them: one class per action map,
/// each action a property, and Enable/Disable per map.
/// </summary>
public class Controls : System.IDisposable
{
    /// <summary>
    /// Both maps are built when a Controls is constructed, and no InputActionAsset holds them, so
    /// every new Controls object makes its own separate maps.
    /// </summary>
    public UIActions UI { get; } = new UIActions(new InputActionMap("UI"));
    public PlayerActions Player { get; } = new PlayerActions(new InputActionMap("Player"));
    /// <summary>
    /// The outer class has no matching Enable, so turning input on is always done per map, through
    /// UI.Enable or Player.Enable.
    /// </summary>
    public void Disable() { UI.Disable(); Player.Disable(); }
    // The generated class destroys its asset here, which disables its actions; there is no asset to destroy.
    public void Dispose() => Disable();

    public class UIActions
    {
        private readonly InputActionMap m_Map;
        /// <summary>
        /// The map handed in must be new and disabled: AddAction refuses to add to an enabled map
        /// or to repeat an action name already in it.
        /// </summary>
        public UIActions(InputActionMap map)
        {
            m_Map = map;
            SpellAssignmentUI = map.AddAction("SpellAssignmentUI");
            SkillPointsUI = map.AddAction("SkillPointsUI");
            InventoryUI = map.AddAction("InventoryUI");
            CharacterUI = map.AddAction("CharacterUI");
            QuestUI = map.AddAction("QuestUI");
            ZoneUI = map.AddAction("ZoneUI");
            Cancel = map.AddAction("Cancel");
        }
        public InputAction SpellAssignmentUI { get; }
        public InputAction SkillPointsUI { get; }
        public InputAction InventoryUI { get; }
        public InputAction CharacterUI { get; }
        public InputAction QuestUI { get; }
        public InputAction ZoneUI { get; }
        public InputAction Cancel { get; }
        /// <summary>
        /// Enable and Disable act on the whole map, so all seven UI actions switch together;
        /// Cancel, for instance, cannot be turned on alone through this class.
        /// </summary>
        public void Enable() => m_Map.Enable();
        public void Disable() => m_Map.Disable();
    }

    public class PlayerActions
    {
        private readonly InputActionMap m_Map;
        /// <summary>
        /// Follows the same pattern as UIActions with fourteen Player actions; the six spell slots
        /// are separate actions, CastSpell1 to CastSpell6, rather than one action with an index.
        /// </summary>
        public PlayerActions(InputActionMap map)
        {
            m_Map = map;
            CastSpell1 = map.AddAction("CastSpell1");
            CastSpell2 = map.AddAction("CastSpell2");
            CastSpell3 = map.AddAction("CastSpell3");
            CastSpell4 = map.AddAction("CastSpell4");
            CastSpell5 = map.AddAction("CastSpell5");
            CastSpell6 = map.AddAction("CastSpell6");
            // Every action gets AddAction's default type, Value, with no expected control type, so
            // Move and the finger positions take whatever value their bindings supply.
            Move = map.AddAction("Move");
            ScrollZoom = map.AddAction("ScrollZoom");
            MouseSelect = map.AddAction("MouseSelect");
            TouchSelect = map.AddAction("TouchSelect");
            MainMenu = map.AddAction("MainMenu");
            SecondaryTouchContact = map.AddAction("SecondaryTouchContact");
            PrimaryFingerPosition = map.AddAction("PrimaryFingerPosition");
            SecondaryFingerPosition = map.AddAction("SecondaryFingerPosition");
        }
        public InputAction CastSpell1 { get; }
        public InputAction CastSpell2 { get; }
        public InputAction CastSpell3 { get; }
        public InputAction CastSpell4 { get; }
        public InputAction CastSpell5 { get; }
        public InputAction CastSpell6 { get; }
        public InputAction Move { get; }
        public InputAction ScrollZoom { get; }
        public InputAction MouseSelect { get; }
        public InputAction TouchSelect { get; }
        public InputAction MainMenu { get; }
        public InputAction SecondaryTouchContact { get; }
        public InputAction PrimaryFingerPosition { get; }
        public InputAction SecondaryFingerPosition { get; }
        public void Enable() => m_Map.Enable();
        public void Disable() => m_Map.Disable();
    }
}
