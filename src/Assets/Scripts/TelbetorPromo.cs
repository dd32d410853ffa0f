/*
 * Show calls the static Java method showPromotion on an Android helper class, then releases the
 * class handle.
 */
using UnityEngine;

public class TelbetorPromo {
	static int showCount = 0;
}

class TelbetorPromotionAndroid
{
	public static void Show()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper")) 
		{
			jc.CallStatic("showPromotion");
		}
	}
}
