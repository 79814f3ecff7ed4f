/*
 * Shows a slide-in alert that takes its icon, title and sound from either a numeric type code or
 * an item. It then moves itself left across the screen, pauses and asks UI.current to remove it.
 * Other code sets typeID or passes the item, sets active to start the motion and calls PlaySound;
 * audioPlayed limits the sound to one play per alert. Start widens the slide distance by the
 * screen margin outside the safe area.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideInAlertUIScript : MonoBehaviour {

	public bool active;
	public int typeID;
	public Image image;
	public Text title;
	public Text text;
	public AudioSource audioSource;
	public bool audioPlayed;
	public AudioClip genericSound;
	public AudioClip coins;
	public Sprite infoImage;
	public Sprite errorImage;
	public Sprite righteousImage;
	public Sprite nefariousImage;
	public Sprite actionImage;
	public Sprite orderImage;
	public Sprite questImage;
	public Sprite adariImage;
	public Sprite gibImage;
	public Sprite jemaniImage;
	public Sprite federalImage;
	public Sprite thomaniImage;
	public Sprite liiImage;
	public Sprite treasureMapImage;
	public Sprite treasureImage;
	public Sprite goldImage;
	public Sprite levelUpImage;
	/// <summary>
	/// These are the type codes matched by SetupForType. _buyType has the same value 3 as
	/// _questType, so either code selects the quest case.
	/// </summary>
	public const int _infoType = 1;
	public const int _errorType = 2;
	public const int _questType = 3;
	public const int _buyType = 3;
	public const int _sellType = 4;
	public const int _righteousType = 5;
	public const int _nefariousType = 6;
	public const int _actionType = 7;
	public const int _orderType = 8;
	public const int _levelUpType = 10;
	public const int _treasureType = 11;
	public const int _goldType = 12;
	public const int _adariType = 13;
	public const int _gibType = 14;
	public const int _jemaniType = 15;
	public const int _federalType = 16;
	public const int _thomaniType = 17;
	public const int _liiType = 18;
	public const int _itemType = 19;
	public const int _questProgressType = 20;

	public float x;
	/// <summary>
	/// Distance the alert slides before pausing; Start adds the width outside the safe area on one
	/// side.
	/// </summary>
	private float totalMove = 300f;
	public float moved;
	public float toMove;
	private float waitTime = 4f;
	public float waited;

    void Start () {
		// Half of the width outside the safe area is added. For example, a 2436-wide screen with a
		// 2172-wide safe area adds 132, giving 432.
		totalMove += (Screen.width - Screen.safeArea.size.x)/2;
    }

	public void SetupForType() {
		// Codes with no case here, such as _sellType or _itemType, leave the image and clip as
		// they were. _questProgressType changes only the image and keeps the current clip.
		switch (typeID)
		{
			case _infoType:
				image.sprite = infoImage;
				audioSource.clip = genericSound;
				break;

			case _errorType:
				image.sprite = errorImage;
				audioSource.clip = genericSound;
				break;

			case _questType:
				image.sprite = questImage;
				audioSource.clip = genericSound;
				break;

			case _righteousType:
				image.sprite = righteousImage;
				audioSource.clip = genericSound;
				break;

			case _nefariousType:
				image.sprite = nefariousImage;
				audioSource.clip = genericSound;
				break;

			case _actionType:
				image.sprite = actionImage;
				audioSource.clip = genericSound;
				break;

			case _orderType:
				image.sprite = orderImage;
				audioSource.clip = genericSound;
				break;

			case _levelUpType:
				image.sprite = levelUpImage;
				audioSource.clip = genericSound;
				break;

			case _treasureType:
				image.sprite = treasureImage;
				audioSource.clip = genericSound;
				break;

			case _goldType:
				image.sprite = goldImage;
				// Gold is the only type that plays the coins clip instead of the generic sound.
				audioSource.clip = coins;
				break;

			case _adariType:
				image.sprite = adariImage;
				audioSource.clip = genericSound;
				break;

			case _gibType:
				image.sprite = gibImage;
				audioSource.clip = genericSound;
				break;

			case _jemaniType:
				image.sprite = jemaniImage;
				audioSource.clip = genericSound;
				break;

			case _federalType:
				image.sprite = federalImage;
				audioSource.clip = genericSound;
				break;

			case _thomaniType:
				image.sprite = thomaniImage;
				audioSource.clip = genericSound;
				break;

			case _liiType:
				image.sprite = liiImage;
				audioSource.clip = genericSound;
				break;

			case _questProgressType:
				image.sprite = questImage;
				break;
		}
	}

	public void SetupForType(Item i) {
		// The icon path is the model directory, then the model ID, then the model ID with "Icon"
		// appended. For example, ID "Sword" loads the directory followed by /Sword/SwordIcon.
		image.sprite = Resources.Load<Sprite>(Item.GetModelDirectory(i) + "/" + i.modelID + "/" + i.modelID + "Icon");
		switch(i.addRemoveMethod) {
			// Purchased and sold items set only the title, so whatever clip is already on the
			// audio source stays.
			case Item._purchased:
				title.text = "Purchased Item";
				break;

			case Item._treasureClaim:
				title.text = "Claimed Item";
				audioSource.clip = genericSound;
				break;

			case Item._questReward:
				title.text = "Awarded Item";
				audioSource.clip = genericSound;
				break;

			case Item._looted:
				title.text = "Looted Item";
				audioSource.clip = genericSound;
				break;

			case Item._convoAward:
				title.text = "Give Item";
				audioSource.clip = genericSound;
				break;

			case Item._traded:
				title.text = "Receive Traded Item";
				audioSource.clip = genericSound;
				break;

			case Item._sold:
				title.text = "Sold Item";
				break;

			case Item._consumed:
				title.text = "Consumed Item";
				audioSource.clip = genericSound;
				break;

			case Item._destroyed:
				title.text = "Destroyed Item";
				audioSource.clip = genericSound;
				break;
		}
		StartCoroutine(Zone.FreeAssets());
	}

	public void PlaySound() {
		// A null clip plays nothing and leaves the flag false, so a clip assigned later can still
		// play once.
		if (audioSource.clip != null && !audioPlayed) {
			audioPlayed = true;
			audioSource.Play();
		}
	}

	void Update () {

		if (active) {
			RectTransform rt = this.gameObject.GetComponent<RectTransform>();
			
			// Moves 500 units per second, scaled by frame time. At 60 frames per second each step
			// is about 8.3, so a 300 distance takes about 36 frames.
			toMove = Time.deltaTime * 500;
			// A step that would pass totalMove is not taken, so the alert can stop short by less
			// than one step. From then on frame time counts toward the 4 second wait, after which
			// the alert is removed.
			if (toMove + moved <= totalMove) {
				rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - toMove, rt.anchoredPosition.y);
				moved += toMove;
			}
			else if (waited < waitTime) {
				waited += Time.deltaTime;
			}
			else {
				UI.current.RemoveSlideInAlert(this.gameObject);
			}
		}
	}
}
