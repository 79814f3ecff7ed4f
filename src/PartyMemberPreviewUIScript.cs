/*
 * Shows a party member's look in a preview panel. SetPlayer stores the player and copies the
 * controllers from its body, eyes, front hair, back hair, chest and head animators onto six local
 * animators. It then resets them and gives each the same "Direction" value, so all the layered
 * parts play one matching pose. Start and Update do nothing, so the preview only changes when
 * SetPlayer is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PartyMemberPreviewUIScript : MonoBehaviour
{

    public Player player;
    public Animator skinAnimator;
    public Animator eyesAnimator;
    public Animator hairAnimator;
    public Animator hairBackAnimator;
    public Animator chestAnimator;
    public Animator headAnimator;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetPlayer(Player player)
    {
        this.player = player;
        LoadAnimators();
    }

    void LoadAnimators()
    {
        // A null player returns before any animator is touched, so SetPlayer(null) clears the
        // stored player but leaves the last preview on screen.
        if (player == null) return;

        // The body layer takes its controller from the Animator on the player object itself; the
        // other five come from the player's named part animators.
        skinAnimator.runtimeAnimatorController = player.GetComponent<Animator>().runtimeAnimatorController;
        eyesAnimator.runtimeAnimatorController = player.eyesAnimator.runtimeAnimatorController;

        hairAnimator.runtimeAnimatorController = player.hairFrontAnimator.runtimeAnimatorController;
        hairBackAnimator.runtimeAnimatorController = player.hairBackAnimator.runtimeAnimatorController;

        chestAnimator.runtimeAnimatorController = player.chestAnimator.runtimeAnimatorController;
        headAnimator.runtimeAnimatorController = player.headAnimator.runtimeAnimatorController;

        // Rebind runs after every controller swap so each animator restarts from the new
        // controller's states, not from the old one's.
        skinAnimator.Rebind();
        eyesAnimator.Rebind();
        hairAnimator.Rebind();
        hairBackAnimator.Rebind();
        chestAnimator.Rebind();
        headAnimator.Rebind();

        //set idle animation
        eyesAnimator.SetInteger("Direction", 4);
        skinAnimator.SetInteger("Direction", 4);
        chestAnimator.SetInteger("Direction", 4);
        hairAnimator.SetInteger("Direction", 4);
        hairBackAnimator.SetInteger("Direction", 4);
        headAnimator.SetInteger("Direction", 4);
    }
}
