/*
 * Turns mouse, touch and controller input into camera zoom and into the choice of the hero's
 * selected target. Start subscribes the pointer, pinch, scroll and main-menu handlers to the UI's
 * input controls. The public methods that take a CallbackContext do their own phase and window
 * checks. Clicks and taps go to SelectNearestObject, pinches and the scroll wheel go through Zoom,
 * and right-stick pushes step through enemies or friendlies by distance. Every targeting routine
 * writes each Inhabitant's measuredDistance, filters and sorts with LINQ, and deselects the old
 * selection before selecting the new one. Update drops the selection each frame once a selected
 * enemy has died.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Its handlers read UI.current, Hero.current, CameraScript.current, ActiveNPCs.current and
/// ActivePlayers.current, so those must already be set when input arrives.
/// </summary>
public class SelectScript : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so if more than one instance exists, the last one to wake is the one
    /// stored here.
    /// </summary>
    public static SelectScript current;

    public bool tapTargeting;

    /// <summary>
    /// Multiplies the per-frame change in distance between the two fingers. mouseZoomSpeed scales
    /// scroll-wheel and right-stick zoom instead, and Zoom inverts both before applying them.
    /// </summary>
    public float zoomSpeed = 0.02f;
    public float mouseZoomSpeed = 0.25f;

    /// <summary>
    /// All four scroll-through routines share this one timestamp. A push toward enemies followed
    /// within 0.2 seconds by a push toward friendlies is therefore also dropped.
    /// </summary>
    System.DateTime lastScrollTime = DateTime.UtcNow;
    /// <summary>
    /// OnMainMenuDirect and MainMenu share this value, so only the first of them to fire within 0.2
    /// seconds toggles the menu. The starting -1 lets the very first press through.
    /// </summary>
    private float _lastMainMenuToggleTime = -1f;
    private const float _mainMenuDebounceSeconds = 0.2f;

    private void Awake() {
        current = this;
    }

    private void Start() {
        // A second finger touching down starts pinch detection, and lifting it stops the loop.
        UI.current.controls.Player.SecondaryTouchContact.started += ctx => TouchZoomStart();
        UI.current.controls.Player.SecondaryTouchContact.canceled += ctx => TouchZoomEnd();
        UI.current.controls.Player.ScrollZoom.performed += ctx => ScrollZoom();

        UI.current.controls.Player.MouseSelect.performed += ctx => MouseSelect();
        UI.current.controls.Player.TouchSelect.performed += ctx => TouchSelect();
        // Bound as a method group rather than a lambda, so OnDestroy can detach the very same
        // delegate.
        UI.current.controls.Player.MainMenu.performed += OnMainMenuDirect;
    }

    private void OnDestroy() {
        // Skips unsubscribing when UI.current or its controls are already null during teardown.
        if (UI.current?.controls != null) {
            UI.current.controls.Player.MainMenu.performed -= OnMainMenuDirect;
        }
    }

    private void OnMainMenuDirect(UnityEngine.InputSystem.InputAction.CallbackContext ctx) {
        // Uses unscaled time, so the debounce still runs while Time.timeScale is zero. Example:
        // presses at 3.00 and 3.15 seconds leave only the first one acting.
        if (Time.unscaledTime - _lastMainMenuToggleTime < _mainMenuDebounceSeconds) return;
        _lastMainMenuToggleTime = Time.unscaledTime;
        // The main menu toggles only when no other window is open.
        if (!UI.current.AnyWindowOpenExceptMainMenu()) {
            UI.current.ToggleMainMenu();
        }
    }

    // This triggers regardless of touch mode, based in the left mouse button being pressed
    private void MouseSelect() {
        // The position is in screen pixels; SelectNearestObject converts it to world space.
        SelectNearestObject(UnityEngine.InputSystem.Mouse.current.position.ReadValue());

    }

    private void TouchSelect() {
        // With touch controls on and the hero moving, the tap is read from the secondary finger
        // instead of the primary one. TouchZoomStart skips pinching in this same case, so that
        // second finger selects rather than zooms.
        if (UI.touchControls && Hero.current.moving) {
            SelectNearestObject(UI.current.controls.Player.SecondaryFingerPosition.ReadValue<Vector2>());
        } else {
            SelectNearestObject(UI.current.controls.Player.PrimaryFingerPosition.ReadValue<Vector2>());
        }
    }

    private void ScrollZoom() {
        float scrollValue = UI.current.controls.Player.ScrollZoom.ReadValue<float>();
        // Example: a scroll reading of 120 at a deltaTime of 0.02 gives 2.4. Zoom inverts this to
        // -2.4, and times 0.25 it takes 0.6 off the orthographic size.
        Zoom(scrollValue * Time.deltaTime, mouseZoomSpeed);
    }
    
    /// <summary>
    /// Kept so that TouchZoomEnd can stop the running pinch loop.
    /// </summary>
    private Coroutine touchZoomCoroutine = null;

    private void TouchZoomStart() {
        if (UI.touchControls && Hero.current.moving) {
            return;
        } else {
            touchZoomCoroutine = StartCoroutine(TouchZoomDetection());
        }
    }

    private void TouchZoomEnd() {
        // Stays null until a pinch loop has been started at least once.
        if (touchZoomCoroutine != null) {
            StopCoroutine(touchZoomCoroutine);
        }
    }

    /// <summary>
    /// Each pass measures the screen distance between the two fingers and zooms by how much it
    /// changed since the previous frame. The loop has no exit of its own and runs until
    /// TouchZoomEnd stops it.
    /// </summary>
    private IEnumerator TouchZoomDetection() {
        bool firstDetection = true;
        float previousDistance = 0;
        float currentDistance = 0;
        while (true) {
            currentDistance = Vector2.Distance(UI.current.controls.Player.PrimaryFingerPosition.ReadValue<Vector2>(), UI.current.controls.Player.SecondaryFingerPosition.ReadValue<Vector2>());
            
            float diff = currentDistance - previousDistance;
            // The first pass only records the starting distance, so the initial gap between the
            // fingers isn't read as a pinch. That pass doesn't yield, so the next measurement
            // happens in the same frame.
            if (firstDetection) {
                previousDistance = currentDistance;
                firstDetection = false;
            } else {
                // Changes of 0.1 or less don't zoom, but previousDistance still moves. Example:
                // fingers going from 200 to 210 apart give a diff of 10. Zoom inverts it and
                // multiplies by 0.02, taking 0.2 off the size, which zooms in.
                if (Math.Abs(diff) > 0.1f) {
                    Zoom(diff, zoomSpeed);
                }
                previousDistance = currentDistance;
                yield return null;
            }
        }
    }

    public bool leftStickPressed = false;

    public void LeftStickPressed(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        // This is true only in the performed phase. Started and canceled callbacks set it to
        // false, which releases the zoom modifier used by the two scroll handlers.
        leftStickPressed = context.performed;
    } 

    /// <summary>
    /// While the left stick is held, the right stick zooms the camera. Otherwise a push above 0.4
    /// steps inward from the farthest enemy, and one below -0.4 steps outward from the nearest.
    /// Values in between do nothing.
    /// </summary>
    public void ScrollThroughEnemies(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        // Disable when a window is open
        if (UI.current.AnyWindowOpen()) return;

        float rightStickHorizontalValue = context.ReadValue<float>();
        // If the left stick button is pressed down while activating this, zoom the camera instead
        if (context.performed && leftStickPressed) {
            // No deltaTime is applied here, so each performed callback moves the size by the value
            // times 0.25. A full push of 1 makes the orthographic size 0.25 smaller.
            Zoom(rightStickHorizontalValue, mouseZoomSpeed);
            // Zoom the camera
        } else if (context.performed && rightStickHorizontalValue > 0.4f) {
            ScrollThroughEnemiesStartingFar();
        } else if (context.performed && rightStickHorizontalValue < -0.4f) {
            ScrollThroughEnemiesStartingNear();
            
        }
    }

    /// <summary>
    /// Laid out like ScrollThroughEnemies, but the modifier zooms the minimap and the pushes cycle
    /// through friendly NPCs and other players.
    /// </summary>
    public void ScrollThroughNPCs(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        // Disable when a window is open
        if (UI.current.AnyWindowOpen()) return;

        float rightStickHorizontalValue = context.ReadValue<float>();
        // If the left stick button is pressed, zoom the minimap in (or out)
        if (context.performed && leftStickPressed) {
            CameraScript.current.ZoomMiniMap(rightStickHorizontalValue);
        } else if (context.performed && rightStickHorizontalValue > 0.4f) {
            ScrollThroughFriendliesStartingFar();
        } else if (context.performed && rightStickHorizontalValue < -0.4f) {
            ScrollThroughFriendliesStartingNear();
            
        }
        
    }

    /// <summary>
    /// Steps to the next enemy farther away than the current target, and wraps to the nearest when
    /// none is farther. Example: with the target at 8 and enemies at 5, 10, 12 and 30, the filter
    /// keeps 10 and 12 and picks 10. From 12, nothing is farther within 25, so the enemy at 5 is
    /// chosen.
    /// </summary>
    private void ScrollThroughEnemiesStartingNear() {
        // Anti-spam
        if ((DateTime.UtcNow - lastScrollTime).TotalSeconds < _minTimeBetweenScrolls) {
            return;
        }
        lastScrollTime = DateTime.UtcNow;
            // With nothing selected, or with a friendly selected, it starts from the nearest
            // enemy.
            if (Hero.current.selectedGameObject == null || !Hero.current.selectedGameObject.GetComponent<Inhabitant>().isEnemy) {
                SelectNearestEnemy();
                return;
            }

            // First find out what the current target's distance is
            float currentDistance = Distance.GetPrecise(Hero.current.selectedGameObject.GetComponent<NPC>(), Hero.current);

            List<GameObject> NPCsList = ActiveNPCs.current.GetNPCsListCopy();

            // Cache distance measurements
            foreach (GameObject npc in NPCsList) {
                NPC npcInhab = npc.GetComponent<NPC>();
                // measuredDistance is overwritten on every active NPC, non-enemies included, so
                // the query reads the cached values instead of measuring again.
                npcInhab.measuredDistance = Distance.GetPrecise(Hero.current, npcInhab);
            }
            // The query is deferred, so Count and First each run the filter and the sort again
            // over the cached distances. The strict > leaves out the current target and any enemy
            // at exactly the same distance.
            IEnumerable<GameObject> Enemies = from x in NPCsList
                where (x.GetComponent<NPC>().isEnemy == true && 
                !x.GetComponent<NPC>().ignoreTargeting && 
                x.GetComponent<NPC>().measuredDistance <= _selectDistance &&
                 x.GetComponent<NPC>().measuredDistance > currentDistance)
                    orderby x.GetComponent<NPC>().measuredDistance
                    select x;

            if (Enemies.Count() < 1) {
                // If there's no other enemies, just select the nearest enemy
                SelectNearestEnemy();
                return;
            }
            
            // So we'll select the nearest (based on distance in the list)

            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();

            Enemies.First().GetComponent<NPC>().Select();
            return;
            
    }
    

    /// <summary>
    /// Steps to the next enemy nearer than the current target, with the descending sort putting the
    /// closest smaller distance first. Example: with the target at 10 and enemies at 5, 8 and 12,
    /// it picks 8. From the nearest enemy nothing qualifies, so it wraps to the farthest in range.
    /// </summary>
    private void ScrollThroughEnemiesStartingFar() {
        // Anti-spam
        if ((DateTime.UtcNow - lastScrollTime).TotalSeconds < _minTimeBetweenScrolls) {
            return;
        }
        lastScrollTime = DateTime.UtcNow;
            if (Hero.current.selectedGameObject == null || !Hero.current.selectedGameObject.GetComponent<Inhabitant>().isEnemy) {
                SelectFurthestEnemy();
                return;
            }
            Debug.Log("We currently have a selected enemy, let's get the next furthest one");

            // First find out what the current target's distance is
            float currentDistance = Distance.GetPrecise(Hero.current.selectedGameObject.GetComponent<NPC>(), Hero.current);

            List<GameObject> NPCsList = ActiveNPCs.current.GetNPCsListCopy();

            // Cache distance measurements
            foreach (GameObject npc in NPCsList) {
                NPC npcInhab = npc.GetComponent<NPC>();
                npcInhab.measuredDistance = Distance.GetPrecise(Hero.current, npcInhab);
            }
            IEnumerable<GameObject> Enemies = from x in NPCsList
                where (x.GetComponent<NPC>().isEnemy == true && 
                !x.GetComponent<NPC>().ignoreTargeting && 
                x.GetComponent<NPC>().measuredDistance <= _selectDistance &&
                 x.GetComponent<NPC>().measuredDistance < currentDistance)
                    orderby x.GetComponent<NPC>().measuredDistance descending
                    select x;

            if (Enemies.Count() < 1) {
                // If there's no other enemies, just select the furthest away enemy again
                SelectFurthestEnemy();
                return;
            }

            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();

            Enemies.First().GetComponent<NPC>().Select();
            return;
            
    }

    /// <summary>
    /// The friendly counterpart of ScrollThroughEnemiesStartingNear. It runs over active NPCs and
    /// other players together and uses Inhabitant rather than NPC so that players qualify. A
    /// selected enemy counts as having no friendly target, so stepping restarts from the nearest
    /// friendly.
    /// </summary>
    private void ScrollThroughFriendliesStartingNear() {
        // Anti-spam
        if ((DateTime.UtcNow - lastScrollTime).TotalSeconds < _minTimeBetweenScrolls) {
            return;
        }
        lastScrollTime = DateTime.UtcNow;
        if (Hero.current.selectedGameObject == null || Hero.current.selectedGameObject.GetComponent<Inhabitant>().isEnemy) {
            SelectNearestFriendly();
            return;
        }

        // First find out what the current target's distance is
        float currentDistance = Distance.GetPrecise(Hero.current.selectedGameObject.GetComponent<Inhabitant>(), Hero.current);

        List<GameObject> partyList = new List<GameObject>();
        partyList.AddRange(ActiveNPCs.current.GetNPCsListCopy());
        partyList.AddRange(ActivePlayers.current.GetPlayerListCopy());

        // Cache distance measurements
        foreach (GameObject partyMember in partyList) {
            Inhabitant inhab = partyMember.GetComponent<Inhabitant>();
            inhab.measuredDistance = Distance.GetPrecise(Hero.current, inhab);
        }

        // Friendlies are matched by isEnemy being false, so any non-enemy NPC qualifies alongside
        // players.
        IEnumerable<GameObject> FriendlyTargets = from x in partyList
            where (x.GetComponent<Inhabitant>().isEnemy == false && 
            !x.GetComponent<Inhabitant>().ignoreTargeting &&
            x.GetComponent<Inhabitant>().measuredDistance <= _selectDistance &&
             x.GetComponent<Inhabitant>().measuredDistance > currentDistance)
                orderby x.GetComponent<Inhabitant>().measuredDistance
                select x;

        if (FriendlyTargets.Count() < 1) {
            // If there's no other friendlies, just select the nearest friendly again
            SelectNearestFriendly();
            return;
        }
        
        // So we'll select the nearest (based on distance in the list)

        Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();

        FriendlyTargets.First().GetComponent<Inhabitant>().Select();
        return;
        
    }

    /// <summary>
    /// The friendly counterpart of ScrollThroughEnemiesStartingFar: it steps inward to the next
    /// nearer friendly and wraps to the farthest friendly in range.
    /// </summary>
    private void ScrollThroughFriendliesStartingFar() {
        // Anti-spam
        if ((DateTime.UtcNow - lastScrollTime).TotalSeconds < _minTimeBetweenScrolls) {
            return;
        }
        lastScrollTime = DateTime.UtcNow;
        if (Hero.current.selectedGameObject == null || Hero.current.selectedGameObject.GetComponent<Inhabitant>().isEnemy) {
            SelectFurthestFriendly();
            return;
        }

        // First find out what the current target's distance is
        float currentDistance = Distance.GetPrecise(Hero.current.selectedGameObject.GetComponent<Inhabitant>(), Hero.current);

        List<GameObject> partyList = new List<GameObject>();
        partyList.AddRange(ActiveNPCs.current.GetNPCsListCopy());
        partyList.AddRange(ActivePlayers.current.GetPlayerListCopy());

        // Cache distance measurements
        foreach (GameObject partyMember in partyList) {
            Inhabitant inhab = partyMember.GetComponent<Inhabitant>();
            inhab.measuredDistance = Distance.GetPrecise(Hero.current, inhab);
        }

        IEnumerable<GameObject> FriendlyTargets = from x in partyList
            where (x.GetComponent<Inhabitant>().isEnemy == false && 
            !x.GetComponent<Inhabitant>().ignoreTargeting && 
            x.GetComponent<Inhabitant>().measuredDistance <= _selectDistance &&
             x.GetComponent<Inhabitant>().measuredDistance < currentDistance)
                orderby x.GetComponent<Inhabitant>().measuredDistance descending
                select x;

        if (FriendlyTargets.Count() < 1) {
            // If there's no other friendlies, just select the furthest away friendly again
            SelectFurthestFriendly();
            return;
        }

        Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();

        FriendlyTargets.First().GetComponent<Inhabitant>().Select();
        return;
        
    }

    /// <summary>
    /// Selects slot 0 of the party's sorted member list. The first log line runs in every phase,
    /// but selection happens only on performed.
    /// </summary>
    public void SelectPartyMember1(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        // Don't if window is open
        if (UI.current.AnyWindowOpen()) return;
        Debug.Log("Select Part Member 1 clicked");
        if (context.performed) {
            List<Player> sortedMemberList = Party.current.GetSortedMemberList();
            if (sortedMemberList[0] != null) {
                Debug.Log("Selecting party memeber 1");
                sortedMemberList[0].Select();
            } 
        }
    }

    /// <summary>
    /// Same as SelectPartyMember1, for slot 1.
    /// </summary>
    public void SelectPartyMember2(UnityEngine.InputSystem.InputAction.CallbackContext context) {
         if (UI.current.AnyWindowOpen()) return;
        Debug.Log("Select Part Member 2 clicked");
        if (context.performed) {
            List<Player> sortedMemberList = Party.current.GetSortedMemberList();
            if (sortedMemberList[1] != null) {
                Debug.Log("Selecting party memeber 2");
                sortedMemberList[1].Select();
            } 
        }
    }

    /// <summary>
    /// Same as SelectPartyMember1, for slot 2.
    /// </summary>
    public void SelectPartyMember3(UnityEngine.InputSystem.InputAction.CallbackContext context) {
         if (UI.current.AnyWindowOpen()) return;
        Debug.Log("Select Part Member 3 clicked");
        if (context.performed) {
            List<Player> sortedMemberList = Party.current.GetSortedMemberList();
            if (sortedMemberList[2] != null) {
                Debug.Log("Selecting party memeber 3");
                sortedMemberList[2].Select();
            } 
        }
    }

    /// <summary>
    /// Same as SelectPartyMember1, for slot 3.
    /// </summary>
    public void SelectPartyMember4(UnityEngine.InputSystem.InputAction.CallbackContext context) {
         if (UI.current.AnyWindowOpen()) return;
        Debug.Log("Select Part Member 4 clicked");
        if (context.performed) {
            List<Player> sortedMemberList = Party.current.GetSortedMemberList();
            if (sortedMemberList[3] != null) {
                Debug.Log("Selecting party memeber 4");
                sortedMemberList[3].Select();
            } 
        }
    }

    public void ClearTargetButton(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        if (context.performed) {
            ClearTargetSelection();
        }
    }

    /// <summary>
    /// Does nothing when there is no target, or when the target has no Inhabitant. Otherwise it
    /// deselects the target and also sets the hero's reference to null.
    /// </summary>
    public void ClearTargetSelection() {
        // Clear current target
            if (Hero.current.selectedGameObject == null) {
                return;
            }

            if (Hero.current.selectedGameObject.GetComponent<Inhabitant>() == null) {
                return;
            }

            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
            Hero.current.selectedGameObject = null;
            return;
    }

    /// <summary>
    /// The input-action version of OnMainMenuDirect; it acts only in the performed phase and shares
    /// the same debounce timestamp.
    /// </summary>
    public void MainMenu(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        if (context.performed) {
            if (Time.unscaledTime - _lastMainMenuToggleTime < _mainMenuDebounceSeconds) return;
            _lastMainMenuToggleTime = Time.unscaledTime;
            if (!UI.current.AnyWindowOpenExceptMainMenu()) {
                UI.current.ToggleMainMenu();
            }
        }
    }

   private Spell spellToCast;

    /// <summary>
    /// The radius around a click's world point that SelectNearestObject accepts, in the units
    /// Distance.GetPrecise returns.
    /// </summary>
    const float _maxDistanceFromClick = 1f;
    const float _minTimeBetweenScrolls = 0.2f; // old scroll targeting
    /// <summary>
    /// The farthest distance allowed for every stick-based and button-based pick.
    /// </summary>
    const float _selectDistance = 25f;

    void Update() {
        // Deselect target when it dies
        if (Hero.current.selectedGameObject != null)
        {
            Inhabitant inhabitant = Hero.current.selectedGameObject.GetComponent<Inhabitant>();
            // Only dead enemies clear the selection; a friendly target stays selected whether or
            // not it is alive.
            if (inhabitant != null && inhabitant.isEnemy && !inhabitant.alive)
            {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
            Hero.current.selectedGameObject = null;
            }
        }
    }

    /// <summary>
    /// Inverts the delta, scales it, and clamps the orthographic size to the range 1 to 20 through
    /// SetZoom. Example: a size of 19.8 with a step of 0.5 would reach 20.3, so 20 is set. A size
    /// of 1.2 with a step of -0.5 would reach 0.7, so 1 is set.
    /// </summary>
    private void Zoom(float deltaMagnitudeDiff, float zoomSpeed) {
        deltaMagnitudeDiff *= -1; // Invert scale so pinching in reduces zoom

        if (CameraScript.current.camera.orthographicSize + deltaMagnitudeDiff * zoomSpeed < 1f) {
            CameraScript.current.SetZoom(1f);
        } else if (CameraScript.current.camera.orthographicSize + deltaMagnitudeDiff * zoomSpeed > 20f) {
            CameraScript.current.SetZoom(20f);
        } else {
            CameraScript.current.SetZoom(CameraScript.current.camera.orthographicSize + deltaMagnitudeDiff * zoomSpeed);
        }
    }

    // Functions below are used to handle controller targeting

    // Triggered by input action
    public void SelectNearestEnemyFromButton(UnityEngine.InputSystem.InputAction.CallbackContext context) {
        if (context.performed) {
            SelectNearestEnemy();
        }
    }

    /// <summary>
    /// Picks the closest enemy within 25 that isn't ignoring targeting. The current selection is
    /// deselected before the result is checked, so with no enemy in range the call still deselects,
    /// and it does not set selectedGameObject to null.
    /// </summary>
    public void SelectNearestEnemy() {
        // Select the closest non-dead enemy by default
        List<GameObject> NPCsList = ActiveNPCs.current.GetNPCsListCopy();
        
        // Cache distance measurements
        foreach (GameObject npc in NPCsList) {
            NPC npcInhab = npc.GetComponent<NPC>();
            npcInhab.measuredDistance = Distance.GetPrecise(Hero.current, npcInhab);
        }

        IEnumerable<GameObject> Enemies = from x in NPCsList
            where (x.GetComponent<NPC>().isEnemy == true && !x.GetComponent<NPC>().ignoreTargeting && x.GetComponent<NPC>().measuredDistance <= _selectDistance) 
                orderby x.GetComponent<NPC>().measuredDistance
                select x;

        if (Hero.current.selectedGameObject != null) {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
        }

        // The null check also catches destroyed GameObjects, since Unity's == treats them as null.
        if (Enemies.Count() > 0 && Enemies.First() != null) {
            Enemies.First().GetComponent<NPC>().Select();
            return;
        }

    }

    /// <summary>
    /// The same search as SelectNearestEnemy but sorted descending, so the enemy closest to the 25
    /// limit wins. Stepping inward starts from here and wraps back to here.
    /// </summary>
    private void SelectFurthestEnemy() {
        // Select the furthest non-dead enemy in range
        List<GameObject> NPCsList = ActiveNPCs.current.GetNPCsListCopy();
        
        // Cache distance measurements
        foreach (GameObject npc in NPCsList) {
            NPC npcInhab = npc.GetComponent<NPC>();
            npcInhab.measuredDistance = Distance.GetPrecise(Hero.current, npcInhab);
        }

        IEnumerable<GameObject> Enemies = from x in NPCsList
            where (x.GetComponent<NPC>().isEnemy == true && !x.GetComponent<NPC>().ignoreTargeting && x.GetComponent<NPC>().measuredDistance <= _selectDistance) 
                orderby x.GetComponent<NPC>().measuredDistance descending
                select x;

        if (Hero.current.selectedGameObject != null) {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
        }

        if (Enemies.Count() > 0 && Enemies.First() != null) {
            Enemies.First().GetComponent<NPC>().Select();
            return;
        }

    }

     /// <summary>
     /// Like SelectNearestEnemy, but it searches NPCs and other players together and keeps the
     /// non-enemies.
     /// </summary>
     private void SelectNearestFriendly() {
        // Select the closest friendly in range
        List<GameObject> partyList = new List<GameObject>();
        partyList.AddRange(ActiveNPCs.current.GetNPCsListCopy());
        partyList.AddRange(ActivePlayers.current.GetPlayerListCopy());

        // Cache distance measurements
        foreach (GameObject partyMember in partyList) {
            Inhabitant inhab = partyMember.GetComponent<Inhabitant>();
            inhab.measuredDistance = Distance.GetPrecise(Hero.current, inhab);
        }
        
        IEnumerable<GameObject> targetables = from x in partyList
            where (x.GetComponent<Inhabitant>().isEnemy == false && !x.GetComponent<Inhabitant>().ignoreTargeting && x.GetComponent<Inhabitant>().measuredDistance <= _selectDistance) 
                orderby x.GetComponent<Inhabitant>().measuredDistance
                select x;

        if (Hero.current.selectedGameObject != null) {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
        }
        
        if (targetables.Count() > 0 && targetables.First() != null) {
            targetables.First().GetComponent<Inhabitant>().Select();
            return;
        }
    }

    /// <summary>
    /// Like SelectNearestFriendly, but sorted descending, so the farthest friendly within 25 is
    /// picked.
    /// </summary>
    private void SelectFurthestFriendly() {
        // Select the furthest friendly in range
        List<GameObject> partyList = new List<GameObject>();
        partyList.AddRange(ActiveNPCs.current.GetNPCsListCopy());
        partyList.AddRange(ActivePlayers.current.GetPlayerListCopy());

        // Cache distance measurements
        foreach (GameObject partyMember in partyList) {
            Inhabitant inhab = partyMember.GetComponent<Inhabitant>();
            inhab.measuredDistance = Distance.GetPrecise(Hero.current, inhab);
        }
        
        IEnumerable<GameObject> targetables = from x in partyList
            where (x.GetComponent<Inhabitant>().isEnemy == false && !x.GetComponent<Inhabitant>().ignoreTargeting && x.GetComponent<Inhabitant>().measuredDistance <= _selectDistance) 
                orderby x.GetComponent<Inhabitant>().measuredDistance descending
                select x;

        if (Hero.current.selectedGameObject != null) {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
        }
        
        if (targetables.Count() > 0 && targetables.First() != null) {
            targetables.First().GetComponent<Inhabitant>().Select();
            return;
        }
    }
    

    /// <summary>
    /// Selects the inhabitant nearest to a screen point, as long as it lies within 1 unit of it;
    /// enemies, friendlies and the hero all count. A miss deselects the current target.
    /// </summary>
    void SelectNearestObject(Vector3 screenPosition) {
        // Clicks over UI elements are ignored, so pressing a button doesn't also retarget.
        if (EventSystem.current.IsPointerOverGameObject()) {
            return;
        }
        // The Vector2 arrives with a z of 0. The x and y of the resulting world point depend only
        // on the screen position when the camera is orthographic.
        Vector3 positionWorld = CameraScript.current.camera.ScreenToWorldPoint(
            screenPosition);
        List<GameObject> objectsInReach = new List<GameObject>();
        objectsInReach.AddRange(ActiveNPCs.current.GetNPCsListCopy());
        objectsInReach.AddRange(ActivePlayers.current.GetPlayerListCopy());
        // The hero is appended to the candidates, so tapping the hero selects it.
        objectsInReach.Add(Hero.current.gameObject);

        // Cache distance measurements
        foreach (GameObject gameobj in objectsInReach) {
            Inhabitant inhab = gameobj.GetComponent<Inhabitant>();
            // Distance is measured from the clicked world point rather than from the hero. This
            // overwrites the same measuredDistance that stick targeting uses.
            inhab.measuredDistance = Distance.GetPrecise(positionWorld, inhab);
        }

        IEnumerable<GameObject> tappable = from x in objectsInReach
            where (x.GetComponent<Inhabitant>().ignoreTargeting == false && 
            x.GetComponent<Inhabitant>().measuredDistance <= _maxDistanceFromClick) 
                orderby x.GetComponent<Inhabitant>().measuredDistance
                select x;

        if (tappable.Count() > 0 && tappable.First() != null) {
            // Tapping the current target again skips Deselect and only calls Select.
            if (Hero.current.selectedGameObject != null
                && Hero.current.selectedGameObject != tappable.First()) { // Check if already selected
                Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
            }
            tappable.First().GetComponent<Inhabitant>().Select();
            return;
        }

        // If don't return by this point, then deselect
        if (Hero.current.selectedGameObject != null)
        {
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Deselect();
        }

        return;
    }
}
