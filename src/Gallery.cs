/*
 * Shows an art gallery for the current save slot. Start loads the unlocked flags from
 * PlayerPrefsX, first saving a 256-entry array of false values if none exists, then collects the
 * ArtObj children as pages and shows page 0. Update steps through the pages with left and right
 * input, wrapping at both ends. A JesterDash press instead starts a fade, and 0.6 s later the map
 * screen loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gallery : MonoBehaviour
{
	bool[] unlocked;
	public Text Description;
	public Text ArtBox;
	public Text UnlockedAmmount;
	public GameObject ArtObj;
	GameObject[] Art;
	public GameObject LockedIcon;
	Rewired.Player Rewinp;
	int Index = 0;
	public Animator Fade;
	float c;

	bool Inputed, over;
	public AudioSource Bip;
	void Start()
	{
		Rewinp = Rewired.ReInput.players.GetPlayer(0);

		if (!PlayerPrefs.HasKey("ArtUnlocked" + SaveSlot.Slot))
		{
			bool[] nu = new bool[256];
			PlayerPrefsX.SetBoolArray("ArtUnlocked" + SaveSlot.Slot, nu);
			unlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + SaveSlot.Slot);
		}
		else
			unlocked = PlayerPrefsX.GetBoolArray("ArtUnlocked" + SaveSlot.Slot);


		int count = ArtObj.transform.childCount;
		Art = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			Art[i] = ArtObj.transform.GetChild(i).gameObject;
		}
		Index = 0;
		SetArt(Index);

		// Counts flags across the whole saved array, which can be longer than the page count. For
		// example, 7 unlocked of 40 pages shows "007 / 40 Unlocked".
		int unlockedCount = 0;
		for (int i = 0; i < unlocked.Length; i++)
		{
			if (unlocked[i])
				unlockedCount++;
		}

		UnlockedAmmount.text = string.Empty + string.Format("{0:000}", unlockedCount) + " / " + count + " Unlocked";
	}

	// Update is called once per frame
	void Update()
	{
		// over is never cleared here, so once it is set, input stops and the timer runs on to the
		// scene load.
		if (Rewinp.GetButtonDown("JesterDash") && !over)
		{
			over = true;
			Fade.SetTrigger("Fade");
		}

		if (!over)
			Inp();
		else
		{
			c += Time.deltaTime;
			if (c > 0.6f)
			{
				SceneController.LoadMapScreen();
			}
		}
	}

	void Inp()
	{
		float xx = Rewinp.GetAxisRaw("LeftAnalogX");
		float yy = Rewinp.GetAxisRaw("LeftAnalogY");

		// The D-pad overrides the analog stick on each axis.
		if (Rewinp.GetButton("D_left"))
			xx = -1;
		else if (Rewinp.GetButton("D_right"))
			xx = 1;

		if (Rewinp.GetButton("D_down"))
			yy = -1;
		else if (Rewinp.GetButton("D_up"))
			yy = 1;

		bool moved = false;

		// Inputed makes one tilt move one page. It is set on a step and cleared only when the
		// stick returns within ±0.1, so holding right moves once.
		if (xx > 0.5f && !Inputed)
		{
			Bip.Play();
			Inputed = true;
			Index++;
			moved = true;
		}

		else if (xx < -0.5f && !Inputed)
		{
			Bip.Play();
			Inputed = true;
			Index--;
			moved = true;
		}

		if (xx < 0.1f && xx > -0.1f)
		{
			Inputed = false;
		}

		if (moved)
		{
			if (Index >= Art.Length)
				Index = 0;

			if (Index < 0)
				Index = Art.Length - 1;



			SetArt(Index);
		}
	}

	void SetArt(int index)
	{
		// All pages are hidden first, so a locked entry shows only the locked icon and the LOCKED
		// text.
		for (int i = 0; i < Art.Length; i++)
			Art[i].SetActive(false);
		if (Index == 105 || unlocked[index])
		{
			Art[index].SetActive(enabled);
			LockedIcon.SetActive(false);
			ArtData desc = Art[Index].GetComponent<ArtData>();
			Description.text = desc.Title + "\n" + desc.Description;
		}
		else
		{
			Description.text = "LOCKED";
			LockedIcon.SetActive(true);
		}
		ArtBox.text = "Art #" + index;
	}
}
