using UnityEngine;

public static class GameShareData {
	public static float steerValue;
	public static bool tilt_handle;
	public static int happy_customer;
	public static int angry_customer;
	// 1 playing, 2 back to the menu, 3 customer score at the bottom, 4 paused, 5 shop.
	public static int game_status;
	public static string message = string.Empty;

	/// <summary>
	/// Starts the round again: no customers yet, and the 100 coins and fuel that a first Play gives.
	/// </summary>
	public static void retry_game() {
		happy_customer = 0;
		angry_customer = 0;
		PlayerPrefs.SetInt("happy_num", 0);
		PlayerPrefs.SetInt("angry_num", 0);
		PlayerPrefs.SetFloat("total_coins", 100);
		PlayerPrefs.SetFloat("fuel_amount", 100);
	}
}
