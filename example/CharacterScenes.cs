// The host's part of the character scenes: "CharacterSelect" with its four slots, and "CreateCharacter" with its toggle groups and wiring.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CharacterSelect()
    {
        GameObject canvas = new GameObject("Canvas");
        // The canvas stays inactive while its script is added and its slots are assigned, so that
        // script's Awake and OnEnable run only on activation, with all four slots already in
        // place.
        canvas.SetActive(false);
        CharacterSelectScreenUIScript select = canvas.AddComponent<CharacterSelectScreenUIScript>();
        select.deleteButtonText.text = "Delete a Character";
        select.slot1 = Slot(canvas, 1);
        select.slot2 = Slot(canvas, 2);
        select.slot3 = Slot(canvas, 3);
        select.slot4 = Slot(canvas, 4);
        canvas.SetActive(true);
    }

    /// <summary>One numbered slot, empty until the character list fills it.</summary>
    static CharacterSlotScript Slot(GameObject canvas, int number)
    {
        // Naming the object "slot" plus its number lets Host.Script single out one slot by object
        // name, as in "slot2/CharacterSlotScript", and makes "Canvas/slotN" the prefix of the
        // paths Host.Path gives for it.
        GameObject o = new GameObject("slot" + number);
        o.transform.SetParent(canvas.transform);
        CharacterSlotScript slot = o.AddComponent<CharacterSlotScript>();
        slot.slotNumber = number;
        slot.description.text = "Slot Available";
        slot.buttonText.text = "Create Character";
        return slot;
    }

    static void CreateCharacter()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        CreateCharacterUIScript create = canvas.AddComponent<CreateCharacterUIScript>();
        // One toggle of each group is always on (allowSwitchOff stays false).
        Toggle[] mastery = { create.swordsToggle, create.closeCombatToggle, create.marksmanshipToggle, create.alchemyToggle, create.fireToggle, create.darkMagicToggle };
        // The six mastery toggles are kept in an array because the same six get the CreateProfile
        // listener further down.
        Group(create.skill, mastery);
        Group(create.nationalityToggleGroup, create.adariToggle, create.gibToggle, create.grandFedToggle, create.jemaniToggle, create.liiToggle, create.santoThomaniToggle);
        // The sex toggles' group is carried by a new object under the canvas rather than by a
        // field of the script.
        GameObject sex = new GameObject("sexToggleGroup");
        sex.transform.SetParent(canvas.transform);
        Group(sex.AddComponent<ToggleGroup>(), create.maleToggle, create.femaleToggle);
        // The controls' events, as the inspector wires them.
        create.nameInput.onValueChanged.AddListener(_ => create.UpdateName());
        // Each listener discards the bool, so one switch inside the group fires CreateProfile
        // twice: once for the toggle turning off and once for the one turning on.
        foreach (Toggle t in mastery) t.onValueChanged.AddListener(_ => create.CreateProfile());
        // Each nationality handler also runs when its toggle is switched off because another
        // nationality was chosen.
        create.adariToggle.onValueChanged.AddListener(_ => create.Adari());
        create.gibToggle.onValueChanged.AddListener(_ => create.Gib());
        create.grandFedToggle.onValueChanged.AddListener(_ => create.GrandFederal());
        create.jemaniToggle.onValueChanged.AddListener(_ => create.Jemani());
        create.liiToggle.onValueChanged.AddListener(_ => create.Lii());
        create.santoThomaniToggle.onValueChanged.AddListener(_ => create.SantoThomani());
        // Male and female share ToggleSex, so switching between them calls it twice.
        create.maleToggle.onValueChanged.AddListener(_ => create.ToggleSex());
        create.femaleToggle.onValueChanged.AddListener(_ => create.ToggleSex());
        create.animateToggle.onValueChanged.AddListener(_ => create.ToggleAnimation());
        // The allegiance tab is the one shown first.
        create.masterySelected.gameObject.SetActive(false);
        create.styleSelected.gameObject.SetActive(false);
        canvas.SetActive(true);
    }

    static void Group(ToggleGroup group, params Toggle[] toggles)
    {
        // Assigning group registers each toggle with that group; every toggle passed in one call
        // ends up in the same group.
        foreach (Toggle t in toggles) t.group = group;
    }
}
