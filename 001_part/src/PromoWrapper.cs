/*
 * Exposes static promo calls with empty bodies, so the menus' showPromo and hidePromo calls have
 * no effect.
 */
using UnityEngine;
using Extreme.Mobile.Gui;
using Extreme.Mobile.Advertising;
using Extreme.Mobile.Advertising.External;

public class PromoWrapper: MonoBehaviour
{
	
	public PromoWrapper() {
	}
	
	public static void initPromo(float x, float y, float width, float height)
	{
		
	}
	public static void showPromo()
	{
	}
	public static void hidePromo()
	{
	}
	
}
