/*
 * Swaps the active character skin and keeps the shared Animator in step with it. Start reads the
 * saved character index and calls Switch. Switch reparents and toggles the skins and extra
 * objects, then zeroes framesToUpdate so the next three LateUpdate calls push the index and
 * matching avatar into the Animator. Each frame, Update restores skin positions and LateUpdate
 * sets layer weights for the current character. The static Character field holds the selected
 * index for every instance.
 */
using UnityEngine;
using Rewired;

public class CharcterAnimatorChange : MonoBehaviour {

	/// <summary>
	/// Static, so the chosen index is shared by all instances and read by Update, LateUpdate and
	/// the layer code.
	/// </summary>
	public static int Character = 0;
	public Transform Parent;
	public Transform SkinRep;
	public ActionManager Actions;
	public GameObject[] Skins;
	public GameObject[] EdgyMiscObjects;
	public GameObject[] BikeMiscObjects;
	private Vector3[] InitialPositions;
	private bool resetpos;
	private bool initialset;
	private Animator Anim;
	public Avatar[] CharacterAvatar;
	private int framesToUpdate;
	public GameObject[] BikeObjects;
	public ParticleSystem BikeChangeParti;
	[Header("BikeMisc")]
	public float BikeY_Offeset = 4;
	public int TiltLayer = 12;
	public AvatarMask TiltMaskNormal;
	public AvatarMask TiltMaskUlti;

	// Use this for initialization
	void Start () {
	
		// Recorded before Switch reparents the skins, since assigning transform.parent keeps world
		// position and changes localPosition.
		InitialPositions = new Vector3[Skins.Length];
		for (int i = 0; i < InitialPositions.Length; i++)
		{
			InitialPositions [i] = Skins [i].transform.localPosition;
		}
		Anim = GetComponent<Animator>();
		// Cleared here; ChangeAvatar assigns the avatar for the chosen character from LateUpdate.
		Anim.avatar = null;
		// Load From savedata
		if (PlayerPrefs.HasKey ("PowerSave" + SaveSlot.Slot)) {
			// The saved index is read once, then the key is reset to 0, so a later Start on the
			// same slot picks character 0 unless the key is written again.
			Character = PlayerPrefs.GetInt ("PowerSave" + SaveSlot.Slot);
			PlayerPrefs.SetInt ("PowerSave" + SaveSlot.Slot, 0);
		}



		// Now Switch to Character
		Switch (Character);
	}

	public void Switch(int character)
	{
		// Restarting this count makes LateUpdate reapply the Animator integer and avatar on its
		// next three calls (counts 0, 1, 2).
		framesToUpdate = 0;

		Character = character;
		for (int i = 0; i < Skins.Length; i++) 
		{
			// Only the selected skin goes under Parent and is active; every other skin is parked
			// under SkinRep and hidden, and an index outside Skins hides them all.
			if (i == Character) 
			{
				Skins [i].transform.parent = Parent;
				Skins [i].SetActive (true);
			} else 
			{
				Skins [i].transform.parent = SkinRep;
				Skins [i].SetActive (false);
			}
			// Set Direction
			Skins[i].transform.localRotation = Quaternion.Euler(0,90.0f,0.0f);
		}
		resetpos = true;


		// EdgyMiscObjects are shown only for index 2 and BikeMiscObjects only for index 4.
		if (Character != 2) 
		{
			SetMiscObjects (false, EdgyMiscObjects);
		} 
		else 
		{
			SetMiscObjects (true, EdgyMiscObjects);
		}

		if (Character != 4) 
		{
			SetMiscObjects (false, BikeMiscObjects);
		} 
		else 
		{
			SetMiscObjects (true, BikeMiscObjects);
		}



		Actions.Action00.BikeBoost.SetActive (false);
		Actions.Action00.ResetPhysicsVariables ();
	}

	private void SetMiscObjects(bool on, GameObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++) {
			objects [i].SetActive (on);
		}
	}

	// Update is called once per frame
	void Update () {
	
		Anim.speed = 1;
		for (int i = 0; i < Skins.Length; i++) 
		{
			// Skin 4 is lifted by BikeY_Offeset while boost ammo is empty; with initial y 0 and
			// offset 4 it sits at y 4, and returns to y 0 once ammo is above 0.
			if (i == 4 && Action00_Regular.Bike_BoostAmmount <= 0) {

				Vector3 p = InitialPositions [i];
				p.y += BikeY_Offeset;
				Skins [i].transform.localPosition = p;
			} 
			else 
			{
				Skins [i].transform.localPosition = InitialPositions [i];
			}
		}
	}

	void LateUpdate()
	{
		// Runs while framesToUpdate is 0, 1 or 2, then stops until Switch resets it.
		if (framesToUpdate <= 2) 
		{
			framesToUpdate ++;
			ChangeAnimatorLayer(Character);
		}
		LayerWeight ();
		// For index 4, BikeLayer runs here and again through LayerWeight; the repeat changes
		// nothing, because its effects only fire when the bike objects' active state has to flip.
		if (Character == 4) 
		{
			BikeLayer ();
		}
	}

	void ChangeAnimatorLayer(int Char)
	{
		Anim.SetInteger ("Character", Character);
		ChangeAvatar ();
	}

	void LayerWeight()
	{
		// Index 0 zeroes the listed layers, indexes 1, 2, 3, 5 and 6 give weight 1 to layers 1, 2,
		// 6, 9 and 10 respectively, index 4 hands off to BikeLayer, and any other index leaves the
		// weights unchanged.
		switch (Character) 
		{
		case 0:
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);
			break;
		case 1:
			Anim.SetLayerWeight (1, 1);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);
			break;
		case 2:
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 1);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);
			break;
		case 3:
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 1);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);
			break;
		case 4:
			BikeLayer ();
			break;
		case 5:
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 1);
			Anim.SetLayerWeight (10, 0);
			break;
		case 6:
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 1);
			break;
		default:
			break;
		}
	}

	void BikeLayer()
	{
		if (Action00_Regular.Bike_BoostAmmount > 0) 
		{
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 1);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);

			// BikeObjects[0] stands for the whole group, so the particle burst, its sound and the
			// toggle happen once per change; BikeObjects must not be empty.
			if (!(BikeObjects [0].activeSelf)) 
			{
				BikeChangeParti.Play ();
				BikeChangeParti.GetComponent<AudioSource> ().Play ();
				for (int i = 0; i < BikeObjects.Length; i++) 
				{
					BikeObjects [i].SetActive (true);
				}
			}
		} 
		else 
		{
			Anim.SetLayerWeight (1, 0);
			Anim.SetLayerWeight (2, 0);
			Anim.SetLayerWeight (6, 0);
			Anim.SetLayerWeight (7, 0);
			Anim.SetLayerWeight (8, 0);
			Anim.SetLayerWeight (9, 0);
			Anim.SetLayerWeight (10, 0);

			if ((BikeObjects [0].activeSelf)) 
			{
				BikeChangeParti.Play ();
				BikeChangeParti.GetComponent<AudioSource> ().Play ();
				for (int i = 0; i < BikeObjects.Length; i++) 
				{
					BikeObjects [i].SetActive (false);
				}
			}
		}
	}

	void ChangeAvatar()
	{
		// CharacterAvatar needs an entry for every index Switch can receive.
		Anim.avatar =  (CharacterAvatar [Character]);
	}

}
