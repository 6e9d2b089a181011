/*
 * Holds static achievement ID strings and a static block flag that need no instance to read, and
 * on Awake saves the language code, ru for a Russian system and en otherwise, under the Language
 * key in PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class Globals : MonoBehaviour
{
	/// <summary>
	/// Each string identifies one achievement and sits in a static field, so any script can read it
	/// without finding this object.
	/// </summary>
	public static string achievement_bad_day = "ACHIEVEMENT_ID_BAD_DAY";
	public static string achievement_only_one = "ACHIEVEMENT_ID_ONLY_ONE";
	public static string achievement_classic = "ACHIEVEMENT_ID_CLASSIC";
	public static string achievement_the_ideal_strategy = "ACHIEVEMENT_ID_THE_IDEAL_STRATEGY";
	public static string achievement_classsic_champion = "ACHIEVEMENT_ID_CLASSIC_CHAMPION";
	public static string achievement_trick_master = "ACHIEVEMENT_ID_TRICK_MASTER";
	public static string achievement_so_why_do_we_need_points = "ACHIEVEMENT_ID_SO_WHY_DO_WE_NEED_POINTS";
	public static string achievement_im_the_one = "ACHIEVEMENT_ID_IM_THE_ONE";
	public static string achievement_complete_time_attack = "ACHIEVEMENT_ID_COMPLETE_TIME_ATTACK";
	public static string achievement_fast_touch = "ACHIEVEMENT_ID_FAST_TOUCH";
	public static string achievement_fighter = "ACHIEVEMENT_ID_FIGHTER";
	public static string achievement_skill_check = "ACHIEVEMENT_ID_SKILL_CHECK";
	public static string achievement_maximum_combo = "ACHIEVEMENT_ID_MAXIMUM_COMBO";
	public static string achievement_head_to_head = "ACHIEVEMENT_ID_HEAD_TO_HEAD";
	public static string achievement_time_attack_champion = "ACHIEVEMENT_ID_TIME_ATTACK_CHAMPION";
	public static string achievement_hard_strike = "ACHIEVEMENT_ID_HARD_STRIKE";
	public static string achievement_combo_x3 = "ACHIEVEMENT_ID_COMBO_X3";
	public static string achievement_combo_x4 = "ACHIEVEMENT_ID_COMBO_X4";
	public static string achievement_combo_x5 = "ACHIEVEMENT_ID_COMBO_X5";
	/// <summary>
	/// Static, so one value is shared across all instances and scenes; Unlock flips it, so two
	/// calls restore the starting value.
	/// </summary>
	public static bool block;
	
	public virtual void Awake()
	{
		string lang = "en";
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			lang = "ru";
		}
		// Written on every Awake, so the stored value follows the current system language.
		PlayerPrefs.SetString("Language", lang);
	}
	
	public virtual void Unlock()
	{
		block = !block;
	}
}
