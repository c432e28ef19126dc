/*
 * When enabled, shows the bits total as a grouped nine-digit number and then saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BitsCounter : MonoBehaviour {
	Text text;
	void OnEnable () {
		text = GetComponent<Text>();
		text.text = ScoreManager.Bits.ToString("000,000,000") + " - BITS";
		ScoreManager.SaveBits();

	}
}
